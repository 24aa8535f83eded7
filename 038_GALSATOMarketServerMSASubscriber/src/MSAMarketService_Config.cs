/*
 * Manages a configuration service connection that carries three kinds of traffic: admin commands
 * sent from the server, usage reports, and single-session (exclusive login) negotiation with the
 * SessionManager. When the service becomes available, the constructor-registered handler opens the
 * admin request once and then a session request. ProcessUpdate routes incoming updates to admin
 * replies, usage-report events or plain config events. ProcessStatus handles SessionManager
 * replies for the current session request. Two timers run on thread-pool threads and share
 * m_ridSession with these callbacks: one reports a missing reply after 30 s, the other retries a
 * lost session every 10 s; sessionLock guards the retry and re-request paths.
 */
using System;
using System.Timers;

using GALSATO.MarketServer.Core;
using GALSATO.MarketServer.Core.Logging;
using GALSATO.MarketServer.Subscriber;

namespace GALSATO.MarketServer.MSASubscriber
{
	/// <summary>
	/// A custom subscriber service handling configuration services
	/// </summary>
	public class MSAMarketService_Config : MSAMarketService
	{
        #region private data
        private const string SELECTOR_SINGLELOGIN = "2169";
		/// <summary>
		/// Request ID of the admin request; set once in OnConfigServiceStatusAvailable and used by
		/// ProcessUpdate to recognise admin commands and to contribute the replies.
		/// </summary>
		private MarketServerRequestID m_ridAdminServer = null;
        /// <summary>
        /// Current SessionManager request ID, or null when there is none. Null is what lets
        /// OnConfigServiceStatusAvailable and the retry timer know a new session request is needed.
        /// </summary>
        private MarketServerRequestID m_ridSession = null;
        /// <summary>
        /// ID of the latest usage-report request; each call to RequestUsageReporting overwrites it,
        /// so only that request's updates raise OnUsageReportEvent.
        /// </summary>
        private MarketServerRequestID m_ridUsageReport = null;

        private ILog log = LoggerFactory.GetLogger("MSA_Config");
        /// <summary>
        /// Fires every 10 s after a lost SessionManager connection until a new session request
        /// exists; System.Timers.Timer repeats until it is stopped.
        /// </summary>
        private System.Timers.Timer rerequestTimer = new System.Timers.Timer();
        /// <summary>
        /// Started after each session request; if no status arrives for that request within 30 s,
        /// the elapsed handler reports a timeout.
        /// </summary>
        private System.Timers.Timer sessionTimeoutTimer = new System.Timers.Timer();

        /// <summary>
        /// Serialises the retry timer, the TimeOut status handling and the availability handler so
        /// that they do not create or clear session requests at the same time.
        /// </summary>
        private object sessionLock = new object();
        #endregion private data

        #region client event handling
		/// <summary>
		/// A package received from the service arrived in an event.
		/// </summary>
		/// <param name="serviceConfig">The config service that received the package.</param>
		/// <param name="ea">The event arguments carrying the package.</param>
        public delegate void ConfigEventHandler(MSAMarketService_Config serviceConfig, MSAConfigEventArgs ea);
        /// <summary>
        /// User implemented event to receive callback.
        /// </summary>
        public event ConfigEventHandler OnConfigEvent;

        /// <summary>
        /// Eventhandler to receive usage reports
        /// </summary>
        /// <param name="_serviceConfig"></param>
        /// <param name="_ur"></param>
        public delegate void UsageReportEventHandler(MSAMarketService_Config _serviceConfig, UsageReport _ur);

        /// <summary>
        /// Forwards usage report messages to the client application.
        /// </summary>
        public event UsageReportEventHandler OnUsageReportEvent;

        #endregion
        #region construktor

        /// <summary>
        /// Wires the availability handler and both timers but starts neither timer; timers only
        /// start from ProcessStatus and RequestSingleSession.
        /// </summary>
        public MSAMarketService_Config(MarketServerAPI msAPI, enumServiceType type, uint uServiceID, string strServicename, MarketServerParameterSet msParameterSet, bool fCacheActive)
            : base(msAPI, type, uServiceID, strServicename, msParameterSet, fCacheActive)
        {
            // Availability is the trigger for the admin request and the first session request, so
            // no request is sent from the constructor itself.
            OnServiceStatusAvailable += new MSAMarketService.ServiceStatusHandler(OnConfigServiceStatusAvailable);

            rerequestTimer.Interval = 10000;
            rerequestTimer.Elapsed += new ElapsedEventHandler(RerequestTimer_Elapsed);


            sessionTimeoutTimer.Interval = 30000;
            sessionTimeoutTimer.Elapsed += new ElapsedEventHandler(SessionTimeoutTimerOnElapsed);

            // RequestSingleSession reads m_msAPI to check whether single-session mode is enabled.
            m_msAPI = msAPI;
        }

