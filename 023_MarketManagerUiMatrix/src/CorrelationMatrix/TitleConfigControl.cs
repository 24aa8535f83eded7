/*
 * Shows a single-choice list of header fields for the correlation matrix, built from a stored
 * setting of id and translation-key pairs. The control sizes its own height to fit the list and
 * exposes the chosen field id as a string through FieldId.
 */
using MarketManager.Core;
using System.Collections.Generic;
using System;
using System.Windows.Forms;

using Infragistics.Win.UltraWinEditors;

namespace MarketManager.Ui.Matrix.CorrelationMatrix
{
    public partial class TitleConfigControl : UserControl
    {
        private const string SETTING_KEY = "CORRELATION_MATRIX_HEADER_FIELD_LIST";
        private const string Prefix = "UNIVERSAL.";
        /// <summary>
        /// Entries are separated by semicolons, and each one is an id and a translation key
        /// separated by a comma.
        /// </summary>
        private const string defaultValue = "78,UNIVERSAL.Ticker;76,UNIVERSAL.WKN;57,UNIVERSAL.ISIN;464,UNIVERSAL.Valor;96,CORRELATION_MATRIX.Symbol";

        public TitleConfigControl()
        {
            InitializeComponent();
            Translator.TranslateComponent(this);

            List<string> settings = AppUtils.Settings.GetSettingsList(SETTING_KEY, defaultValue, ';');
            foreach (String item in settings)
            {
                string[] parts = item.Split(',');
                // parts[0] becomes the item's data value that FieldId returns, and parts[1] is
                // looked up to get the shown text.
                titleOption.Items.Add(parts[0], AppUtils.Translations[parts[1]]);
            }

            // The frame height of the group box is kept, and 20 pixels are added per item plus 15,
            // so the five default entries add 115.
            this.Height = ultraGroupBox1.Height - ultraGroupBox1.DisplayRectangle.Height + settings.Count * 20 + 15;
        }

        public string FieldId
        {
            get { return titleOption.CheckedItem == null ? null : titleOption.CheckedItem.DataValue.ToString(); }
            set { titleOption.CheckedIndex = GetItemIndex(value); }
        }

        /// <summary>
        /// Compares the string form of each item's data value in order and returns the first match,
        /// or -1 when nothing matches, which includes a null value.
        /// </summary>
        private int GetItemIndex(string value)
        {
            for (int i = 0; i < titleOption.Items.Count; i++)
                if (titleOption.Items[i].DataValue.ToString() == value)
                    return i;
            return -1;
        }
    }
}
