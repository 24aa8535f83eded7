namespace Galsato.Middleware.DataModel.Alert
{
    /// <summary>
    /// Input of UPDATE_ALERT: the id of the alert and its new definition and condition.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://alert.galsato.com/MetaData.xsd")]
    public class AlertUpdateData
    {
        public string AlertID { get; set; }

        public AlertDefinition AlertDefinition { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("AlertCharacterValues", typeof(AlertCharacterValues))]
        [System.Xml.Serialization.XmlElementAttribute("AlertNumericValues", typeof(AlertNumericValues))]
        public object Item { get; set; }
    }
}
