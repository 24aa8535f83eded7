/*
 * Persisted settings of the analog instruments control. The base type supplies the content and
 * config appearances and the QuoteWindowStyle, which AnalogInstrumentsControl reads through
 * Appearances.Content when the theme changes. Six plain grid options with defaults are added on
 * top, each one a simple get/set pair with no checks.
 */
using MarketManager.Ui.Quotelist.Style;

namespace MarketManager.Ui.Quotelist.AnalogInstruments.Serialize
{
    public class AnalogInstrumentsSerializableProperties : SerializablePropertiesWithStyle<Look.AnalogInstrumentsContentAppearance, Look.AnalogInstrumentsConfigAppearance, QuoteWindowStyle>
    {
        #region Serialized variables
        /// <summary>
        /// Defaults: grid visible, column header fixed, header box not fixed, alternating row
        /// colours on, row-height optimization off, sort timer interval 30.
        /// </summary>
        private bool gridVisible = true;
        private bool columnHeaderFix = true;
        private bool headerBoxFix = false;
        private bool alternateRowsColored = true;
        private bool optimizeRowHeight = false;
        private int sortTimerInterval = 30;
        #endregion

        public bool GridVisible
        {
            get { return gridVisible; }
            set { gridVisible = value; }
        }

        public bool ColumnHeaderFix
        {
            get { return columnHeaderFix; }
            set { columnHeaderFix = value; }
        }

        public bool HeaderBoxFix
        {
            get { return headerBoxFix; }
            set { headerBoxFix = value; }
        }

        public bool AlternateRowsColored
        {
            get { return alternateRowsColored; }
            set { alternateRowsColored = value; }
        }

        public bool OptimizeRowHeight
        {
            get { return optimizeRowHeight; }
            set { optimizeRowHeight = value; }
        }

        public int SortTimerInterval
        {
            get { return sortTimerInterval; }
            set { sortTimerInterval = value; }
        }
    }
}
