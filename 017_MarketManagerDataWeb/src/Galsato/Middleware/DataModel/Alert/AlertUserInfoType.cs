namespace Galsato.Middleware.DataModel.Alert {
    
    /// <summary>
    /// Values of AlertUserInfoType in the alert service's data model.
    /// </summary>
    public enum AlertUserInfoType {
    }
}
