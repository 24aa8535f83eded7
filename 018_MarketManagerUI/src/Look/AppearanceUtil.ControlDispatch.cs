/*
 * Themes a WinForms control tree from an IAppearance by sending each control to a type-specific
 * ApplyAppearance overload. The central dispatcher tests the runtime type against a long chain of
 * type checks, with derived types ahead of their bases. Shared helpers reset Infragistics controls
 * to flat, unthemed defaults and map theme values (fonts, gradients, border and button styles)
 * onto Infragistics appearance objects. The button helpers build on each other: the hover variant
 * calls the pressed variant, which calls the default one. The label overloads all start from one
 * shared routine and then override the fore color or font.
 */
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.FormattedLinkLabel;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.UltraWinForm;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinListView;
using Infragistics.Win.UltraWinProgressBar;
using Infragistics.Win.UltraWinSchedule;
using Infragistics.Win.UltraWinScrollBar;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTree;
using MarketManager.Data.Fields;
using MarketManager.Ui.Controls;
using MarketManager.Ui.Look.Controls;
using MarketManager.Ui.Scrolling;
using MarketManager.Ui.SortAddRemoveLists;
using MarketManager.Ui.Style.Configuration;
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Xceed.Grid;
using GradientStyle = Infragistics.Win.GradientStyle;

