/*
 * Closes the generic serializable base over DevControlThemeContentAppearance and
 * EmptyConfigAppearance, and names the XML root element DevControlTheme.
 */
namespace MarketManager.Ui.Look.Controls
{
    #region  directives 

    using System;
    using System.Xml.Serialization;

    #endregion

    [XmlRoot(ElementName = "DevControlTheme")]
    [Serializable]
    public class DevControlThemeSerializableProperties : SerializablePropertiesWithAppearances<DevControlThemeContentAppearance, EmptyConfigAppearance>
    {
        #region Constructors

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create instances when reading.
        /// </summary>
        public DevControlThemeSerializableProperties()
        {
        }

        #endregion Constructors
    }
}
