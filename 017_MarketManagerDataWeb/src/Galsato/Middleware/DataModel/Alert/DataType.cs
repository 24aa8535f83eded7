namespace Galsato.Middleware.DataModel.Alert {
    
    /// <summary>
    /// Values of DataType in the alert service's data model.
    /// </summary>
    public enum DataType {
    }
}
