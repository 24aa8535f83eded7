/*
 * A family's regular, italic, bold and bold-italic styles are offered as option buttons, and the
 * checked one is reported as a nullable FontStyle. Assigning FontFamily rebuilds the options from
 * the styles the family supports and checks the first one. Every change of the option set's value
 * raises SelectedFontStyleChanged with the current selection. With no family there are no options
 * and the selection is null.
 */
using Raldator.Util;
using MarketManager.Core;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MarketManager.Ui.Look.Controls
{
    public partial class FontStyleControl : UserControl
    {
        #region Constants and Static Fields

        private const string traceClassId = "FontStyleControl";
        private const string translationPrefix = "FontStyleControl.";
        #endregion

        #region Fields

        /// <summary>
        /// Null until assigned; null means CreateItems adds no options.
        /// </summary>
        private FontFamily fontFamily = null;
        #endregion

        #region Constructors

        public FontStyleControl()
        {
            InitializeComponent();
        }

        #endregion

        #region Events

        public event EventDelegate<FontStyleControl, FontStyle?> SelectedFontStyleChanged;

        private void OnSelectedFontStyleChanged()
        {
            if (SelectedFontStyleChanged != null)
            {
                // Passes SelectedFontStyle as read at raise time, so handlers receive null when no
                // option is checked.
                SelectedFontStyleChanged(this, SelectedFontStyle);
            }
        }
        #endregion

        #region Public Properties

        public FontFamily FontFamily
        {
            get
            {
                return fontFamily;
            }
            set
            {
                // Assigning the family already held does not rebuild the options.
                if (value != fontFamily)
                {
                    fontFamily = value;
                    CreateItems();
                }
            }
        }

        public FontStyle? SelectedFontStyle
        {
            get
            {
                var selectedItem = ultraOptionSet.CheckedItem;
                if (selectedItem != null)
                {
                    // DataValue holds the FontStyle stored by AddItem.
                    return (FontStyle)selectedItem.DataValue;
                }
                return null;
            }
            set
            {
                // A null value leaves the selection as it is. Otherwise Strikeout and Underline
                // are removed because the options cover only bold and italic combinations, so
                // Bold|Underline checks the Bold option. If no option matches, CheckedItem becomes
                // null.
                if (value != SelectedFontStyle)
                {
                    Infragistics.Win.ValueListItem selectedItem = null;
                    if (value.HasValue)
                    {
                        var fontStyle = value.Value;
                        fontStyle &= ~FontStyle.Strikeout;
                        fontStyle &= ~FontStyle.Underline;
                        foreach (Infragistics.Win.ValueListItem item in ultraOptionSet.Items)
                        {
                            if ((FontStyle)item.DataValue == fontStyle)
                            {
                                selectedItem = item;
                                break;
                            }
                        }
                        ultraOptionSet.CheckedItem = selectedItem;
                    }
                }
            }
        }
        #endregion

        #region Private Methods

        private void ultraOptionSet_ValueChanged(object sender, EventArgs e)
        {
            OnSelectedFontStyleChanged();
        }

        /// <summary>
        /// This order sets both the display order and the default choice: Regular is checked when
        /// the family supports it, and otherwise the first supported style is.
        /// </summary>
        private static FontStyle[] allFontStyles = {
            FontStyle.Regular, FontStyle.Italic, FontStyle.Bold, FontStyle.Bold | FontStyle.Italic
        };

        private void AddItem(FontStyle fontStyle, string displayText)
        {
            var item = new Infragistics.Win.ValueListItem();
            item.DisplayText = displayText;
            item.DataValue = fontStyle;
            ultraOptionSet.Items.Add(item);
        }

        private void CreateItems()
        {
            SuspendLayout();
            try
            {
                ultraOptionSet.Items.Clear();
                if (fontFamily != null)
                {
                    var translations = AppUtils.Translations;
                    foreach (var fontStyle in allFontStyles)
                    {
                        if (fontFamily.IsStyleAvailable(fontStyle))
                        {
                            string displayText;
                            if (translations != null)
                            {
                                // The key uses the numeric enum value: Regular is 0, Bold is 1,
                                // Italic is 2 and Bold|Italic is 3, so bold-italic reads
                                // "FontStyleControl.3".
                                displayText = translations[translationPrefix + (fontStyle).ToString("d")];
                            }
                            else
                            {
                                displayText = fontStyle.ToString();
                            }
                            AddItem(fontStyle, displayText);
                        }
                    }
                    if (ultraOptionSet.Items.Count > 0)
                    {
                        ultraOptionSet.CheckedItem = ultraOptionSet.Items[0];
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors while the options are being built are logged and swallowed, leaving
                // whatever options were added so far; ResumeLayout still runs in the finally
                // block.
                AppUtils.Logger.Error(ex);
            }
            finally
            {
                ResumeLayout();
            }
        }

        #endregion
    }
}
