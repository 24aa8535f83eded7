/*
 * A single shared instance of this control is the body of a font dialog that lets the user choose
 * a family, a style and a size and returns them as a FontInfo. ShowDialog prepares the instance
 * (filter, monospaced flag, starting font), shows it through ThemeDialog.ShowConfigControl and, on
 * OK, reads FontInfo back. A family change feeds the style list and the OK button's enabled state,
 * and style or size changes redraw the sample. The numeric size editor and the preset size list
 * mirror each other, with eventHandlersDisabled preventing the list from writing back into the
 * editor while the editor drives the list.
 */
using Raldator.Gdi;
using Raldator.Util;
using Infragistics.Win.UltraWinListView;
using MarketManager.Core;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinEditors;

namespace MarketManager.Ui.Look.Controls
{
    public partial class FontSelector : UserControl, IConfigDialogControl, IConfigDialogControlShown
    {
        #region Constants and Static Fields

        private const string translationPrefix = "FontSelector.";
        private const string translationKeyFamilyCaption = "FamilyCaption";
        private const string translationKeyStyleCaption = "StyleCaption";
        private const string translationKeySizeCaption = "SizeCaption";
        private const string translationKeySampleCaption = "SampleCaption";
        private const string translationKeySampleText = "SampleText";

        /// <summary>
        /// Built once when the type is initialized and reused by every ShowDialog call, so
        /// selections from an earlier call remain unless ShowDialog overwrites them.
        /// </summary>
        private static FontSelector instance = new FontSelector();

        #endregion

        #region Fields

        private List<CustomButtonDefinition> buttons;

        /// <summary>
        /// Kept as a field so that UpdateOkButton can toggle its Enabled state; it is the first of
        /// the two buttons handed to the dialog through ButtonCollection.
        /// </summary>
        private ModifiableCustomButtonDefinition okButton = new ModifiableCustomButtonDefinition(
            id: "ok",
            text: CustomButtonDefinition.Ok.Text,
            result: DialogResult.OK,
            defaultAction: DefaultAction.Accept);

        /// <summary>
        /// True only while SelectNumInSizeList rewrites the list selection, so that
        /// sizeList_ItemSelectionChanged does not copy the list back into numSize and re-enter
        /// numSize_ValueChanged.
        /// </summary>
        private bool eventHandlersDisabled;
        #endregion

        #region Constructors

        /// <summary>
        /// Private, so the static instance is the only one. FillSizeList must run after
        /// InitializeComponent because it fills the sizeList built there.
        /// </summary>
        private FontSelector()
        {
            InitializeComponent();

            buttons = new List<CustomButtonDefinition>
            {
                okButton,
                CustomButtonDefinition.Cancel
            };

            FillSizeList();

            Translate();
        }

        #endregion

        #region Public Properties

        public bool MonospacedOnly
        {
            get
            {
                return fontFamiliesControl.MonospacedOnly;
            }
            set
            {
                fontFamiliesControl.MonospacedOnly = value;
            }
        }

        public bool AllowSymbol
        {
            get
            {
                return fontFamiliesControl.AllowSymbol;
            }
            set
            {
                fontFamiliesControl.AllowSymbol = value;
            }
        }

