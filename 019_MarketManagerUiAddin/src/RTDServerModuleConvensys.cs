/*
 * Serves Convensys field values to Excel as a COM RTD server. ConnectData turns each topic's
 * strings into an instrument-field key, records topic and key in lookup maps, and queues the field
 * under its instrument. A timer, started once the add-in's data connection and permissions allow
 * it, sends the queued instruments to ConvensysConnector, appends the returned batches to a shared
 * list and calls UpdateNotify. Excel then calls RefreshData, which maps each returned value back
 * to its topic id through the maps and empties the list. After the add-in's Shutdown event,
 * ConnectData, DisconnectData and RefreshData return at once, and ServerTerminate stops the timer
 * and drops all state.
 */
namespace MarketManager.Ui.Addin
{
  #region [Usings]
  using System;
  using System.Collections.Generic;
  using System.Runtime.InteropServices;
  using ObroVik.RTD;
  using System.Windows.Forms;
  using System.Diagnostics;
  using MarketManager.Ui.Addin.Data;
  using MarketManager.Ui.Addin.Helpers;
  using Raldator.DataCore.RequestData.ProtoBuf.V2.Convensys;
  using global::Galsato.DataAnalyticsXL.UI;
  using global::Galsato.DataAnalyticsXL.UI.Data;
  using global::Galsato.DataAnalyticsXL.UI.Controls;
  using global::Galsato.DataAnalyticsXL.UI.Interfaces;
  using MarketManager.Ui.Addin.Resources;
  using global::Galsato.DataAnalyticsXL.Logging;
  #endregion

  /// <summary>
  /// Excel reaches this server through the ProgId, so a formula such as
  /// =RTD("Convensys.RTD",,"INSTR","PRICE") arrives in ConnectData as the topic strings
  /// {"INSTR","PRICE"}.
  /// </summary>
  [Guid("ACD08581-196B-4EC7-BBDE-3CF81D541179")]
  [ProgId("Convensys.RTD")]
  public class RTDServerModuleConvensys : ADXRTDServerModule, IRtdServer
  {

    #region [GUID-Registration]

    private System.ComponentModel.IContainer components;
    private Timer refreshTimer;
    private IRTDUpdateEvent notifyCallback;
    /// <summary>
    /// Milliseconds between refresh ticks, used both for the module's own Interval and for the
    /// refresh timer.
    /// </summary>
    internal static int timerInterval = 100;
    /// <summary>
    /// Pending requests keyed by instrument, each holding the field ids still to fetch. Created
    /// lazily in ConnectData, emptied after each successful notify or after a failed fetch, and set
    /// to null in ServerTerminate.
    /// </summary>
    private Dictionary<string, ConvensysFieldObject> instrumentFieldRequests;
    private bool initialized;
    private string id;
    /// <summary>
    /// Batches fetched by the timer and waiting for RefreshData. The list itself serves as the lock
    /// shared by those two methods.
    /// </summary>
    private List<ConvensysFieldDataListMessage> conList = new List<ConvensysFieldDataListMessage>();
    /// <summary>
    /// Guards ConnectData only; the timer and RefreshData lock conList instead.
    /// </summary>
    private object lockObject = new Object();
    private Dictionary<string, string> instrumentMapping = new Dictionary<string, string>();
    /// <summary>
    /// Keyed by "instrument-fieldId", e.g. "INSTR-CONVENSYS_PRICE". RefreshData uses it to find the
    /// topic id for each returned value.
    /// </summary>
    private Dictionary<string, RTDData> instrumentRTDMapping = new Dictionary<string, RTDData>();
    /// <summary>
    /// Lets DisconnectData find the instrument-field key of a topic so it can remove both entries.
    /// </summary>
    private Dictionary<int, string> topicToInstrumentMapping = new Dictionary<int, string>();
    private bool m_isAddinInShutdown;
    /// <summary>
    /// True while fetches keep failing, so the error is logged and shown only once per run of
    /// failures.
    /// </summary>
    private volatile bool error;
    /// <summary>
    /// Cleared by ServerTerminate so that ConnectData and a tick still pending return without work.
    /// </summary>
    private volatile bool m_timerProcessingEnabled = true;

