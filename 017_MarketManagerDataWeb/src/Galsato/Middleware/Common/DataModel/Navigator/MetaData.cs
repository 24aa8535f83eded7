namespace Galsato.Middleware.Common.DataModel.Navigator
{
    /// <summary>
    /// Result of a change to the bank folder structure.
    /// </summary>
    public class MetaData
    {
    }
}