namespace MarketManager.Ui.Look {
    /// <summary>Provides standardized appearance functions for controls.</summary>
    public static partial class AppearanceUtil {
        /// <summary>
        /// Applies the appearance of the specified control with the specified appearance, 
        ///  optionally applying it recursively to it's children.
        /// </summary>
        public static void ApplyAppearance(Control control, IAppearance appearance, bool recursive) {
            // Controls marked IIgnoreApplyAppearance keep their own look, but styling still passes
            // through them to their children when recursive is set, so content nested inside them
            // is still themed.
            if (control is IIgnoreApplyAppearance) {
                if (recursive) {
                    foreach (Control child in control.Controls)
                        ApplyAppearance(child, appearance, recursive);
                }
                return;
            }
            // Both ignore lists are matched on the exact runtime type, by Type object here and by
            // full type name below, so a subclass of a listed type is not skipped unless it is
            // listed itself.
            if (ignoredControlTypes.Contains(control.GetType())) {
                return;
            }
            if (ignoredControlTypesByName.Contains(control.GetType().ToString())) {
                return;
            }
            // Branch order matters: each derived type is tested before its base, such as
            // ThemeDateTimeEditor before UltraDateTimeEditor. Moving a base check higher would
            // send the derived control to the base overload. The dispatcher only recurses itself
            // for ignored controls and tab pages; any other recursion is left to the overloads
            // that take the recursive flag.
            if (control is FontViewer)
                ApplyAppearance((FontViewer)control, appearance);
            else if (control is UltraFormDockArea)
                ApplyAppearance((UltraFormDockArea)control, appearance, recursive);
            else if (control is ConfigControl)
                ApplyAppearance((ConfigControl)control, appearance);
            else if (control is RtsGroupBoxBase)
                ApplyAppearance((RtsGroupBoxBase)control, appearance, recursive);
            else if (control is UltraCheckEditor)
                ApplyAppearance((UltraCheckEditor)control, appearance);
            else if (control is ThemeDateTimeEditor)
                ApplyAppearance((ThemeDateTimeEditor)control, appearance);
            else if (control is UltraDateTimeEditor)
                ApplyAppearance((UltraDateTimeEditor)control, appearance);
            else if (control is UltraGroupBox) {
                // A plain UltraGroupBox is rejected. Only ThemeGroupBox and
                // UltraExpandableGroupBox have a styling path, and any other group box raises
                // InvalidOperationException.
                if (control is ThemeGroupBox)
                    ApplyAppearance((ThemeGroupBox)control, appearance, recursive);
                else if (control is UltraExpandableGroupBox)
                    ApplyAppearance((UltraExpandableGroupBox)control, appearance, recursive);
                else
                    throw new InvalidOperationException("Can not apply appearance to UltraGroupBox directly. Use ThemeGroupBox instead.");
            }
            else if (control is UltraLabel) {
                // Within the UltraLabel branch, ThemeAutoSizingLabel is tested before
                // UltraAutoSizingLabel, and AbsoluteColorLabel and ThemeLabel before the generic
                // UltraLabel fallback, so each label gets its most specific overload.
                if (control is UltraAutoSizingLabel) {
                    if (control is ThemeAutoSizingLabel)
                        ApplyAppearance((ThemeAutoSizingLabel)control, appearance);
                    else
                        ApplyAppearance((UltraAutoSizingLabel)control, appearance);
                }
                else if (control is AbsoluteColorLabel)
                    ApplyAppearance((AbsoluteColorLabel)control, appearance);
                else if (control is ThemeLabel)
                    ApplyAppearance((ThemeLabel)control, appearance);
                else
                    ApplyAppearance((UltraLabel)control, appearance);
            }
            else if (control is ThemeNumericEditor)
                ApplyAppearance((ThemeNumericEditor)control, appearance);
            else if (control is UltraNumericEditor)
                ApplyAppearance((UltraNumericEditor)control, appearance);
            else if (control is UltraTabControlBase) {
                // ThemeTabControl is split from other UltraTabControlBase controls so it gets its
                // own overload. Both paths pass the recursive flag on.
                if (control is ThemeTabControl)
                    ApplyAppearance((ThemeTabControl)control, appearance, recursive);
                else
                    ApplyAppearance((UltraTabControlBase)control, appearance, recursive);
            }
            else if (control is UltraExplorerBar) {
                // ThemeExplorerBar goes to its own overload and any other UltraExplorerBar to the
                // base one. Neither call passes the recursive flag.
                if (control is ThemeExplorerBar)
                    ApplyAppearance((ThemeExplorerBar)control, appearance);
                else
                    ApplyAppearance((UltraExplorerBar)control, appearance);
            }
            else if (control is SplitContainer)
                ApplyAppearance((SplitContainer)control, appearance, recursive);
            else if (control is UltraTree) {
                // ThemeTree is split out before the generic UltraTree overload. Neither gets the
                // recursive flag.
                if (control is ThemeTree)
                    ApplyAppearance((ThemeTree)control, appearance);
                else
                    ApplyAppearance((UltraTree)control, appearance);
            }
            else if (control is UltraPanel) {
                // Only ScrollableUltraPanel is accepted, and it is styled through the UltraPanel
                // overload. Any other UltraPanel raises InvalidOperationException.
                if (control is ScrollableUltraPanel)
                    ApplyAppearance((UltraPanel)control, appearance, recursive);
                else
                    throw new InvalidOperationException("Can not apply appearance to UltraPanel directly. Use ScrollableUltraPanel instead.");
            }
            else if (control is ScrollbarCornerPanel)
                ApplyAppearance((ScrollbarCornerPanel)control, appearance, recursive);
            else if (control is Panel) {
                // A tab page is not styled itself. Only its children are visited, and only when
                // recursive is true, so the page takes whatever look its tab control gives it.
                if (control is UltraTabPageControl) {
                    if (recursive)
                        foreach (Control child in control.Controls)
                            ApplyAppearance(child, appearance, recursive);
                }
                else {
                    // Every other Panel-derived control that reaches this point is styled through
                    // the generic Panel overload, with recursion left to that overload.
                    ApplyAppearance((Panel)control, appearance, recursive);
                }
            }
            else if (control is UltraGrid) {
                // AdditionalGrid is tested before the generic UltraGrid so it gets its own
                // overload.
                if (control is AdditionalGrid)
                    ApplyAppearance((AdditionalGrid)control, appearance);
                else
                    ApplyAppearance((UltraGrid)control, appearance);
            }
            else if (control is Form)
                ApplyAppearance((Form)control, appearance, recursive);
            else if (control is ThemeTextEditor)
                ApplyAppearance((ThemeTextEditor)control, appearance);
            else if (control is UltraTextEditor)
                ApplyAppearance((UltraTextEditor)control, appearance);
            else if (control is UltraListView)
                ApplyAppearance((UltraListView)control, appearance);
            else if (control is UltraButton)
                ApplyAppearance((UltraButton)control, appearance);
            else if (control is SplitterPanel)
                ApplyAppearance((SplitterPanel)control, appearance, recursive);
            else if (control is LinkLabel)
                ApplyAppearance((LinkLabel)control, appearance);
            else if (control is System.Windows.Forms.Label)
                ApplyAppearance((System.Windows.Forms.Label)control, appearance);
            else if (control is ThemeCalendarCombo)
                ApplyAppearance((ThemeCalendarCombo)control, appearance);
            else if (control is UltraCalendarCombo)
                ApplyAppearance((UltraCalendarCombo)control, appearance);
            else if (control is ThemeXceedGrid)
                ApplyAppearance((ThemeXceedGrid)control, appearance);
            else if (control is GridControl)
                ApplyAppearance((GridControl)control, appearance);
            else if (control is ThemeCombo)
                ApplyAppearance((ThemeCombo)control, appearance);
            else if (control is UltraCombo)
                ApplyAppearance((UltraCombo)control, appearance);
            else if (control is UltraStatusBar) {
                // ThemeStatusBar is tested before the generic UltraStatusBar overload.
                if (control is ThemeStatusBar)
                    ApplyAppearance((ThemeStatusBar)control, appearance);
                else
                    ApplyAppearance((UltraStatusBar)control, appearance);
            }
            else if (control is UltraAutoSizingLabel)
                ApplyAppearance((UltraAutoSizingLabel)control, appearance);
            else if (control is UltraComboEditor)
                throw new ArgumentException("Do not use 'UltraComboEditor'. Please use 'UltraCombo/ThemeCombo'. [ApplyAppearance(Control)]");
            else if (control is WebBrowser)
                ApplyAppearance((WebBrowser)control, appearance);
            else if (control is UltraToolbarsDockArea)
                ApplyAppearance((UltraToolbarsDockArea)control, appearance, recursive);
            else if (control is System.Windows.Forms.Splitter)
                ApplyAppearance((System.Windows.Forms.Splitter)control, appearance);
            else if (control is UltraOptionSet)
                ApplyAppearance((UltraOptionSet)control, appearance);
            else if (control is TextBoxBase) {
                // ThemeRichTextBox is split from other TextBoxBase controls, such as plain TextBox
                // and RichTextBox, which share the generic overload.
                if (control is ThemeRichTextBox)
                    ApplyAppearance((ThemeRichTextBox)control, appearance);
                else
                    ApplyAppearance((TextBoxBase)control, appearance);
            }
            else if (control is UltraScrollBar)
                ApplyAppearance((UltraScrollBar)control, appearance);
            else if (control is GroupBox)
                ApplyAppearance((GroupBox)control, appearance, recursive);
            else if (control is ThemeMonthViewMulti)
                ApplyAppearance((ThemeMonthViewMulti)control, appearance);
            else if (control is UltraMonthViewMulti)
                ApplyAppearance((UltraMonthViewMulti)control, appearance);
            else if (control is System.Windows.Forms.DataVisualization.Charting.Chart)
                ApplyAppearance((System.Windows.Forms.DataVisualization.Charting.Chart)control, appearance);
            else if (control is ThemeMaskedEdit)
                ApplyAppearance((ThemeMaskedEdit)control, appearance);
            else if (control is Infragistics.Win.UltraWinMaskedEdit.UltraMaskedEdit)
                ApplyAppearance((Infragistics.Win.UltraWinMaskedEdit.UltraMaskedEdit)control, appearance);
            else if (control is PictureBox)
                ApplyAppearance((PictureBox)control, appearance);
            else if (control is UltraProgressBar)
                ApplyAppearance((UltraProgressBar)control, appearance);
            else if (control is ScrollableLabel)
                ApplyAppearance((ScrollableLabel)control, appearance);
            else if (control is UserControl) {
                // Inside the UserControl branch, known composite selectors and viewers go to their
                // own overloads. Any other UserControl falls through to the generic overload,
                // which is the only one here that gets the recursive flag.
                if (control is ClocksControl)
                    ApplyAppearance((ClocksControl)control, appearance);
                else if (control is ColorSelector)
                    ApplyAppearance((ColorSelector)control, appearance);
                else if (control is Controls.ColorEditor)
                    ApplyAppearance((Controls.ColorEditor)control, appearance);
                else if (control is KnownColorsControl)
                    ApplyAppearance((KnownColorsControl)control, appearance);
                else if (control is RecentColorsControl)
                    ApplyAppearance((RecentColorsControl)control, appearance);
                else if (control is FontSelector)
                    ApplyAppearance((FontSelector)control, appearance);
                else if (control is FontFamiliesControl)
                    ApplyAppearance((FontFamiliesControl)control, appearance);
                else
                    ApplyAppearance((UserControl)control, appearance, recursive);
            }
            else if (control is UltraPictureBox)
                ApplyAppearance((UltraPictureBox)control, appearance);
            else if (control is ThemeFormattedTextEditor)
                ApplyAppearance((ThemeFormattedTextEditor)control, appearance);
            else if (control is UltraFormattedTextEditor)
                ApplyAppearance((UltraFormattedTextEditor)control, appearance);
            else if (control is UltraFormattedLinkLabel)
                ApplyAppearance((UltraFormattedLinkLabel)control, appearance);
            else if (control is UltraSplitter)
                ApplyAppearance((UltraSplitter)control, appearance);
            else if (control is FontControl)
                ApplyAppearance((FontControl)control, appearance);
            else if (control is ColorControl)
                ApplyAppearance((ColorControl)control, appearance);
            else
            {
                // Any control type not matched above is fatal: the user sees an error box naming
                // the type, and then an ArgumentException stops the styling pass.
                string message = "Invalid type '" + control.GetType().Name + "' in ApplyAppearance(Control).";
                // The error box has no owner window because null is passed, and it appears before
                // the exception is thrown.
                ThemeMessageBox.ShowError(null, message);
                throw new ArgumentException(message);
            }
        }

