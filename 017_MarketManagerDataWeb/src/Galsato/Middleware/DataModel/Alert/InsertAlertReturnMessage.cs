namespace Galsato.Middleware.DataModel.Alert
{
    /// <summary>
    /// Result of INSERT_ALERT and REACTIVATE_ALERT: the id the server gave the alert and its message.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://alert.galsato.com/MetaData.xsd")]
    public class InsertAlertReturnMessage
    {
        public InsertAlertReturnMessage()
        {
            ReturnMessage = new ReturnMessage();
        }

        public string AlertId { get; set; }

        public ReturnMessage ReturnMessage { get; set; }
    }
}
