/*
 * Holds the serializable settings for one quote index window: its bounds and scroll positions, an
 * index code, the column list, an exchange string, export settings, display flags and a sort timer
 * interval. The deserialization step runs the base class's completion step first. It then asks
 * each column style that is present to enable its font info or font height difference. Clone
 * copies only the four ControlProperties values into a fresh instance. Every other setting on the
 * copy keeps the defaults from the constructor and field initializers. The ICloneable
 * implementation forwards to the typed Clone.
 */
using System;
using System.Collections.Generic;
using MarketManager.Ui.HeadingsManager;
using MarketManager.Ui.Look;
using MarketManager.Ui.Quotelist.Look;
using MarketManager.Ui.Quotelist.Style;

namespace MarketManager.Ui.Quotelist
{
    [Serializable]
    public class QuoteIndexProperties : SerializablePropertiesWithStyle<QuoteListContentAppearance, EmptyConfigAppearance, QuoteWindowStyle>, ICloneable
    {
        /// <summary>
        /// Initialized here, so a new instance never starts with null ControlProperties.
        /// </summary>
        private ControlProperties controlProperties = new ControlProperties();

        /// <summary>The window's bounds and scroll positions, saved with it.</summary>
        public ControlProperties ControlProperties
        {
            get { return controlProperties; }
            set { controlProperties = value; }
        }

        #region Konstruktoren

        /// <summary>
        /// Starts with an empty code string and an empty column list rather than null.
        /// </summary>
        public QuoteIndexProperties()
        {
            this.galsatoCodeIndex = string.Empty;
            this.columnList = new List<QuotelistColumnProperty>();
        }

        #endregion

        #region Properties

        private String galsatoCodeIndex;
        public string GalsatoCodeIndex
        {
            get { return this.galsatoCodeIndex; }
            set { this.galsatoCodeIndex = value; }
        }

        private List<QuotelistColumnProperty> columnList = null;
        public List<QuotelistColumnProperty> ColumnList
        {
            get { return this.columnList; }
            set { this.columnList = value; }
        }

        private string indexListExchange = string.Empty;
        public string IndexListExchange
        {
            get { return this.indexListExchange; }
            set { this.indexListExchange = value; }
        }

        private ExportSettings exportSettings = null;
        public ExportSettings ExportSettings
        {
            get { return this.exportSettings; }
            set { this.exportSettings = value; }
        }
        #endregion

        #region Serializable Methods

        /// <summary>
        /// The loop reads ColumnList directly, so the list must be non-null by the time
        /// deserialization completes. Columns whose ColumnStyle is null are skipped.
        /// </summary>
        protected override void OnDeserializationCompleted()
        {
            base.OnDeserializationCompleted();

            foreach (QuotelistColumnProperty columnProperty in this.columnList)
            {
                if (columnProperty.ColumnStyle != null)
                    columnProperty.ColumnStyle.EnableFontInfoOrFontHeightDifference();
            }
        }
        #endregion

        /// <summary>
        /// Only Bounds, ContainerProperties and both scroll positions are carried over into a new
        /// ControlProperties. The columns, index code, exchange, export settings, flags and timer
        /// interval on the copy come from the constructor and field defaults, not from this
        /// instance. ContainerProperties is assigned directly rather than cloned here.
        /// </summary>
        public QuoteIndexProperties Clone()
        {
            QuoteIndexProperties quoteIndex = new QuoteIndexProperties();
            
            if (this != null)
            {
                quoteIndex.ControlProperties = new ControlProperties();
                quoteIndex.ControlProperties.Bounds = this.ControlProperties.Bounds;
                quoteIndex.ControlProperties.ContainerProperties = this.ControlProperties.ContainerProperties;
                quoteIndex.ControlProperties.HorizontalScrollPosition = this.ControlProperties.HorizontalScrollPosition;
                quoteIndex.ControlProperties.VerticalScrollPosition = this.ControlProperties.VerticalScrollPosition;
            }
            return quoteIndex;
        }

        /// <summary>
        /// Callers using ICloneable get the same partial copy as the typed Clone.
        /// </summary>
        object ICloneable.Clone()
        {
            return this.Clone();
        }

        /// <summary>
        /// Default display flags: the grid is visible, the column header is fixed and alternate
        /// rows are colored. The header box is not fixed and row heights are not optimized.
        /// </summary>
        private bool gridVisible = true;
        public bool GridVisible
        {
            get { return this.gridVisible; }
            set { this.gridVisible = value; }
        }

        private bool columnHeaderFix = true;
        public bool ColumnHeaderFix
        {
            get { return this.columnHeaderFix; }
            set { this.columnHeaderFix = value; }
        }

        private bool headerBoxFix = false;
        public bool HeaderBoxFix
        {
            get { return this.headerBoxFix; }
            set { this.headerBoxFix = value; }
        }

        private bool alternateRowsColored = true;
        public bool AlternateRowsColored
        {
            get { return this.alternateRowsColored; }
            set { this.alternateRowsColored = value; }
        }

        private bool optimizeRowHeight = false;
        public bool OptimizeRowHeight
        {
            get { return this.optimizeRowHeight; }
            set { this.optimizeRowHeight = value; }
        }

        /// <summary>
        /// Defaults to 30.
        /// </summary>
        private int sortTimerInterval = 30;
        public int SortTimerInterval
        {
            get { return this.sortTimerInterval; }
            set { this.sortTimerInterval = value; }
        }

    }
}
