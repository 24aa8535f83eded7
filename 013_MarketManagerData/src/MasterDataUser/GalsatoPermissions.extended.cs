/*
 * Client for the permission service that loads a user's master data. The constructor points the
 * client at the URL and proxy configured under "EntService" and keeps the WebRequestServer.
 * Initialise then sends a GalsatoUserStammByGalsatoIdFunction request through that server and
 * fills a new GalsatoMasterData from the response. When the request fails or throws, the error is
 * logged and GalsatoMasterData is left as an empty instance.
 */
using System;
using System.Net;
using MarketManager.Core;
using MarketManager.Data.MasterData;
using MarketManager.Data.Web;
using MarketManager.Data.Web.Middleware.Permissioning;

namespace MarketManager.Data.MasterDataUser
{

    class GalsatoPermissionsExtended : galsatoPermissions
    {

        private GalsatoMasterData galsatoMasterData;
        
        private WebRequestServer webRequestServer;

        public GalsatoPermissionsExtended(WebRequestServer webRequestServer)
        {
            this.EnableDecompression = true;

            string url;
            IWebProxy proxy;
            AppUtils.UrlManager.GetUrlAndProxy("EntService", out url, out proxy);
            
            // An empty URL stops construction, so no instance exists without an endpoint.
            if (string.IsNullOrEmpty(url))
            {
                throw new ApplicationException(
                    "URL for function EntService is not defined. Bankordner permission and contact form will not work.");
            }

            this.Url = url;

            this.Proxy = proxy;

            this.webRequestServer = webRequestServer;
        }

        /// <summary>
        /// Initialises GalsatoMasterData through MiddlewareFunction GalsatoUserStammByGalsatoIdFunction
        /// </summary>
        /// <param name="userId">GalsatoId</param>
        public void Initialise(String applId, String userId)
        {
			try
            {
				// Every call replaces the earlier instance, so repeated Initialise calls start
				// from scratch.
				galsatoMasterData = new GalsatoMasterData(applId, userId);

                int tmpId = -1;
                int tmpApplId = -1;

                // Both IDs must parse as Int32. Otherwise, as with userId "abc", no request is
                // sent and the instance keeps the raw IDs with IsEmpty false and no data.
                if (Int32.TryParse(userId, out tmpId) &&
                    Int32.TryParse(applId, out tmpApplId))
                {
                    var func = new GalsatoUserStammByGalsatoIdFunction
                    {
                        AppId = tmpApplId,
                        GalsatoId = tmpId
                    };

					AppUtils.Logger.Info(string.Format("GalsatoPermissionsExtended: Requesting GalsatoUserStamm for appid {0}, userId {1}",
					    applId, userId));					

                    bool permissionsInitialized = webRequestServer.Request<GalsatoUserStammByGalsatoIdFunction>(func);

                    if (permissionsInitialized)
                    {
                        galsatoMasterData.FillUserInformations(func.ResponseData.Result);
                    }
                    else
                    {
                        // A failed request swaps in an empty instance, so IsEmpty is true and
                        // ApplicationId is null.
                        galsatoMasterData = new GalsatoMasterData();

                        AppUtils.Logger.Info("MM.Data.GalsatoPermissionsExtended.Initialise(): Fehler beim Initialsieren der Stammdaten.");
                        AppUtils.Logger.Info(func.ErrorCode);
                        AppUtils.Logger.Info(func.ErrorMessage);
                    }
                }
            }
            catch (Exception ex)
            {
                galsatoMasterData = new GalsatoMasterData();

                AppUtils.Logger.Info("MM.Data.GalsatoPermissionsExtended.Initialise(): Fehler beim Initialsieren der Stammdaten.");
                AppUtils.Logger.Info(ex.ToString());
            }
        }


        /// <summary>
        /// Null until Initialise has run.
        /// </summary>
        internal GalsatoMasterData GalsatoMasterData
        {
            get
            {
                return galsatoMasterData;
            }
        }
    }
}
