namespace Galsato.Middleware.Common.DataModel.Navigator
{
    /// <summary>
    /// Permission group codes of the nodes of a bank folder structure.
    /// </summary>
    public class IdGroupCodes
    {
    }
}
