/*
 * Keeps a per-user list of price and text alerts in step with a remote alert service, and reports
 * each change to the rest of the application through events. Once login and session are both
 * accepted, a single initialization request loads languages, operators, field values, user data,
 * user information and alerts together. After that, loads run asynchronously and are guarded by
 * request ids, while insert, update, delete and reactivate calls block until the server answers.
 * Alert instruments are subscribed through a fields consumer so that symbol, market and name
 * fields can be written into the matching items. Push notifications update item status and
 * boundaries and add entries to the execution history, and snapshot refreshes reload that history
 * and count down a shared counter.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Timers;

using Raldator.Common.Data;

using Galsato.Middleware.DataModel.Alert;

using MarketManager.Core;

using MarketManager.Data.Alert.EventArgs;
using MarketManager.Data.Fields;
using static MarketManager.Data.Fields.FieldCache;
using MarketManager.Data.GenericServers.Messages.Alerts;
using MarketManager.Data.News;
using MarketManager.Data.Web.Middleware;
using MarketManager.Data.Web.Middleware.Alerts;

namespace MarketManager.Data.Alert
{
	/// <summary>
	/// Availability for the data core requires all three initial-load flags (alerts, user
	/// properties, user information) to be set; see IsAvailable. The first network activity happens
	/// only after SessionStatusChanged reports an accepted login and session, so calls made before
	/// then use empty lists and a null fields consumer.
	/// </summary>
	public class AlertServer : IDisposable, DataCore.IDataCoreServer
	{
		#region Public Fieds
		#region Alert - Events

		/// <summary>
		/// Every On... raiser below checks for subscribers and fires synchronously on the calling
		/// thread. For middleware callbacks and notification handlers that is whatever thread
		/// delivered the response, so handlers must not assume a UI thread.
		/// </summary>
		public event EventHandler<AlertsLoadedEventArgs> AlertsLoaded;
		protected void OnAlertsLoaded(AlertsLoadedEventArgs e)
		{
			if (AlertsLoaded != null)
			{
				AlertsLoaded(this, e);
			}
		}

		public event EventHandler<AlertChangedEventArgs> AlertChanged;
		protected void OnAlertChanged(AlertItemBase alertItem)
		{
			if (AlertChanged != null)
			{
				AlertChanged(this, new AlertChangedEventArgs(alertItem));
			}
		}

		public event EventHandler<AlertInsertedEventArgs> AlertInserted;
		protected void OnAlertInserted(AlertItemBase alertItem, InsertAlertReturnMessage returnMessage)
		{
			if (AlertInserted != null)
			{
				AlertInserted(this, new AlertInsertedEventArgs(alertItem, returnMessage));
			}
		}

		public event EventHandler<AlertDeletedEventArgs> AlertDeleted;
		protected void OnAlertDeleted(string alertId)
		{
			if (AlertDeleted != null)
			{
				AlertDeleted(this, new AlertDeletedEventArgs(alertId));
			}
		}

		public event EventHandler<AlertCreatedEventArgs> AlertCreated;
		protected void OnAlertCreated(AlertItemBase alertItem)
		{
			if (AlertCreated != null)
			{
				AlertCreated(this, new AlertCreatedEventArgs(alertItem));
			}
		}

		public event EventHandler<AlertStatusEvent<ReturnMessage>> AlertUserUpdated;
		protected void OnAlertUserUpdated(ReturnMessage alertObject, Int32 returnCode, String returnMessage)
		{
			if (AlertUserUpdated != null)
			{
				AlertUserUpdated(this, new AlertStatusEvent<ReturnMessage>(alertObject, returnCode, returnMessage));
			}
		}

		public event EventHandler<AlertStatusEvent<AlertUserData>> AlertUserDataReceived;
		protected void OnAlertUserDataReceived(AlertUserData alertObject, Int32 returnCode, String returnMessage)
		{
			if (AlertUserDataReceived != null)
			{
				AlertUserDataReceived(this, new AlertStatusEvent<AlertUserData>(alertObject, returnCode, returnMessage));
			}
		}

		public event EventHandler<AlertNotificationEventArgs<CharacterAlertMessage>> AlertNotificationCharReceived;
		/// <summary>
		/// The notification is forwarded only when the alert id is found in the local collection; a
		/// message for an unknown alert is dropped here without any log entry.
		/// HandleCharNotification logs that case separately when it does its own lookup.
		/// </summary>
		protected void OnAlertNotificationCharReceived(CharacterAlertMessage message)
		{
			if (AlertNotificationCharReceived != null)
			{
				AlertItemBase item = GetAlertItem(message.AlertId);
				if (item != null)
				{
					AlertNotificationCharReceived(this, new AlertNotificationEventArgs<CharacterAlertMessage>(message, item));
				}
			}
		}

		public event EventHandler<AlertNotificationEventArgs<NumericAlertMessage>> AlertNotificationNumericReceived;
		protected void OnAlertNotificationNumericReceived(NumericAlertMessage message)
		{
			if (AlertNotificationNumericReceived != null)
			{
				AlertItemBase item = GetAlertItem(message.AlertId);
				if (item != null)
				{
					AlertNotificationNumericReceived(this, new AlertNotificationEventArgs<NumericAlertMessage>(message, item));
				}
			}
		}

		public event EventHandler<NewsAlertNotificationEventArgs> AlertNotificationNewsReceived;
		protected void OnAlertNotificationNewsReceived(NewsAlertItem newsAlertItem, List<NewsId> newsIds)
		{
			if (AlertNotificationNewsReceived != null)
			{
				AlertNotificationNewsReceived(this, new NewsAlertNotificationEventArgs(newsIds, newsAlertItem));
			}
		}

		public event EventHandler<AlertNotificationEventArgs<ResponseMessage>> AlertNotificationRequestResponseReceived;
		protected void OnAlertNotificationRequestResponseReceived(ResponseMessage message)
		{
			if (AlertNotificationRequestResponseReceived != null)
			{
				// Request-response messages are not tied to a single alert, so the event carries a
				// null item and subscribers must not dereference it.
				AlertNotificationRequestResponseReceived(this, new AlertNotificationEventArgs<ResponseMessage>(message, null));
			}
		}

		public event EventHandler<AlertExecutionsLoadedEventArgs> AlertExecutionsLoaded;
		protected void OnAlertExecutionsLoaded()
		{
			this.OnAlertExecutionsLoaded(false);
		}
		protected void OnAlertExecutionsLoaded(Boolean hasMissedSnapshotNotifications)
		{
			this.OnAlertExecutionsLoaded(hasMissedSnapshotNotifications, (Exception) null);
		}
		protected void OnAlertExecutionsLoaded(Exception exception)
		{
			this.OnAlertExecutionsLoaded(false, exception);
		}
		/// <summary>
		/// The three shorter overloads all end here with defaults of false and null. The event
		/// always carries the current AlertHistory wrapper, so subscribers see whatever list
		/// ProcessGetAlertExecutionsCompleted has just installed, or the existing list when the
		/// load failed.
		/// </summary>
		protected void OnAlertExecutionsLoaded(Boolean hasMissedSnapshotNotifications, Exception exception)
		{
			if (AlertExecutionsLoaded != null)
			{
				this.AlertExecutionsLoaded(this, new AlertExecutionsLoadedEventArgs(this.AlertHistory, hasMissedSnapshotNotifications, exception));
			}
		}

		public event EventHandler<AlertExecutionAddedEventArgs> AlertExecutionAdded;
		protected void OnAlertExecutionAdded(AlertExecutionItem newItem)
		{
			if (AlertExecutionAdded != null)
			{
				AlertExecutionAdded(this, new AlertExecutionAddedEventArgs(newItem));
			}
		}

		public event EventHandler AlertMetaDataChanged;
		protected void OnAlertMetaDataChanged()
		{
			// supressChanged is set to true by ProcessAlertItems and cleared only in
			// fieldConsumer_RecapRecieved. Between a full alert reload and the next recap that
			// touches a symbol, market or name field, this event is therefore silent for every
			// caller.
			if (AlertMetaDataChanged != null && !supressChanged)
			{
				AlertMetaDataChanged(this, System.EventArgs.Empty);
			}
		}

		#endregion

		#region Alert - Static Readonly Fields

		/// <summary>
		/// These lists are static, so all AlertServer instances share them. InitializeUserSucceeded
		/// replaces them with new List objects instead of filling them, so a reference taken
		/// earlier through the public properties keeps pointing at the old contents.
		/// </summary>
		protected static List<LanguageEntry> languages = new List<LanguageEntry>();
		protected static List<OperatorListEntry> operatorList = new List<OperatorListEntry>();
		protected static List<FieldValueEntry> fieldValues = new List<FieldValueEntry>();
		protected static List<AlertUserInfoRow> userInfoData = new List<AlertUserInfoRow>();
		/// <summary>
		/// Holds alerts waiting for an asynchronous primary-instrument lookup in InsertAlert.
		/// Because it is static, a callback on one instance can pick up an item queued by another
		/// instance. Entries are matched only by instrument string.
		/// </summary>
		private static List<AlertItemBase> insertAlertQueue = new List<AlertItemBase>();
		#endregion

		#region Public Properties

		public List<LanguageEntry> Languages { get { return languages; } }
		public List<OperatorListEntry> OperatorList { get { return operatorList; } }
		public List<FieldValueEntry> FieldValues { get { return fieldValues; } }
		public List<AlertUserInfoRow> UserInfoData { get { return userInfoData; } }

		public AvailableAlertFieldList AlertFields
		{
			get { return AvailableAlertFieldList.Fields; }
		}

		public AvailableAlertFieldList AlertFieldsNumeric
		{
			get { return AvailableAlertFieldList.NumericFields; }
		}

		public AvailableAlertFieldList AlertFieldsText
		{
			get { return AvailableAlertFieldList.TextFields; }
		}

		/// <summary>
		/// Die Liste der bereits eingetretenen Alerte in der Reihenfolge Aktuell eingetretene Alerte &lt;-&gt; Alter
		/// </summary>
		public ReadOnlyCollection<AlertExecutionItem> AlertHistory
		{
			// A new ReadOnlyCollection wraps the current list on every call. It is a live view,
			// not a copy. Because ProcessGetAlertExecutionsCompleted assigns a different list
			// object, a wrapper obtained before a reload keeps showing the old history.
			get { return new ReadOnlyCollection<AlertExecutionItem>(alertHistory); }
		}

		/// <summary>
		/// Gets the terminal user id.
		/// </summary>
		/// <value>The terminal user id.</value>
		public String TerminalUserId
		{
			// Both TerminalUserId and ApplicationId read the login status on each access, so
			// requests always go out with the ids that are current at send time.
			get { return DataCore.LoginStatus.User; }
		}

		/// <summary>
		/// Gets the application id.
		/// </summary>
		/// <value>The application id.</value>
		public String ApplicationId
		{
			get { return DataCore.LoginStatus.AppId; }
		}

		public String CurrentlyUsedServerLanguageString
		{
			get
			{
				// Returns the server language entry that exactly equals the culture setting,
				// otherwise the first entry. With an empty languages list, for example before
				// initialization succeeds, the fallback index [0] throws
				// ArgumentOutOfRangeException.
				String readSettingsLanguage = AppUtils.Settings.CultureString;
				for (Int32 i = 0; i < languages.Count; i++)
				{
					if (languages[i].language.Equals(readSettingsLanguage))
						return languages[i].language;
				}

				// acc. default
				return languages[0].language;
			}
		}
		
		public List<String> Instruments
		{
			get { return groupedAlertItems.Instruments; }
		}

		#endregion

		#region Internal Properties

		private FieldsConsumer FieldsConsumer
		{
			get { return fieldsConsumer; }
		}

		#endregion
		#region News

		public NewsAlertHelper NewsAlerts
		{
			get { return NewsAlertHelper; }
		}

		#endregion

		#endregion Fields

		#region Method

		#region AlertServer

		/// <summary>
		/// Loads the alerts.
		/// </summary>
		public void LoadAlerts()
		{
			// A null alert id requests the full alert list. ProcessAlerts then rebuilds the whole
			// local collection instead of merging a single row.
			LoadAlerts(null);
		}

		/// <summary>
		/// Loads the alerts.
		/// </summary>
		public void LoadAlerts(String alertId, Boolean retrying = false)
		{
			// Sends an asynchronous request. Any exception raised while building or sending it is
			// only logged, so neither AlertsLoaded nor a retry follows in that case.
			try
			{
				GetAlertsFunction function = new GetAlertsFunction();
				function.InputData.UserId = TerminalUserId;
				function.InputData.ApplicationID = ApplicationId.ToString();
				function.InputData.GetWithStatusSpecified = true;
				function.InputData.GetWithStatus = 5;
				function.InputData.AlertID = alertId;

				AppUtils.Logger.Info("AlertServer: Start LoadAlerts for user " + TerminalUserId);
				// Each call stamps a new Guid. Only the response carrying the latest Guid is
				// processed, so a slow full load is discarded once a newer one has been started,
				// the retry from LoadAlertsFailed included.
				lastLoadAlertID = Guid.NewGuid();
				MiddlewareRequest<LoadAlertIdentifier, GetAlertsFunction> middlewareRequest = new MiddlewareRequest<LoadAlertIdentifier, GetAlertsFunction>(
					new MiddlewareRequestBase<LoadAlertIdentifier, GetAlertsFunction>.MiddlewareSucceededCallbackDelegate(LoadAlertsSucceeded),
					new MiddlewareRequestBase<LoadAlertIdentifier, GetAlertsFunction>.MiddlewareFailedCallbackDelegate(LoadAlertsFailed),
					new LoadAlertIdentifier(this.lastLoadAlertID, (alertId != null), retrying));
				middlewareRequest.Function = function;

				DataCore.WebRequestServer.BeginRequest(middlewareRequest);
			}
			catch (Exception ex)
			{
				AppUtils.Logger.Info(ex);
			}
		}

		private void LoadAlertsSucceeded(MiddlewareRequestBase<LoadAlertIdentifier, GetAlertsFunction> middlewareRequest)
		{
			LoadAlertIdentifier userData = middlewareRequest.UserData;
			// Single-alert responses skip the latest-id check. For example, ReactivateAlert
			// followed by a full LoadAlerts makes the single reply's Guid stale, yet that row is
			// still merged, because a single row adds to the collection instead of replacing it.
			if (userData.Id.Equals(lastLoadAlertID) || middlewareRequest.UserData.IsSingleAlertRequest)
			{
				ProcessAlerts(middlewareRequest);
				initialAlertsLoaded = true;
			}
			else
			{
				AppUtils.Logger.Info("AlertServer: Returned GetAlertsAsync was not latest Call.");
			}
		}

		/// <summary>
		/// Subscribers first get AlertsLoaded with a null list, then exactly one retry is sent with
		/// IsRetry set. A failure of that retry raises the null-list event again and stops. A stale
		/// failure still triggers a retry, because no Guid check is made here.
		/// </summary>
		private void LoadAlertsFailed(MiddlewareRequestBase<LoadAlertIdentifier, GetAlertsFunction> middlewareRequest, Exception ex)
		{
			AlertsLoadedEventArgs e = new AlertsLoadedEventArgs(null);
			OnAlertsLoaded(e);

			// retry, if not already a retry
			if (!middlewareRequest.UserData.IsRetry)
			{
				LoadAlerts(middlewareRequest.Function.InputData.AlertID, true);
			}
		}

		protected void ProcessAlerts(MiddlewareRequestBase<LoadAlertIdentifier, GetAlertsFunction> middlewareRequest)
		{
			ProcessAlerts(middlewareRequest.Function.ResponseData, middlewareRequest.UserData.IsSingleAlertRequest);
		}

		/// <summary>
		/// Processes the alerts.
		/// </summary>
		/// <param name="returnData">The returned alert data.</param>
		protected void ProcessAlerts(AlertReturnData returnData, Boolean isSingleAlertRequest)
		{
			try
			{
				AppUtils.Logger.Info("AlertServer: LoadAlerts for user " + TerminalUserId + " completed. Start processing loaded information.");
				AlertsLoadedEventArgs arg = null;

				// Return code 0 fills the collection from the rows. The return-code-100 branch
				// leaves the existing collection unchanged and reports it. Any other code reports
				// a null list together with the server's return text, so subscribers must handle a
				// null list.
				if (returnData.ReturnMessage.ReturnCode == 0)
				{
					AppUtils.Logger.Info("AlertServer: LoadAlerts retrieved " + returnData.DataRow.Length + " rows.");
					// get new alerts list
					if (isSingleAlertRequest)
					{
						this.DataRowToAlertItem(returnData.DataRow[0]);
						arg = new AlertsLoadedEventArgs(new List<AlertItemBase>() { GetAlertItem(returnData.DataRow[0].AlertID) });
						arg.SingleAlertLoaded = true;
					}
					else
					{
						ProcessAlertItems(returnData);
						arg = new AlertsLoadedEventArgs(GetAlertItems());
					}
				}
				else if (returnData.ReturnMessage.ReturnCode == 100) //AlertRequest-100: RE_KEIN_DATENSATZ_GEFUNDEN - Keine Daten gefunden
				{
					AppUtils.Logger.Info("AlertRequest lieferte keine Daten");
					arg = new AlertsLoadedEventArgs(GetAlertItems());
				}
				else
				{
					arg = new AlertsLoadedEventArgs(null);
					arg.WebCallCancelled = false;
					arg.WebCallError = null;
					arg.WebCallErrorText = returnData.ReturnMessage.ReturnText;
				}

				AppUtils.Logger.Info("AlertServer: LoadAlerts for user " + TerminalUserId + " proceeded loaded information.");
				OnAlertsLoaded(arg);

			}
			catch (Exception ex)
			{
				AppUtils.Logger.Info("AlertServer: ProcessAlerts(...)" + ex.Message);
				AppUtils.Logger.Info("AlertServer: ProcessAlerts(...)" + ex.StackTrace);
			}
		}

		protected void ProcessAlertItems(AlertReturnData data)
		{
			// Handlers are removed from the old items before Clear, because once the collection is
			// cleared those items are no longer reachable for unsubscribing. The fields consumer
			// is suspended so that the three subscriptions added for each new row are applied as
			// one batch when it is resumed in the finally block.
			try
			{
				// Bugfix Performance, not raising changed of alert directly after creation or during server update
				supressChanged = true;
				// internal update of alert list, do not raise outer alert changed for each item
				DetachFromAlertItemChanges();

				groupedAlertItems.Clear();
				FieldsConsumer.Clear();
				FieldsConsumer.SuspendAddRemove();
				foreach (AlertReturnDataRow row in data.DataRow)
				{
					DataRowToAlertItem(row);
				}
			}
			finally
			{
				FieldsConsumer.ResumeAddRemove();
			}
		}

		/// <summary>
		/// Deactivated rows and rows whose payload is not numeric yield a null item, which
		/// DataRowToAlertItem logs as a failed creation. GetNewAlertItem is called with
		/// raiseCreated false, so loaded alerts are added to the collection and subscribed without
		/// raising AlertCreated.
		/// </summary>
		protected void FillNumericAlertItem(AlertReturnDataRow alertRow, out AlertItemBase alertItem)
		{
			if (alertRow.Item is AlertNumericValues // Double Check
				&& alertRow.AlertStatus != AlertStatus.Deactivated) // not yet supported software side
			{
				AlertNumericValues alertNumericValues = alertRow.Item as AlertNumericValues;
				NumericAlertItem item = (NumericAlertItem) this.GetNewAlertItem(alertRow.AlertID, alertNumericValues.galsatoSymbol, AlertItemType.Numeric, false);

				item.FieldId = alertNumericValues.FieldId;

				item.DataType = alertNumericValues.DataType;
				item.InitialValue = alertNumericValues.InitialValue;

				// A restart value is taken over only when both the type and the value are flagged
				// as specified. The percent type goes to RestartPercentChange and the absolute
				// type to RestartAbsolutChange, and any other restart type is ignored.
				if (alertNumericValues.AlertRestartTypeSpecified && alertNumericValues.AlertRestartValueSpecified)
				{
					if (alertNumericValues.AlertRestartType == AlertRestartType.percentChange)
					{
						item.RestartPercentChange = alertNumericValues.AlertRestartValue;
					}
					else if (alertNumericValues.AlertRestartType == AlertRestartType.absoluteChange)
					{
						item.RestartAbsolutChange = alertNumericValues.AlertRestartValue;
					}
				}

				// The percent form is assigned after the absolute one, so when both are specified
				// the percent value wins and the Is...Percent flag marks how to read it. For
				// example, HighBoundary 110 together with HighBoundaryPercent 5 leaves
				// HighBoundary 5 with IsHighBoundaryPercent true.
				item.IsHighBoundaryPercent = alertNumericValues.HighBoundaryPercentSpecified;
				if (alertNumericValues.HighBoundarySpecified)
				{
					item.HighBoundary = alertNumericValues.HighBoundary;
				}
				if (alertNumericValues.HighBoundaryPercentSpecified)
				{
					item.HighBoundary = alertNumericValues.HighBoundaryPercent;
				}

				item.IsLowBoundaryPercent = alertNumericValues.LowBoundaryPercentSpecified;
				if (alertNumericValues.LowBoundarySpecified)
				{
					item.LowBoundary = alertNumericValues.LowBoundary;
				}
				if (alertNumericValues.LowBoundaryPercentSpecified)
				{
					item.LowBoundary = alertNumericValues.LowBoundaryPercent;
				}
				alertItem = item;
			}
			else
			{
				alertItem = null;
			}
		}

		/// <summary>
		/// Like the numeric case, but the whole character-values payload is kept on the item.
		/// InternalInsertAlert and UpdateAlert later send that same payload object back to the
		/// server.
		/// </summary>
		protected void FillTextAlertItem(AlertReturnDataRow alertRow, out AlertItemBase alertItem)
		{
			if (alertRow.Item is AlertCharacterValues // Double Check
				&& alertRow.AlertStatus != AlertStatus.Deactivated) // not yet supported software side
			{
				AlertCharacterValues alertCharacterValues = alertRow.Item as AlertCharacterValues;
				TextAlertItem item = (TextAlertItem)GetNewAlertItem(alertRow.AlertID, alertCharacterValues.galsatoSymbol, AlertItemType.Text, false);

				item.FieldId = alertCharacterValues.FieldId;
				item.AlertCharValues = alertCharacterValues;

				alertItem = item;
			}
			else
			{
				alertItem = null;
			}
		}

		/// <summary>
		/// Converts a returned data row into an alert item.
		/// </summary>
		/// <param name="alertRow">The alert row.</param>
		private void DataRowToAlertItem(AlertReturnDataRow alertRow)
		{
			// A row is converted only when its declared AlertType agrees with the runtime type of
			// its payload. A mismatched row produces no item and only a log line, and the rest of
			// the rows continue because each row has its own try/catch.
			try
			{
				AlertItemBase item = null;

				if (alertRow.AlertDefinition.AlertType == AlertType.numeric
					&& alertRow.Item is AlertNumericValues)
				{
					this.FillNumericAlertItem(alertRow, out item);
				}
				else if (alertRow.AlertDefinition.AlertType == AlertType.text
					&& alertRow.Item is AlertCharacterValues)
				{
					this.FillTextAlertItem(alertRow, out item);
				}

				if (item != null)
				{
					item.Status = alertRow.AlertStatus;

					item.Comment = alertRow.AlertDefinition.AlertInfoText;

					if (alertRow.AlertDefinition.AlertInformationTypeApplicationSpecified)
						item.DesktopAlert = alertRow.AlertDefinition.AlertInformationTypeApplication;

					if (alertRow.AlertDefinition.AlertInformationTypeEMailSpecified)
						item.MailAlert = alertRow.AlertDefinition.AlertInformationTypeEMail;

					if (alertRow.AlertDefinition.AlertInformationTypeMobileSpecified)
						item.MobileAlert = alertRow.AlertDefinition.AlertInformationTypeMobile;

					if (alertRow.AlertDefinition.AlertInformationTypeSMSSpecified)
						item.SmsAlert = alertRow.AlertDefinition.AlertInformationTypeSMS;

					if (alertRow.AlertDefinition.AlertInformationTypeSoundSpecified)
						item.SoundAlert = alertRow.AlertDefinition.AlertInformationTypeSound;

					// obsolete
					if (alertRow.AlertDefinition.AlertInformationTypeDesktopSpecified)
					{
						// This assignment runs after the application flag, so when both are
						// specified the value of this older flag decides DesktopAlert.
						item.DesktopAlert = alertRow.AlertDefinition.AlertInformationTypeDesktop;
					}

					if (alertRow.AlertDefinition.DateValidToSpecified)
						item.ValidTo =  alertRow.AlertDefinition.DateValidTo;

					if (alertRow.AlertDefinition.Suspension.DoSuspendSpecified)
					{
						item.IsSuspended = alertRow.AlertDefinition.Suspension.DoSuspend;
					}

					// IsLoadedFromServer is set to true here, while GetNewAlertItem sets it to
					// false, which lets items from the server be told apart from items created
					// locally. SetInitiated is called once all server values have been written.
					item.IsLoadedFromServer = true;
					item.SetInitiated();

					item.Changed += alertItem_Changed;
				}
				else
				{
					AppUtils.Logger.Info("Erstellung eines AlertItems fehlgeschlagen. AlertID: " + alertRow.AlertID);
				}
			}
			catch (Exception ex)
			{
				AppUtils.Logger.Info("AlertServer: ProcessAlertItems() - ItemId " + alertRow.AlertID);
				AppUtils.Logger.Info(ex.Message);
				AppUtils.Logger.Info(ex.StackTrace);
			}
		}

		/// <summary>
		/// Inserts the alert.
		/// </summary>
		/// <param name="alertItem">The alert item.</param>
		/// <returns></returns>
		public InsertAlertReturnMessage InsertAlert(AlertItemBase alertItem, out Boolean isSync)
		{
			// The item is queued first because GetPrimaryInstrument may answer later through
			// PrimaryInstrumentCallback. When it answers at once (isSync true), the item is
			// dequeued and inserted directly. Otherwise null is returned and the insert result
			// arrives only through the AlertInserted event.
			if (!insertAlertQueue.Contains(alertItem))
			{
				insertAlertQueue.Add(alertItem);
			}

			String internalInstrument = DataCore.FieldServer.GetPrimaryInstrument(alertItem.Instrument, PrimaryInstrumentCallback, out isSync);
			if (isSync)
			{
				// remove from queue
				insertAlertQueue.Remove(alertItem);

				alertItem.Instrument = internalInstrument;
				return this.InternalInsertAlert(alertItem);
			}
			else
			{
				// nothing
				return null;
			}
		}

		/// <summary>
		/// Completes a deferred insert for the first queued item whose instrument equals the
		/// requested one. Only one item is handled per callback, so two queued alerts on the same
		/// instrument need two callbacks. The item's Instrument is replaced by the primary
		/// instrument before it is sent.
		/// </summary>
		private void PrimaryInstrumentCallback(String requestedInstrument, String primaryInstrument)
		{
			AlertItemBase alertItem = null;
			foreach (AlertItemBase item in insertAlertQueue)
			{
				if (item.Instrument == requestedInstrument)
				{
					alertItem = item;
					break;
				}
			}

			if (alertItem != null)
			{
				insertAlertQueue.Remove(alertItem);
				alertItem.Instrument = primaryInstrument;
				this.InternalInsertAlert(alertItem);
			}
		}

		/// <summary>
		/// Any item that is not a TextAlertItem is cast to NumericAlertItem, so only these two item
		/// types can be inserted.
		/// </summary>
		protected InsertAlertReturnMessage InternalInsertAlert(AlertItemBase alertItem)
		{
			InsertAlertReturnMessage alertReturnMessage = null;
			try
			{
				InsertAlertFunction function = new InsertAlertFunction();
				function.InputData.AlertDefinition = alertItem.GetAlertDefinition(ApplicationId, TerminalUserId);
				if (alertItem is TextAlertItem)
				{
					function.InputData.Item = ((TextAlertItem)alertItem).AlertCharValues;
				}
				else
				{
					function.InputData.Item = ((NumericAlertItem)alertItem).AlertNumericValues;
				}

				// A blocking request. On success the server-assigned id is written into the item.
				// On a false result the returned message stays null but AlertInserted is still
				// raised, so subscribers can receive a null return message.
				if (DataCore.WebRequestServer.Request(function))
				{
					alertReturnMessage = function.ResponseData;
					alertItem.UpdateId(function.ResponseData.AlertId);
					AppUtils.Logger.Info("AlertServer: InsertAlert returned: " + function.ResponseData.ReturnMessage.ReturnText);
				}
				else
				{
					AppUtils.Logger.Info("AlertServer: InsertAlert(...)" + function.ErrorCode);
					AppUtils.Logger.Info("AlertServer: InsertAlert(...)" + function.ErrorMessage);
				}
			}
			catch (Exception ex)
			{
				AppUtils.Logger.Info("AlertServer: InsertAlert(...)" + ex.Message);
				AppUtils.Logger.Info("AlertServer: InsertAlert(...)" + ex.StackTrace);

				alertReturnMessage = new InsertAlertReturnMessage();
				alertReturnMessage.ReturnMessage.ReturnCode = -1;
				alertReturnMessage.ReturnMessage.ReturnText = ex.Message;

				LoadAlerts();
			}

			// Raised on every path, success, failure and exception. On the exception path the
			// message carries ReturnCode -1, and a full LoadAlerts has already been started to
			// bring the local list back in line with the server.
			OnAlertInserted(alertItem, alertReturnMessage);
			return alertReturnMessage;
		}

		/// <summary>
		/// Updates an alert with a specific identifier 
		/// </summary>
		/// <param name="identifier"> The alert id which must already exists</param>
		/// <param name="alertItem">The alert item. Containing the alert definition</param>
		/// <returns>The server returned AlertReturnMessage</returns>
		public AlertReturnMessage UpdateAlert(String identifier, AlertItemBase alertItem)
		{
			AlertReturnMessage alertReturnMessage = null;
			try
			{
				UpdateAlertFunction function = new UpdateAlertFunction();
				function.InputData.AlertDefinition = alertItem.GetAlertDefinition(ApplicationId, TerminalUserId);
				if (alertItem is TextAlertItem)
				{
					function.InputData.Item = ((TextAlertItem)alertItem).AlertCharValues;
				}
				else
				{
					function.InputData.Item = ((NumericAlertItem)alertItem).AlertNumericValues;
				}

				function.InputData.AlertID = identifier;

				if (DataCore.WebRequestServer.Request(function))
				{
					// Only a clone that the server accepted with code 0 is merged back. The
					// clone's values are imported into its Parent and the parent is marked
					// initiated again. A failed update leaves the parent unchanged, so any edits
					// stay on the clone.
					if (function.ResponseData.ReturnMessage.ReturnCode == 0
						&& alertItem.IsClone)
					{
						// finally update all alert properties to the original.
						var alertMetaDataChangedArguments = ApplyFields(new Field[] { }, new AlertItemBase[] { alertItem });
						if (alertMetaDataChangedArguments)
						{
							OnAlertMetaDataChanged();
						}
						alertItem.Parent.ImportValues(alertItem);
						alertItem.Parent.SetInitiated();
					}

					alertReturnMessage = function.ResponseData;
					AppUtils.Logger.Info("AlertServer: UpdateAlert returned " + function.ResponseData.ReturnMessage.ReturnText);
				}
				else
				{
					alertReturnMessage = function.ResponseData;
					AppUtils.Logger.Info("AlertServer: UpdateAlert(...)" + function.ErrorCode);
					AppUtils.Logger.Info("AlertServer: UpdateAlert(...)" + function.ErrorMessage);
				}
			}
			catch (Exception ex)
			{
				AppUtils.Logger.Info("AlertServer: UpdateAlert(...)" + ex.Message);
				AppUtils.Logger.Info("AlertServer: UpdateAlert(...)" + ex.StackTrace);

				alertReturnMessage = new AlertReturnMessage();
				alertReturnMessage.ReturnMessage.ReturnCode = -1;
				alertReturnMessage.ReturnMessage.ReturnText = ex.Message;

				// After an exception only the affected alert is reloaded (a single-alert request),
				// not the whole list.
				LoadAlerts(identifier);
			}

			return alertReturnMessage;
		}

		/// <summary>
		/// Deletes the alert.
		/// </summary>
		/// <param name="identifier"></param>
		/// <returns></returns>
		public AlertReturnMessage DeleteAlert(String identifier)
		{
			AlertReturnMessage alertReturnMessage = null;
			try
			{
				DeleteAlertFunction function = new DeleteAlertFunction();
				function.InputData.AlertID = identifier;
				function.InputData.UserId = TerminalUserId;

				// On success the alert is removed locally, and the instrument's field subscription
				// is dropped only when no remaining alert uses that instrument. If the id is not
				// in the local collection, item is null, so reading item.Instrument throws into
				// the catch, which reports -1 and starts a full reload.
				if (DataCore.WebRequestServer.Request(function))
				{
					alertReturnMessage = function.ResponseData;
					AlertItemBase item = GetAlertItem(identifier);
					groupedAlertItems.Remove(item);
					if (!groupedAlertItems.Instruments.Contains(item.Instrument))
					{
						UnsubscribeInstrumentInformations(item.Instrument);
					}

					OnAlertDeleted(alertReturnMessage.AlertId);
					AppUtils.Logger.Info("AlertServer: DeleteAlert returned " + alertReturnMessage.ReturnMessage.ReturnText);
				}
				else
				{
					alertReturnMessage = function.ResponseData;
					AppUtils.Logger.Info("AlertServer: DeleteAlert(...)" + function.ErrorCode);
					AppUtils.Logger.Info("AlertServer: DeleteAlert(...)" + function.ErrorMessage);
				}
			}
			catch (Exception ex)
			{
				AppUtils.Logger.Info("AlertServer: DeleteAlert(...)" + ex.Message);
				AppUtils.Logger.Info("AlertServer: DeleteAlert(...)" + ex.StackTrace);

				alertReturnMessage = new AlertReturnMessage();
				alertReturnMessage.ReturnMessage.ReturnCode = -1;
				alertReturnMessage.ReturnMessage.ReturnText = ex.Message;

				LoadAlerts();
			}

			return alertReturnMessage;
		}

		/// <summary>
		/// Reactivate a current dormant alert with a specific <paramref name="identifier"/>. 
		/// </summary>
		/// <param name="identifier"></param>
		public InsertAlertReturnMessage ReactivateAlert(String identifier)
		{
			InsertAlertReturnMessage alertReturnMessage = null;
			try
			{
				ReactivateAlertFunction function = new ReactivateAlertFunction();
				function.InputData.AlertID = identifier;
				function.InputData.UserId = TerminalUserId;

				if (DataCore.WebRequestServer.Request(function))
				{
					alertReturnMessage = function.ResponseData;
					AppUtils.Logger.Info("AlertServer: ReactivateAlert returned " + alertReturnMessage.ReturnMessage.ReturnText);
					// The server reply is not merged into the local item. The reactivated alert is
					// fetched again as a single-alert load using the id the server returned.
					LoadAlerts(alertReturnMessage.AlertId);
				}
				else
				{
					alertReturnMessage = function.ResponseData;
					AppUtils.Logger.Info("AlertServer: ReactivateAlert(...)" + function.ErrorCode);
					AppUtils.Logger.Info("AlertServer: ReactivateAlert(...)" + function.ErrorMessage);
				}
			}
			catch (Exception ex)
			{
				AppUtils.Logger.Info("AlertServer: ReactivateAlert(...)" + ex.Message);
				AppUtils.Logger.Info("AlertServer: ReactivateAlert(...)" + ex.StackTrace);

				alertReturnMessage = new InsertAlertReturnMessage();
				alertReturnMessage.ReturnMessage.ReturnCode = -1;
				alertReturnMessage.ReturnMessage.ReturnText = ex.Message;

				LoadAlerts();
			}

			return alertReturnMessage;
		}

		/// <summary>
		/// Loads executions released between from and now, and records from in
		/// alertHistoryStartDate so that SnapshotRefresh later reloads the same range.
		/// </summary>
		public void LoadAlertExecutions(DateTime from)
		{
			GetAlertExecutionsInput input = new GetAlertExecutionsInput()
			{
				ApplicationID = DataCore.LoginStatus.AppId,
				DateFrom = from,
				DateFromSpecified = true,
				DateTo = DateTime.Now,
				DateToSpecified = true,
				GetNotSentSpecified = false,
				GetWithStatus = 5,
				GetWithStatusSpecified = true,
				UserId = TerminalUserId
			};

			alertHistoryStartDate = from;
			LoadAlertExecution(input);
		}

		public void LoadAlertExecution(String alertId)
		{
			// Asks for one alert's executions with no date or status filter. The result still
			// replaces the whole alertHistory in ProcessGetAlertExecutionsCompleted, not only that
			// alert's entries.
			GetAlertExecutionsInput input = new GetAlertExecutionsInput()
			{
				ApplicationID = DataCore.LoginStatus.AppId,
				AlertID = alertId,
				DateFromSpecified = false,
				DateToSpecified = false,
				GetNotSentSpecified = false,
				GetWithStatusSpecified = false,
				UserId = TerminalUserId
			};
			LoadAlertExecution(input);
		}

		protected void LoadAlertExecution(GetAlertExecutionsInput input, Boolean retrying = false)
		{
			GetAlertExecutionsFunction function = new GetAlertExecutionsFunction();
			function.InputData = input;

			// Range loads and single-alert loads share this one guard id with no single-request
			// exemption, so whichever was started last is the only response that gets processed.
			this.lastLoadAlertExecutionsID = Guid.NewGuid();
			MiddlewareRequest<LoadAlertExecutionsIdentifier, GetAlertExecutionsFunction> middlewareRequest = new MiddlewareRequest<LoadAlertExecutionsIdentifier, GetAlertExecutionsFunction>(
				new MiddlewareRequestBase<LoadAlertExecutionsIdentifier, GetAlertExecutionsFunction>.MiddlewareSucceededCallbackDelegate(LoadAlertExecutionSucceeded),
				new MiddlewareRequestBase<LoadAlertExecutionsIdentifier, GetAlertExecutionsFunction>.MiddlewareFailedCallbackDelegate(LoadAlertExecutionFailed),
				new LoadAlertExecutionsIdentifier(this.lastLoadAlertExecutionsID, retrying));

			middlewareRequest.Function = function;

			AppUtils.Logger.Info("AlertServer: Start LoadAlertExecution for alertId " + input.AlertID);

			DataCore.WebRequestServer.BeginRequest(middlewareRequest);
		}

		private void LoadAlertExecutionSucceeded(MiddlewareRequestBase<LoadAlertExecutionsIdentifier, GetAlertExecutionsFunction> middlewareRequest)
		{
			LoadAlertExecutionsIdentifier userData = middlewareRequest.UserData;

			// A stale success is only logged. No AlertExecutionsLoaded is raised for it, and a
			// snapshot counter incremented for that request is not decremented here.
			if (userData.Id.Equals(lastLoadAlertExecutionsID))
			{
				ProcessGetAlertExecutionsCompleted(middlewareRequest.Function);
			}
			else
			{
				AppUtils.Logger.Info("AlertServer: Returned GetAlertExecutionsAsync was not latest Call.");
			}
		}

		private void LoadAlertExecutionFailed(MiddlewareRequestBase<LoadAlertExecutionsIdentifier, GetAlertExecutionsFunction> middlewareRequest, Exception ex)
		{
			AppUtils.Logger.Info("AlertServer: GetAlertExecutionsAsync returns with: " + ex.ToString());
			OnAlertExecutionsLoaded(ex);

			// retry, if not already a retry
			if (!middlewareRequest.UserData.IsRetry)
			{
				LoadAlertExecution(middlewareRequest.Function.InputData, true);
			}

		}
		#region Internals



		/// <summary>
		/// Runs under lockObject, which ProcessUserInformation also takes, so history replacement
		/// and user-info replacement never overlap. Exceptions are logged with their stack trace,
		/// and then no AlertExecutionsLoaded event follows.
		/// </summary>
		protected void ProcessGetAlertExecutionsCompleted(GetAlertExecutionsFunction function)
		{
			lock (lockObject)
			{
				try
				{
					AppUtils.Logger.Info("AlertServer: LoadAlertExecution for user " + TerminalUserId + "completed. Start processing loaded information.");

					Int32 resultCount = 0;
					// A null row array empties the existing list in place instead of replacing it,
					// so AlertHistory wrappers taken earlier show the empty list.
					if (function.ResponseData.DataRow != null)
					{
						resultCount = function.ResponseData.DataRow.Length;
						alertHistory = ConvertServerResponseToAlertExecutionItemList(function.ResponseData.DataRow);
					}
					else
					{
						alertHistory.Clear();
					}

					AppUtils.Logger.Info("AlertServer: GetAlertExecutions Executed. Result count: " + resultCount);

					// During a snapshot refresh one pending refresh is counted off and the
					// missed-notification check uses the previous lastSnapshotRefresh before it is
					// moved to now. Changing that order would compare against the new time and
					// hide missed releases.
					if (DataCore.FieldServer.HasSnapshotInstruments && IsSnapshotRefreshRunning)
					{
						snapshotRefreshRunning--;
						this.OnAlertExecutionsLoaded(this.HasMissedSnapshotNotifications(function.ResponseData.DataRow));
						this.lastSnapshotRefresh = DateTime.Now;
						// A full alert reload follows only when at least one consumed field,
						// across all instruments, is in Pull mode, because such fields are assumed
						// not to push changes.
						if (fieldsConsumer.GetFields().SelectMany(item => item.Value).Any(field => field.Mode == Field.DataMode.Pull))
						{
							this.LoadAlerts();
						}
					}
					else
					{
						this.OnAlertExecutionsLoaded();
					}
					AppUtils.Logger.Info("AlertServer: LoadAlertExecution for user " + TerminalUserId + " proceeded loaded information.");
				}
				catch (Exception ex)
				{
					AppUtils.Logger.Info("AlertServer: ProcessGetAlertExecutionsCompleted(...). " + ex.StackTrace);
				}
			}
		}

		/// <summary>
		/// Builds a new list in server order. Comment is copied from the local alert when one
		/// exists and otherwise stays at its default. All other values, boundary included, come
		/// straight from the server row.
		/// </summary>
		private AlertExecutionItemList ConvertServerResponseToAlertExecutionItemList(AlertReleaseInformationRow[] serverResponse)
		{
			AlertExecutionItemList returnValue = new AlertExecutionItemList();
			foreach (AlertReleaseInformationRow alert in serverResponse)
			{
				AlertItemBase item = GetAlertItem(alert.AlertID);
				AlertExecutionItem currentAlertItem = new AlertExecutionItem();
				currentAlertItem.AlertId = alert.AlertID;
				currentAlertItem.AlertName = alert.AlertName;
				currentAlertItem.BoundaryType = alert.BoundaryType;
				currentAlertItem.BoundaryValue = alert.BoundaryValue;
				if (item != null)
				{
					currentAlertItem.Comment = item.Comment;
				}
				currentAlertItem.DateTimeReleased = alert.DateTimeReleased;
				currentAlertItem.FieldId = alert.FieldID;
				currentAlertItem.Instrument = alert.GalsatoSymbol;
				currentAlertItem.ReleaseInfoText = alert.ReleaseInfoText;
				currentAlertItem.ReleaseValue = alert.ReleaseValue;
				currentAlertItem.ReleaseValueType = alert.ReleaseValueType;
				returnValue.Add(currentAlertItem);
			}
			return returnValue;
		}

		/// <summary>
		/// Protocol entries are appended to the end of alertHistory and announced through
		/// AlertExecutionAdded. HandleNumericNotification calls this before UpdateHighBoundary or
		/// UpdateLowBoundary, so the recorded boundary is the one that was crossed, not the new
		/// one.
		/// </summary>
		private void AddNotificationToProtocol(NumericAlertMessage notification, NumericAlertItem referenceItem)
		{
			AlertExecutionItem currentAlertItem = new AlertExecutionItem();
			currentAlertItem.AlertId = notification.AlertId;
			currentAlertItem.AlertName = referenceItem.DescriptiveText;
			// Boundary fields are filled only when one of the NewHigh/NewLow flags is set, and
			// high takes precedence over low. Without either flag BoundaryType and BoundaryValue
			// stay unset. The Value access requires the matching nullable boundary to have a
			// value.
			if (notification.NewHighBoundary)
			{
				currentAlertItem.BoundaryType = "high";
				currentAlertItem.BoundaryValue = referenceItem.HighBoundary.Value.ToString();
			}
			else if (notification.NewLowBoundary)
			{
				currentAlertItem.BoundaryType = "low";
				currentAlertItem.BoundaryValue = referenceItem.LowBoundary.Value.ToString();
			}
			currentAlertItem.DateTimeReleased = notification.Time;
			currentAlertItem.FieldId = notification.FieldID;
			currentAlertItem.ReleaseValue = notification.TriggerValue.ToString();
			currentAlertItem.ReleaseValueType = "Decimal";
			currentAlertItem.Instrument = notification.Instrument;
			alertHistory.Add(currentAlertItem);

			OnAlertExecutionAdded(currentAlertItem);
		}

		/// <summary>
		/// For text alerts the protocol records the alert's own operator and comparison value
		/// instead of a numeric boundary. ReleaseValueType is still written as the literal
		/// "Decimal".
		/// </summary>
		private void AddNotificationToProtocol(CharacterAlertMessage notification, TextAlertItem referenceItem)
		{
			AlertExecutionItem currentAlertItem = new AlertExecutionItem();
			currentAlertItem.AlertId = notification.AlertId;
			currentAlertItem.AlertName = referenceItem.DescriptiveText;
			currentAlertItem.BoundaryType = referenceItem.AlertCharValues.BoundaryOperator.ToString();
			currentAlertItem.BoundaryValue = referenceItem.AlertCharValues.BoundaryValue;
			currentAlertItem.DateTimeReleased = notification.Time;
			currentAlertItem.FieldId = notification.FieldID;
			currentAlertItem.ReleaseValue = notification.TriggerValue.ToString();
			currentAlertItem.ReleaseValueType = "Decimal";
			currentAlertItem.Instrument = notification.Instrument;
			alertHistory.Add(currentAlertItem);

			OnAlertExecutionAdded(currentAlertItem);
		}

		#endregion
		#endregion

		#region AlertUserData

		/// <summary>
		/// Gets the user properties async.
		/// </summary>
		public void GetUserPropertiesAsync()
		{
			AppUtils.Logger.Info("AlertServer: Start GetUserPropertiesAsync");

			GetUserPropertiesFunction function = new GetUserPropertiesFunction();
			UserID userId = new UserID();
			userId.UserId = TerminalUserId;
			function.UserId = userId;
			MiddlewareRequest<Object, GetUserPropertiesFunction> middlewareRequest = new MiddlewareRequest<Object, GetUserPropertiesFunction>(
				new MiddlewareRequestBase<Object, GetUserPropertiesFunction>.MiddlewareSucceededCallbackDelegate(GetUserPropertiesSucceeded),
				new MiddlewareRequestBase<Object, GetUserPropertiesFunction>.MiddlewareFailedCallbackDelegate(GetUserPropertiesFailed));

			middlewareRequest.Function = function;

			DataCore.WebRequestServer.BeginRequest(middlewareRequest);
		}

		private void GetUserPropertiesSucceeded(MiddlewareRequestBase<Object, GetUserPropertiesFunction> middlewareRequest)
		{
			AlertUserData alertUserData = new AlertUserData();

			// The culture setting overrides the server's language, and the result is immediately
			// pushed back through UpdateUserAsync. Listeners therefore get data whose language may
			// differ from what the server held until that update completes.
			alertUserData = CreateAlertUserData(middlewareRequest.Function.UserData);
			alertUserData.Language = AppUtils.Settings.CultureString;
			UpdateUserAsync(alertUserData);

			OnAlertUserDataReceived(alertUserData, 0, "");

			AppUtils.Logger.Info("AlertServer: Finished GetUserPropertiesAsync. ReturnCode " + middlewareRequest.Function.ErrorCode);

			initialUserPropertiesLoaded = true;
		}

		private void GetUserPropertiesFailed(MiddlewareRequestBase<Object, GetUserPropertiesFunction> middlewareRequest, Exception ex)
		{
			AppUtils.Logger.Info("AlertServer: GetUserPropertiesAsync failed: " + ex.Message);
			// On failure listeners get an empty AlertUserData together with the function's error
			// code and message, and initialUserPropertiesLoaded stays false.
			OnAlertUserDataReceived(new AlertUserData(), middlewareRequest.Function.ErrorCode, middlewareRequest.Function.ErrorMessage);
		}

		/// <summary>
		/// Inserts the user.
		/// </summary>
		public ReturnMessage InsertUser(AlertUserData userData)
		{
			AppUtils.Logger.Info("AlertServer: Start InsertUser");
			UserInsertUpdateV2 userDefinition = CreateUserDefinition(userData);

			InsertUserFunction function = new InsertUserFunction();
			function.InputData = userDefinition;
			// The boolean result of Request is not checked. The caller gets whatever ResponseData
			// holds, which may be null after a failed request.
			DataCore.WebRequestServer.Request(function);
			ReturnMessage returnObject = function.ResponseData;

			AppUtils.Logger.Info("AlertServer: InsertUser returned with " + function.ErrorCode);
			return returnObject;
		}

		/// <summary>
		/// Updates the user async.
		/// </summary>
		public void UpdateUserAsync(AlertUserData userData)
		{
			AppUtils.Logger.Info("AlertServer: Start UpdateUserAsync");
			UserInsertUpdateV2 userDefinition = CreateUserDefinition(userData);

			UpdateUserFunction function = new UpdateUserFunction();
			function.InputData = userDefinition;

			MiddlewareRequest<Object, UpdateUserFunction> middlewareRequest = new MiddlewareRequest<Object, UpdateUserFunction>(
				new MiddlewareRequestBase<Object, UpdateUserFunction>.MiddlewareSucceededCallbackDelegate(UpdateUserSuccessfull),
				new MiddlewareRequestBase<Object, UpdateUserFunction>.MiddlewareFailedCallbackDelegate(UpdateUserFailed));

			middlewareRequest.Function = function;

			DataCore.WebRequestServer.BeginRequest(middlewareRequest);
		}

		private void UpdateUserSuccessfull(MiddlewareRequestBase<Object, UpdateUserFunction> middlewareRequest)
		{
			ReturnMessage returnObject = new ReturnMessage();
			// On success the function's ErrorCode and ErrorMessage are passed through as the
			// return values. The failure path below always reports -1 with the function's error
			// message.
			returnObject.ReturnCode = middlewareRequest.Function.ErrorCode;
			returnObject.ReturnText = middlewareRequest.Function.ErrorMessage;

			OnAlertUserUpdated(returnObject, returnObject.ReturnCode, returnObject.ReturnText);
			AppUtils.Logger.Info("AlertServer: UpdateUserAsync returned with code" + middlewareRequest.Function.ErrorCode);
		}

		private void UpdateUserFailed(MiddlewareRequestBase<Object, UpdateUserFunction> middlewareRequest, Exception ex)
		{
			Int32 returnCode = -1;
			String returnText = middlewareRequest.Function.ErrorMessage;

			ReturnMessage returnObject = new ReturnMessage();
			returnObject.ReturnCode = returnCode;
			returnObject.ReturnText = returnText;

			OnAlertUserUpdated(returnObject, returnCode, returnText);
			AppUtils.Logger.Info("AlertServer: UpdateUserAsync failed with code" + returnCode + Environment.NewLine + returnObject.ReturnText);
		}
		#endregion

		#region User Information

		/// <summary>
		/// Creates the GetAlertUserInformationInput object with default minimum parameters.
		/// </summary>
		/// <returns></returns>
		protected GetAlertUserInformationInput CreateGetAlertUserInformationInput()
		{
			// Defaults: no auto-confirm, include unconfirmed entries, from the configured start
			// date up to now, for the current terminal user.
			return CreateGetAlertUserInformationInput(false, true, GetFromDate(), DateTime.Now, TerminalUserId);
		}

		protected GetAlertUserInformationInput CreateGetAlertUserInformationInput(bool autoConfirm, bool getNotConfirmed, DateTime fromDate, DateTime toDate, String userId)
		{
			GetAlertUserInformationInput input = new GetAlertUserInformationInput()
			{
				AutoConfirm = autoConfirm,
				GetNotConfirmed = getNotConfirmed,
				DateFrom = fromDate,
				DateTo = toDate,
				UserId = userId
			};

			return input;
		}

		protected DateTime GetFromDate()
		{
			// When Settings is null the start is one month before today. Otherwise the configured
			// day count, with 7 as the default, is converted by ConvertFromDate.
			DateTime result = DateTime.Today.AddMonths(-1);
			Int32 fromDateFilter = 7;
			if (AppUtils.Settings != null)
			{
				fromDateFilter = AppUtils.Settings.GetInt(settings_key_Alert_ExecutionsDays, 7);
				result = ConvertFromDate(fromDateFilter);
			}

			return result;
		}

		/// <summary>
		/// Hilfsfunktion, um die vereinbarten Angaben aus dem Settings-File 
		/// in ein DateTime umzurechnen
		/// </summary>
		/// <param name="days"></param>
		/// <returns></returns>
		protected DateTime ConvertFromDate(Int32 days)
		{
			// The one-month default is overwritten in every branch, because the default case also
			// assigns. Each case subtracts whole days plus the current hour and minute, which
			// lands near midnight. For example, at 14:35:20 with days 7 the result is 00:00:20
			// seven days earlier, because seconds are not subtracted.
			DateTime result = DateTime.Today.AddMonths(-1);
			switch (days)
			{
				case -1:
					// The -1 setting subtracts 3560 days, about nine and three-quarter years, so
					// it acts as an effectively unlimited history.
					result = DateTime.Now.Subtract(new TimeSpan(3560, DateTime.Now.Hour, DateTime.Now.Minute, 0));
					break;
				case 1:
					// A value of 1 means the start of today, since no whole days are subtracted.
					result = DateTime.Now.Subtract(new TimeSpan(0, DateTime.Now.Hour, DateTime.Now.Minute, 0));
					break;
				case 7:
					result = DateTime.Now.Subtract(new TimeSpan(7, DateTime.Now.Hour, DateTime.Now.Minute, 0));
					break;
				case 30:
					result = DateTime.Now.Subtract(new TimeSpan(30, DateTime.Now.Hour, DateTime.Now.Minute, 0));
					break;
				case 90:
					result = DateTime.Now.Subtract(new TimeSpan(90, DateTime.Now.Hour, DateTime.Now.Minute, 0));
					break;
				default:
					// Any value other than -1, 1, 7, 30 or 90 is treated like 7.
					result = DateTime.Now.Subtract(new TimeSpan(7, DateTime.Now.Hour, DateTime.Now.Minute, 0));
					break;
			}

			return result;
		}
		#endregion

		#region Private Helper

		/// <summary>
		/// Creates the user definition.
		/// </summary>
		/// <param name="userData">The user data.</param>
		/// <returns></returns>
		private static UserInsertUpdateV2 CreateUserDefinition(AlertUserData userData)
		{
			// SMS is always sent as an empty string, whatever Sms holds in userData.
			return new UserInsertUpdateV2()
			{
				EMailAdress = new EMailAdress()
				{
					EMailAdress1 = userData.Email1,
					EMailAdress2 = userData.Email2,
					EMailAdress3 = userData.Email3
				},
				Language = userData.Language,
				SMS = String.Empty, // Keine zur Verfügung
				UserId = userData.Id
			};
		}

		/// <summary>
		/// Creates the alert user data.
		/// </summary>
		/// <param name="userData">The user data.</param>
		/// <returns></returns>
		private static AlertUserData CreateAlertUserData(ReturnUserDataV2 userData)
		{
			AlertUserData result = new AlertUserData();
			// Only the first user row is used. With zero rows the returned object keeps its
			// default values and Id is not set. Null or empty e-mail and SMS values become "".
			if (userData.UserData.Length > 0)
			{
				UserDataRowV2 row = userData.UserData[0];

				if (!String.IsNullOrEmpty(row.EMailAdress.EMailAdress1))
				{
					result.Email1 = row.EMailAdress.EMailAdress1;
				}
				else
				{
					result.Email1 = "";
				}

				if (!String.IsNullOrEmpty(row.EMailAdress.EMailAdress2))
				{
					result.Email2 = row.EMailAdress.EMailAdress2;
				}
				else
				{
					result.Email2 = "";
				}

				if (!String.IsNullOrEmpty(row.EMailAdress.EMailAdress3))
				{
					result.Email3 = row.EMailAdress.EMailAdress3;
				}
				else
				{
					result.Email3 = "";
				}

				if (!String.IsNullOrEmpty(row.SMS))
				{
					result.Sms = row.SMS;
				}
				else
				{
					result.Sms = "";
				}
				result.Id = row.UserId;

				// German is true only for the exact value "de", and English is always its
				// opposite, so exactly one of the two flags is true, even for other languages or
				// an empty value.
				result.German = !String.IsNullOrEmpty(row.Language) && row.Language == "de";
				result.English = !result.German;
			}

			return result;
		}

		#endregion
		#endregion

		#region IDisposable Members
		/// <summary>
		/// Disposes all resources used by this instance of the AlertServer class.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// Removes the handlers from the current alert items and from the notification source, then
		/// disposes the fields consumer. Each step checks for null, so calling this before
		/// initialization is harmless.
		/// </summary>
		public void Dispose(bool disposing)
		{
			if (disposing)
			{
				DetachFromAlertItemChanges();

				if (alertNotifications != null)
				{
					alertNotifications.Received -= alertNotifications_Received;
				}

				if (fieldsConsumer != null)
				{
					fieldsConsumer.Dispose();
				}
			}
		}
		#endregion

		#region Public AlertItems related Methodes

		/// <summary>
		/// A linear scan that returns the first item whose Id equals alertId, or null. The cost
		/// grows with the number of alerts, and it is called for every notification and every
		/// execution row.
		/// </summary>
		public AlertItemBase GetAlertItem(String alertId)
		{
			foreach (AlertItemBase item in groupedAlertItems.FullList)
			{
				if (item.Id.Equals(alertId))
				{
					return item;
				}
			}

			return null;
		}

		/// <summary>
		/// When the instrument is unknown, two new empty lists are returned, so callers such as the
		/// field-change handlers can always index [0] and [1] without a null check.
		/// </summary>
		public List<AlertItemBase>[] GetAlertItems(String instrument)
		{
			List<AlertItemBase>[] items = groupedAlertItems[instrument];

			if (items != null)
			{
				return items;
			}
			else
			{
				return new List<AlertItemBase>[] { new List<AlertItemBase>(), new List<AlertItemBase>() };
			}
		}

		public List<AlertItemBase> GetAlertItems()
		{
			return groupedAlertItems.FullList;
		}

		/// <summary>
		/// Wandelt die Werte eines NumericAlertItem auf ein TextAlertItem um.
		/// </summary>
		/// <param name="numericAlertItem"></param>
		/// <returns></returns>
		public TextAlertItem SwitchType(NumericAlertItem numericAlertItem)
		{
			// The new item keeps the id and imported values but is built directly instead of
			// through GetNewAlertItem. It is not added to the collection, its instrument is not
			// subscribed, and no Changed handler is attached.
			TextAlertItem returnValue = new TextAlertItem(numericAlertItem.Id, this);
			returnValue.ImportValues(numericAlertItem);

			return returnValue;
		}

		/// <summary>
		/// Wandelt die Werte eines TextAlertItem auf ein NumericAlertItem um.
		/// </summary>
		/// <param name="textAlertItem"></param>
		/// <returns></returns>
		public NumericAlertItem SwitchType(TextAlertItem textAlertItem)
		{
			NumericAlertItem returnValue = new NumericAlertItem(textAlertItem.Id, this);
			returnValue.ImportValues(textAlertItem);

			return returnValue;
		}
		#endregion

		#region Private AlertItems related Methodes

		private void HandleCharNotification(CharacterAlertMessage charNotification)
		{
			AppUtils.Logger.Info("AlertServer: Notification received " + charNotification.Instrument + " " + charNotification.FieldID);
			// The event is raised before the local lookup. The raiser does its own lookup and
			// skips unknown ids, while this method logs them as discarded.
			OnAlertNotificationCharReceived(charNotification);

			TextAlertItem item = (TextAlertItem)GetAlertItem(charNotification.AlertId);
			if (item != null)
			{
				AddNotificationToProtocol(charNotification, item);
				if (charNotification.IsActive)
				{
					item.Status = AlertStatus.Active;
				}
				else
				{
					item.Status = AlertStatus.Inactive;
				}
			}
			else
			{
				AppUtils.Logger.Info("AlertServer: Notification discarded for AlertId \"" + charNotification.AlertId + "\". Alert not Found.");
			}
		}

		private void HandleNewsNotification(NewsAlertItem newsAlertItem, List<NewsId> newsIds)
		{
			AppUtils.Logger.Info("AlertServer: Notification received for NewsAlert " + newsAlertItem.NewsAlertId + ". Filter: " + newsAlertItem.Description + ".");

			OnAlertNotificationNewsReceived(newsAlertItem, newsIds);
		}

		private void HandleNumericNotification(NumericAlertMessage numericNotification)
		{
			AppUtils.Logger.Info("AlertServer: Notification received " + numericNotification.Instrument + " " + numericNotification.FieldID + " AlertId: " + numericNotification.AlertId);

			OnAlertNotificationNumericReceived(numericNotification);

			NumericAlertItem item = (NumericAlertItem)GetAlertItem(numericNotification.AlertId);
			if (item != null)
			{
				AddNotificationToProtocol(numericNotification, item);

				if (numericNotification.IsActive)
				{
					item.Status = AlertStatus.Active;
				}
				else
				{
					item.Status = AlertStatus.Inactive;
				}

				// A boundary is moved only when a NewHigh or NewLow flag is set and the value is
				// not NaN. If both flags are set, the same NewBoundary value is written to both
				// boundaries.
				if ((numericNotification.NewHighBoundary || numericNotification.NewLowBoundary) && !Double.IsNaN(numericNotification.NewBoundary))
				{
					if (numericNotification.NewHighBoundary)
					{
						item.UpdateHighBoundary(numericNotification.NewBoundary);
					}

					if (numericNotification.NewLowBoundary)
					{
						item.UpdateLowBoundary(numericNotification.NewBoundary);
					}
				}
			}
			else
			{
				AppUtils.Logger.Info("AlertServer: Notification discarded for AlertId \"" + numericNotification.AlertId + "\". Alert not Found.");
			}
		}

		private void HandleRequestResponseNotification(ResponseMessage requestResponseNotification)
		{
			AppUtils.Logger.Info("AlertServer: Notification received AlertRequestResponseMessage");

			OnAlertNotificationRequestResponseReceived(requestResponseNotification);
		}

		#endregion

		#region Internals

		#region Event Handler

		private void dataCore_SessionStatusChanged(object sender, DataCore.SessionStatusChangedEventArgs e)
		{
			Initialize();
		}

		private void NewsAlertHelper_NewsReceived(object sender, NewsAlertNotificationEventArgs e)
		{
			HandleNewsNotification(e.AlertItem, e.NewsIds);
		}

		/// <summary>
		/// Handles the Changed event of the alertItem control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void alertItem_Changed(object sender, System.EventArgs e)
		{
			// A dirty field name is refreshed from the field cache metadata only when that
			// metadata knows the FieldId. The assignment is skipped when the name is already
			// equal. AlertChanged is raised in every case.
			AlertItemBase changedItem = (AlertItemBase)sender;

			//This solves a problem, where the Name of a Field should not be Hard-Set during creation of the
			//AlertItem, but later via the AlertCreatedEventHandler.
			if (changedItem.FieldNameDirty && DataCore.FieldServer.FieldCache.MetaData.Any(p => p.Id == changedItem.FieldId))
			{
				string actualFieldName = DataCore.FieldServer.FieldCache.MetaData[changedItem.FieldId].Name;
				if (changedItem.FieldName != actualFieldName)
					changedItem.FieldName = actualFieldName;
			}

			this.OnAlertChanged(changedItem);
		}

		private void alertNotifications_Received(object sender, AlertNotificationsReceivedEventArgs e)
		{
			// Messages are handled in the order received. News messages are rejected here, because
			// news alerts reach this class through NewsAlertHelper.NewsReceived.
			foreach (MessageBase message in e.Messages)
			{
				switch (message.Type)
				{
					case MessageBase.MessageType.Character:
						HandleCharNotification((CharacterAlertMessage)message);
						break;
					case MessageBase.MessageType.Numeric:
						HandleNumericNotification((NumericAlertMessage)message);
						break;
					case MessageBase.MessageType.RequestResponse:
						HandleRequestResponseNotification((ResponseMessage)message);
						break;
					case MessageBase.MessageType.News:
					default:
						AppUtils.Logger.Info("AlertServer: Ungültige oder Undefinieret Notification Message erhalten.");
						break;

				}
			}
		}

		/// <summary>
		/// Each instrument in the event has its field list applied to every alert on that
		/// instrument, both lists flattened into one array. An exception stops processing of the
		/// remaining instruments in this event.
		/// </summary>
		private void fieldConsumer_FieldChanged(object sender, FieldCacheChangedEventArgs e)
		{
			try
			{
				bool hasMetaDataBeenUpdated = false;
				foreach (var item in e.Fields)
				{
					String instrument = item.Key;
					List<AlertItemBase>[] items = this.GetAlertItems(instrument);
					AlertItemBase[] allOfThem = new AlertItemBase[items[0].Count + items[1].Count];
					items[0].CopyTo(allOfThem);
					items[1].CopyTo(allOfThem, items[0].Count);

					if (item.Value != null && items != null && this.ApplyFields(item.Value.ToArray(), allOfThem))
					{
						hasMetaDataBeenUpdated = true;
					}
				}

				// During a snapshot refresh the metadata event is not raised here, even when
				// identifying fields changed. It is also blocked while supressChanged is still set
				// from a full reload.
				if (hasMetaDataBeenUpdated && !IsSnapshotRefreshRunning)
				{
					this.OnAlertMetaDataChanged();
				}
			}
			catch (Exception ex)
			{
				AppUtils.Logger.Info("AlertServer: fieldConsumer_FieldChanged");
				AppUtils.Logger.Info(ex.Message);
				AppUtils.Logger.Info(ex.StackTrace);
			}
		}

		/// <summary>
		/// Applies the consumer's current fields for every subscribed instrument. If any symbol,
		/// market or name field was present, the suppression set by ProcessAlertItems is lifted and
		/// one metadata event is raised for the whole recap.
		/// </summary>
		private void fieldConsumer_RecapRecieved()
		{
			try
			{
				bool hasMetaDataBeenUpdated = false;
				foreach (String instrument in FieldsConsumer.GetInstruments())
				{
					List<AlertItemBase>[] items = this.GetAlertItems(instrument);
					AlertItemBase[] allOfThem = new AlertItemBase[items[0].Count + items[1].Count];
					items[0].CopyTo(allOfThem);
					items[1].CopyTo(allOfThem, items[0].Count);

					Field[] fields = FieldsConsumer.GetFields(instrument);
					if (fields != null && items != null && this.ApplyFields(fields, allOfThem))
					{
						hasMetaDataBeenUpdated = true;
					}
				}

				if (hasMetaDataBeenUpdated)
				{
					supressChanged = false;
					this.OnAlertMetaDataChanged();
				}
			}
			catch (Exception ex)
			{
				AppUtils.Logger.Info("AlertServer: fieldConsumer_RecapRecieved");
				AppUtils.Logger.Info(ex.Message);
				AppUtils.Logger.Info(ex.StackTrace);
			}
		}

		/// <summary>
		/// The consumer requires an availability callback, and this class takes no action on
		/// availability changes.
		/// </summary>
		private void fieldConsumer_AvailabilityChanged(FieldsConsumer.AvailabilityChangedReason reason, Dictionary<String, FieldList> fields)
		{
			// nothing
		}

		#endregion

		#region AlertServer

		private delegate void InitializeFieldConsumerDelegate();

		/// <summary>
		/// Guards alertHistory replacement and userInfoData replacement. Protocol appends from
		/// notifications and the event raisers do not take it.
		/// </summary>
		protected object lockObject = new object();
		protected const String settings_key_Alert_ExecutionsDays = "ALERT_EXECUTIONS_DAYS";
		public const String settings_key_Alert_GetAlertsFilter = "ALERT_GET_ALERTS_FILTER";

		protected readonly DataCore DataCore;
		protected readonly NewsAlertHelper NewsAlertHelper;

		protected AlertNotifications alertNotifications;

		protected AlertCollection groupedAlertItems = new AlertCollection();
		/// <summary>
		/// Used by SnapshotRefresh when LoadAlertExecutions has not been called yet. It is
		/// evaluated once when the instance is created.
		/// </summary>
		protected DateTime alertHistoryStartDate = DateTime.Now.AddDays(-7);
		protected AlertExecutionItemList alertHistory = new AlertExecutionItemList();
		protected bool initialAlertsLoaded = false;

		protected bool initialUserPropertiesLoaded = false;
		protected bool initialUserInformationLoaded = false;

		/// <summary>
		/// Despite the spelling, this is the flag that gates OnAlertMetaDataChanged; see
		/// ProcessAlertItems and fieldConsumer_RecapRecieved for where it is set and cleared.
		/// </summary>
		private bool supressChanged = false;
		/// <summary>
		/// Becomes true once and is never reset, so Initialize can run its setup at most once per
		/// instance.
		/// </summary>
		private bool isInitialized = false;

		private InitializeFieldConsumerDelegate initializeFieldConsumerDelegate;

		#region Guard

		/// <summary>
		/// Hold the id of the most recent alert load and the most recent execution load. The
		/// success callbacks compare against them to discard stale responses.
		/// </summary>
		private Guid lastLoadAlertID = new Guid();
		private Guid lastLoadAlertExecutionsID = new Guid();

		#endregion

		/// <summary>
		/// The three field ids subscribed for every alert instrument and recognised by ApplyFields.
		/// They are the only fields that change Market, Symbol or InstrumentName.
		/// </summary>
		const String InstrumentNameFieldId = "49";
		const String SymbolFieldId = "96";
		const String MarketFieldId = "97";

		private FieldsConsumer fieldsConsumer;

		/// <summary>
		/// Travels with an alert-load request and comes back in its callbacks. It carries the guard
		/// id, whether a single alert was requested, and whether this is already the one allowed
		/// retry.
		/// </summary>
		public struct LoadAlertIdentifier
		{
			public Guid Id;
			public Boolean IsSingleAlertRequest;
			public Boolean IsRetry;

			public LoadAlertIdentifier(Guid id, Boolean isSingleAlertRequest, Boolean isRetry)
			{
				this.Id = id;
				this.IsSingleAlertRequest = isSingleAlertRequest;
				this.IsRetry = isRetry;
			}
		}

		public struct LoadAlertExecutionsIdentifier
		{
			public Guid Id;
			public Boolean IsRetry;

			public LoadAlertExecutionsIdentifier(Guid id, Boolean isRetry)
			{
				this.Id = id;
				this.IsRetry = isRetry;
			}
		}

		#endregion

		#endregion Methods

		public AlertServer(DataCore dataCore)
		{
			this.initializeFieldConsumerDelegate = this.InitializeFieldConsumer;

			this.DataCore = dataCore;
			NewsAlertHelper = new NewsAlertHelper(dataCore);
			// Initialization is left to the session event. Constructing the server sends no
			// requests and creates neither the fields consumer nor the notification source.
			DataCore.SessionStatusChanged += dataCore_SessionStatusChanged;
			this.NewsAlertHelper.NewsReceived += NewsAlertHelper_NewsReceived;
		}

		private void Initialize()
		{
			if (!isInitialized)
			{
				// Setup continues only when the login status is Accepted and the session status
				// has the Accepted flag. Until both hold, later session events call Initialize
				// again.
				Boolean loginAccepted = DataCore.LoginStatus.Status == DataCore.Login.LoginStatus.Accepted;
				Boolean loginSessionAccepted = (DataCore.SessionStatus & DataCore.LoginSessionStatus.Accepted) == DataCore.LoginSessionStatus.Accepted;

				if (loginAccepted && loginSessionAccepted)
				{
					isInitialized = true;
					// The handler is detached as soon as setup starts. If the InitializeUser
					// request then fails, nothing in this class starts initialization again.
					DataCore.SessionStatusChanged -= dataCore_SessionStatusChanged;
					AppUtils.Logger.Info("AlertManager: Initialization started.");
					InitializeFieldConsumer();
					InitializeAlertNotifications();

					// The consumer and notification source exist before the request is sent, so
					// alerts processed in the reply can subscribe their instruments and pushed
					// messages are not missed.
					MiddlewareRequest<Object, InitializeUserFunction> middlewareRequest = new
						MiddlewareRequest<Object, InitializeUserFunction>(InitializeUserSucceeded, InitializeUserFailed);

					InitializeUserFunction function = new InitializeUserFunction();
					function.InputData.UserId = TerminalUserId;
					function.InputData.GetWithStatusSpecified = true;
					function.InputData.GetWithStatus = 5;
					function.InputData.GetNotConfirmedSpecified = true;
					function.InputData.DateFrom = GetFromDate();
					function.InputData.DateTo = DateTime.Now;
					function.InputData.EMailAdress = new EMailAdress();
					function.InputData.SMSField = "";
					function.InputData.Language = AppUtils.Settings.CultureString;
					function.InputData.ApplicationId = DataCore.LoginStatus.AppId;

					middlewareRequest.Function = function;

					DataCore.WebRequestServer.BeginRequest(middlewareRequest);
				}
			}
		}

		/// <summary>
		/// The reply is processed in a fixed order. Languages, operators and field values come
		/// first, then user properties (which start an UpdateUserAsync), user information, and
		/// finally the alert list. Only initialAlertsLoaded is set directly here. The other
		/// availability flags are set by their Process methods.
		/// </summary>
		private void InitializeUserSucceeded(MiddlewareRequestBase<Object, InitializeUserFunction> middlewareRequest)
		{
			ProcessLanguages(middlewareRequest.Function.ResponseData.LanguageList.languages);
			ProcessTextOperators(middlewareRequest.Function.ResponseData.TextFieldOperators.operators);
			fieldValues = new List<FieldValueEntry>(middlewareRequest.Function.ResponseData.TextFieldValues.fieldValues);
			ProcessUserProperties(middlewareRequest.Function.ResponseData.UserData);
			ProcessUserInformation(middlewareRequest.Function.ResponseData.UserInformation.infoData);
			ProcessAlerts(middlewareRequest.Function.ResponseData.AlertData, false);
			this.initialAlertsLoaded = true;
			AppUtils.Logger.Info("AlertServer: Initialization succeeded.");
		}

		/// <summary>
		/// Only logged. No event reports the failure, and the availability flags stay false.
		/// </summary>
		private void InitializeUserFailed(MiddlewareRequestBase<Object, InitializeUserFunction> middlewareRequest, Exception ex)
		{
			AppUtils.Logger.Info(string.Format("AlertServer: Initialization failed. Server returned {0}: {1}", middlewareRequest.Function.ErrorCode, middlewareRequest.Function.ErrorMessage));
		}

		private void ProcessLanguages(LanguageEntry[] languageEntry)
		{
			languages = new List<LanguageEntry>(languageEntry);
		}

		private void ProcessTextOperators(OperatorListEntry[] operatorListEntrys)
		{
			operatorList = new List<OperatorListEntry>(operatorListEntrys);
		}

		/// <summary>
		/// With a non-zero return code nothing is raised and initialUserPropertiesLoaded stays
		/// false, so IsAvailable remains false.
		/// </summary>
		private void ProcessUserProperties(ReturnUserDataV2 returnUserDataV2)
		{
			AlertUserData alertUserData = new AlertUserData();

			if (returnUserDataV2.ReturnMessage.ReturnCode == 0)
			{
				alertUserData = CreateAlertUserData(returnUserDataV2);
				alertUserData.Language = AppUtils.Settings.CultureString;
				UpdateUserAsync(alertUserData);

				OnAlertUserDataReceived(alertUserData, 0, "");

				initialUserPropertiesLoaded = true;
			}
		}

		/// <summary>
		/// A null or empty array keeps the existing list, but the loaded flag is set either way.
		/// </summary>
		private void ProcessUserInformation(AlertUserInfoRow[] alertUserInfoRow)
		{
			lock (lockObject)
			{
				if (alertUserInfoRow != null && alertUserInfoRow.Length > 0)
				{
					userInfoData = new List<AlertUserInfoRow>(alertUserInfoRow);
				}
			}

			initialUserInformationLoaded = true;
		}

		/// <summary>
		/// Creates the notification source at most once per instance. A second call only logs and
		/// keeps the existing subscription.
		/// </summary>
		private void InitializeAlertNotifications()
		{
			if (alertNotifications == null)
			{
				alertNotifications = new AlertNotifications(DataCore);
				alertNotifications.Received += alertNotifications_Received;
			}
			else
			{
				AppUtils.Logger.Info("AlertServer: Es wurde versucht eine neue Instanz von AlertNotifications zu erzeugen, obwohl schon eine vorhanden war..");
			}
		}

		/// <summary>
		/// Replaces any existing consumer without disposing it. The three callbacks passed here are
		/// the only way field updates reach ApplyFields.
		/// </summary>
		private void InitializeFieldConsumer()
		{
			fieldsConsumer = new FieldsConsumer(DataCore.DataContext, 
				this,  
				fieldConsumer_FieldChanged, 
				fieldConsumer_RecapRecieved, 
				fieldConsumer_AvailabilityChanged);
		}

		/// <summary>
		/// Bit values are chosen so that combined matches compare by specificity: Field|None is 9,
		/// Field|Market is 10, Field|Instrument is 12 and Field|Instrument|Market is 14.
		/// </summary>
		private enum MatchLevel { None = 0x01, Market = 0x02, Instrument = 0x04, Field = 0x08 };

		/// <summary>
		/// Selects the field-value entry that best fits a field, instrument and market. The out
		/// parameter is filled from the static FieldValues list. Instrument and market keys are
		/// semicolon-separated lists. An entry with all three keys empty is the fallback. Returns
		/// whether any entry was chosen.
		/// </summary>
		public Boolean TryGetFieldValues(String instrument, String market, String fieldId, out FieldValueEntry fieldValues)
		{
			MatchLevel matchLevel = MatchLevel.None;
			fieldValues = null;

			MatchLevel currentMatchLevel;
			FieldValueEntry defaultEntry = null;

			foreach (FieldValueEntry entry in this.FieldValues)
			{
				currentMatchLevel = 0;

				#region Match entry

				List<String> entryInstruments = new List<String>(entry.fieldValueKey.instrument.Split(';'));
				List<String> entryMarkets = new List<String>(entry.fieldValueKey.market.Split(';'));

				// The all-empty entry is remembered as the fallback. If several exist, the last
				// one seen is used.
				if (entry.fieldValueKey.field == String.Empty && entry.fieldValueKey.instrument == String.Empty && entry.fieldValueKey.market == String.Empty)
				{
					defaultEntry = entry;
				}

				else if (entry.fieldValueKey.field == fieldId)
				{
					currentMatchLevel = MatchLevel.Field;

					if (entry.fieldValueKey.market == String.Empty && entry.fieldValueKey.instrument == String.Empty)
					{
						currentMatchLevel |= MatchLevel.None;
					}

					else
					{
						if (entryInstruments.Contains(instrument))
						{
							currentMatchLevel |= MatchLevel.Instrument;
						}

						if (entryMarkets.Contains(market))
						{
							currentMatchLevel |= MatchLevel.Market;
						}
					}

					// An entry must beat Field alone (8) and the best so far. For fieldId "X", an
					// entry keyed only on field "X" scores 9, but an entry for "X" with instrument
					// "A;B" and matching market "M" scores 10 and wins. Ties keep the earlier
					// entry. An entry that lists instruments or markets without matching scores 8
					// and is ignored.
					if (currentMatchLevel > matchLevel && currentMatchLevel > MatchLevel.Field)
					{
						fieldValues = entry;
						matchLevel = currentMatchLevel;
					}
				}
				#endregion
			}

			// The fallback is used only when no field-specific entry scored above Field.
			if (matchLevel == MatchLevel.None)
			{
				fieldValues = defaultEntry;
			}

			return (fieldValues != null);
		}

		/// <summary>
		/// Returns the show string using the passed field and operator
		/// </summary>
		/// <param name="fieldId"></param>
		/// <param name="_operator"></param>
		/// <returns></returns>
		public String GetShownValueOperator(String fieldId, String _operator)
		{
			// Returns an empty string when no field values are loaded or no operator name matches.
			// When no entry matches fieldId, operator list index 0 is used.
			String returnValue = String.Empty;
			Int32 operatorIndex = 0;
			//galsato means must have data!!
			if (FieldValues != null && FieldValues.Count > 0)
			{
				// No break here, so if several entries share the field id, the last one decides
				// the operator list index.
				foreach (FieldValueEntry fve in FieldValues)
				{
					if (fve.fieldValueKey.field.Equals(fieldId))
					{
						operatorIndex = fve.operatorListIndex;
					}
				}

				// Searches every operator list with that index and returns the display name of the
				// last operator whose enum name equals _operator exactly (case-sensitive).
				foreach (OperatorListEntry ole in OperatorList)
				{
					if (ole.index == operatorIndex)
					{
						foreach (OperatorEntry oe in ole.defOp)
						{
							if (_operator.Equals(oe.@operator.ToString()))
							{
								returnValue = oe.nameToShow;
							}
						}
					}
				}
			}

			return returnValue;
		}

		/// <summary>
		/// Writes the market, symbol and instrument-name field values into each given alert. A
		/// field without a valid value clears the property to an empty string. Returns true when at
		/// least one alert was given and at least one field has one of those three ids, even if the
		/// values did not change.
		/// </summary>
		private Boolean ApplyFields(Field[] fields, AlertItemBase[] alertItems)
		{
			if (fields == null)
			{
				throw new ArgumentException("Must not be null", "fields");
			}

			if (alertItems == null)
			{
				throw new ArgumentException("Must not be null", "alertItems");
			}

			var hasUpdatedProperty = false;

			foreach (AlertItemBase alert in alertItems)
			{
				foreach (Field field in fields)
				{
					if (field.MetaData.Id == MarketFieldId)
					{
						if (field.HasValidValue)
						{
							alert.Market = field.Value.ToString();
						}
						else
						{
							alert.Market = String.Empty;
						}
					}
					else if (field.MetaData.Id == SymbolFieldId)
					{
						if (field.HasValidValue)
						{
							alert.Symbol = field.Value.ToString();
						}
						else
						{
							alert.Symbol = String.Empty;
						}
					}
					else if (field.MetaData.Id == InstrumentNameFieldId)
					{
						if (field.HasValidValue)
						{
							alert.InstrumentName = field.Value.ToString();
						}
						else
						{
							alert.InstrumentName = String.Empty;
						}
					}

					// The flag depends only on the field id, not on whether a property value
					// actually changed.
					if (field.MetaData.Id == SymbolFieldId || field.MetaData.Id == InstrumentNameFieldId || field.MetaData.Id == MarketFieldId)
					{
						hasUpdatedProperty = true;
					}
				}
			}

			return hasUpdatedProperty;
		}

		public event EventHandler<DataCore.DataCoreServerAvailabilityEventArgs> AvailabilityChanged;

		public string Id => "AlertServer";
		/// <summary>
		/// All three initial loads must have succeeded. The AvailabilityChanged event declared
		/// above is never raised in this class when the value changes.
		/// </summary>
		public bool IsAvailable => initialAlertsLoaded && initialUserInformationLoaded && initialUserPropertiesLoaded;

		/// <summary>
		/// A counter, not a flag. SuspendForSnapshot adds one per call, SnapshotRefresh adds one
		/// only if none is pending, and each handled execution reply during a refresh takes one
		/// off.
		/// </summary>
		private bool IsSnapshotRefreshRunning => snapshotRefreshRunning > 0;
		private int snapshotRefreshRunning = 0;

		internal void SuspendForSnapshot()
		{
			snapshotRefreshRunning++;
		}

		/// <summary>
		/// For example, after SuspendForSnapshot the counter is 1. SnapshotRefresh leaves it at 1
		/// and reloads executions from alertHistoryStartDate, and the reply brings it back to 0.
		/// Without a prior suspend, the refresh itself raises it to 1.
		/// </summary>
		internal void SnapshotRefresh()
		{
			if (!this.IsSnapshotRefreshRunning)
			{
				snapshotRefreshRunning++;
			}
			this.LoadAlertExecutions(alertHistoryStartDate);
		}

		private DateTime lastSnapshotRefresh = DateTime.Now;
		
		private Boolean HasMissedSnapshotNotifications(AlertReleaseInformationRow[] alertReleaseInformationRow)
		{
			String snapshotIndicationString = "Special handling because instrument is snapshot instrument";
			// A missed notification is a release row whose info text equals this fixed marker and
			// whose release time is after the previous snapshot refresh. A null row array means
			// nothing was missed.
			return (alertReleaseInformationRow != null 
				&& alertReleaseInformationRow.Any(p => p.ReleaseInfoText == snapshotIndicationString && p.DateTimeReleased > this.lastSnapshotRefresh));
		}

		/// <summary>
		/// For callers that create a new alert in the UI. The item has no server id yet (it is
		/// assigned on insert), and AlertCreated is raised.
		/// </summary>
		public AlertItemBase GetNewAlertItem(String instrument, AlertItemType alertItemType)
		{
			return GetNewAlertItem(null, instrument, alertItemType, true);
		}

		/// <summary>
		/// Any unrecognized type creates a numeric item. Every new item is added to the collection,
		/// has its instrument subscribed and gets the Changed handler. On any exception null is
		/// returned, and callers that cast and dereference the result then fail in their own catch
		/// blocks.
		/// </summary>
		private AlertItemBase GetNewAlertItem(String alertId, String instrument, AlertItemType alertItemType, Boolean raiseCreated)
		{
			AlertItemBase returnValue = null;

			try
			{
				switch (alertItemType)
				{
					case AlertItemType.Text:
						if (alertId != null)
						{
							returnValue = new TextAlertItem(alertId, this);
						}
						else
						{
							returnValue = new TextAlertItem(this);
						}
						break;
					case AlertItemType.Numeric:
					default:
						if (alertId != null)
						{
							returnValue = new NumericAlertItem(alertId, this);
						}
						else
						{
							returnValue = new NumericAlertItem(this);
						}
						break;
				}

				returnValue.Instrument = instrument;
				// New items default to being valid until today. DataRowToAlertItem overwrites this
				// only when the server flags DateValidTo as specified.
				returnValue.ValidTo = DateTime.Today;
				returnValue.IsLoadedFromServer = false;

				returnValue.SetInitiated();

				groupedAlertItems.Add(returnValue);
				SubscribeInstrumentInformations(returnValue.Instrument);
				returnValue.Changed += alertItem_Changed;

				if (raiseCreated)
				{
					OnAlertCreated(returnValue);
				}

				return returnValue;
			}
			catch (Exception ex)
			{
				AppUtils.Logger.Info("AlertServer.GetNewAlertItem() Failed");
				AppUtils.Logger.Info(ex.Message);
				AppUtils.Logger.Info(ex.StackTrace);

				return null;
			}
		}

		/// <summary>
		/// Subscribes the three identifying fields for the instrument inside one suspend/resume
		/// pair, so the consumer applies them together.
		/// </summary>
		private void SubscribeInstrumentInformations(String instrument)
		{
			FieldsConsumer.SuspendAddRemove();

			// CPIL-225 required to show the current symbol in the grid while creating a new alert
			FieldsConsumer.Add(instrument, SymbolFieldId); //Symbol
			FieldsConsumer.Add(instrument, MarketFieldId); //Market
			FieldsConsumer.Add(instrument, InstrumentNameFieldId); //Name

			FieldsConsumer.ResumeAddRemove();
		}

		/// <summary>
		/// Removes every field subscription for the instrument, not only the three added above.
		/// DeleteAlert calls this only after the last alert on that instrument is gone.
		/// </summary>
		private void UnsubscribeInstrumentInformations(String instrument)
		{
			FieldsConsumer.SuspendAddRemove();
			FieldsConsumer.Remove(instrument);
			FieldsConsumer.ResumeAddRemove();
		}

		/// <summary>
		/// Removes the Changed handler from every item currently in the collection. It must run
		/// before the collection is cleared or replaced, otherwise old items keep calling back into
		/// this server.
		/// </summary>
		protected void DetachFromAlertItemChanges()
		{
			if (groupedAlertItems != null)
			{
				foreach (AlertItemBase item in groupedAlertItems.FullList)
				{
					item.Changed -= alertItem_Changed;
				}
			}
		}

		public Boolean TryConvertToOperator(String input, out Operator resultingOperator)
		{
			resultingOperator = Operator.Equal;
			// Enum.IsDefined with a string matches names exactly and case-sensitively, so the
			// ignoreCase flag in Parse never widens what is accepted. Numeric strings such as "1"
			// and unknown names return false with the output left at Equal, while a null input
			// throws ArgumentNullException.
			if (Enum.IsDefined(typeof(Operator), input))
			{
				resultingOperator = (Operator)Enum.Parse(typeof(Operator), input, true);
				return true;
			}

			return false;
		}
	}
}
