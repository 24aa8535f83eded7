/*
 * Stores a watch list's settings for protobuf serialization: its id, column definitions, export
 * settings and grid display options, while the base class holds the appearances typed on
 * QuoteListContentAppearance. Values missing from stored data keep the defaults set by the field
 * initializers and the constructor. After deserialization, each column style that is present is
 * adjusted through OnDeserializationCompleted.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using MarketManager.Ui.HeadingsManager;
using MarketManager.Ui.Look;
using MarketManager.Ui.Quotelist.Look;

namespace MarketManager.Ui.Quotelist.WatchLists
{
    [ProtoContract]
    public class WatchListSerializableProperties : SerializablePropertiesWithAppearances<QuoteListContentAppearance, EmptyConfigAppearance>
    {
        /// <summary>
        /// Unlike the numbered fields below, this field carries no ProtoMember attribute in this
        /// class.
        /// </summary>
        private ControlProperties controlProperties = new ControlProperties();

        /// <summary>The window's bounds and scroll positions, saved with it.</summary>
        public ControlProperties ControlProperties
        {
            get { return controlProperties; }
            set { controlProperties = value; }
        }

        #region Constructor

        public WatchListSerializableProperties()
        {
            // An empty id and an empty column list are what remain when stored data has no value
            // for them, so the deserialization loop always has a list to walk.
            watchListId = String.Empty;
            columnList = new List<QuotelistColumnProperty>();
        }

        #endregion Constructor

        #region Properties

        [ProtoMember(1)]
        private string watchListId;

        public string WatchListId
        {
            get { return watchListId; }
            set { watchListId = value; }
        }

        [ProtoMember(2)]
        private List<QuotelistColumnProperty> columnList = null;

        public List<QuotelistColumnProperty> ColumnList
        {
            get { return columnList; }
            set { columnList = value; }
        }

        [ProtoMember(3)]
        private ExportSettings exportSettings = null;

        public ExportSettings ExportSettings
        {
            get { return exportSettings; }
            set { exportSettings = value; }
        }

        protected override void OnDeserializationCompleted()
        {
            base.OnDeserializationCompleted();
            // Columns with a null ColumnStyle are skipped. Every other column's style gets
            // EnableFontInfoOrFontHeightDifference called once the base class has finished its own
            // completion step.
            foreach (QuotelistColumnProperty columnProperty in columnList)
            {
                if (columnProperty.ColumnStyle != null)
                {
                    columnProperty.ColumnStyle.EnableFontInfoOrFontHeightDifference();
                }
            }
        }

        /// <summary>
        /// Grid lines and colored alternate rows both default to on.
        /// </summary>
        [ProtoMember(4)]
        private bool gridVisible = true;

        public bool GridVisible
        {
            get { return gridVisible; }
            set { gridVisible = value; }
        }


        [ProtoMember(5)]
        private bool alternateRowsColored = true;

        public bool AlternateRowsColored
        {
            get { return alternateRowsColored; }
            set { alternateRowsColored = value; }
        }

        /// <summary>
        /// Member numbers jump from 5 to 12 here, so numbers 6 through 11 are not used by this
        /// class.
        /// </summary>
        [ProtoMember(12)]
        private bool optimizeRowHeight = false;

        public bool OptimizeRowHeight
        {
            get { return optimizeRowHeight; }
            set { optimizeRowHeight = value; }
        }


        /// <summary>
        /// The default is 30, stored as a plain int with no unit attached.
        /// </summary>
        [ProtoMember(13)]
        private int sortTimerInterval = 30;

        public int SortTimerInterval
        {
            get { return sortTimerInterval; }
            set { sortTimerInterval = value; }
        }

        #endregion Properties
    }
}
