namespace Galsato.Middleware.DataModel.Alert
{
    /// <summary>
    /// Result of a change to one alert: its id and the server message.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://alert.galsato.com/MetaData.xsd")]
    public class AlertReturnMessage
    {
        public AlertReturnMessage()
        {
            ReturnMessage = new ReturnMessage();
        }

        public string AlertId { get; set; }

        public ReturnMessage ReturnMessage { get; set; }
    }
}
