/*
 * Implements an Excel RTD (real-time data) COM server that turns worksheet topic requests into
 * instrument/field subscriptions on a fields consumer and hands the consumer's queued values back
 * to Excel. ConnectData records each topic in four lookup tables and subscribes its instrument and
 * field, and DisconnectData removes the topic again, unsubscribing an instrument only when its
 * usage count reaches zero. ServerStart and Heartbeat call InitConnection, which creates the
 * consumer once the data core and its field server exist, or else waits for the
 * DataCoreInitialized event. A Windows Forms timer started by CreateFieldsConsumer calls
 * UpdateNotify while the consumer holds values. Excel then calls RefreshData, which dequeues the
 * values and spreads each one over the topics registered for its key. A shutdown flag, set from
 * the add-in's Shutdown event, makes the COM entry points return early.
 */
using ObroVik.RTD;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Galsato.DataAnalyticsXL.UI;
using Galsato.DataAnalyticsXL.UI.Registry;
using Galsato.DataAnalyticsXL.Logging;

using MarketManager.Data;
using MarketManager.Ui.Addin.Data;
using MarketManager.Ui.Addin.RTD;

namespace MarketManager.Ui.Addin
{
    /// <summary>
    /// ExpressRTD RTDServerModule
    /// </summary>
    [Guid("B7BFC47A-86DB-466D-8184-8ABEAD59180A")]
    [ProgId("MarketManager.RTD")]
    public class RTDServerModule : ADXRTDServerModule, IRtdServer, IDataContextOwner
    {
        /// <summary>
        /// Gets a value indicating whether this instance is disposed.
        /// </summary>
        /// <value><c>true</c> if this instance is disposed; otherwise, <c>false</c>.</value>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Static, so a change reaches every instance. InitializeComponent lowers it to 5 ms when
        /// the low-latency registry flag is 1. CreateFieldsConsumer uses it as the lowest allowed
        /// registry interval, and the tick handler falls back to it when throttling is off or
        /// fails.
        /// </summary>
        internal static int MinTimerInterval = 100;//Minimale Aktualisierungszeit ist 100 ms

        private string id;

