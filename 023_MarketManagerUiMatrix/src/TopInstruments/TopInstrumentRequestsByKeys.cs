using System;
using System.Collections.Generic;

namespace MarketManager.Ui.Matrix.TopInstruments
{
    /// <summary>
    /// The requests of the top-instruments tables, one for each TopInstrumentsType name (Key), as
    /// TopInstrumentRequestsByKeys.xml in the program's Xml directory holds them.
    /// </summary>
    [Serializable]
    public class TopInstrumentRequestsByKeys : ISerializableProperties
    {
        private List<TopInstrumentRequestByKey> listSearchRequestsByKey = new List<TopInstrumentRequestByKey>();

        public List<TopInstrumentRequestByKey> ListSearchRequestsByKey
        {
            get { return listSearchRequestsByKey; }
            set { listSearchRequestsByKey = value; }
        }

        public void OnDeserializationCompleted()
        {
        }
    }
}
