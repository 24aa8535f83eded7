namespace Galsato.Middleware.DataModel.Alert {
    
    /// <summary>
    /// GetAlertServerLanguagesResult of the alert service's data model.
    /// </summary>
    public class GetAlertServerLanguagesResult {
        [System.Xml.Serialization.XmlElementAttribute("languages")]
        public LanguageEntry[] languages { get; set; }
    }
}
