namespace Galsato.Middleware.DataModel.Alert {
    
    /// <summary>
    /// Values of AlertType in the alert service's data model.
    /// </summary>
    public enum AlertType {
        numeric,
        text
    }
}
