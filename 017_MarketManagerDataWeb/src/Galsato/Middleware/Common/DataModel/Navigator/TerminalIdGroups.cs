namespace Galsato.Middleware.Common.DataModel.Navigator
{
    /// <summary>
    /// The permission groups of one terminal user.
    /// </summary>
    public class TerminalIdGroups
    {
    }
}