        /// <summary>
        /// Applies the appearance of the specified control with the specified appearance, optionally applying
        /// it recursively to it's children.
        /// </summary>
        public static void ApplyAppearance(Control control, IAppearance appearance) {
            // This is the default entry point. It always styles the whole subtree, because
            // recursive is fixed to true.
            ApplyAppearance(control, appearance, true);
        }

        /// <summary>
        /// Sets up masked editors the same way as any UltraControlBase and then gives them a themed
        /// custom context menu. AlwaysInEditMode is switched off while this happens and restored at
        /// the end, so the caller's setting is kept.
        /// </summary>
        private static void SetUltraControlBaseDefaults(UltraWinEditorMaskedControlBase control) {
            bool alwaysInEditMode = control.AlwaysInEditMode;
            control.AlwaysInEditMode = false;
            // The base defaults run first because they assign a blank ContextMenuStrip. If the
            // order were swapped, that blank strip would replace the custom menu assigned below.
            SetUltraControlBaseDefaults((UltraControlBase)control);
            CustomContextMenuStripBase menu = new UltraWinEditorMaskedContextMenuStrip(control);
            // Any old-style ContextMenu (not the strip) is disposed before the custom strip is
            // assigned. A control with no old menu skips this step.
            if (control.ContextMenu != null)
                control.ContextMenu.Dispose();
            control.ContextMenuStrip = (ContextMenuStrip)menu;
            // The new menu is themed right after it is attached, so it matches the control's
            // appearance.
            ApplyAppearance(menu);
            // Restores the saved edit-mode flag. The original true or false value survives even
            // though it was forced off above.
            control.AlwaysInEditMode = alwaysInEditMode;
        }

