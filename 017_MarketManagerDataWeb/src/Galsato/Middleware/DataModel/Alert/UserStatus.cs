namespace Galsato.Middleware.DataModel.Alert {
    
    /// <summary>
    /// Values of UserStatus in the alert service's data model.
    /// </summary>
    public enum UserStatus {
    }
}
