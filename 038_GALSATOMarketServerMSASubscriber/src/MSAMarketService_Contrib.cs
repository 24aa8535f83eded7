/*
 * Layers a contribution system on top of the market service. When the underlying service reports
 * it is available, it sends one session-register request, and status replies to that request drive
 * a small state machine whose changes are raised through OnContributionSystemStatus. The state
 * gates the public calls that open and feed contribution sessions, and the register reply also
 * supplies the permissions document checked before a session is opened, plus CSV throttle
 * settings. Callers should wait for the Online state, request a session, then contribute data
 * using the request ID that session request returned. An admin "status" command reports the state,
 * throttle and permissions.
 */
using System;
using System.Text;
using GALSATO.MarketServer.Core;
using GALSATO.MarketServer.Core.Session;
using GALSATO.MarketServer.Core.Logging;
using GALSATO.MarketServer.Core.Contributions;
using GALSATO.MarketServer.Subscriber;

namespace GALSATO.MarketServer.MSASubscriber
{
    public class MSAMarketService_Contrib : MSAMarketService
    {
        /// <summary>
        /// States of the contribution system; only the two service status handlers and
        /// ProcessStatus move it away from its initial Offline value.
        /// </summary>
        public enum ContributionServiceStatus
        {
            ContribStatus_Offline,
            ContribStatus_Initialising,
            ContribStatus_NotPermissioned,
            ContribStatus_Online,
            ContribStatus_ThrottleWarning,
            ContribStatus_ThrottleExceeded,
            ContribStatus_Shutdown
        }

        /// <summary>
        /// Receives each state change with a message; for the Online and throttle states the
        /// message is the server's status text from header field 31.
        /// </summary>
        public delegate void ContribStatusHandler(ContributionServiceStatus cs, string strMessage);

        public event ContribStatusHandler OnContributionSystemStatus;

        private ILog log = LoggerFactory.GetLogger("MSA_Contrib");

        /// <summary>
        /// Starting Offline makes RequestContributionSession and ContributeOnSession refuse work
        /// until a register reply moves the state on.
        /// </summary>
        private ContributionServiceStatus m_MyContributionStatus=ContributionServiceStatus.ContribStatus_Offline;
        /// <summary>
        /// Raw permissions text from header field 44 of an Ok register reply; it stays empty until
        /// then and is shown as-is by the admin status command.
        /// </summary>
        private string m_strContributorPermissions = "";

        /// <summary>
        /// Stays null until an Ok reply carries non-empty permissions; while null,
        /// RequestContributionSession treats every session as not permissioned and throws -40.
        /// </summary>
        private ContributorPermissions m_MyContributorPermissions = null;
        /// <summary>
        /// Created up front so the admin command and DeserialiseCSV never meet null; updated from
        /// header field 46 of status replies to the register request.
        /// </summary>
        private ThrottleRule m_MyGlobalThrottle = new ThrottleRule();

        /// <summary>
        /// ID of the register request; ProcessStatus handles only replies that match it, and a
        /// non-null value stops a repeated availability event from registering again.
        /// </summary>
        private MarketServerRequestID m_ridContribRegister;



        /// <summary>
        /// Subscribes to the base availability events so that registration starts as soon as the
        /// service comes up, then registers the admin command, which uses the base Name.
        /// </summary>
        public MSAMarketService_Contrib(MarketServerAPI msAPI, enumServiceType type, uint uServiceID, string strServicename, MarketServerParameterSet msParameterSet, bool fCacheActive)
            : base(msAPI, type, uServiceID, strServicename, msParameterSet, fCacheActive)
        {
            this.OnServiceStatusAvailable += new MSASubscriber.MSAMarketService.ServiceStatusHandler(this.OnContribServiceStatusAvailable);
            this.OnServiceStatusUnavailable += new MSASubscriber.MSAMarketService.ServiceStatusHandler(this.OnContribServiceStatusUnavailable);
            SetupAdminCommands();
        }