        /// <summary>
        /// Follows the same sequence as the masked-editor variant, but for text editors, and
        /// attaches a TextEditorContextMenuStrip. The order has the same reason: base defaults
        /// first, then the custom strip, then the saved edit-mode flag is restored.
        /// </summary>
        private static void SetUltraControlBaseDefaults(TextEditorControlBase control) {
            bool alwaysInEditMode = control.AlwaysInEditMode;
            control.AlwaysInEditMode = false;
            SetUltraControlBaseDefaults((UltraControlBase)control);
            CustomContextMenuStripBase menu = new TextEditorContextMenuStrip(control);
            if (control.ContextMenu != null)
                control.ContextMenu.Dispose();
            control.ContextMenuStrip = (ContextMenuStrip)menu;
            ApplyAppearance(menu);
            control.AlwaysInEditMode = alwaysInEditMode;
        }

        /// <summary>
        /// Baseline for every Infragistics control themed here. Application styling and OS themes
        /// are turned off, so only the colors set by this class take effect, and flat mode is
        /// forced on.
        /// </summary>
        private static void SetUltraControlBaseDefaults(UltraControlBase control) {
            //Disable context menu
            control.ContextMenuStrip = new ContextMenuStrip();
            // With app styling and OS themes off, only appearance values set directly on the
            // control are drawn.
            control.UseAppStyling = false;
            control.UseOsThemes = DefaultableBoolean.False;
            control.UseFlatMode = DefaultableBoolean.True;
        }