    /// <summary>
    /// Both registration hooks pass the type to the base module, which writes or removes the COM
    /// registration for the Guid and ProgId above.
    /// </summary>
    [ComRegisterFunction]
    public static void RTDServerRegister(Type t)
    {
      ADXRTDServerModule.ADXRTDServerRegister(t);
    }

    [ComUnregisterFunction]
    public static void RTDServerUnregister(Type t)
    {
      ADXRTDServerModule.ADXRTDServerUnregister(t);
    }
    #endregion

    #region AddinModule members

    public RTDServerModuleConvensys()
    {
      id = Guid.NewGuid().ToString();
      this.InitializeComponent();
    }

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.Interval = timerInterval;
    }

    /// <summary>
    /// Recreates the container if it has been set to null, so callers always get a container.
    /// </summary>
    public override System.ComponentModel.IContainer GetContainer()
    {
      if (this.components == null)
      {
        this.components = new System.ComponentModel.Container();
      }
      return components;
    }
    #endregion

    /// <summary>
    /// Becomes true as soon as InitializeConvensysConnector runs, even when Convensys is not
    /// permissioned and no timer is started.
    /// </summary>
    public bool Initialized
    {
      get
      {
        return this.initialized;
      }
    }

    #region IRTDServer Members

    /// <summary>
    /// Builds the field id from up to four topic strings; any further strings are ignored. For
    /// {"INSTR","PRICE","BID"} the id is "CONVENSYS_PRICE_BID" and the key is
    /// "INSTR-CONVENSYS_PRICE_BID". The first request for a new instrument returns "" with
    /// getNewValues false. Other calls return null with getNewValues true.
    /// </summary>
    object IRtdServer.ConnectData(int TopicID, ref Array strings, ref bool getNewValues)
    {
      if(m_isAddinInShutdown)
      {
        return null;
      }

      lock (this.lockObject)
      {
        if (instrumentFieldRequests == null)
        {
          instrumentFieldRequests = new Dictionary<string, ConvensysFieldObject>();
        }

        getNewValues = true;
        string value = null;
        if (!m_timerProcessingEnabled)
        {
          return value;
        }
        // With fewer than two strings nothing is mapped or queued, and the call returns null.
        if (strings.Length >= 2)
        {

          string instrument = strings.GetValue(0).ToString();
          string fieldId = "CONVENSYS_" + strings.GetValue(1).ToString();
          if (strings.Length > 2)
          {
            fieldId = fieldId + "_" + strings.GetValue(2).ToString();
          }
          if (strings.Length > 3)
          {
            fieldId = fieldId + "_" + strings.GetValue(3).ToString();
          }

          RTDData rtdData = new RTDData("", TopicID, instrument, fieldId, 0);
          // If a second topic asks for the same instrument and field, the first topic's RTDData
          // stays in place, so values are written only under the first topic id.
          if (!instrumentRTDMapping.ContainsKey(instrument + "-" + rtdData.FieldId))
          {
            instrumentRTDMapping.Add(instrument + "-" + rtdData.FieldId, rtdData);
          }

          if (!topicToInstrumentMapping.ContainsKey(TopicID))
          {
            topicToInstrumentMapping.Add(TopicID, instrument + "-" + rtdData.FieldId);
          }


          // Fields for an instrument that is already queued are added to its list. No duplicate
          // check is made, so asking twice for one field lists it twice in the next fetch.
          if (instrumentFieldRequests.ContainsKey(instrument))
          {
            instrumentFieldRequests[instrument].FieldIds.Add(rtdData.FieldId);
          }
          else
          {
            // A new instrument is queued only if its name is not empty. The field id always
            // carries the "CONVENSYS_" prefix, so it is never empty.
            if (!string.IsNullOrEmpty(instrument) && !string.IsNullOrEmpty(rtdData.FieldId))
            {
              ConvensysFieldObject convensysFieldObject = new ConvensysFieldObject();
              convensysFieldObject.FieldIds = new List<String>();
              convensysFieldObject.FieldIds.Add(rtdData.FieldId);
              convensysFieldObject.Instrument = instrument;
              convensysFieldObject.Isin = instrument;

              instrumentFieldRequests.Add(instrument, convensysFieldObject);

              value = "";
              getNewValues = false;
            }
          }
        }
        m_timerProcessingEnabled = true;
        return value;
      }
    }

