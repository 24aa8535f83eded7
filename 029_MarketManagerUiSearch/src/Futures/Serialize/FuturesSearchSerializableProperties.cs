using System;
using MC = MarketManager.Data.Metadata;
using MarketManager.Ui.Search.Wrapper;


namespace MarketManager.Ui.Search.Futures.Serialize
{
    /// <summary>
    /// Used for serializing of <see cref="FuturesSearchSerializableProperties"/>.
    /// </summary>
    [Serializable]
    [System.Xml.Serialization.XmlRoot("FutureAndOptionSearchElement")]
    public class FuturesSearchSerializableProperties
    {
        #region public properties
        /// <summary>
        /// Gets or sets the selected service type.
        /// </summary>
        public Service RequestedServiceType
        {
            get { return serviceType; }
            set { serviceType = value; }
        }

        /// <summary>
        /// Gets the empty instance.
        /// </summary>
        public static FuturesSearchSerializableProperties Empty
        {
            // Returns a new instance each time, with the service type Unspecified.
            get
            {
                FuturesSearchSerializableProperties ret = new FuturesSearchSerializableProperties();
                ret.RequestedServiceType = Service.Unspecified;
                return ret;
            }
        }
        #endregion


        /// <summary>
        /// Defaults to Unspecified, which is also what the Empty instance sets explicitly.
        /// </summary>
        private Service serviceType = Service.Unspecified;
    }
}
