/*
 * Produces extra request parameters for an XML interface request and id, and reports whether the
 * additional request is complete and how many requests there are.
 */
using System;
using MarketManager.Data.Fields;

namespace MarketManager.Data.Web.XmlInterface
{
    internal interface IAdditionalParametersHelper
    {
        RequestParametersBase[] GetParameters(IXmlInterfaceRequestBase request, String id);

        Boolean IsCompleteAdditionalRequest { get; }

        Int32 RequestCount { get; }
    }
}
