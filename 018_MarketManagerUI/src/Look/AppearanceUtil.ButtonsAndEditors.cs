/*
 * Styles Infragistics labels, buttons, check editors, numeric editors, grid and plain combos,
 * date-time editors and calendar combos from one IAppearance, using overloads chosen by the
 * control's static type. Each worker first calls SetUltraControlBaseDefaults, then reads typed
 * slices of the appearance through GetAppearance<T> (input, disabled, default, error, highlight,
 * selection colours and so on) and writes them into the control's Infragistics Appearance objects.
 * Shared button styling goes through ApplyButtonAppearance. Most workers finish by building a new
 * DrawFilterContainer of paint features and handing it to SetFilter. The Theme* overloads run the
 * plain worker first and then overwrite colours or formats, so that order must be kept.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinSchedule;
using Infragistics.Win.UltraWinStatusBar;

using MarketManager.Ui.Look.Controls;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTabControl;

namespace MarketManager.Ui.Look
{
    /// <summary>
    /// Utility class for setting uniform default look and behavior to the GUI components.
    /// </summary>
    static public partial class AppearanceUtil
    {
        #region apply appearance


        /// <summary>
        /// Shared worker for both label overloads; fonts come from the default-font slice, not the
        /// input font used by editors.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = @"The method only implements several if statements (only one level). Though, the CA1502 complexity warning comes up.")]
        private static void ApplyAppearanceInternal(UltraAutoSizingLabel autoSizingLabel, IAppearance appearance)
        {
            SetUltraControlBaseDefaults(autoSizingLabel);
            // Rendering mode is fixed to GDI+ for every label styled here, whatever it was set to
            // in the designer.
            autoSizingLabel.TextRenderingMode = TextRenderingMode.GDIPlus;
            IDefaultFontAppearance defaultFontAppearance = GetAppearance<IDefaultFontAppearance>(autoSizingLabel, appearance);
            ApplyFont(autoSizingLabel.Appearance.FontData, defaultFontAppearance.DefaultFont);
            IDefaultColorsAppearance defaultColorsAppearance = GetAppearance<IDefaultColorsAppearance>(autoSizingLabel, appearance);
            autoSizingLabel.Appearance.BackColor = defaultColorsAppearance.DefaultBackground;
            autoSizingLabel.Appearance.ForeColor = defaultColorsAppearance.DefaultForeground;
            // The disabled background equals the normal one, so disabling a label changes only its
            // text colour.
            autoSizingLabel.Appearance.BackColorDisabled = defaultColorsAppearance.DefaultBackground;
            IDisabledColorsAppearance disabledColorsAppearance = GetAppearance<IDisabledColorsAppearance>(autoSizingLabel, appearance);
            autoSizingLabel.Appearance.ForeColorDisabled = disabledColorsAppearance.DisabledForeground;
            IBorderColorAppearance borderColorAppearance = GetAppearance<IBorderColorAppearance>(autoSizingLabel, appearance);
            autoSizingLabel.Appearance.BorderColor = borderColorAppearance.Border;
        }

        /// <summary>
        /// The plain label overload only forwards; the Theme overload adds the alternate-colour
        /// step on top.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = @"Validation of parameter 'autoSizingLabel' performed by (private) worker method called here.")]
        private static void ApplyAppearance(UltraAutoSizingLabel autoSizingLabel, IAppearance appearance)
        {
            ApplyAppearanceInternal(autoSizingLabel, appearance);
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = @"Validation of parameter 'autoSizingLabel' performed by (private) worker methods called here.")]
        private static void ApplyAppearance(ThemeAutoSizingLabel autoSizingLabel, IAppearance appearance)
        {
            // The worker runs first so the alternate colours below overwrite the default back and
            // fore colours it set; disabled and border colours stay as the worker left them.
            ApplyAppearanceInternal(autoSizingLabel, appearance);

            // Only IsAlternate labels are recoloured; others keep the default colours, and
            // reapplying after IsAlternate changes switches between the two sets.
            if (autoSizingLabel.IsAlternate)
            {
                IAlternateColorsAppearance alternateColorsAppearance = GetAppearance<IAlternateColorsAppearance>(autoSizingLabel, appearance);
                autoSizingLabel.Appearance.BackColor = alternateColorsAppearance.AlternateBackground;
                autoSizingLabel.Appearance.ForeColor = alternateColorsAppearance.AlternateForeground;
            }
        }
        /// <summary>
        /// Applies AppearanceUtil specified appearance to a UltraButton.
        /// </summary>
        /// <param name="button">The button media for the specified appearance.</param>
        /// <param name="appearance">The appearance to apply.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = @"The method only implements several if statements (only one level). Though, the CA1502 complexity warning comes up.")]

        private static void ApplyAppearance(UltraButton button, IAppearance appearance)
        {
            // Buttons get flat style with flat mode and hot tracking switched off before the
            // shared button helper fills the normal and pressed appearances.
            SetUltraControlBaseDefaults(button);
            button.ButtonStyle = UIElementButtonStyle.Flat;
            button.UseFlatMode = DefaultableBoolean.False;
            button.UseHotTracking = DefaultableBoolean.False;
            // The pressed appearance is passed as the second appearance, so the helper styles both
            // the resting and the pressed state in one call.
            ApplyButtonAppearance(button, button.Appearance, button.PressedAppearance, appearance);

            IFocusAppearance focusAppearance;
            // Each call builds a fresh container holding only the features added below; the focus
            // rectangle is added only when TryGetFocusAppearance finds a focus slice.
            DrawFilterContainer drawFilterContainer = new DrawFilterContainer(button);

            if (TryGetFocusAppearance(appearance, out focusAppearance))
            {
                drawFilterContainer.AddFeature(new FocusRectangleFeature(focusAppearance));
            }
            // The accept-button feature is added on every call and receives the whole appearance
            // rather than one slice.
            drawFilterContainer.AddFeature(new AcceptButtonFeature(appearance));

            SetFilter(button, drawFilterContainer);
        }

        /// <summary>
        /// Applies AppearanceUtil specified appearance to a UltraCheckEditor.
        /// </summary>
        /// <param name="checkEditor">The check editor media for the specified appearance.</param>
        /// <param name="appearance">The appearance to apply.</param>
        private static void ApplyAppearance(UltraCheckEditor checkEditor, IAppearance appearance)
        {
            // The check editor is styled two ways depending on its Style, which must already be
            // set before this call.
            SetUltraControlBaseDefaults(checkEditor);

            // Style (button or editor style)
            if (checkEditor.Style == EditCheckStyle.Button)
            {
                // In button style the CheckedAppearance plays the role the pressed appearance
                // plays for UltraButton, so the checked state is drawn like a pressed button.
                ApplyButtonAppearance(checkEditor, checkEditor.Appearance, checkEditor.CheckedAppearance, appearance);
            }
            else
            {
                // In editor style the text uses the input font but default colours, unlike the
                // numeric and combo editors, which use input colours for their background.
                IInputAppearance inputAppearance = GetAppearance<IInputAppearance>(checkEditor, appearance);
                ApplyFont(checkEditor.Appearance.FontData, inputAppearance.InputFont);
                IDefaultColorsAppearance defaultColorsAppearance = GetAppearance<IDefaultColorsAppearance>(checkEditor, appearance);
                checkEditor.Appearance.BackColor = defaultColorsAppearance.DefaultBackground;
                // As with labels, the disabled background matches the normal one and only the text
                // switches to the disabled colour.
                checkEditor.Appearance.BackColorDisabled = defaultColorsAppearance.DefaultBackground;
                checkEditor.Appearance.ForeColor = defaultColorsAppearance.DefaultForeground;
                IDisabledColorsAppearance disabledColorsAppearance = GetAppearance<IDisabledColorsAppearance>(checkEditor, appearance);
                checkEditor.Appearance.ForeColorDisabled = disabledColorsAppearance.DisabledForeground;
            }

            // Use a custom draw filter
            {
                IFocusAppearance focusAppearance;
                // Both check styles share this filter: optional focus rectangle plus an
                // image-painter feature fed with the whole appearance.
                DrawFilterContainer drawFilterContainer = new DrawFilterContainer(checkEditor);
                if (TryGetFocusAppearance(appearance, out focusAppearance))
                {
                    drawFilterContainer.AddFeature(new FocusRectangleFeature(focusAppearance));
                }
                drawFilterContainer.AddFeature(new ImagePainterFeature(appearance));
                SetFilter(checkEditor, drawFilterContainer);
            }
        }

        /// <summary>
        /// Applies AppearanceUtil specified appearance to an UltraNumericEditor.
        /// </summary>
        /// <param name="numericEditor">The numeric editor media for the specified appearance.</param>
        /// <param name="appearance">The appearance to apply.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = @"The method only implements several if statements (only one level). Though, the CA1502 complexity warning comes up.")]
        private static void ApplyAppearanceInternal(UltraNumericEditor numericEditor, IAppearance appearance)
        {
            // Shared worker for both numeric overloads; button and border styles are mapped from
            // their current values through the theme helpers rather than set outright.
            SetUltraControlBaseDefaults(numericEditor);
            // GetThemeButtonStyle receives the control as well as its current style, while
            // GetThemeBorderStyle receives only the current style.
            numericEditor.ButtonStyle = GetThemeButtonStyle(numericEditor, numericEditor.ButtonStyle);
            numericEditor.BorderStyle = GetThemeBorderStyle(numericEditor.BorderStyle);
            numericEditor.DisplayStyle = EmbeddableElementDisplayStyle.Default;
            // With WrapAtLimits, spinning past the maximum continues at the minimum and the
            // reverse.
            numericEditor.SpinWrapBehavior = SpinWrapBehavior.WrapAtLimits;

            IInputAppearance inputAppearance = GetAppearance<IInputAppearance>(numericEditor, appearance);
            IDisabledColorsAppearance disabledColorsAppearance = GetAppearance<IDisabledColorsAppearance>(numericEditor, appearance);

            ApplyFont(numericEditor.Appearance.FontData, inputAppearance.InputFont);
            // A read-only editor is painted with the disabled colours even though it is enabled,
            // so it looks the same as a disabled one.
            if (numericEditor.ReadOnly)
            {
                numericEditor.Appearance.BackColor = disabledColorsAppearance.DisabledBackground;
                numericEditor.Appearance.ForeColor = disabledColorsAppearance.DisabledForeground;
            }
            else
            {
                numericEditor.Appearance.BackColor = inputAppearance.InputBackground;
                numericEditor.Appearance.ForeColor = inputAppearance.InputForeground;
            }
            // Disabled colours are set regardless of ReadOnly, so an actually disabled editor
            // looks the same either way.
            numericEditor.Appearance.BackColorDisabled = disabledColorsAppearance.DisabledBackground;
            numericEditor.Appearance.ForeColorDisabled = disabledColorsAppearance.DisabledForeground;

            numericEditor.Appearance.BorderColor = inputAppearance.InputBorder;
            // Both border colour and its 3D base use the input border, so 3D border styles draw in
            // a single colour.
            numericEditor.Appearance.BorderColor3DBase = inputAppearance.InputBorder;

            // Spin buttons are styled through the three-argument helper, which takes only the
            // button appearance and no pressed appearance.
            ApplyButtonAppearance(numericEditor, numericEditor.ButtonAppearance, appearance);
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = @"Validation of parameter 'numericEditor' performed by workor method called here.")]
        private static void ApplyAppearance(UltraNumericEditor numericEditor, IAppearance appearance)
        {
            ApplyAppearanceInternal(numericEditor, appearance);
        }

        /// <summary>
        /// The Theme overload lets state flags override the colours the worker chose, including the
        /// read-only colours.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = @"Validation of parameter 'numericEditor' performed by workor method called here.")]
        private static void ApplyAppearance(ThemeNumericEditor numericEditor, IAppearance appearance)
        {
            ApplyAppearanceInternal(numericEditor, appearance);
            // Error wins over highlight: with IsError and IsHighlighted both true, only the error
            // colours are applied; with neither, the worker's colours remain.
            if (numericEditor.IsError)
            {
                IErrorColorsAppearance errorColorsAppearance = GetAppearance<IErrorColorsAppearance>(numericEditor, appearance);
                numericEditor.Appearance.BackColor = errorColorsAppearance.ErrorBackground;
                numericEditor.Appearance.ForeColor = errorColorsAppearance.ErrorForeground;
            }
            else if (numericEditor.IsHighlighted)
            {
                IHighlightColorsAppearance highlightColorsAppearance = GetAppearance<IHighlightColorsAppearance>(numericEditor, appearance);
                numericEditor.Appearance.BackColor = highlightColorsAppearance.HighlightBackground;
                numericEditor.Appearance.ForeColor = highlightColorsAppearance.HighlightForeground;
            }
        }

        /// <summary>
        /// Applies AppearanceUtil specified appearance to an UltraCombo.
        /// </summary>
        /// <param name="ultraCombo">The combo media for the specified appearance.</param>
        /// <param name="appearance">The appearance to apply.</param>
        private static void ApplyAppearanceInternal(UltraCombo ultraCombo, IAppearance appearance)
        {
            // Grid combo worker; the edit portion and the drop-down grid (DisplayLayout) are
            // coloured separately, so both must be kept in step when changing colours.
            SetUltraControlBaseDefaults(ultraCombo);
            ultraCombo.DisplayStyle = EmbeddableElementDisplayStyle.WindowsVista;
            // Header style is set to Standard before the header colours are applied further down.
            ultraCombo.DisplayLayout.Override.HeaderStyle = HeaderStyle.Standard;
            ultraCombo.BorderStyle = GetThemeBorderStyle(ultraCombo.BorderStyle);

            IDisabledColorsAppearance disabledColorsAppearance = GetAppearance<IDisabledColorsAppearance>(ultraCombo, appearance);
            IInputAppearance inputAppearance = GetAppearance<IInputAppearance>(ultraCombo, appearance);

            // main combo
            ultraCombo.Appearance.BackColor = inputAppearance.InputBackground;
            ultraCombo.Appearance.ForeColor = inputAppearance.InputForeground;
            ultraCombo.Appearance.BackColorDisabled = disabledColorsAppearance.DisabledBackground;
            ultraCombo.Appearance.ForeColorDisabled = disabledColorsAppearance.DisabledForeground;
            ultraCombo.Appearance.BorderColor = inputAppearance.InputBorder;
            ultraCombo.Appearance.BorderColor3DBase = inputAppearance.InputBorder;

            // drop down combo and cells
            ultraCombo.DisplayLayout.Appearance.BackColor = inputAppearance.InputBackground;
            // DisplayLayout.Appearance covers the drop-down grid as a whole; it gets the same
            // input and disabled colours as the edit portion.
            ultraCombo.DisplayLayout.Appearance.ForeColor = inputAppearance.InputForeground;
            ultraCombo.DisplayLayout.Appearance.BackColorDisabled = disabledColorsAppearance.DisabledBackground;
            ultraCombo.DisplayLayout.Appearance.ForeColorDisabled = disabledColorsAppearance.DisabledForeground;
            ultraCombo.DisplayLayout.Appearance.BorderColor = inputAppearance.InputBorder;

            // drop down scroll colors
            IScrollbarColorsAppearance scrollbarColorsAppearance;
            // The scroll-bar colours are only set when the Try call finds them.
            if (TryGetScrollbarColorsAppearance(appearance, out scrollbarColorsAppearance))
            {
                // Scroll bar background, foreground and both border colours all come from the
                // scroll-bar slice.
                ultraCombo.DisplayLayout.ScrollBarLook.Appearance.BackColor = scrollbarColorsAppearance.ScrollbarBackground;
                ultraCombo.DisplayLayout.ScrollBarLook.Appearance.ForeColor = scrollbarColorsAppearance.ScrollbarForeground;
                ultraCombo.DisplayLayout.ScrollBarLook.Appearance.BorderColor = scrollbarColorsAppearance.ScrollbarBorder;
                ultraCombo.DisplayLayout.ScrollBarLook.Appearance.BorderColor3DBase = scrollbarColorsAppearance.ScrollbarBorder;
                // The track colour is derived from the scroll-bar foreground through GetNegativ
                // rather than taken directly from the slice.
                ultraCombo.DisplayLayout.ScrollBarLook.TrackAppearance.BackColor = GetNegativ(scrollbarColorsAppearance.ScrollbarForeground);
            }

            // drop down cells
            Infragistics.Win.Appearance cellAppearance = new Infragistics.Win.Appearance();
            cellAppearance.BackColor = inputAppearance.InputBackground;
            cellAppearance.ForeColor = inputAppearance.InputForeground;
            cellAppearance.BackColorDisabled = disabledColorsAppearance.DisabledBackground;
            cellAppearance.ForeColorDisabled = disabledColorsAppearance.DisabledForeground;
            // A new Appearance object replaces whatever CellAppearance the combo had, so cell
            // settings made elsewhere before this call are lost.
            ultraCombo.DisplayLayout.Override.CellAppearance = cellAppearance;

            // fonts of main combo, cells
            ApplyFont(ultraCombo.DisplayLayout.Appearance.FontData, inputAppearance.InputFont);
            // The same input font goes to both the drop-down layout and the edit portion.
            ApplyFont(ultraCombo.Appearance.FontData, inputAppearance.InputFont);

            // header
            ITableHeaderAppearance tableHeaderAppearance = GetAppearance<ITableHeaderAppearance>(ultraCombo, appearance);
            // Headers use their own table-header slice for colours and font rather than the input
            // colours.
            ultraCombo.DisplayLayout.Override.HeaderAppearance.BackColor = tableHeaderAppearance.TableHeaderBackground;
            ultraCombo.DisplayLayout.Override.HeaderAppearance.ForeColor = tableHeaderAppearance.TableHeaderForeground;
            ApplyFont(ultraCombo.DisplayLayout.Override.HeaderAppearance.FontData, tableHeaderAppearance.TableHeaderFont);

            // selected cell colors
            ISelectionColorsAppearance selectionColors = GetAppearance<ISelectionColorsAppearance>(ultraCombo, appearance);

            // The drop-down button gets the shared button styling through the three-argument
            // helper.
            ApplyButtonAppearance(ultraCombo, ultraCombo.ButtonAppearance, appearance);

            IFocusAppearance focusAppearance;
            // Image painter, drop-down grid and focus features are always added; the focus
            // rectangle depends on the Try call.
            DrawFilterContainer drawFilterContainer = new DrawFilterContainer(ultraCombo);
            if (TryGetFocusAppearance(appearance, out focusAppearance))
            {
                drawFilterContainer.AddFeature(new FocusRectangleFeature(focusAppearance));
            }
            drawFilterContainer.AddFeature(new ImagePainterFeature(appearance));
            drawFilterContainer.AddFeature(new DropDownGridFeature(appearance));
            drawFilterContainer.AddFeature(new FocusFeature(appearance));
            // The scroll-bar feature is added only when the earlier Try call left a non-null
            // slice, matching the colours set above.
            if (scrollbarColorsAppearance != null)
                drawFilterContainer.AddFeature(new ScrollBarFeature(scrollbarColorsAppearance));

            SetFilter(ultraCombo, drawFilterContainer);
        }
        /// <summary>
        /// The plain combo overload only forwards to the worker.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = @"Validation of parameter 'combo' performed by workor method called here.")]
        private static void ApplyAppearance(UltraCombo combo, IAppearance appearance)
        {
            ApplyAppearanceInternal(combo, appearance);
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = @"Validation of parameter 'combo' performed by workor method called here.")]
        private static void ApplyAppearance(ThemeCombo combo, IAppearance appearance)
        {
            // The worker's input colours on the edit portion are overwritten here; the drop-down
            // grid keeps them.
            ApplyAppearanceInternal(combo, appearance);
            // Same precedence as the numeric editor: error colours first, otherwise highlight
            // colours, otherwise nothing is changed.
            if (combo.IsError)
            {
                IErrorColorsAppearance errorColorsAppearance = GetAppearance<IErrorColorsAppearance>(combo, appearance);
                combo.Appearance.BackColor = errorColorsAppearance.ErrorBackground;
                combo.Appearance.ForeColor = errorColorsAppearance.ErrorForeground;
            }
            else if (combo.IsHighlighted)
            {
                IHighlightColorsAppearance highlightColorsAppearance = GetAppearance<IHighlightColorsAppearance>(combo, appearance);
                combo.Appearance.BackColor = highlightColorsAppearance.HighlightBackground;
                combo.Appearance.ForeColor = highlightColorsAppearance.HighlightForeground;
            }
        }

        /// <summary>
        /// Applies AppearanceUtil specified appearance to an UltraComboEditor.
        /// </summary>
        /// <param name="comboEditor">The combo editor media for the specified appearance.</param>
        /// <param name="appearance">The appearance to apply.</param>
        private static void ApplyAppearanceInternal(UltraComboEditor comboEditor, IAppearance appearance)
        {
            // Worker for the plain combo editor; its drop-down items are styled through
            // ItemAppearance instead of a grid layout.
            SetUltraControlBaseDefaults(comboEditor);
            comboEditor.ButtonStyle = GetThemeButtonStyle(comboEditor, comboEditor.ButtonStyle);
            comboEditor.BorderStyle = GetThemeBorderStyle(comboEditor.BorderStyle);

            IDisabledColorsAppearance disabledColorsAppearance = GetAppearance<IDisabledColorsAppearance>(comboEditor, appearance);
            IInputAppearance inputAppearance = GetAppearance<IInputAppearance>(comboEditor, appearance);

            // edit area
            comboEditor.Appearance.BackColor = inputAppearance.InputBackground;
            // Unlike the numeric editor there is no read-only branch; the edit area always uses
            // input colours when enabled.
            comboEditor.Appearance.BackColorDisabled = disabledColorsAppearance.DisabledBackground;
            comboEditor.Appearance.BorderColor = inputAppearance.InputBorder;
            comboEditor.Appearance.ForeColor = inputAppearance.InputForeground;
            comboEditor.Appearance.ForeColorDisabled = disabledColorsAppearance.DisabledForeground;

            ApplyFont(comboEditor.Appearance.FontData, inputAppearance.InputFont);

            // drop down items
            comboEditor.ItemAppearance.BackColor = inputAppearance.InputBackground;
            // Items repeat the edit-area colours and border so the list matches the edit field.
            comboEditor.ItemAppearance.BackColorDisabled = disabledColorsAppearance.DisabledBackground;
            comboEditor.ItemAppearance.ForeColor = inputAppearance.InputForeground;
            comboEditor.ItemAppearance.ForeColorDisabled = disabledColorsAppearance.DisabledForeground;
            comboEditor.ItemAppearance.BorderColor = inputAppearance.InputBorder;
            comboEditor.ItemAppearance.BorderColor3DBase = inputAppearance.InputBorder;

            // Items get the input font separately; the edit-area font is not passed down to them
            // here.
            ApplyFont(comboEditor.ItemAppearance.FontData, inputAppearance.InputFont);

            // The drop-down button is styled through the shared three-argument button helper.
            ApplyButtonAppearance(comboEditor, comboEditor.ButtonAppearance, appearance);


            // Like the grid combo, the scroll-bar colours are only used when the Try call finds
            // them; here they only feed the scroll-bar draw feature.
            IScrollbarColorsAppearance scrollbarColorsAppearance;
            // The result of the Try call is kept in a flag and tested below, instead of the out
            // value.
            bool hasScrollbarColorsAppearance = TryGetScrollbarColorsAppearance(appearance, out scrollbarColorsAppearance);

            IFocusAppearance focusAppearance;
            DrawFilterContainer drawFilterContainer = new DrawFilterContainer(comboEditor);
            if (TryGetFocusAppearance(appearance, out focusAppearance))
            {
                drawFilterContainer.AddFeature(new FocusRectangleFeature(focusAppearance));
            }
            if (hasScrollbarColorsAppearance)
            {
                drawFilterContainer.AddFeature(new ScrollBarFeature(scrollbarColorsAppearance));
            }

            // The filter holds at most the focus rectangle and scroll-bar features, depending on
            // what the two Try calls found.
            SetFilter(comboEditor, drawFilterContainer);
        }

        /// <summary>
        /// Applies AppearanceUtil specified appearance to an UltraComboEditor.
        /// </summary>
        /// <param name="comboEditor">The combo editor media for the specified appearance.</param>
        /// <param name="appearance">The appearance to apply.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = @"Validation of parameter 'comboEditor' performed by (private) worker methods called here.")]
        private static void ApplyAppearance(UltraComboEditor comboEditor, IAppearance appearance)
        {
            // Only a plain overload exists for the combo editor, forwarding straight to the
            // worker.
            ApplyAppearanceInternal(comboEditor, appearance);
        }

        /// <summary>
        /// Applies AppearanceUtil specified appearance to an UltraDateTimeEditor.
        /// </summary>
        /// <param name="dateTimeEditor">The date time editor media for the specified appearance.</param>
        /// <param name="appearance">The appearance to apply.</param>
        private static void ApplyAppearanceInternal(UltraDateTimeEditor dateTimeEditor, IAppearance appearance)
        {
            // Worker for the date-time editor, which is only accepted as a time editor: it is
            // forced to an hours:minutes mask with spin buttons and no drop-down.
            SetUltraControlBaseDefaults(dateTimeEditor);

            // Any drop-down button setting other than Never is rejected; for example a designer
            // value of Always shows the error box and then throws, after only the base defaults
            // were applied.
            if (dateTimeEditor.DropDownButtonDisplayStyle != Infragistics.Win.ButtonDisplayStyle.Never)
            {
                string errorMessage = "UltraDateTimeEditor wird für die Auswahl eines Datums verwendet." + Environment.NewLine +
                    "Control ersetzen durch UltraCalendarCombo bzw. ThemeCalendarCombo.";

                // The message box is shown before the exception, with no owner window; the
                // exception text is separate from the message shown.
                ThemeMessageBox.ShowError(owner: null, message: errorMessage);

                throw new NotSupportedException("UltraDateTimeEditor is not supported as date selector by AppearanceUtil.");
            }

            // Button and border styles are mapped through the theme helpers only after the check
            // has passed.
            dateTimeEditor.ButtonStyle = GetThemeButtonStyle(dateTimeEditor, dateTimeEditor.ButtonStyle);
            dateTimeEditor.BorderStyle = GetThemeBorderStyle(dateTimeEditor.BorderStyle);

            dateTimeEditor.DisplayStyle = EmbeddableElementDisplayStyle.Default;
            // Setting Never here means a later reapply on the same control passes the check above.
            dateTimeEditor.DropDownButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Never;
            // Format HH:mm shows 24-hour time, and the mask restricts input to hours and minutes;
            // the Theme overload may replace both afterwards.
            dateTimeEditor.FormatString = @"HH:mm";
            dateTimeEditor.MaskInput = @"{LOC}hh:mm";
            dateTimeEditor.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;

            IInputAppearance inputAppearance = GetAppearance<IInputAppearance>(dateTimeEditor, appearance);
            IDisabledColorsAppearance disabledColorsAppearance = GetAppearance<IDisabledColorsAppearance>(dateTimeEditor, appearance);

            // edit area
            ApplyFont(dateTimeEditor.Appearance.FontData, inputAppearance.InputFont);
            // As in the numeric editor, read-only uses the disabled colours while enabled.
            if (dateTimeEditor.ReadOnly)
            {
                dateTimeEditor.Appearance.BackColor = disabledColorsAppearance.DisabledBackground;
                dateTimeEditor.Appearance.ForeColor = disabledColorsAppearance.DisabledForeground;
            }
            else
            {
                dateTimeEditor.Appearance.BackColor = inputAppearance.InputBackground;
                dateTimeEditor.Appearance.ForeColor = inputAppearance.InputForeground;
            }

            // Disabled colours and the single-colour border are set regardless of ReadOnly.
            dateTimeEditor.Appearance.BackColorDisabled = disabledColorsAppearance.DisabledBackground;
            dateTimeEditor.Appearance.ForeColorDisabled = disabledColorsAppearance.DisabledForeground;
            dateTimeEditor.Appearance.BorderColor = inputAppearance.InputBorder;
            dateTimeEditor.Appearance.BorderColor3DBase = inputAppearance.InputBorder;

            // popup
            dateTimeEditor.DropDownAppearance.BackColor = inputAppearance.InputBackground;
            dateTimeEditor.DropDownAppearance.ForeColor = inputAppearance.InputForeground;
            dateTimeEditor.DropDownAppearance.BackColorDisabled = disabledColorsAppearance.DisabledBackground;
            dateTimeEditor.DropDownAppearance.ForeColorDisabled = disabledColorsAppearance.DisabledForeground;
            dateTimeEditor.DropDownAppearance.BorderColor = inputAppearance.InputBorder;
            dateTimeEditor.DropDownAppearance.BorderColor3DBase = inputAppearance.InputBorder;

            // The button slice is fetched only to test it; when GetAppearance returns null the
            // spin buttons keep their current look.
            IButtonAppearance buttonAppearance = GetAppearance<IButtonAppearance>(dateTimeEditor, appearance);
            if (buttonAppearance != null)
            {
                ApplyButtonAppearance(dateTimeEditor, dateTimeEditor.ButtonAppearance, appearance);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = @"Validation of parameter 'dateTimeEditor' performed by (private) worker methods called here.")]
        private static void ApplyAppearance(UltraDateTimeEditor dateTimeEditor, IAppearance appearance)
        {
            // The plain overload only forwards; the Theme overload adds state colours and format
            // overrides.
            ApplyAppearanceInternal(dateTimeEditor, appearance);
        }

        [SuppressMessage("Microsoft.Design", @"CA1062:Validate arguments of public methods", MessageId = @"0", Justification = @"Validation of parameter 'dateTimeEditor' performed by (private) worker methods called here.")]
        private static void ApplyAppearance(ThemeDateTimeEditor dateTimeEditor, IAppearance appearance)
        {
            // Colours follow the same error-over-highlight order as the other Theme editors,
            // overwriting the worker's read-only or input colours.
            ApplyAppearanceInternal(dateTimeEditor, appearance);
            if (dateTimeEditor.IsError)
            {
                IErrorColorsAppearance errorColorsAppearance = GetAppearance<IErrorColorsAppearance>(dateTimeEditor, appearance);
                dateTimeEditor.Appearance.BackColor = errorColorsAppearance.ErrorBackground;
                dateTimeEditor.Appearance.ForeColor = errorColorsAppearance.ErrorForeground;
            }
            else if (dateTimeEditor.IsHighlighted)
            {
                IHighlightColorsAppearance highlightColorsAppearance = GetAppearance<IHighlightColorsAppearance>(dateTimeEditor, appearance);
                dateTimeEditor.Appearance.BackColor = highlightColorsAppearance.HighlightBackground;
                dateTimeEditor.Appearance.ForeColor = highlightColorsAppearance.HighlightForeground;
            }

            // A non-empty ThemeFormatString or ThemeMaskInput replaces the HH:mm defaults the
            // worker just set; null or empty leaves the defaults in place.
            if (!string.IsNullOrEmpty(dateTimeEditor.ThemeFormatString))
            {
                dateTimeEditor.FormatString = dateTimeEditor.ThemeFormatString;
            }
            if (!string.IsNullOrEmpty(dateTimeEditor.ThemeMaskInput))
            {
                dateTimeEditor.MaskInput = dateTimeEditor.ThemeMaskInput;
            }
        }

        /// <summary>
        /// Applies AppearanceUtil specified appearance to an UltraCalendarCombo.
        /// </summary>
        /// <param name="ultraCalendarCombo">The calendar combo media for the specified appearance.</param>
        /// <param name="appearance">The appearance to apply.</param>
        private static void ApplyAppearanceInternal(UltraCalendarCombo ultraCalendarCombo, IAppearance appearance)
        {
            // Calendar combo worker; the edit area, drop-down, month popup, calendar days and five
            // button areas are styled separately from the same slices.
            SetUltraControlBaseDefaults(ultraCalendarCombo);
            ultraCalendarCombo.ButtonStyle = GetThemeButtonStyle(ultraCalendarCombo, ultraCalendarCombo.ButtonStyle);
            // The border style is mapped from BorderStyleResolved, not from the BorderStyle
            // property it is written back to.
            ultraCalendarCombo.BorderStyle = GetThemeBorderStyle(ultraCalendarCombo.BorderStyleResolved);

            IInputAppearance inputAppearance = GetAppearance<IInputAppearance>(ultraCalendarCombo, appearance);
            IDisabledColorsAppearance disabledColorsAppearance = GetAppearance<IDisabledColorsAppearance>(ultraCalendarCombo, appearance);

            // edit area
            ApplyFont(ultraCalendarCombo.Appearance.FontData, inputAppearance.InputFont);
            ultraCalendarCombo.Appearance.BackColor = inputAppearance.InputBackground;
            ultraCalendarCombo.Appearance.ForeColor = inputAppearance.InputForeground;
            ultraCalendarCombo.Appearance.BackColorDisabled = disabledColorsAppearance.DisabledBackground;
            ultraCalendarCombo.Appearance.ForeColorDisabled = disabledColorsAppearance.DisabledForeground;

            // Month headers take the input colours, so they blend with the day area rather than
            // the header colours used by the grid combo.
            ultraCalendarCombo.CalendarLook.MonthHeaderAppearance.BackColor = inputAppearance.InputBackground;
            ultraCalendarCombo.CalendarLook.MonthHeaderAppearance.ForeColor = inputAppearance.InputForeground;
            ultraCalendarCombo.CalendarLook.MonthHeaderAppearance.BackColorDisabled = disabledColorsAppearance.DisabledBackground;
            ultraCalendarCombo.CalendarLook.MonthHeaderAppearance.ForeColorDisabled = disabledColorsAppearance.DisabledForeground;
            ultraCalendarCombo.Appearance.BorderColor = inputAppearance.InputBorder;
            ultraCalendarCombo.Appearance.BorderColor3DBase = inputAppearance.InputBorder;

            // drop down appearance
            ApplyFont(ultraCalendarCombo.DropDownAppearance.FontData, inputAppearance.InputFont);
            // Drop-down and month popup each get the input font and colours separately; no font is
            // applied to the calendar look itself here.
            ultraCalendarCombo.DropDownAppearance.BackColor = inputAppearance.InputBackground;
            ultraCalendarCombo.DropDownAppearance.ForeColor = inputAppearance.InputForeground;
            ultraCalendarCombo.DropDownAppearance.BackColorDisabled = disabledColorsAppearance.DisabledBackground;
            ultraCalendarCombo.DropDownAppearance.ForeColorDisabled = disabledColorsAppearance.DisabledForeground;

            // month view appearance
            ApplyFont(ultraCalendarCombo.MonthPopupAppearance.FontData, inputAppearance.InputFont);
            ultraCalendarCombo.MonthPopupAppearance.BackColor = inputAppearance.InputBackground;
            ultraCalendarCombo.MonthPopupAppearance.ForeColor = inputAppearance.InputForeground;
            ultraCalendarCombo.MonthPopupAppearance.BackColorDisabled = disabledColorsAppearance.DisabledBackground;
            ultraCalendarCombo.MonthPopupAppearance.ForeColorDisabled = disabledColorsAppearance.DisabledForeground;

            ISelectionColorsAppearance selectionColors = GetAppearance<ISelectionColorsAppearance>(ultraCalendarCombo, appearance);
            // The selected day uses the selection slice, while plain days below use input colours.
            ultraCalendarCombo.CalendarLook.SelectedDayAppearance.BackColor = selectionColors.SelectionBackground;
            ultraCalendarCombo.CalendarLook.SelectedDayAppearance.ForeColor = selectionColors.SelectionForeground;

            ultraCalendarCombo.CalendarLook.DayAppearance.BackColor = inputAppearance.InputBackground;
            ultraCalendarCombo.CalendarLook.DayAppearance.ForeColor = inputAppearance.InputForeground;
            ultraCalendarCombo.CalendarLook.DayAppearance.BackColorDisabled = disabledColorsAppearance.DisabledBackground;
            ultraCalendarCombo.CalendarLook.DayAppearance.ForeColorDisabled = disabledColorsAppearance.DisabledForeground;

            IHighlightColorsAppearance highlightColorsAppearance = GetAppearance<IHighlightColorsAppearance>(ultraCalendarCombo, appearance);
            // Today is marked with the highlight colours, the same slice the Theme editors use for
            // IsHighlighted.
            ultraCalendarCombo.CalendarLook.TodayAppearance.BackColor = highlightColorsAppearance.HighlightBackground;
            ultraCalendarCombo.CalendarLook.TodayAppearance.ForeColor = highlightColorsAppearance.HighlightForeground;

            // Trailing days from neighbouring months only get the disabled text colour; their
            // background stays as set elsewhere.
            ultraCalendarCombo.CalendarLook.TrailingDayAppearance.ForeColor = disabledColorsAppearance.DisabledForeground;

            // Each of the five button appearances goes through the shared three-argument helper,
            // so they all look alike.
            ApplyButtonAppearance(ultraCalendarCombo, ultraCalendarCombo.DateButtonAppearance, appearance);
            ApplyButtonAppearance(ultraCalendarCombo, ultraCalendarCombo.DateButtonAreaAppearance, appearance);
            ApplyButtonAppearance(ultraCalendarCombo, ultraCalendarCombo.MonthScrollButtonAppearance, appearance);
            ApplyButtonAppearance(ultraCalendarCombo, ultraCalendarCombo.ScrollButtonAppearance, appearance);
            ApplyButtonAppearance(ultraCalendarCombo, ultraCalendarCombo.YearScrollButtonAppearance, appearance);

            IFocusAppearance focusAppearance;
            DrawFilterContainer drawFilterContainer = new DrawFilterContainer(ultraCalendarCombo);
            if (TryGetFocusAppearance(appearance, out focusAppearance))
            {
                drawFilterContainer.AddFeature(new FocusRectangleFeature(focusAppearance));
            }
            // The calendar feature receives the whole appearance and is always added; the focus
            // rectangle depends on the Try call.
            drawFilterContainer.AddFeature(new CalendarFeature(appearance));

            SetFilter(ultraCalendarCombo, drawFilterContainer);
        }
        #endregion
    }
}
