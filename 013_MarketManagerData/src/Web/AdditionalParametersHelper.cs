/*
 * Base for helpers that turn one time-series request into extra request parameter blocks. It keeps
 * the TimeSeriesParameters it was built for and reads the tick type and the sync-fill flag from
 * whichever concrete parameter type that is. The public GetParameters stores the outgoing request
 * in a protected field, then calls the subclass's GetParameters(id), so subclasses can use that
 * request while they build their blocks.
 */
using System;
using MarketManager.Data.Web.XmlInterface;
using MarketManager.Data.Common;

namespace MarketManager.Data.Web
{
    internal abstract class AdditionalParametersHelper : IAdditionalParametersHelper
    {
        public abstract AdditionalParametersHelperType HelperType { get; }
        public abstract bool IsCompleteAdditionalRequest { get; }
        public abstract int RequestCount { get; }

        protected IXmlInterfaceRequestBase request;

        protected TimeSeriesParameters parameters;

        /// <summary>
        /// Null parameters are rejected here, so every later member can rely on the field being
        /// set.
        /// </summary>
        protected AdditionalParametersHelper(TimeSeriesParameters parameters)
        {
            if (parameters == null)
                throw new ArgumentNullException("parameters");
            this.parameters = parameters;
        }

        public TimeSeriesParameters Parameters
        {
            get { return parameters; }
        }

        public TickType TickType
        {
            get
            {
                // IntradayParametersBase is tested here, but FillDataSeriesSync below tests only
                // IntradayParameters; any other parameter type reports Trade.
                if (parameters is IntradayParametersBase)
                    return ((IntradayParametersBase)parameters).TickType;
                if (parameters is LongtermParameters)
                    return ((LongtermParameters)parameters).TickType;
                return TickType.Trade;
            }
        }

        public bool FillDataSeriesSync
        {
            get
            {
                if (parameters is IntradayParameters)
                    return ((IntradayParameters)parameters).FillDataSeriesSync;
                if (parameters is LongtermParameters)
                    return ((LongtermParameters)parameters).FillDataSeriesSync;
                return false;
            }
        }

        public RequestParametersBase[] GetParameters(IXmlInterfaceRequestBase request, string id)
        {
            // The request is stored before the abstract overload runs, because subclasses read it
            // from the field and not from an argument.
            this.request = request;
            return GetParameters(id);
        }

        protected abstract RequestParametersBase[] GetParameters(string id);

        /// <summary>
        /// Both type checks run independently; a parameter type that matches neither is left
        /// unchanged.
        /// </summary>
        internal void SetInsertedAndReceivedCount(int value)
        {
            if (parameters is LongtermParameters)
                ((LongtermParameters)parameters).SetInsertedAndReceivedCount(value);
            if (parameters is IntradayParameters)
                ((IntradayParameters)parameters).SetInsertedAndReceivedCount(value);
        }
    }
}
