using System;

namespace MarketManager.Ui.Matrix.TopInstruments
{
    /// <summary>
    /// One filter condition of a ranked-instruments request: field key, operator and value
    /// (joined by TopInstrumentRequestByKey.GetQuery); the ones set for the realtime search also
    /// become search terms when the user opens a search from the list.
    /// </summary>
    [Serializable]
    public class TopInstrumentQueryParameter
    {
        private string key = string.Empty;
        private string tiOperator = string.Empty;
        private string value = string.Empty;
        private bool setForRealtimeSearch = false;

        public TopInstrumentQueryParameter()
        {
        }

        public string Key
        {
            get { return key; }
            set { key = value; }
        }

        public string TiOperator
        {
            get { return tiOperator; }
            set { tiOperator = value; }
        }

        public string Value
        {
            get { return value; }
            set { this.value = value; }
        }

        public bool SetForRealtimeSearch
        {
            get { return setForRealtimeSearch; }
            set { setForRealtimeSearch = value; }
        }
    }
}
