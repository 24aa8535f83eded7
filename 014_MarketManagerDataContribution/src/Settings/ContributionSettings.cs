/*
 * Holds the contribution configurations and their fail reactions in two tables that are filled
 * from XML and written back as XML. ConfigureAndWatch runs first: it loads the user's file or the
 * shipped one, then starts a FileSystemWatcher whose handlers read the user's file again. Every
 * load and save first clears the whole DataSet, so a file replaces the rows in memory instead of
 * adding to them. Each outcome is raised through SettingsEvent. GetActiveSettings and
 * GetFailReaction read whatever was loaded last and join the two tables by fail reaction name.
 */
using System;
using System.Data;
using System.IO;
using MarketManager.Data.Xml.Schemes;

namespace MarketManager.Data.Contribution.Settings
{
    /// <summary>
    /// Typed DataSet of the contribution settings, ContributionSettings.xml in the user's
    /// Contribution folder: the configurations (Settings, one of them Active) and the fail
    /// reactions they name, e.g. &lt;Settings Name="DEFAULT" Active="true" FailReaction="FR_DEFAULT" .../&gt;
    /// &lt;FailReaction Name="FR_DEFAULT" StopOnAnyError="true" .../&gt;. Without a file of the user's the
    /// file shipped in the Contribution folder beside this assembly is used. The user's file is
    /// watched: a change is read again and reported.
    /// </summary>
    public class ContributionSettings : SchemeDataSet
    {
        public const string FileName = "ContributionSettings.xml";

        /// <summary>
        /// Folder of the user's file; when it is null or empty, ConfigureAndWatch uses the shipped
        /// file and starts no watcher.
        /// </summary>
        private readonly string m_configPath;
        /// <summary>
        /// Created only by ConfigureAndWatch, and only once a folder exists; its handlers read the
        /// user's file again.
        /// </summary>
        private FileSystemWatcher m_watcher;
        /// <summary>
        /// Set only when the user's file, not the shipped one, loads, either in ConfigureAndWatch
        /// or after a change; a deletion leaves it as it was.
        /// </summary>
        private bool m_configured;

        /// <summary>
        /// Raised for the outcome of each load, save, change and deletion, carrying the event type
        /// and a path or message.
        /// </summary>
        public event EventHandler<SetttingsEventArgs> SettingsEvent;

        public ContributionSettings()
            : this(null)
        {
        }

        public ContributionSettings(string configPath)
            : base("ContributionSettings")
        {
            m_configPath = configPath;
            Add(Settings);
            Add(FailReaction);
            // Links each configuration's FailReaction attribute to the fail reaction with that
            // Name; the last argument false creates no constraints, so a name with no matching row
            // is accepted on load.
            Relations.Add(new DataRelation("Settings_FailReaction", Settings.Columns["FailReaction"], FailReaction.Columns["Name"], false));
        }

        public SettingsDataTable Settings { get; } = new SettingsDataTable();

        public FailReactionDataTable FailReaction { get; } = new FailReactionDataTable();

        /// <summary>
        /// True once the settings were read from the user's file.
        /// </summary>
        public bool Configured
        {
            get { return m_configured; }
        }

        private string ConfigFile
        {
            // Path.Combine throws ArgumentNullException when m_configPath is null; Update reaches
            // it inside its try and reports that as ConfigSaveError.
            get { return Path.Combine(m_configPath, FileName); }
        }

