namespace Galsato.Middleware.DataModel.Alert {
    
    /// <summary>
    /// UserInsertUpdateV2 of the alert service's data model.
    /// </summary>
    public class UserInsertUpdateV2 {
    }
}