        public MarketServerRequestID RequestContributionSession(string strInstrument,string strExchange,string strContributionSessionParameters)
        {

            // Only these states reject; Online, ThrottleWarning and ThrottleExceeded fall through,
            // so a session can still be opened after the throttle is exceeded, and only
            // ContributeOnSession blocks on that state.
            switch (m_MyContributionStatus)
            {
                case ContributionServiceStatus.ContribStatus_Offline:
                case ContributionServiceStatus.ContribStatus_Initialising:
                case ContributionServiceStatus.ContribStatus_Shutdown:

                    log.Error("RequestContributionSession : Contribution System Not Availble : " + m_MyContributionStatus, null, Component.Contrib);
                    throw new MarketServerException("Contribution System Not Availble", -50);

                case ContributionServiceStatus.ContribStatus_NotPermissioned:

                    log.Error("RequestContributionSession : Contribution System Not Permissioned", null, Component.Contrib);
                    throw new MarketServerException("Contribution System Not Permissioned", -40);
            }

            // Exchange is not checked; when it is empty, the last segment of the request path is
            // empty.
            if ((String.IsNullOrEmpty(strInstrument)) || (String.IsNullOrEmpty(strContributionSessionParameters)))
            {
                log.Error("MarketServer_Contrib:RequestContributionSession : error : invalid request specified.", null, Component.Contrib);
                throw new MarketServerException("Invalid Request Field", -30);
            }

            ContributionParameters cp = new ContributionParameters(strContributionSessionParameters);

            try
            {
                // The local check needs both a permissions document from the register reply and a
                // rule matching instrument, exchange and parameters; a null rule becomes error -40
                // naming the user and the requested values.
                PermissionRule pr = (m_MyContributorPermissions == null) ? null : m_MyContributorPermissions.IsSessionPermissioned(strInstrument,strExchange, cp);
                if (pr == null)
                {
                    throw new MarketServerException("User " + MarketServerCore.Credentials.User + " Not Permissioned to contribute to [" + strInstrument + "]["+strExchange+"][" + strContributionSessionParameters + "]", -40);
                }
            }
            catch (MarketServerException msx)
            {
                throw msx;
            }

            // Setup Request to Create a Contribution Session.
            string strSubscriberRequest = String.Format(@"VWDCONTRIB\REQ\{0}\{1}\{2}", MarketServerCore.Credentials.User, MarketServerCore.FormatRequest(strInstrument), strExchange);

            log.Debug("MarketServer_Contrib:SessionRequest : " + strSubscriberRequest + " " + strExchange, Component.Contrib);

            // Field 8 carries the backslash-separated request path built from user, formatted
            // instrument and exchange, and field 45 carries the caller's session parameters;
            // fields 1 and 73 are fixed values shared with RequestContributionDeletion.
            MarketTalkBuilder mtb = new MarketTalkBuilder();
            mtb.AddField(1, 33);
            mtb.AddField(8, strSubscriberRequest);
            mtb.AddField(73, 'U');

            // Data Fields For Creating Contribution Sessions.
            mtb.AddField(45, strContributionSessionParameters);

            // This request ID is the one ContributeOnSession expects as its rid for the new
            // session.
            MarketServerRequestID rid = base.Request(new MarketTalk(mtb));

            return rid;

        }

        /// <summary>
        /// Unlike session creation, deletion checks neither the contribution state nor the
        /// permissions document, only that instrument and parameters are non-empty.
        /// </summary>
        public MarketServerRequestID RequestContributionDeletion(string strInstrument, string strExchange, string strSessionParameters)
        {

            if ((String.IsNullOrEmpty(strInstrument)) || (String.IsNullOrEmpty(strSessionParameters)))
            {
                log.Error("MarketServer_Contrib:RequestContributionDeletion : error : invalid request specified.", null, Component.Contrib);
                throw new MarketServerException("Invalid Request Field", -30);
            }

            // Setup Request to Delete a Contribution Session.
            string strSubscriberRequest = String.Format(@"VWDCONTRIB\DEL\{0}\{1}\{2}", MarketServerCore.Credentials.User, MarketServerCore.FormatRequest(strInstrument), strExchange);

            log.Debug("MarketServer_Contrib:RequestContributionDeletion : " + strSubscriberRequest + " " + strExchange, Component.Contrib);

            MarketTalkBuilder mtb = new MarketTalkBuilder();
            mtb.AddField(1, 33);
            mtb.AddField(8, strSubscriberRequest);
            mtb.AddField(73, 'U');

            // Data Fields For Deleting Data Providers.
            mtb.AddField(45, strSessionParameters);

            MarketServerRequestID rid = base.Request(new MarketTalk(mtb));

            return rid;

        }