        /// <summary>
        /// Reads the user's settings (or the shipped ones, if the user has none) and watches the
        /// user's file.
        /// </summary>
        public void ConfigureAndWatch()
        {
            // With no folder there is nothing to watch, so the shipped file is loaded and the
            // method returns before any watcher is made.
            if (string.IsNullOrEmpty(m_configPath))
            {
                OnSettingsEvent(SetttingsEventArgs.EventType.ConfigPathIsNull, "No contribution configuration folder given.");
                UseDefaultSettings();
                return;
            }
            if (!Directory.Exists(m_configPath))
            {
                OnSettingsEvent(SetttingsEventArgs.EventType.ConfigPathDoesNotExists, m_configPath + " does not exist.");
                // The folder is created so the watcher below has a directory to watch, because
                // FileSystemWatcher's constructor rejects one that does not exist; the file is
                // then missing and the shipped settings are used.
                Directory.CreateDirectory(m_configPath);
            }
            if (File.Exists(ConfigFile))
            {
                // Read returns false instead of throwing, so a malformed file is reported as
                // ConfigLoadFailed and Configured stays false.
                m_configured = Read(ConfigFile);
                OnSettingsEvent(m_configured ? SetttingsEventArgs.EventType.ConfigLoaded : SetttingsEventArgs.EventType.ConfigLoadFailed, ConfigFile);
            }
            else
            {
                OnSettingsEvent(SetttingsEventArgs.EventType.ConfigFileDoesNotExists, ConfigFile + " does not exist.");
                // Configured stays false here even when the shipped file loads.
                UseDefaultSettings();
            }

            // The filter is the bare file name, so only the user's file raises events; Created
            // shares the change handler, so a file written later, for example by Update, gets
            // loaded.
            m_watcher = new FileSystemWatcher(m_configPath, FileName);
            m_watcher.Changed += Watcher_Changed;
            m_watcher.Created += Watcher_Changed;
            // A deletion only raises an event: the tables keep the settings read last.
            m_watcher.Deleted += Watcher_Deleted;
            m_watcher.EnableRaisingEvents = true;
        }

        private void UseDefaultSettings()
        {
            // The shipped file lies in a Contribution folder next to this assembly: for an
            // assembly in folder X the path is X\Contribution\ContributionSettings.xml.
            string shipped = Path.Combine(Path.Combine(Path.GetDirectoryName(typeof(ContributionSettings).Assembly.Location), "Contribution"), FileName);
            if (Read(shipped))
                OnSettingsEvent(SetttingsEventArgs.EventType.UseDefaultSettings, shipped);
            else
                OnSettingsEvent(SetttingsEventArgs.EventType.ConfigLoadFailed, shipped);
        }

        private bool Read(string file)
        {
            try
            {
                // Clear empties both tables first, so the file's rows replace the current ones
                // instead of being appended to them.
                Clear();
                // IgnoreSchema skips any inline schema and loads only elements that match the
                // tables and columns declared in code, converting values to the declared column
                // types.
                ReadXml(file, XmlReadMode.IgnoreSchema);
                return true;
            }
            catch (Exception)
            {
                // Any failure, whether a missing file, bad XML or a value that cannot be
                // converted, becomes false for the caller to report.
                return false;
            }
        }

        private void Watcher_Changed(object sender, FileSystemEventArgs e)
        {
            // The watcher can raise more than one event for a single save, and each of them reads
            // the whole file again.
            if (Read(ConfigFile))
            {
                // A successful load here marks the settings as the user's, even if the shipped
                // ones were in use before.
                m_configured = true;
                OnSettingsEvent(SetttingsEventArgs.EventType.ConfigChanged, ConfigFile);
            }
            else
            {
                OnSettingsEvent(SetttingsEventArgs.EventType.ConfigLoadFailed, ConfigFile);
            }
        }

        private void Watcher_Deleted(object sender, FileSystemEventArgs e)
        {
            // m_configured is not reset, so Configured stays true after the user's file is
            // deleted.
            OnSettingsEvent(SetttingsEventArgs.EventType.ConfigDeleted, ConfigFile);
        }

        /// <summary>
        /// Takes the given settings and saves them to the user's file (the watcher then reports
        /// the change).
        /// </summary>
        public void Update(ContributionSettings settings)
        {
            try
            {
                // Without Clear, Merge would append the given rows after the old ones, because the
                // tables define no primary key.
                Clear();
                Merge(settings);
                // The write always goes to the user's file, even when the settings in use came
                // from the shipped one.
                WriteXml(ConfigFile);
                OnSettingsEvent(SetttingsEventArgs.EventType.ConfigSaved, ConfigFile);
            }
            catch (Exception x)
            {
                // When the write fails, the merged rows stay in memory and only the exception's
                // message reaches listeners.
                OnSettingsEvent(SetttingsEventArgs.EventType.ConfigSaveError, x.Message);
            }
        }

