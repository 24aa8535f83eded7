namespace Galsato.Middleware.DataModel.Alert {
    
    /// <summary>
    /// Values of AlertStatus in the alert service's data model.
    /// </summary>
    public enum AlertStatus {
        Active,
        Inactive,
        Deactivated,
        // The states of an alert in an alert list (symbol grid), as AppearanceUtil colours them.
        Alert,
        Alerted,
        Reset,
        AllowReset
    }
}
