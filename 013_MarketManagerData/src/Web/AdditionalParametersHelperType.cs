/*
 * Kinds of additional-parameter helper; None is the default.
 */
namespace MarketManager.Data.Web
{
    internal enum AdditionalParametersHelperType
    {
        None,

        CrossRate,

        Spread
    }
}