        public FontInfo FontInfo
        {
            // Yields FontInfo.Empty unless there is a non-empty font name, a parsable size above
            // zero and a checked style; for example, a chosen family with no style item checked
            // gives Empty.
            get
            {
                var fontName = fontFamiliesControl.SelectedFontName;
                if (!string.IsNullOrEmpty(fontName))
                {
                    float size;
                    if (TryGetSize(out size) && (size > 0))
                    {
                        var style = fontStyleControl.SelectedFontStyle;
                        if (style.HasValue)
                        {
                            return new FontInfo(fontName, size, style.Value);
                        }
                    }
                }
                return FontInfo.Empty;
            }
            set
            {
                // Compares against the getter's current result, so assigning the font already
                // shown changes nothing and does not call UpdateOkButton.
                if (value != FontInfo)
                {
                    fontFamiliesControl.SelectedFontName = value.Name;
                    fontStyleControl.SelectedFontStyle = value.Style;

                    // The size is clamped to the editor's range, which is 1 to 99 in the designer:
                    // a size of 120 is shown as 99, and 0.5 is shown as 1.
                    var number = value.Size;
                    var max = (int)this.numSize.MaxValue;
                    if (number > max)
                    {
                        number = max;
                    }
                    var min = (int)this.numSize.MinValue;
                    if (number < min)
                    {
                        number = min;
                    }

                    // When this changes the value, numSize_ValueChanged redraws the sample and
                    // syncs the preset list.
                    numSize.Value = number;

                    UpdateOkButton();
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Captions change only when translations are available; otherwise the designer texts
        /// remain. The sample text is set by UpdateSample, not here.
        /// </summary>
        private void Translate()
        {
            var translations = AppUtils.Translations;
            if (translations != null)
            {
                gbFamily.Text = translations[translationPrefix + translationKeyFamilyCaption];
                gbStyle.Text = translations[translationPrefix + translationKeyStyleCaption];
                gbSize.Text = translations[translationPrefix + translationKeySizeCaption];
                gbSample.Text = translations[translationPrefix + translationKeySampleCaption];
            }
        }

        /// <summary>
        /// Clearing the editor raises filter_TextChanged when the text was not already empty, which
        /// also clears the family control's filter.
        /// </summary>
        private void ResetFilter()
        {
            filter.Text = string.Empty;
        }

        private void filter_TextChanged(object sender, EventArgs e)
        {
            fontFamiliesControl.Filter = filter.Text;
        }

        private void UpdateOkButton()
        {
            okButton.Enabled = fontFamiliesControl.SelectedFontFamily != null;
        }

        private bool TryGetSize(out float size)
        {
            // The size is obtained by formatting the editor's value as text and parsing it back as
            // a float.
            return float.TryParse(numSize.Value.ToString(), out size);
        }

        private void UpdateSample()
        {
            // Cleared first so that a missing size, style or font leaves an empty label instead of
            // a preview of an earlier font.
            lblSample.Text = string.Empty;
            
            float size;
            if (TryGetSize(out size))
            {
                var fontStyle = fontStyleControl.SelectedFontStyle;
                if (fontStyle.HasValue)
                {
                    var selectedFont = fontFamiliesControl.GetSelectedFont(size, fontStyle.Value);
                    if (selectedFont != null)
                    {
                        lblSample.Font = selectedFont;
                        var translations = AppUtils.Translations;
                        if (translations != null)
                        {
                            lblSample.Text = translations[translationPrefix + translationKeySampleText];
                        }
                    }
                }
            }
        }

        private void fontFamiliesControl_SelectedFontFamilyChanged(FontFamiliesControl sender, FontFamily fontFamily)
        {
            // Setting the family rebuilds the style options and checks the first available one,
            // which can raise SelectedFontStyleChanged and so refresh the sample.
            fontStyleControl.FontFamily = fontFamily;
            UpdateOkButton();
        }

        private void fontStyleControl_SelectedFontStyleChanged(FontStyleControl sender, FontStyle? fontStyle)
        {
            UpdateSample();
        }

        private void numSize_ValueChanged(object sender, EventArgs e)
        {
            UpdateSample();
            SelectNumInSizeList();
        }

        private void SelectNumInSizeList()
        {
            eventHandlersDisabled = true;
            // The editor's value as text is looked up among the items, whose keys equal their
            // texts. For example, 14 selects the "14" item, while 13 matches nothing and leaves
            // the list with no selection and no active item.
            var index = sizeList.Items.IndexOf(numSize.Value.ToString());
            sizeList.SelectedItems.Clear();
            
            sizeList.ActiveItem = null;
            if (index >= 0)
            {
                var item = sizeList.Items.GetItem(index);
                sizeList.SelectedItems.Add(item);
                sizeList.ActiveItem = item;
            }
            eventHandlersDisabled = false;
        }

        private void FillSizeList()
        {
            // Preset sizes. Invariant formatting keeps the keys as plain digits, matching the
            // lookup in SelectNumInSizeList.
            foreach (var size in new int[] { 8, 9, 10, 11, 12, 14, 16, 18, 20, 22, 24, 26, 28, 30, 34, 36 })
            {
                var text = size.ToString(System.Globalization.CultureInfo.InvariantCulture);
                var listItem = new UltraListViewItem(text, (UltraListViewSubItem[])null, null);
                listItem.Key = text;
                sizeList.Items.Add(listItem);
            }

            // The list starts with its first preset, 8, selected and active.
            sizeList.SelectedItems.Clear();
            var firstItem = sizeList.Items[0];
            sizeList.SelectedItems.Add(firstItem);
            sizeList.ActiveItem = firstItem;
        }

        private void sizeList_ItemSelectionChanged(object sender, Infragistics.Win.UltraWinListView.ItemSelectionChangedEventArgs e)
        {
            if (!eventHandlersDisabled)
            {
                // Writing Text lets the editor raise ValueChanged, which reaches
                // SelectNumInSizeList; the flag stops that path from coming back here.
                numSize.Text = sizeList.SelectedItems.First.Value.ToString();
            }
        }
        #endregion

        #region IConfigDialogControl Members

        /// <summary>
        /// The dialog reads its OK and Cancel buttons from this list.
        /// </summary>
        ICollection<CustomButtonDefinition> IConfigDialogControl.ButtonCollection { get { return buttons; } }

        void IConfigDialogControl.ButtonClicked(string buttonId)
        {
            // Do nothing.
        }

        void IConfigDialogControl.CheckChanged(bool isChecked)
        {
            // Do nothing.
        }

        #endregion

        #region IConfigDialogControlShown Members

        void IConfigDialogControlShown.BeforeDisplay()
        {
            // The sample is refreshed just before the dialog appears, so that it reflects the font
            // assigned in ShowDialog.
            UpdateSample();
        }

        #endregion

        #region Public Methods

        public static bool ShowDialog(
            bool monospacedOnly,
            ref FontInfo fontInfo)
        {
            // The filter is reset before the font is assigned, so that filter text left from an
            // earlier call cannot affect the family selection. On any result other than OK,
            // fontInfo stays unchanged and false is returned.
            instance.ResetFilter();
            instance.MonospacedOnly = monospacedOnly;
            instance.FontInfo = fontInfo;

            if (ThemeDialog.ShowConfigControl(instance, null) == DialogResult.OK)
            {
                fontInfo = instance.FontInfo;
                return true;
            }

            return false;
        }

        public static bool ShowDialog(
            bool monospacedOnly,
            ref Raldator.Gdi.GdiFont gdiFont)
        {
            // The GdiFont is converted through FontInfo. It is replaced by a newly built Font only
            // on OK with a non-empty result.
            var fontInfo = FontInfo.FromFont(gdiFont.Font);
            if (ShowDialog(monospacedOnly, ref fontInfo) && fontInfo != FontInfo.Empty)
            {
                gdiFont = new Raldator.Gdi.GdiFont(
                    new Font(fontInfo.Name, fontInfo.Size, fontInfo.Style));
                return true;
            }

            return false;
        }
        #endregion
    }
}
