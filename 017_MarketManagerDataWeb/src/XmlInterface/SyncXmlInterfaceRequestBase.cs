/*
 * Sends a whole XML interface request and signals a wait handle when it ends. Request creates a
 * fresh handle before BeginRequest starts building blocks. Each parameter set reports back through
 * RegisterCreateRequestBlockCompleted, and once the last one has, the request is posted as
 * form-encoded data. The success callback deserializes the reply into Response while the failure
 * callback only logs, and both then set the handle so a caller blocked on it can continue.
 */
using static MarketManager.Data.Web.AsyncWebRequestServer;
using MarketManager.Core;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Xml.Serialization;

namespace MarketManager.Data.Web.XmlInterface
{
    public class SyncXmlInterfaceRequestBase<T>:XmlInterfaceRequestBase<T>
    {
        /// <summary>
        /// Replaced on each Request call; the callbacks signal whichever handle is current.
        /// </summary>
        public LateTimeoutWaitHandle waitHandle;

        /// <summary>
        /// Serializes writes of Response by success callbacks.
        /// </summary>
        private object requestBlocksLock=new Object();

        /// <summary>
        /// Passes null for both base arguments and keeps the caller's object in userData.
        /// </summary>
        public SyncXmlInterfaceRequestBase(T userData)
            : base(null, null)
        {
            this.userData = userData;
        }

        internal long Request()
        {
            // Must come before BeginRequest, because the callbacks can run as soon as the request
            // is sent and would otherwise signal a missing or stale handle.
            waitHandle = new LateTimeoutWaitHandle();
            long id = BeginRequest();
            return id;
        }

        public override void RegisterCreateRequestBlockCompleted(RequestParametersBase requestParameters)
        {
            // Remove returns false for a parameter set that isn't pending, so a repeated or
            // unknown report does nothing; only the report that empties the pending set sends the
            // request.
            if (requestBlocksToBeCreated.Remove(requestParameters))
            {
                // sind alle Rqeuests angelegt?
                if (requestBlocksToBeCreated.Count == 0)
                {
                    // A canceled request is dropped here, and nothing is posted.
                    if (Canceled)
                    {
                        AppUtils.Logger.Info("SyncXmlInterfaceRequestBase: Request verworfen, da keine Subrequests vorhanden oder alle vom Benutzer abgebrochen.");
                        return;
                    }

                    string url = Config.Url;

                    if (string.IsNullOrEmpty(url))
                    {
                        AppUtils.Logger.Info("SyncXmlInterfaceRequestBase: Request verworfen, da kein Url verfügbar.");
                    }

                    // Anfrage senden
                    long id = asyncWebRequestServer.BeginRequest(url, 
                                                                null, 
                                                                new WebRequestSucceededCallbackDelegate(SucceededCallback),
                                                                new WebRequestFailedCallbackDelegate(FailedCallback),
                                                                new WebRequesCancelCallbackDelegate(CancelCallback),
                                                                this.id, 
                                                                Config.Proxy,
                                                                "application/x-www-form-urlencoded", 
                                                                GetRequestData(GetRequestAsString(),GetVariant()));

                    AppUtils.Logger.Info("SyncXmlInterfaceRequestBase: Postdaten für "+id+"("+GetVariant()+"):\r\n" + GetRequestAsString());
                    
                }
            }
        }

        void FailedCallback(long id, string url, Exception ex)
        {
            AppUtils.Logger.Info("SyncXmlInterfaceRequestBase: Anfrage:" + id + " auf URL:" + url + " ist fehlgeschlagen.");
            waitHandle.Set();
        }

        void SucceededCallback(long id, WebResponse webResponse, Stream stream)
        {
            
            XmlSerializer reader = new XmlSerializer(typeof(ResponseType));
            lock (requestBlocksLock)
            {
                try
                {
                    // If deserialization fails, the error is logged and Response keeps its
                    // previous value; the handle is set either way.
                    this.Response = (ResponseType)reader.Deserialize(stream);
                }
                catch (Exception ex)
                {
                    AppUtils.Logger.Info("SyncXmlInterfaceRequestBase: Deserialisierung Stream: " + id + " ist fehlgeschlagen: " + ex.StackTrace);
                }
                waitHandle.Set();                
            }            
        }
    }
}
