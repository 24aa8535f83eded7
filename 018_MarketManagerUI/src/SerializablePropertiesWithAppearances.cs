using System;
using System.Xml.Serialization;
using MarketManager.Ui.Look;
using MarketManager.Ui.Serialization;

namespace MarketManager.Ui
{
    /// <summary>
    /// Base of a window's saved settings that carry the window's own appearances: its content and
    /// config appearance for the active theme, and the values customized per theme as raw data,
    /// which is what the XML keeps.
    /// </summary>
    [Serializable]
    public class SerializablePropertiesWithAppearances<TContent, TConfig> : ISerializablePropertiesWithAppearances, ISerializablePropertiesWithAppearancesEx
        where TContent : IContentAppearance
        where TConfig : IConfigAppearance
    {
        private Appearances<TContent, TConfig> appearances = new Appearances<TContent, TConfig>();
        private bool appearancesRead;
        private bool wasDeserializedWithoutAppearances;

        public Appearances<TContent, TConfig> Appearances
        {
            get { return appearances; }
            set
            {
                appearances = value;
                appearancesRead = true;
            }
        }

        IAppearances ISerializablePropertiesWithAppearances.Appearances
        {
            get { return appearances; }
        }

        [XmlIgnore]
        public bool WasDeserializedWithoutAppearances
        {
            get { return wasDeserializedWithoutAppearances; }
        }

        bool ISerializablePropertiesWithAppearancesEx.WasDeserializedWithoutAppearances
        {
            set { wasDeserializedWithoutAppearances = value; }
        }

        /// <summary>
        /// Settings saved before the windows had appearances hold none; they are marked, so the
        /// appearance manager takes the window's look from its old style.
        /// </summary>
        public void OnDeserializationCompleting()
        {
            if (!appearancesRead || appearances == null)
                wasDeserializedWithoutAppearances = true;
            if (appearances == null)
                appearances = new Appearances<TContent, TConfig>();
        }

        void ISerializableProperties.OnDeserializationCompleted()
        {
            OnDeserializationCompleted();
        }

        protected virtual void OnDeserializationCompleted()
        {
        }
    }
}