        /// <summary>
        /// Same flat, unthemed baseline as the control version, for component-manager based
        /// controls. It does not replace the context menu.
        /// </summary>
        private static void SetUltraControlBaseDefaults(UltraComponentControlManagerBase control) {
            control.UseAppStyling = false;
            control.UseOsThemes = DefaultableBoolean.False;
            control.UseFlatMode = DefaultableBoolean.True;
        }

        /// <summary>
        /// Collapses every border style to one of two values. None stays None, and any other value
        /// becomes Solid; an inset border, for example, is drawn as Solid.
        /// </summary>
        private static UIElementBorderStyle GetThemeBorderStyle(UIElementBorderStyle borderStyle) {
            switch (borderStyle) {
                case UIElementBorderStyle.None: return UIElementBorderStyle.None;
                default: return UIElementBorderStyle.Solid;
            }
        }

        /// <summary>
        /// Keeps the VisualStudio2005Button style as it is and maps every other button style to the
        /// plain Button style.
        /// </summary>
        private static UIElementButtonStyle GetThemeButtonStyle(UltraControlBase control, UIElementButtonStyle buttonStyle) {
            switch (buttonStyle) {
                case UIElementButtonStyle.VisualStudio2005Button: return UIElementButtonStyle.VisualStudio2005Button;
                default: return UIElementButtonStyle.Button;
            }
        }

        /// <summary>
        /// Always returns the Standard header style, whatever the control's current setting.
        /// </summary>
        private static HeaderStyle GetThemeBorderStyle() {
            return HeaderStyle.Standard;
        }

        /// <summary>
        /// Gets a DefaultableBoolean value for the specified boolean.
        /// </summary>
        public static DefaultableBoolean GetDefaultableBoolean(bool value) {
            // Never returns DefaultableBoolean.Default, so each flag set from this result is
            // explicitly on or off.
            return value ? DefaultableBoolean.True : DefaultableBoolean.False;
        }

