namespace Galsato.Middleware.Common.DataModel.Navigator
{
    /// <summary>
    /// Permission or control groups of the bank folder service.
    /// </summary>
    public class PermissionGroups
    {
    }
}
