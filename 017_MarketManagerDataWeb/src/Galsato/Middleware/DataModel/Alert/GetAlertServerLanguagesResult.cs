namespace Galsato.Middleware.DataModel.Alert {
    
    /// <summary>
    /// GetAlertServerLanguagesResult of the alert service's data model.
    /// </summary>
    public class GetAlertServerLanguagesResult {
    }
}
