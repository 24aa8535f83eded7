namespace Galsato.Middleware.DataModel.Alert
{
    /// <summary>
    /// Input of INSERT_ALERT: the alert's definition and its numeric or text condition.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://alert.galsato.com/MetaData.xsd")]
    public class AlertInsertData
    {
        public AlertDefinition AlertDefinition { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("AlertCharacterValues", typeof(AlertCharacterValues))]
        [System.Xml.Serialization.XmlElementAttribute("AlertNumericValues", typeof(AlertNumericValues))]
        public object Item { get; set; }
    }
}