        /// <summary>
        /// Applies the specified font to the specified font data.
        /// </summary>
        public static void ApplyFont(this FontData fontData, FontInfo font) {
            // Copies name, size and all four style flags, so every one of them is overwritten,
            // including any left at Default. The FontInfo size is treated as points.
            fontData.Name = font.Name;
            fontData.SizeInPoints = font.Size;
            // Each flag is tested on its own in the style mask. For example, Bold|Italic gives
            // Bold and Italic True and Underline and Strikeout False.
            fontData.Bold = GetDefaultableBoolean((font.Style & FontStyle.Bold) == FontStyle.Bold);
            fontData.Italic = GetDefaultableBoolean((font.Style & FontStyle.Italic) == FontStyle.Italic);
            fontData.Underline = GetDefaultableBoolean((font.Style & FontStyle.Underline) == FontStyle.Underline);
            fontData.Strikeout = GetDefaultableBoolean((font.Style & FontStyle.Strikeout) == FontStyle.Strikeout);
        }

        /// <summary>
        /// Gets a FontInfo object for the specified font data.
        /// </summary>
        public static FontInfo GetFontInfo(FontData fontData) {
            // Reverses ApplyFont: only flags that are exactly True add to the style, so Default
            // and False both leave a flag off.
            FontStyle style = FontStyle.Regular;
            if (fontData.Bold == DefaultableBoolean.True)
                style |= FontStyle.Bold;
            if (fontData.Italic == DefaultableBoolean.True)
                style |= FontStyle.Italic;
            if (fontData.Underline == DefaultableBoolean.True)
                style |= FontStyle.Underline;
            if (fontData.Strikeout == DefaultableBoolean.True)
                style |= FontStyle.Strikeout;
            // Example: Name "Arial", 9pt, Bold True, Italic Default gives FontInfo("Arial", 9,
            // Bold). A round trip through ApplyFont then stores Italic as False.
            return new FontInfo(fontData.Name, fontData.SizeInPoints, style);
        }

        /// <summary>
        /// Only three gradient shapes can be shown. Linear at angle 0 gives a horizontal gradient,
        /// linear at 90 gives a vertical one, and type None gives no gradient whatever its angle.
        /// </summary>
        private static GradientStyle GetGradientStyle(Gradient gradient) {
            if (gradient.Type == GradientType.Linear && gradient.Angle == 0)
                return GradientStyle.Horizontal;
            else if (gradient.Type == GradientType.Linear && gradient.Angle == 90)
                return GradientStyle.Vertical;
            else if (gradient.Type == GradientType.None)
                return GradientStyle.None;
            else
                throw new ArgumentException("Invalid gradient '" + gradient.ToString() + "' in GetGradientStyle.");
        }

        private static void ApplyGradient(this AppearanceBase appearance, Gradient gradient) {
            // The second back color is set even when the style comes out as None, so the stored
            // color stays in place but is not drawn.
            appearance.BackColor2 = gradient.Color;
            // This line throws, through GetGradientStyle, for any gradient shape not supported
            // there, after BackColor2 has already been changed.
            appearance.BackGradientStyle = GetGradientStyle(gradient);
        }

        /// <summary>
        /// Fills a button's normal-state appearance from the IButtonAppearance view of the theme
        /// for obj. It sets font, back color and gradient, fore color, border color, and the
        /// disabled colors.
        /// </summary>
        private static void ApplyButtonAppearance(object obj, AppearanceBase defaultAppearance, IAppearance appearance) {
            IButtonAppearance buttonAppearance = GetAppearance<IButtonAppearance>(obj, appearance);
            ApplyFont(defaultAppearance.FontData, buttonAppearance.ButtonFont);
            defaultAppearance.BackColor = buttonAppearance.ButtonDefaultBackground;
            ApplyGradient(defaultAppearance, buttonAppearance.ButtonDefaultBackgroundGradient);
            defaultAppearance.ForeColor = buttonAppearance.ButtonDefaultForeground;
            defaultAppearance.BorderColor = buttonAppearance.ButtonDefaultBorder;
            // The 3D border base gets the same color as the flat border, so raised or sunken edges
            // use the theme's border color.
            defaultAppearance.BorderColor3DBase = buttonAppearance.ButtonDefaultBorder;
            defaultAppearance.BackColorDisabled = buttonAppearance.ButtonDisabledBackground;
            // The disabled state takes only the color of its gradient. No disabled gradient style
            // is set here.
            defaultAppearance.BackColorDisabled2 = buttonAppearance.ButtonDisabledBackgroundGradient.Color;
            defaultAppearance.ForeColorDisabled = buttonAppearance.ButtonDisabledForeground;
        }