        public ContributionRequestID ContributeOnSession(MarketServerRequestID rid, FastFieldDataSet fds, string strParameters)
        {

            // Unlike RequestContributionSession, this also rejects ThrottleExceeded with code
            // -150; Online and ThrottleWarning pass through.
            switch (m_MyContributionStatus)
            {
                case ContributionServiceStatus.ContribStatus_Offline:
                case ContributionServiceStatus.ContribStatus_Initialising:
                case ContributionServiceStatus.ContribStatus_Shutdown:

                    log.Error("ContributeOnSession(): Contribution System Not Availble : " + m_MyContributionStatus, null, Component.Contrib);
                    throw new MarketServerException("Contribution System Not Availble", -50);

                case ContributionServiceStatus.ContribStatus_NotPermissioned:

                    log.Error("ContributeOnSession(): Contribution System Not Permissioned", null, Component.Contrib);
                    throw new MarketServerException("Contribution System Not Permissioned", -40);

                case ContributionServiceStatus.ContribStatus_ThrottleExceeded:

                    log.Error("ContributeOnSession(): Contribution System Throttle Exceeded", null, Component.Contrib);
                    throw new MarketServerException(" Contribution System Throttle Exceeded", -150);
            }

            try
            {

                ContributionParameters cp = new ContributionParameters(strParameters);

                // The message combines this service's ID, the session's request from rid and the
                // field data set fds.
                MarketTalk mt = MarketTalkMessageBuilder.BuildContributionMessage(ServiceID, rid.Request, enumDataRequestType.Contribution, enumDataResponseType.ContributionFast, fds);
                // A false result from ContributeData, or any exception in this block, ends with
                // null rather than an exception, so callers must test the result for null;
                // exceptions are only logged.
                bool fSuccess = base.ContributeData(rid, mt);
                if (fSuccess)
                {
                    // Built with no arguments, so nothing from rid or the sent message is passed
                    // into it here.
                    ContributionRequestID crid = new ContributionRequestID();
                    return crid;
                }
            }
            catch (Exception x)
            {
                log.Error("ContributeOnSession(): Error: " + x.Message,x, Component.Contrib);
            }

            return null;

        }


        private void OnContribServiceStatusAvailable(MSAMarketService ms, System.EventArgs ea)
        {


            // Availability can be reported more than once; registering only while no register ID
            // is held keeps to a single register request. ProcessStatus clears the ID on a
            // refusal, which allows a fresh attempt.
            if (m_ridContribRegister != null)
            {
                // Don't re-register an already registered session.
            }
            else
            {
                try
                {
                    // The password goes out only in encrypted form, as the serial entry of the
                    // parameter string.
                    string strPassword = MarketServerCore.EncryptData("<encryption-key>", MarketServerCore.Credentials.Password);
                    // Semicolon-separated key=value pairs; for example a user "abc" adds
                    // ";user=abc".
                    string strParameters = "app=" + MarketServerAPI.ClientApplication +
                                                   ";appver=" + MarketServerAPI.ClientAppVersion +
                                                   ";subver=" + MarketServerVersion.Version +
                                                   ";user=" + MarketServerCore.Credentials.User +
                                                   ";serial=" + strPassword +
                                                   ";appid=" + MarketServerAPI.ClientAppID.ToString() +
                                                   ";protover = 1.00";

                    MarketTalk mt = MessageBuilder.BuildSessionRequest("VWDCONTRIB", MarketServerCore.GetUniqueSessionID(),strParameters);
                    // The ID is stored before the state changes so ProcessStatus can match the
                    // reply; if building or sending throws, the ID stays null and the state is
                    // unchanged, so the next availability event tries again.
                    m_ridContribRegister = Request(mt);
                    m_MyContributionStatus = ContributionServiceStatus.ContribStatus_Initialising;
                    if (OnContributionSystemStatus != null)
                    {
                        OnContributionSystemStatus(ContributionServiceStatus.ContribStatus_Initialising, "Contribution System Intialising");
                    }
                }
                catch (Exception x)
                {
                    log.Error("OnContribServiceStatusAvailable(): Client Exception: Error Requesting Session Register: " + x.Message ,x, Component.Contrib);
                }
            }

        }

        /// <summary>
        /// Only the state is reset; the held register ID is kept, so a later availability event
        /// sends no new register request, and the state leaves Offline only when a reply to that ID
        /// arrives.
        /// </summary>
        private void OnContribServiceStatusUnavailable(MSAMarketService ms, System.EventArgs ea)
        {

            try
            {
                m_MyContributionStatus = ContributionServiceStatus.ContribStatus_Offline;
                if (OnContributionSystemStatus != null)
                {
                    OnContributionSystemStatus(ContributionServiceStatus.ContribStatus_Offline,"Contribution system offline");
                }
            }
            catch (Exception x)
            {
                log.Error("OnContribServiceStatusUnavailable(): Client Exception: Error Requesting Session Register: " + x.Message, x, Component.Contrib);
            }

        }

        private void SetupAdminCommands()
        {

            CommandHandler cmdStatus = new CommandHandler(OnAdminCommand_Status);

            // Registered under the group "msa.sub." plus the service name; a service named "X"
            // gives "msa.sub.X" with the command "status".
            AdminCommandDefinition acd_Status = new AdminCommandDefinition(
                "msa.sub." + Name,
                "status",
                "Show status of the service",
                cmdStatus);

            MarketServerCore.Admin.RegisterCommand(acd_Status);

        }

