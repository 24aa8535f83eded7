namespace Galsato.Middleware.DataModel.Alert {
    
    /// <summary>
    /// Values of Operator in the alert service's data model.
    /// </summary>
    public enum Operator {
        Equal
    }
}