        /// <summary>
        /// Adds the pressed state on top of the default state. The default appearance is always
        /// filled first, then the pressed appearance is filled from the IButtonPressedAppearance
        /// view.
        /// </summary>
        private static void ApplyButtonAppearance(object obj, AppearanceBase defaultAppearance, AppearanceBase pressedAppearance, IAppearance appearance) {
            ApplyButtonAppearance(obj, defaultAppearance, appearance);
            IButtonPressedAppearance buttonAppearance = GetAppearance<IButtonPressedAppearance>(obj, appearance);
            ApplyFont(pressedAppearance.FontData, buttonAppearance.ButtonFont);
            pressedAppearance.BackColor = buttonAppearance.ButtonPressedBackground;
            ApplyGradient(pressedAppearance, buttonAppearance.ButtonPressedBackgroundGradient);
            pressedAppearance.ForeColor = buttonAppearance.ButtonPressedForeground;
            pressedAppearance.BorderColor = buttonAppearance.ButtonPressedBorder;
            pressedAppearance.BorderColor3DBase = buttonAppearance.ButtonPressedBorder;
        }

        /// <summary>
        /// Adds the hover state on top of default and pressed. Calling this fills all three
        /// appearances in order: default, pressed, hover.
        /// </summary>
        private static void ApplyButtonAppearance(object obj, AppearanceBase defaultAppearance, AppearanceBase pressedAppearance, AppearanceBase hoverAppearance, IAppearance appearance) {
            ApplyButtonAppearance(obj, defaultAppearance, pressedAppearance, appearance);
            IButtonHoverAppearance buttonAppearance = GetAppearance<IButtonHoverAppearance>(obj, appearance);
            ApplyFont(hoverAppearance.FontData, buttonAppearance.ButtonFont);
            hoverAppearance.BackColor = buttonAppearance.ButtonHoverBackground;
            ApplyGradient(hoverAppearance, buttonAppearance.ButtonHoverBackgroundGradient);
            hoverAppearance.ForeColor = buttonAppearance.ButtonHoverForeground;
            hoverAppearance.BorderColor = buttonAppearance.ButtonHoverBorder;
            hoverAppearance.BorderColor3DBase = buttonAppearance.ButtonHoverBorder;
        }

        /// <summary>
        /// Themes the default and pressed states of each editor button, but not a hover state. The
        /// theme is looked up for the owning obj, so all buttons share that object's theme.
        /// </summary>
        private static void ApplyAppearanceInternal(object obj, EditorButtonsCollection editorButtonsCollection, IAppearance appearance) {
            foreach (EditorButtonBase editorButton in editorButtonsCollection) {
                // Every button in the collection must be an EditorButton. Any other
                // EditorButtonBase subtype makes this cast throw InvalidCastException.
                EditorButton editorButtonCastedToEditorButton = (EditorButton)editorButton;
                ApplyButtonAppearance(obj, editorButton.Appearance, editorButtonCastedToEditorButton.PressedAppearance, appearance);
            }
        }

