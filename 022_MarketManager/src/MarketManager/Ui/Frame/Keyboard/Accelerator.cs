/*
 * Holds the keyboard shortcut table: a list of Key2Method entries, each tying a key plus Ctrl, Alt
 * and Shift flags to a method and a control type, and a dictionary that maps each entry's unique
 * key string to the entry for lookup. Deserialize fills the list from KeyConfig.xml in the
 * workspace directory, then tries the user directory, and falls back to the built-in defaults.
 * Serialize writes the list to the user directory. The indexer and ContainsKey see entries only
 * after BuildKeyMethodDictionary has run, which AddDefaultConfig and Deserialize do. An entry
 * whose unique key is already in the dictionary is logged and skipped.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;
using MarketManager.Core;
using System.IO;
using static MarketManager.Core.Settings;

namespace MarketManager.Ui.Frame.Keyboard
{
    [Serializable]
    [XmlInclude(typeof(Modifiers))]
    [XmlInclude(typeof(Key2Method))]
    public class KeysConfiguration
    {
        /// <summary>
        /// A single file name is used for both reading and writing; only the directory differs
        /// between the workspace and user locations.
        /// </summary>
        private static string m_fileName = "KeyConfig.xml";
        /// <summary>
        /// Keyed by Key2Method.UniqueKey; this, not m_list, is what lookups read.
        /// </summary>
        private Dictionary<string, Key2Method> m_key2MethodDict;
        private List<Key2Method> m_list;

        public KeysConfiguration()
        {
            // Both start empty, so until a build runs, the indexer returns null and ContainsKey
            // returns false for every key.
            m_list = new List<Frame.Keyboard.Key2Method>();
            m_key2MethodDict = new Dictionary<string, Frame.Keyboard.Key2Method>();
        }

        /// <summary>
        /// Appends the built-in shortcuts to m_list without clearing it and then builds the
        /// dictionary. Deserialize clears the list before reaching this; a direct second call would
        /// add every default again, and the repeats would only be logged.
        /// </summary>
        public void AddDefaultConfig()
        {
            Key2Method k2m;

            // ctrl-shift-r -> Suchmaske
            k2m = new Key2Method();
            k2m.ControlType = ControlType.Search;
            k2m.Key = Keys.R;
            k2m.Method = KeyMethods.ShowControl;
            k2m.ModifierKeys.AltKey = false;
            k2m.ModifierKeys.ControlKey = true;
            k2m.ModifierKeys.ShiftKey = true;
            m_list.Add(k2m);

            k2m = new Key2Method();
            k2m.ControlType = ControlType.Chart;
            k2m.Key = Keys.F;
            k2m.Method = KeyMethods.ShowControl;
            k2m.ModifierKeys.AltKey = false;
            k2m.ModifierKeys.ControlKey = true;
            k2m.ModifierKeys.ShiftKey = false;
            m_list.Add(k2m);

            k2m = new Key2Method();
            k2m.ControlType = ControlType.Quote;
            k2m.Key = Keys.T;
            k2m.Method = KeyMethods.ShowControl;
            k2m.ModifierKeys.AltKey = true;
            k2m.ModifierKeys.ControlKey = true;
            k2m.ModifierKeys.ShiftKey = false;
            m_list.Add(k2m);

            k2m = new Key2Method();
            // Entries with ControlType.None pair with a method that performs an action directly,
            // while ShowControl entries name the control to bring up through ControlType.
            k2m.ControlType = ControlType.None;
            k2m.Key = Keys.Z;
            k2m.Method = KeyMethods.ShowCertificateMatrixNewIssueDz;
            k2m.ModifierKeys.AltKey = true;
            k2m.ModifierKeys.ControlKey = true;
            k2m.ModifierKeys.ShiftKey = false;
            m_list.Add(k2m);

            // ctrl-alt-d -> process explorer
            k2m = new Key2Method();
            k2m.ControlType = ControlType.None;
            k2m.Key = Keys.D;
            k2m.Method = KeyMethods.ShowProcessExplorer;
            k2m.ModifierKeys.ControlKey = true;
            k2m.ModifierKeys.AltKey = true;
            k2m.ModifierKeys.ShiftKey = false;
            m_list.Add(k2m);

            // Same key and Ctrl+Alt as the process explorer entry above; only Shift tells the two
            // apart.
            k2m = new Key2Method();
            k2m.ControlType = ControlType.None;
            k2m.Key = Keys.D;
            k2m.Method = KeyMethods.ShowDataCoreDiagnostics;
            k2m.ModifierKeys.ControlKey = true;
            k2m.ModifierKeys.AltKey = true;
            k2m.ModifierKeys.ShiftKey = true;
            m_list.Add(k2m);

            // ctrl-o -> Anwendung laden
            k2m = new Key2Method();
            k2m.ControlType = ControlType.None;
            k2m.Key = Keys.O;
            k2m.Method = KeyMethods.LoadApplication;
            k2m.ModifierKeys.ControlKey = true;
            k2m.ModifierKeys.AltKey = false;
            k2m.ModifierKeys.ShiftKey = false;
            m_list.Add(k2m);

            // ctrl-p -> Worksheet drucken
            k2m = new Key2Method();
            k2m.ControlType = ControlType.None;
            k2m.Key = Keys.P;
            k2m.Method = KeyMethods.PrintWorksheet;
            k2m.ModifierKeys.ControlKey = true;
            k2m.ModifierKeys.AltKey = false;
            k2m.ModifierKeys.ShiftKey = false;
            m_list.Add(k2m);

            // ctrl-alt-p -> Anwendung drucken
            k2m = new Key2Method();
            k2m.ControlType = ControlType.None;
            k2m.Key = Keys.P;
            k2m.Method = KeyMethods.PrintWorkspace;
            k2m.ModifierKeys.ControlKey = true;
            k2m.ModifierKeys.AltKey = true;
            k2m.ModifierKeys.ShiftKey = false;
            m_list.Add(k2m);

            // ctrl-s -> Anwendung speichern
            k2m = new Key2Method();
            k2m.ControlType = ControlType.None;
            k2m.Key = Keys.S;
            k2m.Method = KeyMethods.SaveApplication;
            k2m.ModifierKeys.ControlKey = true;
            k2m.ModifierKeys.AltKey = false;
            k2m.ModifierKeys.ShiftKey = false;
            m_list.Add(k2m);

            k2m = new Key2Method();
            k2m.ControlType = ControlType.None;
            k2m.Key = Keys.T;
            k2m.Method = KeyMethods.ShowAdminBankordner;
            k2m.ModifierKeys.ControlKey = true;
            k2m.ModifierKeys.AltKey = false;
            k2m.ModifierKeys.ShiftKey = true;
            m_list.Add(k2m);

            k2m = new Key2Method();
            k2m.ControlType = ControlType.Navigator;
            k2m.Key = Keys.F1;
            k2m.Method = KeyMethods.ShowControl;
            k2m.ModifierKeys.ControlKey = false;
            k2m.ModifierKeys.AltKey = false;
            k2m.ModifierKeys.ShiftKey = false;
            m_list.Add(k2m);

            k2m = new Key2Method();
            k2m.ControlType = ControlType.BankOrdner;
            k2m.Key = Keys.F3;
            k2m.Method = KeyMethods.ShowControl;
            k2m.ModifierKeys.ControlKey = false;
            k2m.ModifierKeys.AltKey = false;
            k2m.ModifierKeys.ShiftKey = false;
            m_list.Add(k2m);

            k2m = new Key2Method();
            k2m.ControlType = ControlType.Matrix;
            k2m.Key = Keys.F4;
            k2m.Method = KeyMethods.ShowControl;
            k2m.ModifierKeys.ControlKey = false;
            k2m.ModifierKeys.AltKey = false;
            k2m.ModifierKeys.ShiftKey = false;
            m_list.Add(k2m);

            k2m = new Key2Method();
            k2m.ControlType = ControlType.News;
            k2m.Key = Keys.F6;
            k2m.Method = KeyMethods.ShowControl;
            k2m.ModifierKeys.ControlKey = false;
            k2m.ModifierKeys.AltKey = false;
            k2m.ModifierKeys.ShiftKey = false;
            m_list.Add(k2m);

            k2m = new Key2Method();
            k2m.ControlType = ControlType.Snapshot;
            k2m.Key = Keys.F8;
            k2m.Method = KeyMethods.ShowControl;
            k2m.ModifierKeys.ControlKey = false;
            k2m.ModifierKeys.AltKey = false;
            k2m.ModifierKeys.ShiftKey = false;
            m_list.Add(k2m);

            // m blendet die Applikation aus
            k2m = new Key2Method();
            k2m.ControlType = ControlType.None;
            k2m.Key = Keys.M;
            k2m.Method = KeyMethods.MinimizeApplicationSpace;
            k2m.ModifierKeys.ControlKey = true;
            k2m.ModifierKeys.AltKey = false;
            k2m.ModifierKeys.ShiftKey = false;
            m_list.Add(k2m);

            // F5 updated Snapshots
            k2m = new Key2Method();
            k2m.ControlType = ControlType.None;
            k2m.Key = Keys.F5;
            k2m.Method = KeyMethods.RefreshSnapshots;
            k2m.ModifierKeys.ControlKey = false;
            k2m.ModifierKeys.AltKey = false;
            k2m.ModifierKeys.ShiftKey = false;
            m_list.Add(k2m);

            // o die vorher minimierte Applikation holt die versteckte Applikation nach vorne
            k2m = new Key2Method();
            // Differs from Ctrl+O, which loads an application, only by the Shift flag.
            k2m.ControlType = ControlType.None;
            k2m.Key = Keys.O;
            k2m.Method = KeyMethods.RestoreOrMinimizeApplicationSpace;
            k2m.ModifierKeys.ControlKey = true;
            k2m.ModifierKeys.AltKey = false;
            k2m.ModifierKeys.ShiftKey = true;
            m_list.Add(k2m);

            k2m = new Key2Method();
            k2m.ControlType = ControlType.None;
            k2m.Key = Keys.F12;
            k2m.Method = KeyMethods.ShowInfoScreen;
            k2m.ModifierKeys.ControlKey = false;
            k2m.ModifierKeys.AltKey = false;
            k2m.ModifierKeys.ShiftKey = false;
            m_list.Add(k2m);

            // strg-shift-b -> ShowBanklookupControl
            k2m = new Key2Method();
            k2m.ControlType = ControlType.BankLookup;
            k2m.Key = Keys.B;
            k2m.Method = KeyMethods.ShowControl;
            k2m.ModifierKeys.ControlKey = true;
            k2m.ModifierKeys.AltKey = false;
            k2m.ModifierKeys.ShiftKey = true;
            m_list.Add(k2m);

            k2m = new Key2Method();
            k2m.ControlType = ControlType.None;
            // Keys.Add is the plus key on the numeric keypad, so Ctrl with the main-keyboard plus
            // does not match this entry.
            k2m.Key = Keys.Add;
            k2m.Method = KeyMethods.ChangeWorksheet;
            k2m.ModifierKeys.ControlKey = true;
            k2m.ModifierKeys.AltKey = false;
            k2m.ModifierKeys.ShiftKey = false;
            m_list.Add(k2m);

            k2m = new Key2Method();
            k2m.ControlType = ControlType.FieldChooser;
            k2m.Key = Keys.F2;
            k2m.Method = KeyMethods.ShowControl;
            k2m.ModifierKeys.ControlKey = false;
            k2m.ModifierKeys.AltKey = false;
            k2m.ModifierKeys.ShiftKey = false;
            m_list.Add(k2m);

            k2m = new Key2Method();
            k2m.ControlType = ControlType.History;
            // F5 without modifiers is also bound to RefreshSnapshots above; if the two entries
            // produce the same UniqueKey, the earlier RefreshSnapshots entry keeps F5 and this one
            // is only logged.
            k2m.Key = Keys.F5;
            k2m.Method = KeyMethods.ShowControl;
            k2m.ModifierKeys.ControlKey = false;
            k2m.ModifierKeys.AltKey = false;
            k2m.ModifierKeys.ShiftKey = false;
            m_list.Add(k2m);

            k2m = new Key2Method();
            k2m.ControlType = ControlType.SnapshotSettings;
            k2m.Key = Keys.F9;
            k2m.Method = KeyMethods.ShowControl;
            k2m.ModifierKeys.ControlKey = false;
            k2m.ModifierKeys.AltKey = false;
            k2m.ModifierKeys.ShiftKey = false;
            m_list.Add(k2m);

            k2m = new Key2Method();
            k2m.ControlType = ControlType.Search;
            k2m.Key = Keys.F10;
            k2m.Method = KeyMethods.ShowControl;
            k2m.ModifierKeys.ControlKey = false;
            k2m.ModifierKeys.AltKey = false;
            k2m.ModifierKeys.ShiftKey = false;
            m_list.Add(k2m);

            k2m = new Key2Method();
            k2m.ControlType = ControlType.Settings;
            k2m.Key = Keys.F11;
            k2m.Method = KeyMethods.ShowControl;
            k2m.ModifierKeys.ControlKey = false;
            k2m.ModifierKeys.AltKey = false;
            k2m.ModifierKeys.ShiftKey = false;
            m_list.Add(k2m);

            k2m = new Key2Method();
            k2m.ControlType = ControlType.CalculatorAdvanced;
            k2m.Key = Keys.F;
            k2m.Method = KeyMethods.ShowControl;
            k2m.ModifierKeys.ControlKey = true;
            k2m.ModifierKeys.AltKey = false;
            k2m.ModifierKeys.ShiftKey = true;
            m_list.Add(k2m);

            k2m = new Key2Method();
            k2m.ControlType = ControlType.WarrantCalculator;
            k2m.Key = Keys.F7;
            k2m.Method = KeyMethods.ShowControl;
            k2m.ModifierKeys.ControlKey = false;
            k2m.ModifierKeys.AltKey = false;
            k2m.ModifierKeys.ShiftKey = true;
            m_list.Add(k2m);

            // ctrl-f4 -> CloseWindow
            k2m = new Key2Method();
            // Ctrl+F4 and the Ctrl+W entry below both map to CloseWindow, giving two shortcuts for
            // one action.
            k2m.ControlType = ControlType.None;
            k2m.Key = Keys.F4;
            k2m.Method = KeyMethods.CloseWindow;
            k2m.ModifierKeys.ControlKey = true;
            k2m.ModifierKeys.AltKey = false;
            k2m.ModifierKeys.ShiftKey = false;
            m_list.Add(k2m);

            // ctrl-w -> CloseWindow
            k2m = new Key2Method();
            k2m.ControlType = ControlType.None;
            k2m.Key = Keys.W;
            k2m.Method = KeyMethods.CloseWindow;
            k2m.ModifierKeys.ControlKey = true;
            k2m.ModifierKeys.AltKey = false;
            k2m.ModifierKeys.ShiftKey = false;
            m_list.Add(k2m);

            // "ctrl-alt-shift-i" -> UI Element Viewer
            k2m = new Key2Method();
            k2m.ControlType = ControlType.None;
            k2m.Key = Keys.I;
            k2m.Method = KeyMethods.ShowInfragisticsUIElementViewer;
            k2m.ModifierKeys.ControlKey = true;
            k2m.ModifierKeys.AltKey = true;
            k2m.ModifierKeys.ShiftKey = true;
            m_list.Add(k2m);

            // Building right after appending makes the defaults available to lookups at once,
            // without waiting for Deserialize.
            BuildKeyMethodDictionary();
        }

        /// <summary>
        /// Expects a unique key string in Key2Method's format, not a raw key code, and only finds
        /// entries already added to the dictionary.
        /// </summary>
        public bool ContainsKey(string key)
        {
            return m_key2MethodDict.ContainsKey(key);
        }

        private void BuildKeyMethodDictionary()
        {
            // Walks the list in order, so for repeated unique keys the entry added first stays
            // mapped and later ones go to the Info log.
            foreach (Key2Method k2m in m_list)
            {
                string key = k2m.UniqueKey;
                if (!m_key2MethodDict.ContainsKey(key))
                {
                    m_key2MethodDict.Add(key, k2m);
                }
                else
                {
                    AppUtils.Logger.Info("Duplicate method for key configured. Key: " + key + " method: " + k2m.Method);
                }
            }
        }

        /// <summary>
        /// The setter replaces the list but does not rebuild the dictionary, so lookups keep using
        /// the old mappings until a build runs.
        /// </summary>
        public List<Key2Method> List
        {
            get { return m_list; }
            set
            {
                m_list = value;
            }
        }

        /// <summary>
        /// TryGetValue leaves the result null when the key is missing, so an unbound key yields
        /// null rather than an exception.
        /// </summary>
        private Key2Method GetKeyMethod(string key)
        {
            Key2Method method = null;
            m_key2MethodDict.TryGetValue(key, out method);
            return method;
        }

        /// <summary>
        /// returns a Key2Method for the given key code
        /// </summary>
        /// <param name="keyCode"></param>
        /// <returns></returns>
        public Key2Method this[int keyCode]
        {
            get
            {
                // BuildUniqueKey turns the int key code into the same string format as UniqueKey;
                // without it, codes could not match dictionary keys.
                return GetKeyMethod(Key2Method.BuildUniqueKey(keyCode));
            }
        }

        public void Serialize()
        {
            try
            {
                // Saving always goes to the user directory. If a workspace file exists,
                // Deserialize will still prefer it over this saved copy.
                string filename = Path.Combine(AppUtils.Settings.GetDirectory(MarketManager.Core.Settings.Directory.User), m_fileName);

                // Only the list is written, with List<Key2Method> as the root type, which must
                // match the type Deserialize reads. The dictionary is rebuilt from the list after
                // loading.
                var xmlS = new System.Xml.Serialization.XmlSerializer(typeof(List<Key2Method>));
                var sw = new StreamWriter(filename);
                xmlS.Serialize(sw, m_list);
                sw.Flush();
                sw.Close();
            }
            catch (Exception ex)
            {
                // Failures are only logged; the caller is not told whether the file was written.
                AppUtils.Logger.Info(ex);
            }
        }
        
        public void Deserialize()
        {
            try
            {
                // The list is cleared first so that loaded or default entries replace the previous
                // ones instead of adding to them. The dictionary is not cleared here.
                m_list.Clear();
                string filename = string.Empty;

                //Retrieve keyboardconfigfile from workspace (+ ..) or user directory
                filename = Path.Combine(AppUtils.Settings.GetDirectory(MarketManager.Core.Settings.Directory.Workspace), m_fileName);
                // Lookup order is the workspace file, then the user file, then the built-in
                // defaults.
                if (!File.Exists(filename))
                {
                    filename = Path.Combine(AppUtils.Settings.GetDirectory(MarketManager.Core.Settings.Directory.User), m_fileName);

                    if (!File.Exists(filename))
                    {
                        AddDefaultConfig();
                        // An empty name marks that the defaults were used, so the file-loading
                        // step below is skipped.
                        filename = string.Empty;
                    }
                }
                // Dateien vorhanden

                if (!String.IsNullOrEmpty(filename))
                {
                    // load from file
                    var xmlS = new System.Xml.Serialization.XmlSerializer(typeof(List<Key2Method>));
                    var sr = new StreamReader(filename);
                    // The loaded list replaces the m_list instance, so any caller still holding
                    // the old List object sees it cleared.
                    m_list = xmlS.Deserialize(sr) as List<Key2Method>;
                   
                    sr.Close();
                }
            }
            catch (Exception ex)
            {
                // Any failure while reading or parsing, such as malformed XML, falls back to the
                // defaults, which are added to whatever m_list holds at that point.
                AppUtils.Logger.Info(ex);
                AddDefaultConfig();
                AppUtils.Logger.Info("Default key configuration added");
            }
            // Runs on every path, including after AddDefaultConfig has already built once. Because
            // the dictionary is not cleared, keys already present stay mapped to their earlier
            // entry, and matching later entries are only logged.
            BuildKeyMethodDictionary();
        }
    }

    /// <summary>
    /// Modifier flags for one shortcut, all false by default. The public parameterless constructor
    /// and the read/write properties are what XmlSerializer needs to write and read these flags as
    /// part of each Key2Method.
    /// </summary>
    [Serializable]
    public class Modifiers
    {
        private bool m_controlKey;
        private bool m_altKey;
        private bool m_shiftKey;

        public Modifiers() 
        {
            m_controlKey = false;
            m_altKey = false;
            m_shiftKey = false;
        }
        public bool ControlKey
        {
            get { return m_controlKey; }
            set { m_controlKey = value; }
        }

        public bool AltKey
        {
            get { return m_altKey; }
            set { m_altKey = value; }
        }

        public bool ShiftKey
        {
            get { return m_shiftKey; }
            set { m_shiftKey = value; }
        }
    }
}
