namespace Galsato.Middleware.DataModel.Alert
{
    /// <summary>
    /// Input naming one alert of one user (delete, reactivate).
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://alert.galsato.com/MetaData.xsd")]
    public class AlertUserInput
    {
        public string AlertID { get; set; }

        public string UserId { get; set; }
    }
}
