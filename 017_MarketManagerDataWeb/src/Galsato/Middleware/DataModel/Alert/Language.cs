namespace Galsato.Middleware.DataModel.Alert {
    
    /// <summary>
    /// Values of Language in the alert service's data model.
    /// </summary>
    public enum Language {
    }
}
