namespace Galsato.Middleware.DataModel.Alert {
    
    /// <summary>
    /// Values of AlertRestartType in the alert service's data model.
    /// </summary>
    public enum AlertRestartType {
        absoluteChange,
        percentChange
    }
}
