namespace Galsato.Middleware.DataModel.Alert {
    
    /// <summary>
    /// Values of DataType in the alert service's data model; only the default is known here.
    /// </summary>
    public enum DataType {
        Unknown
    }
}