        #endregion

        #region public API

        /// <summary>
        /// Runs when no SessionManager status arrived within the interval: stops itself so it fires
        /// once, raises a SessionManager_Timeout event and releases the pending request.
        /// </summary>
        private void SessionTimeoutTimerOnElapsed(object sender, ElapsedEventArgs elapsedEventArgs)
        {
            try
            {
                sessionTimeoutTimer.Stop();

                log.Warn("Timeout: No reply from SessionManager within specified time.", Component.General);
                MarketServerCore.IssueSystemEvent(SystemEvent._SystemEventType.SessionManager_Timeout, SystemEvent._SystemEventSeverity.Info, "SessionManager: Timeout while waiting for reply", "");

                // The request may never have been created if RequestSingleSession failed, yet the
                // timer still started.
                if (m_ridSession != null)
                {
                    Release(m_ridSession);
                }
            }
            catch (Exception exc)
            {
                log.Error("SessionTimeoutTimer: Error while processing session timeout: " + exc.Message, exc, Component.General);
            }
            finally
            {
                // Cleared even when Release throws, so a later availability event or retry can
                // request a new session.
                m_ridSession = null;
            }
        }

        /// <summary>
        /// Retries the session request with forceLogin set to true; it stops once m_ridSession is
        /// non-null, either from an earlier success or from another path.
        /// </summary>
        private void RerequestTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                //Stop Timer, if Reconnect was successfull or in progress.
                if (m_ridSession != null)
                {
                    // Another path already holds a session request, so retrying would release it.
                    rerequestTimer.Stop();
                    return;
                }

                log.Info("Trying to reconnect to SessionManager ...", Component.General);