        private string OnAdminCommand_Status(AdminCommand cmd)
        {
            StringBuilder sbResponse = new StringBuilder();

            sbResponse.Append("MSA Contrib Service Status : " + Name + " " + MyContributionServiceStatus.ToString() + "\n\n");
            // The throttle is shown as its CSV form, the same format that ProcessStatus reads from
            // field 46.
            sbResponse.Append("                  Throttle : " + ((MyGlobalThrottle) == null ? "not available" : MyGlobalThrottle.SerialiseCSV()) + "\n\n");
            sbResponse.Append("Permissions : " + MyContributionPermissionsDocument + "\n\n");

            return sbResponse.ToString();
        }

        /// <summary>
        /// The contribution service consumes no updates and reports every one as not handled.
        /// </summary>
        public override bool ProcessUpdate(MarketServerRequestID requestID, MarketTalk msUpdate)
        {
            return false;
        }

        public override bool ProcessStatus(MarketServerRequestID requestID, MarketServerRequestStatus msStatus)
        {
            string strStatus = msStatus.Header.GetField(31);
            string strFastCode = msStatus.Header.GetField(46);

            // Replies to other requests, such as contribution sessions, are only logged at info
            // level and reported as not handled.
            if (!(requestID == m_ridContribRegister))
            {
                log.Info("ProcessStatus():" + strStatus, Component.Msa);
                return false;
            }

            // Unpack Throttle Data.
            if (!String.IsNullOrEmpty(strFastCode))
            {
                // The throttle is read before the status switch, so any reply to the register
                // request, a refusal included, can update it; an empty field keeps the previous
                // values.
                m_MyGlobalThrottle.DeserialiseCSV(strFastCode);
            }

            switch (msStatus.Status)
            {

                case enumRequestStatus.NotPermissioned:
                case enumRequestStatus.NotFound:
                case enumRequestStatus.NotAvailable:

                    // Clearing the ID lets the next availability event send a new register
                    // request.
                    m_ridContribRegister = null;
                    m_MyContributionStatus = ContributionServiceStatus.ContribStatus_NotPermissioned;

                    if (OnContributionSystemStatus != null)
                    {
                        OnContributionSystemStatus(ContributionServiceStatus.ContribStatus_NotPermissioned, "UserID " + MarketServerCore.Credentials.User + " not permissioned for contributions");
                    }
                    break;

                case enumRequestStatus.Ok:

                    m_MyContributionStatus = ContributionServiceStatus.ContribStatus_Online;
                    // The stored text is replaced even when empty; in that case any earlier
                    // ContributorPermissions object stays in use, while the admin command shows
                    // empty permissions.
                    m_strContributorPermissions = msStatus.Header.GetField(44);
                    if (!String.IsNullOrEmpty(m_strContributorPermissions))
                    {
                        m_MyContributorPermissions = new ContributorPermissions();
                        m_MyContributorPermissions.SetContributorPermission(m_strContributorPermissions);
                    }
                    if (OnContributionSystemStatus != null)
                    {
                        OnContributionSystemStatus(ContributionServiceStatus.ContribStatus_Online, strStatus);
                    }
                    break;

                // ErrorParameters maps to a throttle warning and ErrorAuthorization to throttle
                // exceeded; any other status leaves the state unchanged, though the reply is still
                // logged and reported as handled.
                case enumRequestStatus.ErrorParameters:
                    m_MyContributionStatus = ContributionServiceStatus.ContribStatus_ThrottleWarning;
                    if (OnContributionSystemStatus != null)
                    {
                        OnContributionSystemStatus(ContributionServiceStatus.ContribStatus_ThrottleWarning, strStatus);
                    }
                    break;

                case enumRequestStatus.ErrorAuthorization:
                    m_MyContributionStatus = ContributionServiceStatus.ContribStatus_ThrottleExceeded;
                    if (OnContributionSystemStatus != null)
                    {
                        OnContributionSystemStatus(ContributionServiceStatus.ContribStatus_ThrottleExceeded, strStatus);
                    }
                    break;

            }

            // Every reply to the register request is logged at warning level, including Ok.
            log.Warn("ProcessStatus():" + strStatus, Component.Contrib);
            return true;
        }

        /// <summary>
        /// Read by the admin command; the value only changes through the status handlers and
        /// ProcessStatus.
        /// </summary>
        public ContributionServiceStatus MyContributionServiceStatus
        {
            get
            {
                return m_MyContributionStatus;
            }
        }

        public string MyContributionPermissionsDocument
        {
            get
            {
                return m_strContributorPermissions;
            }
        }

        public ThrottleRule MyGlobalThrottle
        {
            get
            {
                return m_MyGlobalThrottle;
            }
        }

    }
}