    void IRtdServer.DisconnectData(int topicID)
    {
      if (m_isAddinInShutdown)
      {
        return;
      }
      // Removes a topic only when both maps still know it; an unknown topic id does nothing.
      if (topicToInstrumentMapping.ContainsKey(topicID) && instrumentRTDMapping.ContainsKey(topicToInstrumentMapping[topicID]))
      {
        instrumentRTDMapping.Remove(topicToInstrumentMapping[topicID]);
        topicToInstrumentMapping.Remove(topicID);
      }
    }

    /// <summary>
    /// Retries InitConnection on every heartbeat, so a server that started before the add-in
    /// instance existed still gets set up later.
    /// </summary>
    int IRtdServer.Heartbeat()
    {
      this.InitConnection();

      return 1;
    }

    int IRtdServer.ServerStart(IRTDUpdateEvent callbackObject)
    {
      Logger.Instance.Info("Convensys RTD-Server wird gestartet.", "RTDServerModuleConvensys.cs");
      // The callback is needed later by the timer tick, which calls UpdateNotify on it.
      this.notifyCallback = callbackObject;
      this.InitConnection();
      Logger.Instance.Info("Convensys RTD-Server gestartet.", "RTDServerModuleConvensys.cs");

      return 1;
    }

    void IRtdServer.ServerTerminate()
    {
      // Processing is switched off first, so a tick or ConnectData that runs during teardown
      // returns early instead of touching collections that are being set to null.
      m_timerProcessingEnabled = false;

      if (refreshTimer != null)
      {
        refreshTimer.Tick -= new EventHandler(this.refreshTimer_Tick);
        refreshTimer.Stop();
        refreshTimer.Dispose();
        refreshTimer = null;
      }

      if (instrumentFieldRequests != null)
      {
        instrumentFieldRequests.Clear();
        instrumentFieldRequests = null;
      }

      if (conList != null)
      {
        conList.Clear();
        conList = null;
      }

      if (instrumentMapping != null)
      {
        instrumentMapping.Clear();
        instrumentMapping = null;
      }

      if (instrumentRTDMapping != null)
      {
        instrumentRTDMapping.Clear();
        instrumentRTDMapping = null;
      }

      if (topicToInstrumentMapping != null)
      {
        topicToInstrumentMapping.Clear();
        topicToInstrumentMapping = null;
      }
    }

    /// <summary>
    /// Does nothing once initialized or while no add-in instance exists. Each handler is removed
    /// before it is added, so repeated calls from Heartbeat never attach it twice.
    /// </summary>
    private void InitConnection()
    {
      if (m_isAddinInShutdown)
      {
        return;
      }

      if (!initialized)
      {
        if (ExcelContributionAddin.ContributionAddinInstance != null)
        {
          ((IExcelAddin)ExcelContributionAddin.ContributionAddinInstance).Shutdown -= Instance_Shutdown;
          ((IExcelAddin)ExcelContributionAddin.ContributionAddinInstance).Shutdown += Instance_Shutdown;

          // If permissions have already been requested, the connector starts now; otherwise it
          // waits until the data core reports that it is ready.
          if (((IExcelAddin)ExcelContributionAddin.ContributionAddinInstance).PermissionsRequested)
          {
            InitializeConvensysConnector();
          }
          else
          {
            Logger.Instance.Info("ConvensysConnector wird nicht erstellt, warte auf Datenverbindung.", "RTDServerModuleConvensys.cs");
            ((IExcelAddin)ExcelContributionAddin.ContributionAddinInstance).DataCoreInitialized -= Instance_DataCoreInitialized;
            ((IExcelAddin)ExcelContributionAddin.ContributionAddinInstance).DataCoreInitialized += Instance_DataCoreInitialized;
          }
        }
      }
    }

