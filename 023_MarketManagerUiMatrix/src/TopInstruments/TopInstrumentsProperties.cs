using System;

using MarketManager.Data.Web.XmlInterface;
using MarketManager.Ui.Look;
using MarketManager.Ui.Matrix.TopInstruments.Look;

namespace MarketManager.Ui.Matrix.TopInstruments
{
    /// <summary>
    /// Persisted settings of the top-instruments window: the tab shown (SelectedTableType, or
    /// ContentKey when the window is opened for one type), how its tables are drawn, and the
    /// window settings.
    /// </summary>
    [Serializable]
    public class TopInstrumentsProperties : SerializablePropertiesWithStyle<TopInstrumentsContentAppearance, EmptyConfigAppearance, TopInstrumentsStyle>, IControlProperties
    {
        private string contentKey;
        // A new window opens on the first tab (the control names no tab for Unknown).
        private TopInstrumentsType selectedTableType = TopInstrumentsType.FTSE100;
        private bool gridVisible = true;
        private bool alternateRowsColored;
        private bool optimizeRowHeight;
        private ControlProperties controlProperties;

        public TopInstrumentsProperties()
        {
        }

        public TopInstrumentsProperties(TopInstrumentsType type)
        {
            this.selectedTableType = type;
        }

        /// <summary>
        /// The name of the TopInstrumentsType to open on, when the window is opened for one type.
        /// </summary>
        public string ContentKey
        {
            get { return contentKey; }
            set { contentKey = value; }
        }

        public TopInstrumentsType SelectedTableType
        {
            get { return selectedTableType; }
            set { selectedTableType = value; }
        }

        public bool GridVisible
        {
            get { return gridVisible; }
            set { gridVisible = value; }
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

        public ControlProperties ControlProperties
        {
            get { return controlProperties; }
            set { controlProperties = value; }
        }
    }
}