        /// <summary>
        /// Counts open topics per upper-cased instrument name, so the instrument is removed from
        /// the consumer only when its last topic disconnects.
        /// </summary>
        private readonly InstrumentUsageList instrumentUsageList = new InstrumentUsageList();
        /// <summary>
        /// Groups topics by RTDData.Key, mapping each key to its topics by TopicId. RefreshData
        /// reads this table to find the topics that should receive a value.
        /// </summary>
        private readonly Instrument2Topic instrument2TopicList = new Instrument2Topic();
        /// <summary>
        /// Lets DisconnectData recover the instrument and key from the topic id alone, which is all
        /// Excel passes it.
        /// </summary>
        private readonly Topic2Instrument topic2InstrumentList = new Topic2Instrument();
        /// <summary>
        /// Maps an upper-cased key to its topics, and each topic to its original-case key.
        /// RefreshData uses this to get from a consumer key to the keys in instrument2TopicList, so
        /// keys that differ only in case share one entry here.
        /// </summary>
        private readonly Dictionary<string, Dictionary<int, string>> rtdKeyMappingUpper = new Dictionary<string, Dictionary<int, string>>();
        /// <summary>
        /// Volatile because it is read from COM calls and from the timer. ServerTerminate clears
        /// it, and after that neither ConnectData nor the tick handler does any work.
        /// </summary>
        private volatile bool m_timerProcessingEnabled = true;
        /// <summary>
        /// Null until CreateFieldsConsumer runs and again after ServerTerminate. While it is null,
        /// ConnectData only records topics, and CreateFieldsConsumer subscribes them later.
        /// </summary>
        private RTDFieldsConsumer fieldsConsumer;
        /// <summary>
        /// Callback that Excel passes to ServerStart. The tick handler calls UpdateNotify on it so
        /// that Excel will call RefreshData.
        /// </summary>
        private IRTDUpdateEvent notifyCallback;
        private Timer refreshTimer;
        /// <summary>
        /// Makes sure CreateFieldsConsumer builds the consumer and timer only once, until
        /// ServerTerminate resets it.
        /// </summary>
        private bool fieldsConsumerInitialized;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Rtds the server module.
        /// </summary>
        public RTDServerModule()
        {
            this.id = Guid.NewGuid().ToString();
            // InitializeComponent reads the low-latency flag from the registry. A value of 1
            // lowers MinTimerInterval to 5 ms and posts a notice and a warning to the add-in.
            // Either way it then sets the module's Interval to MinTimerInterval.
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets a value indicating whether RTD FieldsConsumer was successfully initialized.
        /// </summary>
        /// <value><c>true</c> if FieldsConsumer was successfully initialized; otherwise, <c>false</c>.</value>
        public bool FieldsConsumerInitialized
        {
            get { return this.fieldsConsumerInitialized; }
        }

        /// <summary>
        /// Initializes the component.
        /// </summary>
        void InitializeComponent()
        {
            RegistryHelper helper = new RegistryHelper();

            int lowLatency = 0;
            helper.GetLowLatency(out lowLatency);

            if (lowLatency == 1)
            {
                MinTimerInterval = 5;//Minimale Aktualisierungszeit ist 5 ms
                if(ExcelAddin.Instance != null) 
                {
                    ExcelAddin.Instance.AddMessage(new global::Galsato.DataAnalyticsXL.UI.Data.StatusMessage(global::Galsato.DataAnalyticsXL.UI.Controls.MessageType.Normal, ExcelAddin.Instance.TranslateWithCurrentCulture("ENABLE_LOW_LATENCY")));
                    ExcelAddin.Instance.AddMessage(new global::Galsato.DataAnalyticsXL.UI.Data.StatusMessage(global::Galsato.DataAnalyticsXL.UI.Controls.MessageType.Warning, ExcelAddin.Instance.TranslateWithCurrentCulture("LOW_LATENCY_WARNING")));
                }
            }

            this.Interval = MinTimerInterval;
        }

        /// <summary>
        /// Gets the container.
        /// </summary>
        /// <returns>
        /// The container.
        /// </returns>
        public override IContainer GetContainer()
        {
            // Created lazily on the first call, and the same container is returned on every later
            // call.
            if (components == null)
            {
                components = new System.ComponentModel.Container();
            }
            return components;
        }

        /// <summary>
        /// RTDs the server register.
        /// </summary>
        /// <param name="t">The t.</param>
        [ComRegisterFunction()]
        public static void RTDServerRegister(System.Type t)
        {
            // The ComRegisterFunction attribute makes COM registration call this, and the work is
            // handed to the base class's static helper.
            ADXRTDServerModule.ADXRTDServerRegister(t);
        }

        /// <summary>
        /// RTDs the server unregister.
        /// </summary>
        /// <param name="t">The t.</param>
        [ComUnregisterFunction()]
        public static void RTDServerUnregister(System.Type t)
        {
            // Counterpart to RTDServerRegister, called during COM unregistration.
            ADXRTDServerModule.ADXRTDServerUnregister(t);
        }

        /// <summary>
        /// Writes only when the contribution add-in exists, RTD logging is enabled, a logger exists
        /// and info level is on. Otherwise the text is dropped without any error.
        /// </summary>
        private void LogRtdInfo(string infoText)
        {
            if (ExcelContributionAddin.ContributionAddinInstance != null
             && ExcelContributionAddin.ContributionAddinInstance.IsRTDLogginEnabled
             && ExcelContributionAddin.ContributionAddinInstance.RTDLogger != null
             && ExcelContributionAddin.ContributionAddinInstance.RTDLogger.Logger.IsInfoEnabled)
            {
                ExcelContributionAddin.ContributionAddinInstance.RTDLogger.Logger.Info(infoText);
            }
        }

        /// <summary>
        /// Builds a historic field id of the form "&lt;field&gt; &lt;yyyyMMdd&gt; 0". Element 1 is
        /// the instrument and element 2 is the date. A fourth element is looked at only when
        /// exactly four arguments are passed.
        /// </summary>
        private string GetFieldIdForHistoric(Array strings)
        {
            string fieldId = global::Galsato.DataAnalyticsXL.Util.DynamicFieldId.High.GetHashCode().ToString();
            if (strings.Length >= 3)
            {
                // The switch covers C, O, H, L, V and default, and every branch assigns the same
                // High hash string as the initial value.
                if (strings.Length == 4)
                {
                    switch (strings.GetValue(3).ToString())
                    {
                        case "C": fieldId = global::Galsato.DataAnalyticsXL.Util.DynamicFieldId.High.GetHashCode().ToString(); break;
                        case "O": fieldId = global::Galsato.DataAnalyticsXL.Util.DynamicFieldId.High.GetHashCode().ToString(); break;
                        case "H": fieldId = global::Galsato.DataAnalyticsXL.Util.DynamicFieldId.High.GetHashCode().ToString(); break;
                        case "L": fieldId = global::Galsato.DataAnalyticsXL.Util.DynamicFieldId.High.GetHashCode().ToString(); break;
                        case "V": fieldId = global::Galsato.DataAnalyticsXL.Util.DynamicFieldId.High.GetHashCode().ToString(); break;
                        default: fieldId = global::Galsato.DataAnalyticsXL.Util.DynamicFieldId.High.GetHashCode().ToString(); break;
                    }
                }
                //Historic Datum
                DateTime dt;
                // Text dates are parsed with the current culture first. The time of day is dropped
                // through .Date.
                if (DateTime.TryParse(strings.GetValue(2).ToString(), out dt))
                {
                    return fieldId + " " + dt.Date.ToString("yyyyMMdd") + " 0";
                }
                else
                {
                    double d;
                    // When the text is not a date, a number is read as an OLE Automation date
                    // serial (the form Excel stores dates in). Any fractional time part is dropped
                    // as well.
                    if (double.TryParse(strings.GetValue(2).ToString(), out d))
                    {
                        return fieldId + " " + DateTime.FromOADate(d).Date.ToString("yyyyMMdd") + " 0";
                    }
                }
            }
            // Used when there are fewer than three arguments or element 2 parses neither as a date
            // nor as a number, so today's date is used.
            return fieldId + " " + DateTime.Now.Date.ToString("yyyyMMdd") + " 0";
        }

        /// <summary>
        /// Excel calls this for each new topic, and strings holds the RTD formula's arguments after
        /// the ProgId. It returns null during shutdown, when processing is disabled, with fewer
        /// than two arguments, or on error. Once the topic is subscribed it returns an empty string
        /// and clears getNewValues.
        /// </summary>
        object IRtdServer.ConnectData(int TopicID, ref Array strings, ref bool getNewValues)
        {
            if (m_isAddinInShutdown)
            {
                return null;
            }

            bool isValid = false;
            getNewValues = true;
            string result = null;


            // False only after ServerTerminate, and in that case the topic is not recorded at all.
            if (m_timerProcessingEnabled)
            {
                try
                {
                    m_timerProcessingEnabled = false;
                } 
                catch (Exception ex) {
                    Logger.Instance.Error("Fehler beim Verbinden der RTD-Daten für Topic '" + TopicID + "': " + ex, "ConnectData");
                } 
                finally
                {
                    m_timerProcessingEnabled = true;
                }

                // With fewer than two arguments nothing is recorded and Excel gets null.
                if (strings.Length >= 2)
                {
                    string instrument = "";
                    string fieldId = "";
                    int updateFrequency = 0;
                    // "HIST" as the first argument selects historic data. The instrument moves to
                    // element 1, the field id comes from GetFieldIdForHistoric, and the update
                    // frequency stays 0.
                    if (strings.GetValue(0).Equals("HIST"))
                    {
                        //Anforderung historische Daten
                        isValid = false;
                        instrument = strings.GetValue(1).ToString();
                        fieldId = GetFieldIdForHistoric(strings);
                    }
                    else
                    {
                        instrument = strings.GetValue(0).ToString();
                        fieldId = strings.GetValue(1).ToString();
                        // Only exactly three arguments supply an update frequency. Two arguments,
                        // or four or more, leave it at 0.
                        if (strings.Length == 3)
                        {
                            isValid = true;
                        }
                        if (isValid)
                        {
                            try
                            {
                                // A value that is not an integer, such as "fast", is logged and
                                // the frequency stays 0.
                                updateFrequency = int.Parse(strings.GetValue(2).ToString());
                            } 
                            catch 
                            {
                                Logger.Instance.Warn("Ungültiger Wert für UpdateFrequency (" + strings.GetValue(2) + ") beim Verbinden der RTD-Daten, Wert wird ignoriert.", "ConnectData");
                            }
                        }
                    }

                    LogRtdInfo(
                        "Stelle RTD-Verbindung her, TopicId :" + TopicID +
                        ", Instrument : " + instrument +
                        ", FeldId: " + fieldId +
                        ", UpdateFrequency: " + updateFrequency
                    );

                    RTDData data = new RTDData("", TopicID, instrument, fieldId, updateFrequency);

                    try
                    {
                        
                        //Verbindungen der einzelnen Instrumente zählen 
                        InstrumentUsageCount instrumentUsageData = null;
                        // Counts are keyed by upper-cased name. For example, topics for "Abc" and
                        // "ABC" bring the count to 2, and the first disconnect only lowers it to
                        // 1.
                        if (!this.instrumentUsageList.TryGetValue(instrument.ToUpper(), out instrumentUsageData))
                        {
                            instrumentUsageData = new InstrumentUsageCount(instrument.ToUpper()) { UsageCount = 1 };
                            this.instrumentUsageList.Add(instrument.ToUpper(), instrumentUsageData);
                        }
                        else
                        {
                            instrumentUsageData.UsageCount++;
                        }

                        this.topic2InstrumentList.Add(TopicID, data);
                        // The first topic for a key creates its group, and later topics join that
                        // group.
                        if (this.instrument2TopicList.ContainsKey(data.Key))
                        {
                            this.instrument2TopicList[data.Key].Add(TopicID, data);
                        }
                        else
                        {
                            Dictionary<int, RTDData> topicList = new Dictionary<int, RTDData>();
                            topicList.Add(TopicID, data);
                            this.instrument2TopicList.Add(data.Key, topicList);
                        }

                        // Schlüssel RTD-Feeds
                        Dictionary<int, string> rtdKeys = null;
                        // Adds this topic to the upper-cased key map that RefreshData starts from.
                        string rKey = data.Key.ToUpper();
                        if (!this.rtdKeyMappingUpper.TryGetValue(rKey, out rtdKeys))
                        {
                            rtdKeys = new Dictionary<int, string>();
                            this.rtdKeyMappingUpper.Add(rKey, rtdKeys);
                        }
                            
                        if (!rtdKeys.ContainsKey(data.TopicId))
                            rtdKeys.Add(data.TopicId, data.Key);

                        // With no consumer yet, the topic stays recorded and CreateFieldsConsumer
                        // subscribes it once the consumer exists.
                        if (this.fieldsConsumer != null)
                        {
                            this.LogRtdInfo("Melde Instrument '" + instrumentUsageData.Instrument.ToUpper() + "' am FieldServer an.");
                            this.fieldsConsumer.Subscribe(new SubscribeData(instrument, fieldId));
                            result = string.Empty;
                            getNewValues = false;
                        }
                    
                    }
                    catch (Exception ex)
                    {
                        // Entries added to the tables before the failure stay in place, and result
                        // remains null.
                        Logger.Instance.Error(ex, "ConnectData");
                    }
                    finally
                    {
                        m_timerProcessingEnabled = true;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Undoes what ConnectData recorded for the topic. A topic id that was never recorded is
        /// ignored.
        /// </summary>
        void IRtdServer.DisconnectData(int topicID)
        {
            if (m_isAddinInShutdown)
            {
                return;
            }

            if (this.topic2InstrumentList.ContainsKey(topicID))
            {
                RTDData data = this.topic2InstrumentList[topicID];
                LogRtdInfo(
                    "Schließe RTD-Verbindung, TopicId :" + topicID +
                    ", Instrument : " + data.Instrument +
                    ", FeldId: " + data.FieldId
                );
                // Empty groups are dropped so that RefreshData finds no stale keys.
                if (this.instrument2TopicList.ContainsKey(data.Key))
                {
                    var map = this.instrument2TopicList[data.Key];
                    map.Remove(topicID);
                    if (map.Count == 0)
                        this.instrument2TopicList.Remove(data.Key);
                }

                Dictionary<int, string> rtdKeys = null;
                // The map entry for this topic is removed, and an empty map is then dropped.
                if (this.rtdKeyMappingUpper.TryGetValue(data.Key.ToUpper(), out rtdKeys) && rtdKeys.ContainsKey(data.TopicId))
                {
                    rtdKeys.Remove(data.TopicId);
                }
                if (this.rtdKeyMappingUpper[data.Key.ToUpper()].Count == 0)
                    this.rtdKeyMappingUpper.Remove(data.Key.ToUpper());
                    
                this.topic2InstrumentList.Remove(topicID);
                InstrumentUsageCount instrumentUsageData = null;
                // Unsubscribes per instrument, not per field. For example, three fields on one
                // instrument give a count of 3, and the instrument leaves the consumer only after
                // the third disconnect.
                if (this.instrumentUsageList.TryGetValue(data.Instrument.ToUpper(), out instrumentUsageData))
                {
                    instrumentUsageData.UsageCount--;
                    if (instrumentUsageData.UsageCount == 0)
                    {
                        if (this.fieldsConsumer != null)
                        {
                            this.LogRtdInfo("Melde Instrument '" + instrumentUsageData.Instrument.ToUpper() + "' vom FieldServer ab.");
                            this.fieldsConsumer.Remove(instrumentUsageData.Instrument.ToUpper());
                        }
                        this.instrumentUsageList.Remove(data.Instrument.ToUpper());
                    }
                }
            }
        }

        /// <summary>
        /// Excel calls this periodically. Each call retries InitConnection, so a consumer whose
        /// creation was refused or delayed can still be created later. Returning 1 reports the
        /// server as alive.
        /// </summary>
        int IRtdServer.Heartbeat()
        {
            this.InitConnection();

            return 1;
        }

        /// <summary>
        /// Set only by Instance_Shutdown and never set back to false in this class.
        /// </summary>
        private bool m_isAddinInShutdown;

        /// <summary>
        /// Excel calls this after UpdateNotify. It returns a 2-by-n array with topic ids in row 0
        /// and values in row 1. It returns null while the add-in module reports RTD as stopped, or
        /// during shutdown.
        /// </summary>
        Array IRtdServer.RefreshData(ref int topicCount)
        {
            object[,] ret = null;

            // If the current add-in module is not an AddinModule, RTD is treated as not stopped.
            var module = ObroVik.MSO.ADXAddinModule.CurrentInstance as AddinModule;
            var rtdStopped = module != null && module.RtdStopped;
            if (rtdStopped)
                return ret;

            if (m_isAddinInShutdown)
            {
                return ret;
            }

            // Drains every queued value at once, so each value is delivered in a single refresh.
            var values = this.fieldsConsumer.DequeueAll();
            int localTopicCount = values.Length;
            topicCount = localTopicCount;
            if (localTopicCount > 0)
            {
                List<object> topics = new List<object>();
                List<object> RefreshedValue = new List<object>();

                try
                {
                    for (int i = 0; i < localTopicCount; i++)
                    {
                        var fieldValue = values[i];
                        // The key is rebuilt from the value's instrument and field, and is used to
                        // look up the upper-cased key map.
                        string dictKey = RTDData.BuildKey(fieldValue.Instrument, fieldValue.FieldId);

                        LogRtdInfo(
                            fieldValue.Instrument + ";" + fieldValue.FieldId + ";" + fieldValue.Value
                        );

                        Dictionary<int, RTDData> instrumentTopicsValue = null;

                        Dictionary<int, string> keys;

                        // A value whose key has no registered topics is dropped.
                        if (this.rtdKeyMappingUpper.TryGetValue(dictKey, out keys))
                        {
                            // Spreads one value over the topics. For example, one value whose key
                            // maps to two keys, each with one topic, produces two columns holding
                            // the same value.
                            foreach (var key in keys.Values)
                            {
                                if (this.instrument2TopicList.TryGetValue(key, out instrumentTopicsValue))
                                {
                                    foreach (var rtdData in instrumentTopicsValue.Values)
                                    {
                                        topics.Add(rtdData.TopicId);
                                        RefreshedValue.Add(fieldValue.Value);
                                    }
                                }
                            }
                        }
                    }
                } 
                catch (Exception ex) {
                    // Pairs collected before the exception are still returned below.
                    Logger.Instance.Error("Fehler beim Aktualisierung der RTD-Daten: " + ex.ToString(), "RefreshData");
                }

                if (topics.Count > 0)
                {
                    topicCount = topics.Count;
                    // Column i pairs topic id topics[i] with value RefreshedValue[i], the layout
                    // Excel expects for RTD refreshes.
                    ret = new object[2, topicCount];
                    for (int i = 0; i < topicCount; i++)
                    {
                        ret[0, i] = topics[i];
                        ret[1, i] = RefreshedValue[i];
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Excel calls this when the first RTD formula needs the server. The callback is stored for
        /// the tick handler, and returning 1 reports a successful start.
        /// </summary>
        int IRtdServer.ServerStart(IRTDUpdateEvent callbackObject)
        {
            Logger.Instance.Info(":ServerStart => MarketManager RTD-Server wird gestartet.");

            this.InitConnection();

            this.notifyCallback = callbackObject;
            Logger.Instance.Info(":ServerStart => MarketManager RTD-Server gestartet.");

            return 1;
        }

        /// <summary>
        /// Inits the connection.
        /// </summary>
        private void InitConnection()
        {
            // Once the add-in is shutting down, no consumer is created.
            if (this.m_isAddinInShutdown)
                return;

            // After the consumer exists, later calls from Heartbeat do nothing.
            if (!this.fieldsConsumerInitialized)
            {
                if (ExcelContributionAddin.ContributionAddinInstance != null)
                {
                    // Hooks the add-in's Shutdown event so that the COM entry points can return
                    // early.
                    ExcelContributionAddin.ContributionAddinInstance.Shutdown += Instance_Shutdown;
                    if (ExcelContributionAddin.ContributionAddinInstance.DataCore != null &&
                        ExcelContributionAddin.ContributionAddinInstance.DataCore.FieldServer != null)
                    {
                        // A refused creation, for example when RTD is not permissioned, returns
                        // here and is retried on the next Heartbeat.
                        if (!this.CreateFieldsConsumer())
                        {
                            Logger.Instance.Info(":InitConnection => FieldsConsumer nicht erstellt.");
                            return;    
                        }
                    }
                    else
                    {
                        Logger.Instance.Info(":InitConnection => FieldsConsumer wird nicht erstellt, warte auf Datenverbindung.");
                        // No field server yet, so creation waits for the DataCoreInitialized
                        // event.
                        ExcelContributionAddin.ContributionAddinInstance.DataCoreInitialized += Instance_DataCoreInitialized;
                    }
                }
            }
        }

        private void Instance_Shutdown(object sender, EventArgs e)
        {
            m_isAddinInShutdown = true;
        }

        private void Instance_DataCoreInitialized(object sender, EventArgs e)
        {
            Logger.Instance.Info(":Instance_DataCoreInitialized => Datenverbindung verfügbar.");
            // Unhooks itself first so that it runs once per wait, and then retries the whole
            // initialization.
            ExcelContributionAddin.ContributionAddinInstance.DataCoreInitialized -= Instance_DataCoreInitialized;
            this.InitConnection();
        }

        /// <summary>
        /// Erstellt den RTD RTDFieldsConsumer, falls nicht erstellt.
        /// </summary>
        public bool CreateFieldsConsumer()
        {
            // Without RTD permission it returns false and leaves the consumer null.
            if (!ExcelAddin.Instance.IsRtdPermissioned)
            {
                Logger.Instance.Info(":CreateFieldsConsumer => RTD ist nicht permissioniert, deaktiviere RTD Verbindung.");
                return false; // Lizenz Prüfung, RTD Verbindung deaktiviert
            }
            
            RegistryHelper helper = new RegistryHelper();

            if (!this.fieldsConsumerInitialized)
            {
                Logger.Instance.Info(":CreateFieldsConsumer => FieldsConsumer wird erstellt.");
                // The consumer gets the data context that the manager supplies for this owner.
                this.fieldsConsumer = new RTDFieldsConsumer(MainUi.Instance.DataCore.DataContextManager.GetContext(this), true);

                this.fieldsConsumerInitialized = this.fieldsConsumer != null;

                Logger.Instance.Info(":CreateFieldsConsumer => FieldsConsumer wurde erstellt.");

                Logger.Instance.Info(":CreateFieldsConsumer => RTD Consumer erstellt mit Timer Notification Modus.");


                // The registry interval has MinTimerInterval as its floor. For example, with a
                // floor of 100, a registry value of 50 becomes 100, 250 stays 250, and a missing
                // value gives 100.
                int timerInterval = MinTimerInterval;

                if (helper.GetRTDTimerInterval(out timerInterval))
                {
                    if (timerInterval >= MinTimerInterval)
                    {
                        Logger.Instance.Info(
                            ":CreateFieldsConsumer => RTD Timerintervall gesetzt aus Registry auf: "
                            + timerInterval + " [ms].");
                    }
                    else
                    {
                        Logger.Instance.Info(
                            ":CreateFieldsConsumer => RTD Timerinstavall zu klein (" + timerInterval 
                            + " [ms])." 
                            + " Nutze Default-Minimum von " + MinTimerInterval + " [ms].");
                        timerInterval = MinTimerInterval;
                    }
                }
                else {
                    Logger.Instance.Info(
                        ":CreateFieldsConsumer => RTD Timerintervall nicht in Registry gefunden, dieser wird auf " 
                        + MinTimerInterval + " [ms](default) gesetzt.");
                    timerInterval = MinTimerInterval;
                }

                // A Windows Forms timer, so the tick runs on the UI thread.
                this.refreshTimer = new Timer();
                this.refreshTimer.Interval = timerInterval;

                this.refreshTimer.Tick += this.refreshTimer_Tick;
                this.refreshTimer.Start();

                // Subscribes the topics that ConnectData recorded while no consumer existed.
                foreach (var item in this.instrument2TopicList.Values)
                {
                    if (this.fieldsConsumer != null)
                    {
                        foreach (var item1 in item.Values)
                        {
                            this.fieldsConsumer.Subscribe(new SubscribeData(item1.Instrument, item1.FieldId));
                        }
                    } 
                }
            }

            // Also returns true when the consumer already existed.
            return true;
        }

        /// <summary>
        /// Adjusts the timer to the add-in's Throttle value and then, if the consumer holds values,
        /// asks Excel to refresh.
        /// </summary>
        private void refreshTimer_Tick(object sender, EventArgs e)
        {
            if (m_timerProcessingEnabled)
            {
                try
                {
                    m_timerProcessingEnabled = false;
                }
                catch (Exception ex)
                {
                    Logger.Instance.Error(ex, "refreshTimer_Tick");
                }
                finally
                {
                    m_timerProcessingEnabled = true;
                }

                try
                {
                    // For example, a Throttle of 500 with a 100 ms timer switches the timer to 500
                    // ms. A Throttle below MinThrottleInterval, other than 0, leaves the interval
                    // unchanged.
                    if (ExcelAddin.Instance.Throttle >= RTDFieldsConsumer.MinThrottleInterval 
                        && ExcelAddin.Instance.Throttle != this.refreshTimer.Interval)
                    {
                        this.refreshTimer.Stop();
                        this.refreshTimer.Interval = ExcelAddin.Instance.Throttle;
                        this.refreshTimer.Start();
                                    
                        Logger.Instance.Info("RTD Refresh Timer Wert angepasst an Throttle Wert: " + this.refreshTimer.Interval + " [ms].");

                        if (ExcelAddin.Instance != null)
                        {
                            ExcelAddin.Instance.AddMessage(new global::Galsato.DataAnalyticsXL.UI.Data.StatusMessage(global::Galsato.DataAnalyticsXL.UI.Controls.MessageType.Normal,
                                ExcelAddin.Instance.TranslateWithCurrentCulture("ADJUST_THROTTLE_TO") + ": " + ExcelAddin.Instance.Throttle + " [ms]."));
                        }

                    }
                    else if(ExcelAddin.Instance.Throttle == 0 && this.refreshTimer.Interval != MinTimerInterval)
                    {
                        this.refreshTimer.Stop();
                        this.refreshTimer.Interval = MinTimerInterval;
                        this.refreshTimer.Start();

                        Logger.Instance.Info("Deaktiviere Throttle und setzt Refresh Timer Wert auf Default: " + MinTimerInterval + " [ms].");
                    }
                }
                catch (Exception ex)
                {
                    // When adjustment fails, the timer falls back to MinTimerInterval and keeps
                    // running.
                    Logger.Instance.Error(ex, "refreshTimer_Tick");
                    this.refreshTimer.Stop();
                    this.refreshTimer.Interval = MinTimerInterval;
                    this.refreshTimer.Start();
                }
                // Excel is notified only while the consumer reports a positive count, so idle
                // ticks cost Excel nothing.
                if (this.fieldsConsumerInitialized && this.fieldsConsumer.Count() > 0)
                {
                    this.notifyCallback.UpdateNotify();
                }
            }
        }

        /// <summary>
        /// Excel calls this when no RTD formula needs the server any more. Clearing the processing
        /// flag first stops ConnectData and the ticks. Resetting the initialized flag lets
        /// CreateFieldsConsumer build a new consumer and timer later.
        /// </summary>
        void IRtdServer.ServerTerminate()
        {
            Logger.Instance.Info(":ServerTerminate => MarketManager RTD-Server wird beendet.");
            this.m_timerProcessingEnabled = false;

            if (this.refreshTimer != null)
            {
                // Unhooking before Stop and Dispose keeps any tick from reaching a disposed timer.
                this.refreshTimer.Tick -= this.refreshTimer_Tick;
                this.refreshTimer.Stop();
                this.refreshTimer.Dispose();
                this.refreshTimer = null;
            }

            if (this.fieldsConsumer != null)
            {
                Logger.Instance.Info(":ServerTerminate => Fieldsconsumer wird disposed.");
                this.fieldsConsumer.StopTimer();
                this.fieldsConsumer.Dispose();
                Logger.Instance.Info(":ServerTerminate => " + this.fieldsConsumer.InstrumentCount + " Instrumente in Fieldsconsumer.");
                this.fieldsConsumerInitialized = false;
                this.fieldsConsumer = null;
                Logger.Instance.Info(":ServerTerminate => Fieldsconsumer disposed.");
            }
            Logger.Instance.Info(":ServerTerminate => MarketManager RTD-Server wurde beendet.");
        }

        /// <summary>
        /// Occurs before dispose of this instance.
        /// </summary>
        public event EventHandler BeforeDispose;

        /// <summary>
        /// Raises the <see cref="BeforeDispose"/> event.
        /// </summary>
        private void OnBeforeDispose()
        {
            // The null check avoids raising the event when it has no subscribers.
            if (this.BeforeDispose != null)
            {
                this.BeforeDispose(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Occurs after dispose of this instance.
        /// </summary>
        public event EventHandler AfterDispose;

        /// <summary>
        /// Raises the <see cref="AfterDispose"/> event.
        /// </summary>
        private void OnAfterDispose()
        {
            if (this.AfterDispose != null)
            {
                this.AfterDispose(this, EventArgs.Empty);
            }
        }

        #region IDataContextOwner Members

        private DataContext dataContext;

        /// <summary>
        /// Gets the data context of this server.
        /// </summary>
        /// <value>The data context of this server.</value>
        public DataContext DataContext
        {
            get
            {
                return this.dataContext;
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // BeforeDispose is raised only on the managed-dispose path. AfterDispose and
            // IsDisposed follow the base dispose on both paths.
            if (disposing)
            {
                this.OnBeforeDispose();
            }

            base.Dispose(disposing);
            this.OnAfterDispose();
            this.IsDisposed = true;
        }

        #endregion
    }
}
