/*
 * Applies a theme's IAppearance to Infragistics editors, calendars, option sets, status bars,
 * panels, group boxes and scroll bars. Each base overload calls SetUltraControlBaseDefaults and
 * reads colour groups through GetAppearance<T>. Most then build a DrawFilterContainer, add
 * features such as the focus rectangle only when the theme supplies their colours, and install it
 * with SetFilter. Each Theme* overload first runs the matching base routine through a cast and
 * then overwrites Appearance.BackColor and ForeColor with error or highlight colours, so the base
 * routine must run first. Panels and group boxes can pass the appearance on to their child
 * controls when recursive is true.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.UltraWinListView;
using Infragistics.Win.UltraWinMaskedEdit;
using Infragistics.Win.UltraWinSchedule;
using Infragistics.Win.UltraWinScrollBar;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinTabControl;
using MarketManager.Ui.Look.Controls;
using UltraGroupBox = Infragistics.Win.Misc.UltraGroupBox;
using UltraPanel = Infragistics.Win.Misc.UltraPanel;

namespace MarketManager.Ui.Look
{
    public static partial class AppearanceUtil
    {
        #region UltraCalendarCombo

        /// <summary>
        /// A plain calendar combo has no error or highlight state, so it gets only the shared
        /// internal styling.
        /// </summary>
        private static void ApplyAppearance(UltraCalendarCombo calendarCombo, IAppearance appearance)
        {
            ApplyAppearanceInternal(calendarCombo, appearance);
        }

        private static void ApplyAppearance(ThemeCalendarCombo calendarCombo, IAppearance appearance)
        {
            // The cast selects the UltraCalendarCombo overload, not this one. The base styling
            // must run first because it sets the same Appearance colours that the branches below
            // replace. When IsError and IsHighlighted are both true, only the error colours are
            // applied.
            ApplyAppearanceInternal((UltraCalendarCombo)calendarCombo, appearance);

            if (calendarCombo.IsError)
            {
                IErrorColorsAppearance errorColors = GetAppearance<IErrorColorsAppearance>(calendarCombo, appearance);
                calendarCombo.Appearance.BackColor = errorColors.ErrorBackground;
                calendarCombo.Appearance.ForeColor = errorColors.ErrorForeground;
            }
            else if (calendarCombo.IsHighlighted)
            {
                IHighlightColorsAppearance highlightColors = GetAppearance<IHighlightColorsAppearance>(calendarCombo, appearance);
                calendarCombo.Appearance.BackColor = highlightColors.HighlightBackground;
                calendarCombo.Appearance.ForeColor = highlightColors.HighlightForeground;
            }
        }

        #endregion UltraCalendarCombo

        #region UltraMonthViewMulti

        /// <summary>
        /// Shared by both month view overloads. The main area, month headers, days and the month
        /// popup all take input colours, with disabled colours for the disabled state. The current
        /// day takes highlight colours, selected days take selection colours, and trailing days
        /// take only the disabled foreground.
        /// </summary>
        private static void ApplyAppearanceInternal(UltraMonthViewMulti monthViewMulti, IAppearance appearance)
        {
            SetUltraControlBaseDefaults(monthViewMulti);
            monthViewMulti.ButtonStyle = GetThemeButtonStyle(monthViewMulti, monthViewMulti.ButtonStyle);
            // Reads BorderStyleResolved, the style the control actually draws with, while the text
            // editor below passes its raw BorderStyle.
            monthViewMulti.BorderStyle = GetThemeBorderStyle(monthViewMulti.BorderStyleResolved);

            IInputAppearance inputColors = GetAppearance<IInputAppearance>(monthViewMulti, appearance);
            IDisabledColorsAppearance disabledColors = GetAppearance<IDisabledColorsAppearance>(monthViewMulti, appearance);

            ApplyFont(monthViewMulti.Appearance.FontData, inputColors.InputFont);
            monthViewMulti.Appearance.BackColor = inputColors.InputBackground;
            monthViewMulti.Appearance.ForeColor = inputColors.InputForeground;
            monthViewMulti.Appearance.BackColorDisabled = disabledColors.DisabledBackground;
            monthViewMulti.Appearance.ForeColorDisabled = disabledColors.DisabledForeground;
            monthViewMulti.CalendarLook.MonthHeaderAppearance.BackColor = inputColors.InputBackground;
            monthViewMulti.CalendarLook.MonthHeaderAppearance.ForeColor = inputColors.InputForeground;
            monthViewMulti.CalendarLook.MonthHeaderAppearance.BackColorDisabled = disabledColors.DisabledBackground;
            monthViewMulti.CalendarLook.MonthHeaderAppearance.ForeColorDisabled = disabledColors.DisabledForeground;
            monthViewMulti.CalendarLook.DayAppearance.BackColor = inputColors.InputBackground;
            monthViewMulti.CalendarLook.DayAppearance.ForeColor = inputColors.InputForeground;
            monthViewMulti.CalendarLook.DayAppearance.BackColorDisabled = disabledColors.DisabledBackground;
            monthViewMulti.CalendarLook.DayAppearance.ForeColorDisabled = disabledColors.DisabledForeground;

            IHighlightColorsAppearance highlightColors = GetAppearance<IHighlightColorsAppearance>(monthViewMulti, appearance);
            monthViewMulti.CalendarLook.TodayAppearance.BackColor = highlightColors.HighlightBackground;
            monthViewMulti.CalendarLook.TodayAppearance.ForeColor = highlightColors.HighlightForeground;

            // Only the fore colour of trailing days is set, so days from neighbouring months read
            // like disabled text. Their back colour is left alone.
            monthViewMulti.CalendarLook.TrailingDayAppearance.ForeColor = disabledColors.DisabledForeground;
            monthViewMulti.Appearance.BorderColor = inputColors.InputBorder;
            monthViewMulti.Appearance.BorderColor3DBase = inputColors.InputBorder;

            ISelectionColorsAppearance selectionColors = GetAppearance<ISelectionColorsAppearance>(monthViewMulti, appearance);
            monthViewMulti.CalendarLook.SelectedDayAppearance.BackColor = selectionColors.SelectionBackground;
            monthViewMulti.CalendarLook.SelectedDayAppearance.ForeColor = selectionColors.SelectionForeground;

            ApplyFont(monthViewMulti.MonthPopupAppearance.FontData, inputColors.InputFont);
            monthViewMulti.MonthPopupAppearance.BackColor = inputColors.InputBackground;
            monthViewMulti.MonthPopupAppearance.ForeColor = inputColors.InputForeground;
            monthViewMulti.MonthPopupAppearance.BackColorDisabled = disabledColors.DisabledBackground;
            monthViewMulti.MonthPopupAppearance.ForeColorDisabled = disabledColors.DisabledForeground;

            IButtonAppearance buttonColors = GetAppearance<IButtonAppearance>(monthViewMulti, appearance);
            // The month, plain and year scroll buttons each receive the full appearance through
            // ApplyButtonAppearance. They do not receive the colour groups fetched above.
            ApplyButtonAppearance(monthViewMulti, monthViewMulti.MonthScrollButtonAppearance, appearance);
            ApplyButtonAppearance(monthViewMulti, monthViewMulti.ScrollButtonAppearance, appearance);
            ApplyButtonAppearance(monthViewMulti, monthViewMulti.YearScrollButtonAppearance, appearance);

            // The focus rectangle is added only when TryGetFocusAppearance succeeds. The calendar
            // feature is added every time, after any focus feature.
            DrawFilterContainer drawFilters = new DrawFilterContainer(monthViewMulti);
            IFocusAppearance focusColors;
            if (TryGetFocusAppearance(appearance, out focusColors))
            {
                drawFilters.AddFeature(new FocusRectangleFeature(focusColors));
            }
            drawFilters.AddFeature(new CalendarFeature(appearance));
            SetFilter(monthViewMulti, drawFilters);
        }

        private static void ApplyAppearance(UltraMonthViewMulti monthViewMulti, IAppearance appearance)
        {
            ApplyAppearanceInternal(monthViewMulti, appearance);
        }

        /// <summary>
        /// Unlike the calendar combo and status bar, a themed month view has no highlight branch.
        /// Only IsError changes its colours after base styling.
        /// </summary>
        private static void ApplyAppearance(ThemeMonthViewMulti monthViewMulti, IAppearance appearance)
        {
            ApplyAppearanceInternal((UltraMonthViewMulti)monthViewMulti, appearance);

            if (monthViewMulti.IsError)
            {
                IErrorColorsAppearance errorColors = GetAppearance<IErrorColorsAppearance>(monthViewMulti, appearance);
                monthViewMulti.Appearance.BackColor = errorColors.ErrorBackground;
                monthViewMulti.Appearance.ForeColor = errorColors.ErrorForeground;
            }
        }

        #endregion UltraMonthViewMulti

        #region UltraOptionSet

        /// <summary>
        /// Uses default colours rather than input colours, because an option set reads as surface
        /// text rather than an entry field.
        /// </summary>
        private static void ApplyAppearance(UltraOptionSet optionSet, IAppearance appearance)
        {
            SetUltraControlBaseDefaults(optionSet);

            IInputAppearance inputColors = GetAppearance<IInputAppearance>(optionSet, appearance);
            ApplyFont(optionSet.Appearance.FontData, inputColors.InputFont);
            // Turning off the gradient makes the single BackColor below the whole fill.
            optionSet.Appearance.BackGradientStyle = GradientStyle.None;

            IDefaultColorsAppearance defaultColors = GetAppearance<IDefaultColorsAppearance>(optionSet, appearance);
            optionSet.Appearance.BackColor = defaultColors.DefaultBackground;
            // The disabled background equals the normal background, so disabling an option set
            // only changes its text colour.
            optionSet.Appearance.BackColorDisabled = defaultColors.DefaultBackground;
            optionSet.Appearance.ForeColor = defaultColors.DefaultForeground;

            IDisabledColorsAppearance disabledColors = GetAppearance<IDisabledColorsAppearance>(optionSet, appearance);
            optionSet.Appearance.ForeColorDisabled = disabledColors.DisabledForeground;

            DrawFilterContainer drawFilters = new DrawFilterContainer(optionSet);
            IFocusAppearance focusColors;
            if (TryGetFocusAppearance(appearance, out focusColors))
            {
                drawFilters.AddFeature(new FocusRectangleFeature(focusColors));
            }
            drawFilters.AddFeature(new ImagePainterFeature(appearance));
            SetFilter(optionSet, drawFilters);
        }
        #endregion UltraOptionSet

        #region UltraStatusBar

        /// <summary>
        /// Styles the bar and its shared PanelAppearance with default colours, the default font and
        /// the border colour. Progress panels then get their own styling, and a focus feature and
        /// an image painter feature are installed.
        /// </summary>
        private static void ApplyAppearance(UltraStatusBar statusBar, IAppearance appearance)
        {
            SetUltraControlBaseDefaults(statusBar);

            IDefaultColorsAppearance defaultColors = GetAppearance<IDefaultColorsAppearance>(statusBar, appearance);
            statusBar.Appearance.BackColor = defaultColors.DefaultBackground;
            statusBar.Appearance.ForeColor = defaultColors.DefaultForeground;
            statusBar.PanelAppearance.BackColor = defaultColors.DefaultBackground;
            statusBar.PanelAppearance.ForeColor = defaultColors.DefaultForeground;

            IDefaultFontAppearance defaultFont = GetAppearance<IDefaultFontAppearance>(statusBar, appearance);
            ApplyFont(statusBar.Appearance.FontData, defaultFont.DefaultFont);
            ApplyFont(statusBar.PanelAppearance.FontData, defaultFont.DefaultFont);

            IBorderColorAppearance borderColors = GetAppearance<IBorderColorAppearance>(statusBar, appearance);
            statusBar.Appearance.BorderColor = borderColors.Border;
            statusBar.Appearance.BorderColor3DBase = borderColors.Border;
            statusBar.PanelAppearance.BorderColor = borderColors.Border;
            statusBar.PanelAppearance.BorderColor3DBase = borderColors.Border;

            // Only two panel styles are accepted. Progress panels are styled here, and text panels
            // are left with the bar's PanelAppearance. Any other style throws ApplicationException
            // before the draw filter is installed. For example, a bar with one Text and one
            // Progress panel completes, while adding a panel of any other style stops theming at
            // that panel.
            foreach (UltraStatusPanel panel in statusBar.Panels)
            {
                switch (panel.Style)
                {
                    case PanelStyle.Progress:
                        panel.ProgressBarInfo.Appearance.BackColor = defaultColors.DefaultBackground;
                        panel.ProgressBarInfo.Appearance.ForeColor = defaultColors.DefaultForeground;
                        ApplyFont(panel.ProgressBarInfo.Appearance.FontData, defaultFont.DefaultFont);
                        panel.ProgressBarInfo.Appearance.BorderColor = borderColors.Border;
                        panel.ProgressBarInfo.Appearance.BorderColor3DBase = borderColors.Border;

                        // The progress colours are fetched inside the loop, once per progress
                        // panel. FillAppearance colours the filled part of the bar, and Appearance
                        // above colours the rest.
                        IProgressBarColorsAppearance progressBarColors = GetAppearance<IProgressBarColorsAppearance>(statusBar, appearance);
                        panel.ProgressBarInfo.FillAppearance.BackColor = progressBarColors.ProgressBarBackground;
                        panel.ProgressBarInfo.FillAppearance.ForeColor = progressBarColors.ProgressBarForeground;

                        break;

                    case PanelStyle.Text:
                        break;

                    default:
                        throw new ApplicationException("Unhandeled panel style '" + panel.Style.ToString() + "' in  ApplyAppearance for UltraStatusBar.");
                }
            }

            DrawFilterContainer drawFilters = new DrawFilterContainer(statusBar);
            IFocusAppearance focusColors;
            if (TryGetFocusAppearance(appearance, out focusColors))
            {
                drawFilters.AddFeature(new FocusRectangleFeature(focusColors));
            }
            drawFilters.AddFeature(new ImagePainterFeature(appearance));
            SetFilter(statusBar, drawFilters);
        }

        /// <summary>
        /// The cast selects the UltraStatusBar overload, so all base styling is done before the
        /// overlay. Error or highlight colours replace only statusBar.Appearance, and
        /// PanelAppearance keeps the default colours. Error takes priority over highlight.
        /// </summary>
        private static void ApplyAppearance(ThemeStatusBar statusBar, IAppearance appearance)
        {
            ApplyAppearance((UltraStatusBar)statusBar, appearance);

            if (statusBar.IsError)
            {
                IErrorColorsAppearance errorColors = GetAppearance<IErrorColorsAppearance>(statusBar, appearance);
                statusBar.Appearance.BackColor = errorColors.ErrorBackground;
                statusBar.Appearance.ForeColor = errorColors.ErrorForeground;
            }
            else if (statusBar.IsHighlighted)
            {
                IHighlightColorsAppearance highlightColors = GetAppearance<IHighlightColorsAppearance>(statusBar, appearance);
                statusBar.Appearance.BackColor = highlightColors.HighlightBackground;
                statusBar.Appearance.ForeColor = highlightColors.HighlightForeground;
            }
        }

        #endregion UltraStatusBar

        #region UltraTextEditor

        /// <summary>
        /// Shared by both text editor overloads. The editor takes input colours, disabled colours,
        /// the input border and the input font, and then its edit buttons are styled.
        /// </summary>
        private static void ApplyAppearanceInternal(UltraTextEditor textEditor, IAppearance appearance)
        {
            SetUltraControlBaseDefaults(textEditor);
            textEditor.BorderStyle = GetThemeBorderStyle(textEditor.BorderStyle);

            IInputAppearance inputColors = GetAppearance<IInputAppearance>(textEditor, appearance);
            IDisabledColorsAppearance disabledColors = GetAppearance<IDisabledColorsAppearance>(textEditor, appearance);

            textEditor.Appearance.BackColor = inputColors.InputBackground;
            textEditor.Appearance.ForeColor = inputColors.InputForeground;
            textEditor.Appearance.BackColorDisabled = disabledColors.DisabledBackground;
            textEditor.Appearance.ForeColorDisabled = disabledColors.DisabledForeground;
            textEditor.Appearance.BorderColor = inputColors.InputBorder;
            textEditor.Appearance.BorderColor3DBase = inputColors.InputBorder;
            ApplyFont(textEditor.Appearance.FontData, inputColors.InputFont);

            // Each button collection is passed on only when it is non-empty. The masked edit
            // routine below passes both collections without checking.
            if (textEditor.ButtonsLeft.Count > 0)
            {
                ApplyAppearanceInternal(textEditor, textEditor.ButtonsLeft, appearance);
            }

            if (textEditor.ButtonsRight.Count > 0)
            {
                ApplyAppearanceInternal(textEditor, textEditor.ButtonsRight, appearance);
            }
        }

        private static void ApplyAppearance(UltraTextEditor textEditor, IAppearance appearance)
        {
            ApplyAppearanceInternal(textEditor, appearance);
        }

        /// <summary>
        /// Only IsError is checked. A themed text editor has no highlight state here.
        /// </summary>
        private static void ApplyAppearance(ThemeTextEditor textEditor, IAppearance appearance)
        {
            ApplyAppearanceInternal((UltraTextEditor)textEditor, appearance);

            if (textEditor.IsError)
            {
                IErrorColorsAppearance errorColors = GetAppearance<IErrorColorsAppearance>(textEditor, appearance);
                textEditor.Appearance.BackColor = errorColors.ErrorBackground;
                textEditor.Appearance.ForeColor = errorColors.ErrorForeground;
            }
        }

        #endregion UltraTextEditor

        #region UltraMaskedEdit

        /// <summary>
        /// Works like the text editor routine, but it also colours selected text and does not
        /// change the border style.
        /// </summary>
        private static void ApplyAppearanceInternal(UltraMaskedEdit maskedEdit, IAppearance appearance)
        {
            SetUltraControlBaseDefaults(maskedEdit);

            IInputAppearance inputColors = GetAppearance<IInputAppearance>(maskedEdit, appearance);
            IDisabledColorsAppearance disabledColors = GetAppearance<IDisabledColorsAppearance>(maskedEdit, appearance);
            ISelectionColorsAppearance selectionColors = GetAppearance<ISelectionColorsAppearance>(maskedEdit, appearance);

            maskedEdit.Appearance.BackColor = inputColors.InputBackground;
            maskedEdit.Appearance.ForeColor = inputColors.InputForeground;
            maskedEdit.Appearance.BackColorDisabled = disabledColors.DisabledBackground;
            maskedEdit.Appearance.ForeColorDisabled = disabledColors.DisabledForeground;
            maskedEdit.Appearance.BorderColor = inputColors.InputBorder;
            maskedEdit.Appearance.BorderColor3DBase = inputColors.InputBorder;
            ApplyFont(maskedEdit.Appearance.FontData, inputColors.InputFont);

            // Selected text takes the theme's selection colours, separate from the editor's own
            // back and fore colours.
            maskedEdit.SelectedTextBackColor = selectionColors.SelectionBackground;
            maskedEdit.SelectedTextForeColor = selectionColors.SelectionForeground;

            // Both button collections are passed even when empty. Nothing is checked before the
            // call.
            ApplyAppearanceInternal(maskedEdit, maskedEdit.ButtonsLeft, appearance);
            ApplyAppearanceInternal(maskedEdit, maskedEdit.ButtonsRight, appearance);
        }

        private static void ApplyAppearance(UltraMaskedEdit masketEdit, IAppearance appearance)
        {
            ApplyAppearanceInternal(masketEdit, appearance);
        }

        /// <summary>
        /// The cast runs the shared routine first, then error colours replace the input colours
        /// when IsError is set.
        /// </summary>
        private static void ApplyAppearance(ThemeMaskedEdit masketEdit, IAppearance appearance)
        {
            ApplyAppearanceInternal((UltraMaskedEdit)masketEdit, appearance);

            if (masketEdit.IsError)
            {
                IErrorColorsAppearance errorColors = GetAppearance<IErrorColorsAppearance>(masketEdit, appearance);
                masketEdit.Appearance.BackColor = errorColors.ErrorBackground;
                masketEdit.Appearance.ForeColor = errorColors.ErrorForeground;
            }
        }

        #endregion UltraMaskedEdit

        #region UltraPanel

        /// <summary>
        /// Sets the panel background and border from the theme. Scrollbar colours are applied only
        /// when the theme has them, and a tooltip manager is themed when the panel has one.
        /// Children are styled when recursive is true.
        /// </summary>
        private static void ApplyAppearance(UltraPanel ultraPanel, IAppearance appearance, bool recursive)
        {
            SetUltraControlBaseDefaults(ultraPanel);

            IDefaultColorsAppearance defaultColors = GetAppearance<IDefaultColorsAppearance>(ultraPanel, appearance);
            ultraPanel.Appearance.BackColor = defaultColors.DefaultBackground;

            IScrollbarColorsAppearance scrollbarColors;
            // The colours are only read from the out value when the lookup succeeds.
            bool hasScrollbarColors = TryGetScrollbarColorsAppearance(appearance, out scrollbarColors);
            if (hasScrollbarColors)
            {
                ultraPanel.ScrollBarLook.Appearance.BackColor = scrollbarColors.ScrollbarBackground;
                ultraPanel.ScrollBarLook.Appearance.ForeColor = scrollbarColors.ScrollbarForeground;
                ultraPanel.ScrollBarLook.Appearance.BorderColor = scrollbarColors.ScrollbarBorder;
                ultraPanel.ScrollBarLook.Appearance.BorderColor3DBase = scrollbarColors.ScrollbarBorder;
                // The track uses GetNegativ of the scrollbar foreground, while UltraScrollBar
                // below uses the foreground directly.
                ultraPanel.ScrollBarLook.TrackAppearance.BackColor = GetNegativ(scrollbarColors.ScrollbarForeground);
            }

            IBorderColorAppearance borderColors = GetAppearance<IBorderColorAppearance>(ultraPanel, appearance);
            ultraPanel.Appearance.BorderColor = borderColors.Border;
            ultraPanel.Appearance.BorderColor3DBase = borderColors.Border;

            // The container is installed even when it has no features. The scroll bar feature
            // reuses the colours found by the lookup above.
            DrawFilterContainer drawFilters = new DrawFilterContainer(ultraPanel);
            if (hasScrollbarColors)
            {
                drawFilters.AddFeature(new ScrollBarFeature(scrollbarColors));
            }
            SetFilter(ultraPanel, drawFilters);

            // Panels that implement IToolTipManaged also have their tooltip manager themed with
            // the same appearance.
            if (ultraPanel is IToolTipManaged)
            {
                ApplyAppearance(((IToolTipManaged)ultraPanel).Manager, appearance);
            }

            // An UltraPanel holds its children in ClientArea, so its controls are listed from
            // there rather than from ultraPanel.Controls. Each child goes back through
            // ApplyAppearance(Control, …), and recursive stays true all the way down.
            if (recursive)
            {
                foreach (Control control in ultraPanel.ClientArea.Controls)
                {
                    ApplyAppearance(control, appearance, recursive);
                }
            }

        }

        #endregion UltraPanel

        #region UltraGroupBox

        /// <summary>
        /// The border value chooses the view style, the border style and which colour group is
        /// used. Rectangular and HeaderOnly use the system-managed view with IGroupAppearance
        /// caption colours. Rounded uses the standard view with IGroupBasicAppearance and no
        /// caption fill.
        /// </summary>
        private static void ApplyAppearanceInternal(UltraGroupBox groupBox, IAppearance appearance, bool recursive, GroupBoxBorder border)
        {
            SetUltraControlBaseDefaults(groupBox);

            // Set to true only by the Rounded case. It chooses the first styling branch below.
            bool is2013 = false;
            GroupBoxViewStyle viewStyle;
            GroupBoxBorderStyle borderStyle;
            switch (border)
            {
                case GroupBoxBorder.Rectangular:
                    viewStyle = GroupBoxViewStyle.SystemManaged;
                    borderStyle = GroupBoxBorderStyle.RectangularRaised;
                    break;
                case GroupBoxBorder.HeaderOnly:
                    viewStyle = GroupBoxViewStyle.SystemManaged;
                    borderStyle = GroupBoxBorderStyle.HeaderOnly;
                    break;
                case GroupBoxBorder.Rounded:
                    viewStyle = GroupBoxViewStyle.Standard;
                    borderStyle = GroupBoxBorderStyle.RoundedSoft;
                    is2013 = true;
                    break;
                default:
                    // An undefined GroupBoxBorder value throws here. SetUltraControlBaseDefaults
                    // has already run, but no group box style has been set yet.
                    throw new ArgumentException("Unknown border type '" + border.ToString() + "' for UltraGroupBox.");
            }

            groupBox.ViewStyle = viewStyle;
            groupBox.BorderStyle = borderStyle;
            // With UseMnemonic off, an ampersand in the caption is shown as text and does not
            // create an access key.
            groupBox.UseMnemonic = false;

            if (is2013)
            {
                IGroupBasicAppearance group = GetAppearance<IGroupBasicAppearance>(groupBox, appearance);
                IDefaultColorsAppearance defaultColors = GetAppearance<IDefaultColorsAppearance>(groupBox, appearance);

                ApplyFont(groupBox.Appearance.FontData, group.GroupFont);

                groupBox.Appearance.BackColor = defaultColors.DefaultBackground;

                groupBox.HeaderAppearance.ForeColor = defaultColors.DefaultForeground;

                // The header's back colours are set to Color.Empty and its gradient is turned off,
                // so this branch gives the header no fill of its own. Only its text colour is set.
                groupBox.HeaderAppearance.BackColor = Color.Empty;
                groupBox.HeaderAppearance.BackColor2 = Color.Empty;
                groupBox.HeaderAppearance.BackGradientStyle = GradientStyle.None;

                // The content area also gets Color.Empty, and the box's Appearance.BackColor set
                // above supplies the background.
                groupBox.ContentAreaAppearance.BackColor = Color.Empty;
                groupBox.ContentAreaAppearance.BorderColor = group.GroupBorder;
                groupBox.ContentAreaAppearance.BorderColor3DBase = group.GroupBorder;
            }
            else
            {
                IGroupAppearance group = GetAppearance<IGroupAppearance>(groupBox, appearance);
                IDefaultColorsAppearance defaultColors = GetAppearance<IDefaultColorsAppearance>(groupBox, appearance);

                ApplyFont(groupBox.Appearance.FontData, group.GroupFont);

                groupBox.Appearance.BorderColor = group.GroupBorder;
                groupBox.Appearance.BorderColor3DBase = group.GroupBorder;

                // Here the caption has its own background, a gradient applied by ApplyGradient,
                // and a foreground colour from the group appearance.
                groupBox.HeaderAppearance.BackColor = group.GroupCaptionBackground;
                ApplyGradient(groupBox.HeaderAppearance,group.GroupCaptionBackgroundGradient);
                groupBox.HeaderAppearance.ForeColor = group.GroupCaptionForeground;

                groupBox.ContentAreaAppearance.BackColor = defaultColors.DefaultBackground;
                groupBox.ContentAreaAppearance.BorderColor = group.GroupBorder;
                groupBox.ContentAreaAppearance.BorderColor3DBase = group.GroupBorder;

                groupBox.Appearance.BackColor = defaultColors.DefaultBackground;
            }

            // Re-lays out the box after the border style, view style and font have changed, before
            // any children are styled.
            groupBox.PerformLayout();

            IDisabledColorsAppearance disabledColors = GetAppearance<IDisabledColorsAppearance>(groupBox, appearance);
            groupBox.Appearance.ForeColorDisabled = disabledColors.DisabledForeground;

            // Unlike UltraPanel, children are listed from groupBox.Controls. They are styled
            // before this box's draw filter is installed.
            if (recursive)
            {
                foreach (Control control in groupBox.Controls)
                {
                    ApplyAppearance(control, appearance, recursive);
                }
            }

            // The group box's filter has only the optional focus rectangle feature.
            DrawFilterContainer drawFilters = new DrawFilterContainer(groupBox);

            IFocusAppearance focusColors;
            if (TryGetFocusAppearance(appearance, out focusColors))
            {
                drawFilters.AddFeature(new FocusRectangleFeature(focusColors));
            }

            SetFilter(groupBox, drawFilters);
        }

        /// <summary>
        /// The themed group box's own Border property chooses the layout. The cast selects the
        /// UltraGroupBox overload of the internal routine.
        /// </summary>
        private static void ApplyAppearance(ThemeGroupBox groupBox, IAppearance appearance, bool recursive)
        {
            ApplyAppearanceInternal((UltraGroupBox)groupBox, appearance, recursive, groupBox.Border);
        }

        #endregion UltraGroupBox

        #region UltraExpandableGroupBox

        /// <summary>
        /// Expandable group boxes always use the Rectangular layout, whatever border they might
        /// otherwise take.
        /// </summary>
        private static void ApplyAppearance(UltraExpandableGroupBox groupBox, IAppearance appearance, bool recursive)
        {
            ApplyAppearanceInternal(groupBox, appearance, recursive, GroupBoxBorder.Rectangular);

            // The focus cue is turned off, and the expansion indicator is shown as an arrow with
            // text.
            groupBox.ShowFocus = false;
            groupBox.ExpansionIndicator = GroupBoxExpansionIndicator.ArrowWithText;

            Theme theme;
            // The indicator images come from the theme only when TryGetTheme succeeds. If it
            // fails, the box keeps whatever images it already had.
            if (appearance.TryGetTheme(out theme))
            {
                groupBox.ExpansionIndicatorCollapsed = theme.GetImage(ImageId.Command_ExpandVertical);
                groupBox.ExpansionIndicatorExpanded = theme.GetImage(ImageId.Command_CollapseVertical);
            }
        }

        #endregion UltraExpandableGroupBox

        #region UltraScrollBar

        /// <summary>
        /// Sets button style and scrollbar colours only when the theme has a scrollbar colour
        /// group. The track takes the plain foreground colour, not GetNegativ as in UltraPanel. The
        /// draw filter is installed even when it has no features.
        /// </summary>
        private static void ApplyAppearance(UltraScrollBar scrollBar, IAppearance appearance)
        {
            SetUltraControlBaseDefaults(scrollBar);
            scrollBar.ButtonStyle = GetThemeButtonStyle(scrollBar, scrollBar.ButtonStyle);

            IScrollbarColorsAppearance scrollbarColors;
            bool hasScrollbarColors = TryGetScrollbarColorsAppearance(appearance, out scrollbarColors);
            if (hasScrollbarColors)
            {
                scrollBar.Appearance.BackColor = scrollbarColors.ScrollbarBackground;
                scrollBar.Appearance.ForeColor = scrollbarColors.ScrollbarForeground;
                scrollBar.Appearance.BorderColor = scrollbarColors.ScrollbarBorder;
                scrollBar.Appearance.BorderColor3DBase = scrollbarColors.ScrollbarBorder;
                scrollBar.TrackAppearance.BackColor = scrollbarColors.ScrollbarForeground;
            }

            DrawFilterContainer drawFilters = new DrawFilterContainer(scrollBar);
            if (hasScrollbarColors)
            {
                drawFilters.AddFeature(new ScrollBarFeature(scrollbarColors));
            }
            SetFilter(scrollBar, drawFilters);
        }

        #endregion UltraScrollBar
    }
}