    /// <summary>
    /// Detaches itself first, so the connector is set up only once even if the event is raised
    /// again.
    /// </summary>
    private void Instance_DataCoreInitialized(object sender, EventArgs e)
    {
      Logger.Instance.Info("Datenverbindung verfügbar, erstelle ConvensysConnector.", "RTDServerModuleConvensys.cs");
      ((IExcelAddin)ExcelContributionAddin.ContributionAddinInstance).DataCoreInitialized -= Instance_DataCoreInitialized;
      InitializeConvensysConnector();
      Logger.Instance.Info("ConvensysConnector erstellt.", "RTDServerModuleConvensys.cs");
    }

    private void Instance_Shutdown(object sender, EventArgs e)
    {
      m_isAddinInShutdown = true;
    }

    public void InitializeConvensysConnector()
    {
      // This is set before the permission check, so an unpermissioned server never starts its
      // timer and InitConnection does not try again.
      this.initialized = true;

      if (!((IExcelAddin)ExcelContributionAddin.ContributionAddinInstance).IsConvensysPermissioned)
      {
        Trace.WriteLine("RTD for Convensys is not permissioned. Disable Convensys RTD connection.");
        return;
      }

      // This Windows Forms timer raises Tick on the thread that runs the message loop, so each
      // fetch in the tick runs on that thread.
      refreshTimer = new Timer() { Interval = timerInterval };
      refreshTimer.Tick += new EventHandler(this.refreshTimer_Tick);
      refreshTimer.Start();
    }

    /// <summary>
    /// Retrieves data from Convensys for the pending requests and notifies Excel about the new values.
    /// </summary>
    private void refreshTimer_Tick(object sender, EventArgs e)
    {

      if (!m_timerProcessingEnabled)
      {
        return;
      }

      try
      {
        if (instrumentFieldRequests != null && instrumentFieldRequests.Count > 0)
        {
          // Takes a snapshot of the queued requests for the connector, so the dictionary itself is
          // not passed on.
          List<ConvensysFieldObject> instrumentList = new List<ConvensysFieldObject>(instrumentFieldRequests.Values);

          DateTime d = DateTime.Now;

          List<ConvensysFieldDataListMessage> conDataList = ConvensysConnector.GetConvensysData(instrumentList);

          // Appends under the same lock that RefreshData holds while reading and clearing the
          // batches.
          lock (conList)
          {
            if (conDataList.Count > 0)
            {
              conList.AddRange(conDataList);
            }
          }

          Trace.TraceInformation("Requesting data took : " + (DateTime.Now - d).TotalSeconds + " [secs].");
        }

        this.error = false;
      }
      catch (Exception ex)
      {
        // Only the first failure in a run is logged and shown as a status message. The queued
        // requests are discarded, so they are not fetched again on the next tick.
        if (!this.error)
        {
          Trace.TraceError("Error while getting Convensys-data, all requests will be removed: " + ex);
          ExcelAddin.Instance.AddMessage(new StatusMessage(MessageType.Error, string.Format(Addin.ERROR_REQUESTING_PRIDANOR, ex.Message)));
          this.error = true;
          this.instrumentFieldRequests.Clear();
        }
      }
      finally
      {
        // Restarting the timer makes the next tick come a full interval after this one ends, not
        // after it began.
        refreshTimer.Stop();
        refreshTimer.Start();
      }

      // After an error the request dictionary has already been emptied, so this runs only after a
      // fetch that succeeded with requests pending. Each request is fetched once and then cleared,
      // and UpdateNotify prompts Excel to call RefreshData.
      if (!this.error && this.instrumentFieldRequests != null && this.instrumentFieldRequests.Count > 0)
      {
        ExcelAddin.Instance.AddMessage(new StatusMessage(MessageType.Normal, Addin.PRIDANOR_REQUEST_SUCCESSFULL));
        this.notifyCallback.UpdateNotify();
        this.instrumentFieldRequests.Clear();
        this.error = false;
      }
    }