        /// <summary>
        /// Shared label routine. It resets the control to flat defaults, switches text rendering to
        /// GDI+, collapses both borders to None or Solid, then applies the theme's default font,
        /// normal colors and disabled fore color.
        /// </summary>
        private static void ApplyAppearanceInternal(UltraLabel label, IAppearance appearance) {
            SetUltraControlBaseDefaults(label);
            label.TextRenderingMode = TextRenderingMode.GDIPlus;
            // The resolved styles are normalized here, so the resolved checks below already see
            // None or Solid.
            label.BorderStyleInner = GetThemeBorderStyle(label.BorderStyleInnerResolved);
            label.BorderStyleOuter = GetThemeBorderStyle(label.BorderStyleOuterResolved);
            IDefaultFontAppearance fontAppearance = GetAppearance<IDefaultFontAppearance>(label, appearance);
            ApplyFont(label.Appearance.FontData, fontAppearance.DefaultFont);
            IDefaultColorsAppearance colorAppearance = GetAppearance<IDefaultColorsAppearance>(label, appearance);
            label.Appearance.ForeColor = colorAppearance.DefaultForeground;
            label.Appearance.BackColor = colorAppearance.DefaultBackground;
            // The disabled background is the same as the normal one, so disabling a label changes
            // only its text color.
            label.Appearance.BackColorDisabled = colorAppearance.DefaultBackground;
            IDisabledColorsAppearance disabledAppearance = GetAppearance<IDisabledColorsAppearance>(label, appearance);
            label.Appearance.ForeColorDisabled = disabledAppearance.DisabledForeground;
            // Border color is looked up only if at least one border is still visible after
            // normalization. A label with both borders None keeps its existing border color.
            if (label.BorderStyleInnerResolved != UIElementBorderStyle.None || 
                label.BorderStyleOuterResolved != UIElementBorderStyle.None) {
                IBorderColorAppearance borderAppearance = GetAppearance<IBorderColorAppearance>(label, appearance);
                label.Appearance.BorderColor = borderAppearance.Border;
            }
        }

        /// <summary>
        /// Plain UltraLabel controls get only the shared routine, with no font or color overrides.
        /// </summary>
        private static void ApplyAppearance(UltraLabel label, IAppearance appearance) {
            ApplyAppearanceInternal(label, appearance);
        }

        private static void ApplyAppearance(ThemeLabel label, IAppearance appearance) {
            // The shared routine runs first and sets the default font. Enlarged and bold fonts
            // then replace it.
            ApplyAppearanceInternal(label, appearance);
            // Enlarged wins over bold, so a label that is both enlarged and bold gets the enlarged
            // font. A label that is neither keeps the default font.
            if (label.IsEnlarged) {
                IEnlargedFontAppearance fontAppearance = GetAppearance<IEnlargedFontAppearance>(label, appearance);
                ApplyFont(label.Appearance.FontData, fontAppearance.EnlargedFont);
            }else if (label.IsBold) {
                IBoldFontAppearance fontAppearance = GetAppearance<IBoldFontAppearance>(label, appearance);
                ApplyFont(label.Appearance.FontData, fontAppearance.BoldFont);
            }
        }

        /// <summary>
        /// The fore color follows the direction of the value's change. It replaces the default
        /// foreground set by the shared routine.
        /// </summary>
        private static void ApplyAppearance(AbsoluteColorLabel label, IAppearance appearance) {
            ApplyAppearanceInternal(label, appearance);
            IFieldChangeColorsAppearance colorAppearance = GetAppearance<IFieldChangeColorsAppearance>(label, appearance);
            switch (label.AbsoluteValue) {
                case FieldChange.Neutral:
                    label.Appearance.ForeColor = colorAppearance.NeutralValuePrimary;
                    break;
                case FieldChange.Up:
                    label.Appearance.ForeColor = colorAppearance.PositiveValuePrimary;
                    break;
                case FieldChange.Down:
                    label.Appearance.ForeColor = colorAppearance.NegativeValuePrimary;
                    break;
                // Undefined sets no color, so the default foreground from the shared routine
                // stays. Any other value missing from this switch keeps it too.
                case FieldChange.Undefined:
                    break;
            }
        }
    }
}
