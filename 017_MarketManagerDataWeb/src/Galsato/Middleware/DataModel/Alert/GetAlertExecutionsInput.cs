/*
 * Holds the filter for a query of alert executions: user, alert and application ids, a date range
 * and status options, shaped for XML serialization.
 */
namespace Galsato.Middleware.DataModel.Alert {
    
    /// <summary>
    /// GetAlertExecutionsInput of the alert service's data model.
    /// </summary>
    public class GetAlertExecutionsInput {
        public string UserId { get; set; }
        
        public string AlertID { get; set; }
        
        public string ApplicationID { get; set; }
        
        public System.DateTime DateFrom { get; set; }
        
        /// <summary>
        /// XmlSerializer writes DateFrom only while this is true and sets it when reading finds the
        /// element, because a DateTime cannot be null.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DateFromSpecified { get; set; }
        
        public System.DateTime DateTo { get; set; }
        
        /// <summary>
        /// Same pairing as DateFromSpecified: DateTo is omitted from the XML while this is false.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DateToSpecified { get; set; }
        
        public bool GetNotSent { get; set; }
        
        /// <summary>
        /// The same rule applies to GetNotSent here and to GetWithStatus below.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GetNotSentSpecified { get; set; }
        
        public int GetWithStatus { get; set; }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GetWithStatusSpecified { get; set; }
    }
}