        /// <summary>
        /// The configuration marked active, or null when none is.
        /// </summary>
        public SettingsRow GetActiveSettings()
        {
            foreach (SettingsRow row in Settings)
            {
                // IsNull is checked first because Active's getter throws StrongTypingException on
                // DBNull; if several rows are active, the first in table order wins.
                if (!row.IsNull("Active") && row.Active)
                    return row;
            }
            return null;
        }

        /// <summary>
        /// The fail reaction the active configuration names, or null.
        /// </summary>
        public FailReactionRow GetFailReaction()
        {
            SettingsRow active = GetActiveSettings();
            if (active == null)
                return null;
            foreach (FailReactionRow row in FailReaction)
            {
                // Names are compared as ordinal, case-sensitive strings; a fail reaction row
                // without a Name, or an active row without a FailReaction, makes the getter throw
                // StrongTypingException.
                if (row.Name == active.FailReaction)
                    return row;
            }
            return null;
        }

        private void OnSettingsEvent(SetttingsEventArgs.EventType type, string message)
        {
            // Listeners run synchronously on the raising thread, which for watcher events is the
            // watcher's thread, not the one that called ConfigureAndWatch.
            if (SettingsEvent != null)
                SettingsEvent(this, new SetttingsEventArgs(type, message));
        }

        public class SettingsDataTable : SchemeTable<SettingsRow>
        {
            public SettingsDataTable()
                : base("Settings")
            {
                // The defaults are those the contribution core starts with.
                Add("Name", typeof(string), null);
                Add("Active", typeof(bool), false);
                Add("FailReaction", typeof(string), null);
                Add("InitialStopped", typeof(bool), true);
                Add("QuoteLogging", typeof(bool), false);
                Add("PageLogging", typeof(bool), false);
                Add("ChainLogging", typeof(bool), false);
                Add("QuoteSessionTimeout", typeof(int), 300);
                Add("QuoteStateInterval", typeof(int), null);
                Add("DateLocale", typeof(string), "en-US");
                Add("TimeLocale", typeof(string), "en-US");
                Add("NumberLocale", typeof(string), "en-US");
                Add("DateFormat", typeof(string), "dd.MM.yyyy");
                Add("TimeFormat", typeof(string), "hh:mm:ss");
                Add("DefaultNumberFormat", typeof(string), "N");
                // Adds nine columns, NumberFormat0 to NumberFormat8, each defaulting to N0
                // followed by its digit; for example i = 3 gives NumberFormat3 with default N03.
                for (int i = 0; i <= 8; i++)
                    Add("NumberFormat" + i, typeof(string), "N0" + i);
                Add("RTRPageIdentifier", typeof(string), "rtrpage");
                Add("GALSATOPageIdentifier", typeof(string), "page");
                Add("RTRPageRows", typeof(int), 25);
                Add("RTRRowLength", typeof(int), 80);
            }

            private void Add(string name, Type type, object defaultValue)
            {
                Column(name, type);
                // A null default leaves DBNull as the column default, so reading Name or
                // FailReaction through a row created by NewRow throws until a value is set.
                if (defaultValue != null)
                    Columns[name].DefaultValue = defaultValue;
            }
        }

        public class FailReactionDataTable : SchemeTable<FailReactionRow>
        {
            public FailReactionDataTable()
                : base("FailReaction", "Name")
            {
                // Column returns the table, so the three bool attributes are added in one chain;
                // Name was already added as a string attribute by the base constructor.
                Column("StopOnAnyError", typeof(bool)).Column("IgnoreSingleFieldErrors", typeof(bool)).Column("IgnoreInstrumentFieldErrors", typeof(bool));
                Columns["StopOnAnyError"].DefaultValue = true;
                Columns["IgnoreSingleFieldErrors"].DefaultValue = false;
                Columns["IgnoreInstrumentFieldErrors"].DefaultValue = false;
            }

