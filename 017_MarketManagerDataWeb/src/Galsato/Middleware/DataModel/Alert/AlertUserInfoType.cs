namespace Galsato.Middleware.DataModel.Alert {
    
    /// <summary>
    /// Values of AlertUserInfoType in the alert service's data model; only the default is known here.
    /// </summary>
    public enum AlertUserInfoType {
        Unknown
    }
}
