using System;

namespace MarketManager.Data.Web.XmlInterface
{
    /// <summary>
    /// Called back by an instrument parameters block once its instrument is resolved.
    /// </summary>
    public delegate void ValidateInstrumentCallbackDelegate(string instrument, MarketManager.Data.Common.SecType secType);

    /// <summary>
    /// What a parameters block sees of the request it belongs to (XmlInterfaceRequestBase).
    /// </summary>
    public interface IXmlInterfaceRequestBase
    {
        RequestParametersBase this[string id] { get; }

        XmlInterfaceRequestConfiguration Config { get; }

        string Authentication { get; set; }

        string AuthenticationType { get; set; }

        string[] Locales { get; set; }

        void Add(RequestParametersBase requestParameters);

        void RegisterCreateRequestBlockCompleted(RequestParametersBase requestParameters);

        void RegisterSubRequestsPending(RequestParametersBase requestParameters);

        void UnregisterSubRequestsPending(RequestParametersBase requestParameters, Exception ex);

        long BeginSubRequest(IXmlInterfaceRequestBase subRequest);

        void ValidateInstrument(ref string instrument, ref MarketManager.Data.Common.SecType secType, ValidateInstrumentCallbackDelegate callback);
    }
}