    /// <summary>
    /// Excel enquires for changed data.
    /// </summary>
    Array IRtdServer.RefreshData(ref int topicCount)
    {
      object[,] changedData = null;

      if (m_isAddinInShutdown)
      {
        return changedData;
      }

      DateTime d = DateTime.Now;
      // The lock is held while the whole array is built and conList is cleared, so a tick cannot
      // add a batch halfway through.
      lock (this.conList)
      {
        int index = 0;
        if (conList != null)
        {
          int dataCount = 0;

          // First pass counts every value in every entry. An entry with two string values and one
          // double-list value gives a count of 3, whether or not those values are mapped.
          for (int i = 0; i < conList.Count; i++)
          {
            if (conList[i].list != null)
            {
              foreach (ConvensysFieldDataEntryMessage entry in conList[i].list)
              {
                dataCount += (entry.stringFieldValues != null) ? entry.stringFieldValues.Count : 0;
                dataCount += (entry.doubleFieldValues != null) ? entry.doubleFieldValues.Count : 0;
                dataCount += (entry.doubleListFieldValues != null) ? entry.doubleListFieldValues.Count : 0;
                dataCount += (entry.stringListFieldValues != null) ? entry.stringListFieldValues.Count : 0;

              }
            }
          }

          topicCount = dataCount;
          // The array is sized from every value in the batch, but only values whose
          // instrument-field key is still mapped get written. Afterwards the array is trimmed
          // and topicCount is set to the number of values written.
          changedData = new object[2, dataCount];

          RTDData rtdData = null;

          // Second pass: row 0 takes the topic id and row 1 the value, the two-row layout Excel's
          // RefreshData expects.
          for (int i = 0; i < conList.Count; i++)
          {
            if (conList[i].list != null)
            {
              foreach (ConvensysFieldDataEntryMessage entry in conList[i].list)
              {
                if (entry.stringFieldValues != null)
                {
                  foreach (ValueObjectString valueObject in entry.stringFieldValues)
                  {
                    string lookup = entry.instrument + "-" + valueObject.FieldId;
                    if (this.instrumentRTDMapping.TryGetValue(lookup, out rtdData))
                    {
                      changedData[0, index] = rtdData.TopicId;
                      changedData[1, index++] = valueObject.FieldValue;
                    }
                  }
                }

                if (entry.doubleFieldValues != null)
                {
                  foreach (ValueObjectDouble valueObject in entry.doubleFieldValues)
                  {
                    string lookup = entry.instrument + "-" + valueObject.FieldId;
                    if (this.instrumentRTDMapping.TryGetValue(lookup, out rtdData))
                    {
                      changedData[0, index] = rtdData.TopicId;
                      changedData[1, index++] = valueObject.FieldValue;
                    }
                  }
                }

                if (entry.doubleListFieldValues != null)
                {
                  SetChangedData(changedData, ref index, ref rtdData, entry, entry.doubleListFieldValues);
                }

                if (entry.stringListFieldValues != null)
                {
                  SetChangedData(changedData, ref index, ref rtdData, entry, entry.stringListFieldValues);
                }
              }
            }
          }

          // Clearing the batches ensures each fetched value is delivered to Excel only once.
          conList.Clear();
          topicCount = index;
          if (index < dataCount)
          {
            object[,] trimmedData = new object[2, index];
            for (int k = 0; k < index; k++)
            {
              trimmedData[0, k] = changedData[0, k];
              trimmedData[1, k] = changedData[1, k];
            }
            changedData = trimmedData;
          }
        }
        Trace.TraceInformation("RefreshData took : " + (DateTime.Now - d).TotalSeconds + " [secs].");

        return changedData;
      }
    }