                // Under the lock so a retry cannot overlap TimeOut handling or the availability
                // handler.
                lock (sessionLock)
                {
                    // Re-request sessions
                    RequestSingleSession(true);

                    // RequestSingleSession leaves m_ridSession null when sending failed or the
                    // service is unavailable; the timer then keeps firing and tries again 10 s
                    // later.
                    if (m_ridSession != null)
                    {
                        log.Info("Successfully reconnected to SessionManager.", Component.General);
                        rerequestTimer.Stop();
                    }
                }
            }
            catch (Exception exc)
            {
                log.Error("Timer(): Exception occured: " + exc.Message, exc, Component.General);
            }
        }
        /// <summary>
        /// Request MarketServer server informations
        /// </summary>
        private MarketServerRequestID Request(string strService, string strInstrument, string strData)
        {
            // Sends a subscription for a service path; strData travels in field 12 as the request
            // payload. Used for both the admin and the session requests.
            log.Debug("Request() entered: " + strService + ": " + strInstrument, Component.MSA);
            // A null service or an empty instrument is rejected with a parameter error before
            // anything is sent.
            if ((strService == null) || (strInstrument == ""))
            {
                log.Error("Request : error : invalid request specified.", null, Component.MSA);
                throw new MarketServerException("Invalid Request Field", MTProtocol.MS_STS_PARAMSERROR);
            }
            strInstrument = GALSATO.MarketServer.Core.MarketServerCore.FormatRequest(strInstrument);
            // The path is the service, the literal REG segment and the formatted instrument:
            // service "A" with formatted instrument "B" gives A\REG\B.
            string strRequest = strService + "\\REG\\" + strInstrument;

            log.Debug("Request(): " + strRequest, Component.MSA);

            MarketTalkBuilder mtb = new MarketTalkBuilder();
            mtb.AddField(MarketServerFieldKeys.MessageType, (int)enumMessageType.Request);
            mtb.AddField(MarketServerFieldKeys.MarketServerCommand, 'U');
            mtb.AddField(MarketServerFieldKeys.Request, strRequest);
            // Field 12 is added only for a non-empty payload, so a request without data carries
            // just the path.
            if (strData != null && strData != "")
            {
                mtb.AddField(12, strData);
            }

            // The base class returns the ID that later updates and statuses carry, which is how
            // ProcessUpdate and ProcessStatus match them.
            MarketServerRequestID msRequestID = base.Request(new MarketTalk(mtb));
            return msRequestID;
        }

        /// <summary>
        /// Request Exchange Permissions for a user. Will be processed by VWDADMIN.
        /// </summary>
        private MarketServerRequestID LookupUserExchangePermissions(string strUser, string strExchange)
        {

            // A fresh unique session ID makes each lookup a separate request path; the exchange
            // goes in field 47 and the user in field 3, with command R.
            string strRequest = "VWDADMIN\\LOOKUP\\EXCHANGE_PERM_USER:" + GALSATO.MarketServer.Core.MarketServerCore.GetUniqueSessionID();

            log.Debug("LookupUserExchangePermissions : " + strUser + " : " + strExchange, Component.MSA);

            MarketTalkBuilder mtb = new MarketTalkBuilder();
            mtb.AddField(MarketServerFieldKeys.MessageType, (int)enumMessageType.Request);
            mtb.AddField(MarketServerFieldKeys.Request, strRequest);
            mtb.AddField(47, strExchange);
            mtb.AddField(MarketServerFieldKeys.MarketServerCommand, 'R');
            mtb.AddField(3, strUser);

            MarketServerRequestID msRequestID = base.Request(new MarketTalk(mtb));
            return msRequestID;
        }



        /// <summary>
        /// Request usage report
        /// </summary>
        /// <returns></returns>
        public MarketServerRequestID RequestUsageReporting()
        {
            // Usage reports are only for admin users; others get a not-permissioned exception
            // before anything is sent.
            string strRequest = "VWDSTAT\\USAGEREPORT";

            // Permission check
            if (MarketServerCore.PermissioningSystem.UserType() != enumUserType.AdminUser)
            {
                log.Warn("RequestUsageReporting(): Denied because not administrator!", Component.MSA);
                throw new MarketServerException("Not permissioned", MTProtocol.MS_STS_NOTPERMISSIONED);
            }

            log.Debug("RequestUsageReporting() ...", Component.MSA);

            MarketTalkBuilder mtb = new MarketTalkBuilder();
            mtb.AddField(MarketServerFieldKeys.MessageType, (int)enumMessageType.Request);
            mtb.AddField(MarketServerFieldKeys.Request, strRequest);
            mtb.AddField(MarketServerFieldKeys.MarketServerCommand, 'U');
            // Field 3 carries the logged-in user's name.
            mtb.AddField(3, MarketServerCore.Credentials.User);

            // Stored so ProcessUpdate can tell usage-report updates from plain config updates.
            m_ridUsageReport = base.Request(new MarketTalk(mtb));

            return m_ridUsageReport;
        }

        #endregion

        #region implementation
        /// <summary>
		/// Receive updates to the market service.
        /// Config Service of the MarketServer is the guardian for the permission filter message and applies to globally.
        /// </summary>
		/// <param name="msUpdate"></param>
		/// <returns></returns>
		public override bool ProcessUpdate(MarketServerRequestID requestID, MarketTalk msUpdate)
		{
            //
            // first check if this is an admin request
            //
            if (m_ridAdminServer != null && m_ridAdminServer.Request == requestID.Request)
			{
				// this update was for our admin request
				string strID = msUpdate.Body.GetField("ADMINREQUESTID", "");
				// Stage one: updates on the admin request carrying a non-empty ADMINREQUEST are
				// run locally and answered; an empty command falls through to the later stages.
				string strCommand = msUpdate.Body.GetField("ADMINREQUEST", "");

			    if(strCommand != "")
			    {
					string strResponse = "";

					// Need to execute the request and send a response.
					try
					{
						// Any exception from the command becomes a fixed error text, so the sender
						// still gets a reply instead of losing the update.
						strResponse = MarketServerCore.Admin.IssueAdminCommand(strCommand);
					}
					catch(Exception)
					{
						strResponse = "Exception processing admin request";
					}

					// The reply echoes ADMINREQUESTID and the command so the sender can match the
					// response; selector permission 0,0 is set on the field set.
					FastFieldDataSet messageFieldSet = new FastFieldDataSet();
					messageFieldSet.Permission = new galsatoSelectorPermission(0, 0);
					messageFieldSet.AddField("ADMINREQUESTID", strID);
					messageFieldSet.AddField("ADMINRESPONSE", strResponse);
					messageFieldSet.AddField("ADMINREQUEST", strCommand);

					// Sent back on the same admin request ID and on the update's own service and
					// request path, after which the update is consumed.
					MarketTalk mtResp;
					mtResp =
						MarketTalkMessageBuilder.BuildContributionMessage(msUpdate.ServiceID, msUpdate.Request, enumDataRequestType.Continuous, enumDataResponseType.Update, messageFieldSet);

					// send it back with the same requestID
					base.ContributeData(m_ridAdminServer, mtResp);
					return true;
				}
			}

            //
            // next results for our own usage report
            //
            if (m_ridUsageReport == requestID)
            {
                // Stage two: usage-report data arrives compressed and Base64-encoded in
                // USAGEREPORT; REPORTID is only used for the error log.
                string data = msUpdate.Body.GetField("USAGEREPORT", "");
                string strReportID = msUpdate.Body.GetField("REPORTID", "");

                // An empty report does not stop here and is passed on as a normal config event.
                if (!string.IsNullOrEmpty(data))
                {
                    // generate the corresponding event
                    if (OnUsageReportEvent != null)
                    {
                        try
                        {
                            // Decoding, parsing and the subscriber callback share one try, so a
                            // bad report or a throwing handler is logged with its REPORTID and
                            // does not reach the caller.
                            string data_decoded = GALSATO.MarketServer.Core.MarketServerCore.DecompressAndDecode64(data);
                            UsageReport ur = new UsageReport(data_decoded);

                            OnUsageReportEvent.Invoke(this, ur);
                        }
                        catch (Exception exc)
                        {
                            log.Error("Invalid UsageReport Received : ID " + strReportID + " : " + exc.Message, exc, Component.MSA);
                        }

                    }

                    return true; // all Stats_Usage messages are consumed already
                }
            }

            //
            // finally, just a normal config update
            //
            if (OnConfigEvent != null)
			{
				// convert into MSAConfigUpdate
				MSAConfigUpdate msau = new MSAConfigUpdate(msUpdate);

				// Stage three: any update not consumed above, including admin updates without a
				// command, reaches OnConfigEvent wrapped with its request ID.
				MSAConfigEventArgs ea = new MSAConfigEventArgs(requestID, msau);
				OnConfigEvent(this, ea);
			}

			// Updates are reported as processed whether or not a handler is attached.
			return true;
		}

        /// <summary>
        /// Process status received from MarketServer
        /// </summary>
        /// <param name="requestID">Request ID instance linked to request created earlier</param>
        /// <param name="msStatus">Status received from feed adapter</param>
        /// <returns>True if status has been completely processed by MSA, false if MarketServerAPI should to it.</returns>
        public override bool ProcessStatus(MarketServerRequestID requestID, MarketServerRequestStatus msStatus)
        {
            ///////////////////////////////////////////////////////////
            // Do handling of single login response received from SM //
            ///////////////////////////////////////////////////////////
            if (m_ridSession != null && requestID.Request == m_ridSession.Request)
            {
                // Any reply to the current session request stops the 30 s timeout, so
                // SessionTimeoutTimerOnElapsed does not report a timeout once a status has
                // arrived.
                log.Debug("Stop timeout timer.", Component.General);
                sessionTimeoutTimer.Stop();

                log.Info("Received reply from SessionManager: " + msStatus.Status + " (" + msStatus.StatusMessage + ")", Component.General);

                // Accepted and plain rejection keep m_ridSession, so the session request stays
                // open and AcceptExclusiveSession can still use it.
                if (msStatus.Status == enumRequestStatus.SessionAccepted)
                {
                    MarketServerCore.IssueSystemEvent(SystemEvent._SystemEventType.SessionManager_Accepted, SystemEvent._SystemEventSeverity.Info, "SessionManager", msStatus.StatusMessage);
                    return true;
                }
                else if (msStatus.Status == enumRequestStatus.SessionRejected)
                {
                    // The Extra header field is passed on as the event detail; this needs msStatus
                    // to be a MarketTalk.
                    string strSessionKey = ((MarketTalk)msStatus).Header.GetField(MarketServerFieldKeys.Extra);

                    MarketServerCore.IssueSystemEvent(SystemEvent._SystemEventType.SessionManager_Rejected, SystemEvent._SystemEventSeverity.Info, "SessionManager", strSessionKey);

                    return true;
                }
                else if (msStatus.Status == enumRequestStatus.SessionRejectedExclusive)
                {
                    string strSessionKey = ((MarketTalk)msStatus).Header.GetField(MarketServerFieldKeys.Extra);

                    // An exclusive rejection raises the SessionManager_Timeout event type and
                    // drops the session ID without releasing it.
                    MarketServerCore.IssueSystemEvent(SystemEvent._SystemEventType.SessionManager_Timeout, SystemEvent._SystemEventSeverity.Info, "SessionManager", strSessionKey);

                    m_ridSession = null;
                    return true;
                }

                else if (msStatus.Status == enumRequestStatus.TimeOut)
                {
                    // Lost connection: release and clear under the lock, then let the retry timer
                    // request a new session every 10 s. This branch still returns false.
                    lock (sessionLock)
                    {
                        log.Info("Connection to SessionManager lost, we need to re-request to SessionManager.", Component.General);

                        // Releasing before clearing means the old request is not left open;
                        // clearing makes the retry timer and availability handler treat the
                        // session as missing.
                        Release(m_ridSession);
                        m_ridSession = null; // = because we have to have a new request to avoid double release

                        // Tell others about loss of SessionManager Connection
                        MarketServerCore.IssueSystemEvent(SystemEvent._SystemEventType.SessionManager_Connection_Lost, SystemEvent._SystemEventSeverity.Info, "SessionManager", "SessionManager currently unreachable.");

                        // Start Re-Request Procedure
                        rerequestTimer.Start();
                    }
                }
            }
            else
            {
                // Statuses for other requests, including the admin and usage-report requests, are
                // only logged here.
                log.Info("Ignoring Status message for " + ((MarketTalk)msStatus).Request, Component.General);
            }

            // Statuses not consumed above are reported as unhandled to the caller.
            return false;
        }

        /// <summary>
        /// Releases any previous session request, then, when the service is available and
        /// single-session mode is on, sends a new one and starts the 30 s timeout. forceLogin is
        /// sent as force=True or force=False.
        /// </summary>
        public MarketServerRequestID RequestSingleSession(bool forceLogin = false)
        {
            if (m_ridSession != null)
            {
                try
                {
                    // A failed release is only logged, so the new request is still attempted.
                    Release(m_ridSession);
                }
                catch(Exception exc)
                {
                    log.Error("RequestSingleSession(): Failed to release: " + exc.Message, exc, Component.MSA);
                }
            }

            // When the service is unavailable nothing is sent and the current field value is
            // returned.
            if (Available)
            {
                // Without single-session mode no request is made; acceptance is signalled at once
                // and m_ridSession is not changed by this branch.
                if (m_msAPI != null && m_msAPI.SingleSessionModeEnabled)
                {
                    try
                    {
                        // The serial is the user's password passed through EncryptData.
                        string strSerial = GALSATO.MarketServer.Core.MarketServerCore.EncryptData("<encryption-key>", GALSATO.MarketServer.Core.MarketServerCore.Credentials.Password);

						// hostidInfo is the host information as ASCII bytes in Base64, so
						// separators inside it cannot break the key=value list.
						byte[] rawHostID = System.Text.Encoding.ASCII.GetBytes(MarketServerCore.HostIdInformation);

						// Payload is semicolon-separated key=value pairs that describe the client,
						// user and host.
						string strSessionRequest = "app=" + MarketServerAPI.ClientApplication +
							";appver=" + MarketServerAPI.ClientAppVersion +
							";subver=" + GALSATO.MarketServer.Core.MarketServerVersion.VersionString +
							";user=" + GALSATO.MarketServer.Core.MarketServerCore.Credentials.User +
							";serial=" + strSerial +
							";appid=" + MarketServerAPI.ClientAppID +
							";hostid=" + GALSATO.MarketServer.Core.MarketServerCore.HostId +
							";hostidInfo=" + System.Convert.ToBase64String(rawHostID, 0, rawHostID.Length) +
							";force=" + forceLogin +
							";protover = 1.20";

                        // Generate and send request for single signon session.

                        string strID = GALSATO.MarketServer.Core.MarketServerCore.GetUniqueSessionID();

                        log.Info("RequestSingleSession() : Request VWDSESSION\\" + strID, Component.MSA);
                        // A unique ID per call gives each session attempt its own request path.
                        m_ridSession = Request("VWDSESSION", strID, strSessionRequest);
                    }
                    catch (Exception exc)
                    {
                        log.Error("RequestSingleSession(): Failed to request exclusive Session: " + exc.Message, exc, Component.MSA);
                        // On failure the field is null, so the retry timer, if running, will try
                        // again.
                        m_ridSession = null;
                    }

                    // Start Timeout Timer
                    sessionTimeoutTimer.Interval = 30000;
                    // Started even when sending failed; the elapsed handler then only logs and
                    // raises the timeout event.
                    sessionTimeoutTimer.Start();
                }
                else
                {
                    MarketServerCore.IssueSystemEvent(SystemEvent._SystemEventType.SessionManager_Accepted, SystemEvent._SystemEventSeverity.Info, "SessionManager", "Session accepted");
                    log.Info("RequestSingleSession(): Session accepted (SingleSignOn not requested).", Component.MSA);
                }
            }

            return m_ridSession;
        }

        /// <summary>
        /// Reject exclusive session after received message from Server with other user connecting.
        /// </summary>
        /// <returns></returns>
        public bool RejectExclusiveSession()
        {
            log.Info("Reject Exclusive Session...", Component.MSA);

            // Only logs and raises a SessionManager_Timeout event; it sends nothing to the server
            // and always returns false.
            MarketServerCore.IssueSystemEvent(SystemEvent._SystemEventType.SessionManager_Timeout, SystemEvent._SystemEventSeverity.Info, "SessionManager: Session Rejected by Client", "");

            return false;
        }

        /// <summary>
        /// Accept exclusive session after received message from Session Manager with other user connecting.
        /// </summary>
        /// <returns>Success.</returns>
        public bool AcceptExclusiveSession()
        {
            log.Info("Accept Exclusive Session...", Component.MSA);

            // Accepting needs the open session request, because the answer is contributed on its
            // ID.
            if (m_ridSession == null)
            {
                log.Error("Cannot accept exclusive session, not connected to SessionManager", null, Component.General);
                return false;
            }

            try
            {
                FastFieldDataSet messageFieldSet = new FastFieldDataSet();
                messageFieldSet.Permission = new galsatoSelectorPermission(0, 0);
                // ADMINREQUEST=EXCLUSIVE is the accept message; it goes out as an update on the
                // session request's own path.
                messageFieldSet.AddField("ADMINREQUEST", "EXCLUSIVE");

                MarketTalk mtResp =
                        MarketTalkMessageBuilder.BuildContributionMessage(ServiceID, m_ridSession.Request, enumDataRequestType.Continuous, enumDataResponseType.Update, messageFieldSet);

                // send it with the same requestID
                base.ContributeData(m_ridSession, mtResp);

                return true;
            }
            catch (Exception exc)
            {
                log.Error("AcceptExclusiveSession(): Error Requesting Exclusive Session: " + exc.Message, exc, Component.MSA);
                return false;
            }

        }



        #endregion
        #region MarketService overrides
        /// <summary>
        /// Called when service is available.
        /// </summary>
        /// <param name="ms"></param>
        /// <param name="ea"></param>
        private void OnConfigServiceStatusAvailable(MSAMarketService ms, EventArgs ea)
        {
			// The admin request is created only once, so repeated availability events do not open
			// duplicates; a failure is logged and left null, so the next availability event tries
			// again.
			if (m_ridAdminServer == null)
			{
				try
				{
                    // Generate and send request for MarketServer Administration by Visible Pipe.

                    string strSerial = GALSATO.MarketServer.Core.MarketServerCore.EncryptData("<encryption-key>", GALSATO.MarketServer.Core.MarketServerCore.Credentials.Password);

                    // Same client description as the session request, but without hostidInfo or
                    // force.
                    string strAdminRequest = "app=" + MarketServerAPI.ClientApplication +
                        ";appver=" + MarketServerAPI.ClientAppVersion +
                        ";subver=" + GALSATO.MarketServer.Core.MarketServerVersion.Version +
                        ";user=" + GALSATO.MarketServer.Core.MarketServerCore.Credentials.User +
                        ";serial=" + strSerial +
                        ";appid=" + MarketServerAPI.ClientAppID.ToString() +
                        ";hostid=" + GALSATO.MarketServer.Core.MarketServerCore.HostId +
                        ";protover = 1.10";

					// Its updates are routed by ProcessUpdate's first stage, which runs the
					// commands it carries.
					m_ridAdminServer = Request("VWDADMIN", GALSATO.MarketServer.Core.MarketServerCore.GetUniqueSessionID(), strAdminRequest);
				}
				catch(Exception exc)
				{
					log.Error("OnConfigServiceStatusAvailable(): Error Requesting Permissions Config Event: " + exc.Message, exc, Component.MSA);
				}
			}

            // A session request is made only when none exists, under the lock so it cannot race
            // the retry timer; the admin request failing does not block this step.
            lock (sessionLock)
            {
                if (m_ridSession == null)
                {
                    log.Info("OnConfigServiceStatusAvailable(): Will request single session now.", Component.MSA);
                    RequestSingleSession();
                }
            }
        }

        #endregion
    }


}
