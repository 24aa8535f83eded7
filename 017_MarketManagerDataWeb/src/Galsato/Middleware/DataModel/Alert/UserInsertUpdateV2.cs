namespace Galsato.Middleware.DataModel.Alert {
    
    /// <summary>
    /// UserInsertUpdateV2 of the alert service's data model.
    /// </summary>
    public class UserInsertUpdateV2 {
        public string UserId { get; set; }
        
        public EMailAdress EMailAdress { get; set; }
        
        public string SMS { get; set; }
        
        public string Language { get; set; }
    }
}