            public FailReactionRow NewFailReactionRow()
            {
                // NewRow builds the row through NewRowFromBuilder, so the cast holds and the row
                // already carries the column defaults.
                return (FailReactionRow)NewRow();
            }

            public void AddFailReactionRow(FailReactionRow row)
            {
                // The row must come from this table's NewRow, because Rows.Add throws for a row
                // that belongs to another table.
                Rows.Add(row);
            }
        }

        public class SettingsRow : SchemeRow
        {
            internal SettingsRow(DataRowBuilder builder) : base(builder) { }

            /// <summary>
            /// Set stores null as DBNull, so reading a property after assigning it null throws
            /// StrongTypingException.
            /// </summary>
            public string Name { get { return Get<string>("Name"); } set { Set("Name", value); } }
            public bool Active { get { return Get<bool>("Active"); } set { Set("Active", value); } }
            public string FailReaction { get { return Get<string>("FailReaction"); } set { Set("FailReaction", value); } }
            /// <summary>
            /// The remaining properties are read-only and go through Get, so any of them whose
            /// column holds DBNull throws instead of returning a value.
            /// </summary>
            public bool InitialStopped { get { return Get<bool>("InitialStopped"); } }
            public bool QuoteLogging { get { return Get<bool>("QuoteLogging"); } }
            public bool PageLogging { get { return Get<bool>("PageLogging"); } }
            public bool ChainLogging { get { return Get<bool>("ChainLogging"); } }
            public int QuoteSessionTimeout { get { return Get<int>("QuoteSessionTimeout"); } }
            public string DateLocale { get { return Get<string>("DateLocale"); } }
            public string TimeLocale { get { return Get<string>("TimeLocale"); } }
            public string NumberLocale { get { return Get<string>("NumberLocale"); } }
            public string DateFormat { get { return Get<string>("DateFormat"); } }
            public string TimeFormat { get { return Get<string>("TimeFormat"); } }
            public string DefaultNumberFormat { get { return Get<string>("DefaultNumberFormat"); } }
            public string NumberFormat0 { get { return Get<string>("NumberFormat0"); } }
            public string NumberFormat1 { get { return Get<string>("NumberFormat1"); } }
            public string NumberFormat2 { get { return Get<string>("NumberFormat2"); } }
            public string NumberFormat3 { get { return Get<string>("NumberFormat3"); } }
            public string NumberFormat4 { get { return Get<string>("NumberFormat4"); } }
            public string NumberFormat5 { get { return Get<string>("NumberFormat5"); } }
            public string NumberFormat6 { get { return Get<string>("NumberFormat6"); } }
            public string NumberFormat7 { get { return Get<string>("NumberFormat7"); } }
            public string NumberFormat8 { get { return Get<string>("NumberFormat8"); } }
            public string RTRPageIdentifier { get { return Get<string>("RTRPageIdentifier"); } }
            public string GALSATOPageIdentifier { get { return Get<string>("GALSATOPageIdentifier"); } }
            public int RTRPageRows { get { return Get<int>("RTRPageRows"); } }
            public int RTRRowLength { get { return Get<int>("RTRRowLength"); } }
        }

        public class FailReactionRow : SchemeRow
        {
            internal FailReactionRow(DataRowBuilder builder) : base(builder) { }

            /// <summary>
            /// This Name is the key that a configuration row's FailReaction attribute names.
            /// </summary>
            public string Name { get { return Get<string>("Name"); } set { Set("Name", value); } }
            public bool StopOnAnyError { get { return Get<bool>("StopOnAnyError"); } }
            public bool IgnoreSingleFieldErrors { get { return Get<bool>("IgnoreSingleFieldErrors"); } }
            public bool IgnoreInstrumentFieldErrors { get { return Get<bool>("IgnoreInstrumentFieldErrors"); } }
        }
    }
}