    /// <summary>
    /// For each mapped list field, fetches the inner list of the first entry with the same FieldId
    /// and formats it as one string. A null inner list writes "". rtdData only serves as the out
    /// target of the lookup.
    /// </summary>
    private void SetChangedData(object[,] changedData, ref int index, ref RTDData rtdData, ConvensysFieldDataEntryMessage entry, List<ValueObjectDataListString> valueObjectList)
    {
      foreach (ValueObjectDataListString valueObject in valueObjectList)
      {
        if (this.instrumentRTDMapping.TryGetValue(entry.instrument + "-" + valueObject.FieldId, out rtdData))
        {
          changedData[0, index] = rtdData.TopicId;

          List<ValueObjectString> objList = GetValueObjectString(valueObject.FieldId, valueObjectList);
          if (objList != null)
          {
            changedData[1, index++] = GetStringValue(objList);
          }
          else
          {
            changedData[1, index++] = "";
          }
        }
      }
    }

    /// <summary>
    /// Works the same way for double lists, so each list field takes up one cell as formatted text.
    /// </summary>
    private void SetChangedData(object[,] changedData, ref int index, ref RTDData rtdData, ConvensysFieldDataEntryMessage entry, List<ValueObjectDataListDouble> valueObjectList)
    {
      foreach (ValueObjectDataListDouble valueObject in valueObjectList)
      {
        if (this.instrumentRTDMapping.TryGetValue(entry.instrument + "-" + valueObject.FieldId, out rtdData))
        {
          changedData[0, index] = rtdData.TopicId;

          List<ValueObjectDouble> objList = GetValueObjectDouble(valueObject.FieldId, valueObjectList);
          if (objList != null)
          {
            changedData[1, index++] = GetDoubleValue(objList);
          }
          else
          {
            changedData[1, index++] = "";
          }
        }
      }
    }

    /// <summary>
    /// Linear search that returns the inner list of the first entry whose FieldId matches, or null
    /// when the list is null or nothing matches.
    /// </summary>
    public static List<ValueObjectString> GetValueObjectString(string fieldId, List<ValueObjectDataListString> valueObjectData)
    {
      if (valueObjectData != null)
      {
        foreach (ValueObjectDataListString value in valueObjectData)
        {
          if (value.FieldId.Equals(fieldId))
          {
            return value.ValueObjectListString;
          }
        }
      }

      return null;
    }

    public static List<ValueObjectDouble> GetValueObjectDouble(string fieldId, List<ValueObjectDataListDouble> valueObjectData)
    {
      if (valueObjectData != null)
      {
        foreach (ValueObjectDataListDouble value in valueObjectData)
        {
          if (value.FieldId.Equals(fieldId))
          {
            return value.ValueObjectListDouble;
          }
        }
      }

      return null;
    }

    /// <summary>
    /// Joins entries as "id: value" separated by ", ", leaving out ": value" when the value is "".
    /// For example, {A,"1"},{B,""} gives "A: 1, B". element counts the entries already written, so
    /// no separator follows the last one.
    /// </summary>
    private string GetStringValue(List<ValueObjectString> valueObjectData)
    {
      int element = 1;
      string value = "";
      if (valueObjectData != null)
      {
        foreach (ValueObjectString voDataList in valueObjectData)
        {
          value = value + voDataList.FieldId;
          if (!"".Equals(voDataList.FieldValue))
          {
            value = value + ": " + voDataList.FieldValue;
          }

          if (element < valueObjectData.Count)
          {
            value += ", ";
            element++;
          }
        }
      }

      return value;
    }

    /// <summary>
    /// Joins entries in the same "id: value, ..." format as GetStringValue, with each value turned
    /// into text by string concatenation.
    /// </summary>
    private string GetDoubleValue(List<ValueObjectDouble> valueObjectData)
    {
      int element = 1;
      string value = "";
      if (valueObjectData != null)
      {
        foreach (ValueObjectDouble voDataList in valueObjectData)
        {
          value = value + voDataList.FieldId;
          if (!"".Equals(voDataList.FieldValue))
          {
            value = value + ": " + voDataList.FieldValue;
          }

          if (element < valueObjectData.Count)
          {
            value += ", ";
            element++;
          }
        }
      }

      return value;
    }

    #endregion
  }
}
