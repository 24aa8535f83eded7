namespace Galsato.Middleware.DataModel.Alert {
    
    /// <summary>
    /// Values of AlertStatus in the alert service's data model.
    /// </summary>
    public enum AlertStatus {
        Active,
        Inactive,
        Deactivated
    }
}
