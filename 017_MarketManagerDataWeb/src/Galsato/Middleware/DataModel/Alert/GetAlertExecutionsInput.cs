namespace Galsato.Middleware.DataModel.Alert {
    
    /// <summary>
    /// GetAlertExecutionsInput of the alert service's data model.
    /// </summary>
    public class GetAlertExecutionsInput {
    }
}
