namespace Galsato.DataAnalyticsXL.Data.Web.Interfaces
{
    /// <summary>
    /// Interface needed for the IndexComposition Service.
    /// </summary>
    /// <remarks>
    /// The index is named by the instrument; no other field is needed for the request.
    /// </remarks>
    public interface IIndexCompositionParameter : IParameterBase, IParameter
    {
    }
}
