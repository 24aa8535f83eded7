/*
 * Web request server tied to a DataCore. Before an XML interface request starts, it fills in the
 * data core's default authentication when the request carries none, then passes the request on to
 * AsyncWebRequestServer. Download requests are passed on unchanged. Dispose drops the DataCore
 * reference, after which DataCore and FieldServer return null.
 */
using System;
using MarketManager.Core;
using MarketManager.Data.Fields;
using MarketManager.Data.Web.XmlInterface;

namespace MarketManager.Data.Web
{
    public class WebRequestServer : AsyncWebRequestServer
    {
        private DataCore dataCore = null;

        internal WebRequestServer(DataCore dataCore, int initialCapacity)
        {
            if (dataCore == null)
                throw new ArgumentNullException("dataCore");
            this.dataCore = dataCore;

            // The timeout from settings overrides the base value only when settings exist; the
            // current value is the fallback passed to GetInt.
            if (AppUtils.Settings != null)
                WebRequestTimeout = AppUtils.Settings.GetInt("WEBREQUEST_TIMEOUT", WebRequestTimeout);
        }

        /// <summary>
        /// Called when the DataCore stops: the server no longer hands out the data core's defaults.
        /// </summary>
        public void Dispose()
        {
            dataCore = null;
        }

        internal DataCore DataCore
        {
            get
            {
                return dataCore;
            }
        }

    internal FieldServer FieldServer
    {
      get
      {
        if (dataCore != null)
          return dataCore.FieldServer;
        return null;
      }
    }

        private void ApplyDefaultAuthentication<T>(XmlInterfaceRequest<T> xmlInterfaceRequest)
        {
            // Defaults apply only when both the authentication and its type are empty; a request
            // with either one set keeps its own values.
            if (string.IsNullOrEmpty(xmlInterfaceRequest.Authentication) && string.IsNullOrEmpty(xmlInterfaceRequest.AuthenticationType))
            {
                string authentication;
                string authenticationType;
                XmlInterfaceRequest.GetDefaultAuthentication(dataCore, out authentication, out authenticationType);

                xmlInterfaceRequest.Authentication = authentication;
                xmlInterfaceRequest.AuthenticationType = authenticationType;
            }
        }

        public long BeginRequest <T> (XmlInterfaceRequest<T> xmlInterfaceRequest)
        {
            ApplyDefaultAuthentication (xmlInterfaceRequest);
            return base.BeginRequest<T>(xmlInterfaceRequest);
        }

        public long BeginRequest(XmlInterfaceRequest xmlInterfaceRequest)
        {
            ApplyDefaultAuthentication(xmlInterfaceRequest);
            // The non-generic request is started through the object-typed generic base overload.
            return base.BeginRequest<object>(xmlInterfaceRequest);
        }

        public long BeginRequest<T>(DownloadRequest<T> downloadRequest)
        {
            return base.BeginRequest(downloadRequest);
        }

        public long BeginRequest(DownloadRequest downloadRequest)
        {
            return base.BeginRequest(downloadRequest);
        }

        /// <summary>
        /// Gives internal callers access to the base class's static id source.
        /// </summary>
        internal long GetId()
        {
            return AsyncWebRequestServer.GetId();
        }
    }
}
