namespace Galsato.Middleware.DataModel.Alert {
    
    /// <summary>
    /// UserID of the alert service's data model.
    /// </summary>
    public class UserID {
        public string UserId { get; set; }
    }
}
