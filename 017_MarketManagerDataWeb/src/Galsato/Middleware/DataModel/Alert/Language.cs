namespace Galsato.Middleware.DataModel.Alert {
    
    /// <summary>
    /// Values of Language in the alert service's data model; only the default is known here.
    /// </summary>
    public enum Language {
        Unknown
    }
}
