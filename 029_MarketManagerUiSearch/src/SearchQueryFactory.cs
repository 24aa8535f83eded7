/*
 * Appends a leverage-product clause to a search query for the CERT and VAR security types, but
 * only when an application setting enables it. Every other type leaves the query untouched. The
 * ControlType overload first maps the control to a security type and then reuses the same logic.
 */
using System;
using MarketManager.Core;
using MarketManager.Data.Metadata;

namespace MarketManager.Ui.Search
{
    public static class SearchQueryFactory
    {
        public static void ExtendQuery(MetadataConsumer secType, ref String query)
        {
            switch (secType)
            {
                case MetadataConsumer.CERT:
                case MetadataConsumer.VAR:
                    bool addLeverageProductsParameter = AppUtils.ApplicationSettings.GetBool("SEARCH_QUERY_FACTORY_ADD_LEVERAGE_PRODUCTS_PARAMETER", false);
                    if (addLeverageProductsParameter)
                    {
                        // E.g. dzIsLeverageProduct=='true'
                        if (!String.IsNullOrEmpty(query))
                        {
                            // A null or empty query gets the clause on its own; otherwise the new
                            // clause is joined to the existing ones with &&.
                            query += "&&";
                        }
                        // bool.ToString yields "True" for VAR and "False" for CERT.
                        query += "dzIsLeverageProduct=='" + (secType == MetadataConsumer.VAR).ToString() + "'";
                    }
                    break;
            }
        }

        public static void ExtendQuery(ControlType controlType, ref String query)
        {
            var secType = RtsMainSearchControlEx.GetSearchSecTypeKeyByControlType(controlType);
            ExtendQuery(secType, ref query);
        }
    }
}
