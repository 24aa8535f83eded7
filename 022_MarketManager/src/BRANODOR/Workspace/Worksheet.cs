/*
 * Manages one worksheet tab: it ties an UltraTab and its GroupForm1 dock layout to a key, a style
 * and an optional Bankordner entry. Saving works in stages. SerializeCompleteWorksheet collects
 * the control list, dock layout, maximization state and tab style as XML strings into a
 * SingleWorksheetElement. SerializeCompleteWorksheetAsXml then wraps that element in XML. Hashes
 * taken when OriginBankordnerControlData is assigned are compared against freshly serialized data,
 * and a dialog asks whether to write changes back to the Bankordner. The user's answer travels by
 * ref through every pane and worksheet so it is asked at most once per choice. Raw data kept from
 * a failed load is stored gzip-compressed and written back unchanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using Infragistics.Shared;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinTabControl;
using MarketManager.BaseTypes;
using MarketManager.Core;
using MarketManager.Ui;
using MarketManager.Ui.Frame;
using MarketManager.Ui.Frame.Controls;
using MarketManager.Ui.Frame.Utils;
using MarketManager.Ui.Frame.Workspace.Serialize;
using MarketManager.Ui.Look;
using MarketManager.Ui.Look.Controls;
using MarketManager.Ui.Main.Style;
using MarketManager.Ui.Serialization;
using BRANODOR.Workspace.Serialize;

namespace BRANODOR.Workspace
{
    /// <summary>
    /// Implements ISerializable by hand, so binary serialization carries only the name and the
    /// GroupForm1 through GetObjectData and the private constructor. The tab, style, key and hashes
    /// do not round-trip that way.
    /// </summary>
    public class Worksheet : ISerializable, IBookmarkControl, IControlType, IDisposable
   {
       #region lokale Variablen (ehemals XML-Datei)

        /// <summary>
        /// Gzip-compressed UTF-8 bytes, read and written only through the SerializationData string
        /// property; uDMStream and maximizationStream follow the same scheme.
        /// </summary>
        private byte[] serializationData;

        private String fileName;

        private String tabName;

        private String controlFileName;

        private DeserializeInfoList deserializeInfoList;

        private byte[] uDMStream;

        private String workspaceVersion;

        private byte[] maximizationStream;
        #endregion

        #region Konfigurierbare Properties

        #region Serialisierungsinfos

        /// <summary>
        /// Write-only; records Base64 SHA-1 hashes of the four parts that
        /// SerializeCompleteWorksheet later compares to detect changes. The value must not be null,
        /// because its members are read immediately.
        /// </summary>
        [XmlIgnore]
        public SingleWorksheetElement OriginBankordnerControlData
        {
            set
            {
                controlDataHash = this.computeHash(value.ControlData);
                dockDataHash = this.computeHash(value.DockData);
                styleDataHash = this.computeHash(value.StyleData);
                compositeKeyHash = this.computeHash(value.CompositeKey);
            }
        }

        /// <summary>
        /// An empty or null string is stored as null, and a null store reads back as String.Empty.
        /// Setting "" and then reading therefore gives "" without any compression work. Any other
        /// text is compressed on set and decompressed on every get.
        /// </summary>
        internal String SerializationData
        {
            get
            {
                if(serializationData == null) return String.Empty;
                return Decompress(serializationData);
            }
            set
            {
                if(String.IsNullOrEmpty(value))
                {
                    serializationData = null;
                }
                else
                {
                    this.serializationData = Compress(value);
                }
            }
        }

        internal String FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }

        internal String TabName
        {
            get { return tabName; }
            set { tabName = value; }
        }

        internal String ControlFileName
        {
            get { return controlFileName; }
            set { controlFileName = value; }
        }

        internal DeserializeInfoList DeserializeInfoList
        {
            get { return deserializeInfoList; }
            set { deserializeInfoList = value; }
        }

        /// <summary>
        /// Holds the raw dock-manager layout text for the pass-through path in
        /// SerializeCompleteWorksheet, compressed the same way as SerializationData.
        /// </summary>
        internal String UDMStream
        {
            get
            {
                if(uDMStream == null) return String.Empty;
                return Decompress(uDMStream);
            }
            set
            {
                if(String.IsNullOrEmpty(value))
                {
                    uDMStream = null;
                }
                else
                {
                    this.uDMStream = Compress(value);
                }
            }
        }

        internal String WorkspaceVersion
        {
            get { return workspaceVersion; }
            set { workspaceVersion = value; }
        }

        /// <summary>
        /// Holds the raw maximization status text for the same pass-through path, with the same
        /// empty-to-null rule.
        /// </summary>
        internal String MaximizationStream
        {
            get
            {
                if(maximizationStream == null) return String.Empty;
                return Decompress(maximizationStream);
            }
            set
            {
                if(String.IsNullOrEmpty(value))
                {
                    maximizationStream = null;
                }
                else
                {
                    this.maximizationStream = Compress(value);
                }
            }
        }

        public bool DeserializeFromBankordnerFailed { get; set; }

        #endregion

        #region Stildaten

        String styleName = "";

        /// <summary>
        /// Name des angewendeten Stils. Wird zum Wiederauffinden des aktuell gültigen Stils bei
        /// webbasierten Benutzern benötigt.
        /// </summary>
        public String StyleName
        {
            get { return styleName; }
            set { styleName = value; }
        }
        #endregion

        #region Identification and Naming
        String name = "";

        String worksheetKey = "";

        /// <summary>
        /// Keeps the GroupForm1's GroupFormKey in step with this key when a form is attached.
        /// </summary>
        public String WorkSheetKey
        {
            get { return worksheetKey; }
            set
            {
                worksheetKey = value;
                if (groupForm != null)
                {
                    groupForm.GroupFormKey = value;
                }
            }
        }
        #endregion

        #region Speicher und Bezugsort
        #endregion

        #endregion

        #region Ausgabedaten, Visualisierung etc.

        private GroupForm1 groupForm;

        private UltraTab tab;

        private SingleTabStyle tabStyle;

        private const string TRANSLATION_PREFIX = "BOOKMARK_";

        public UltraTab Tab { get { return tab; } }

        public SingleTabStyle Style
        {
            get { return tabStyle; }
            set { tabStyle = value; }
        }

        /// <summary>
        /// Pushes the current worksheet key into the newly attached form, so the key and form stay
        /// synchronized whichever of the two is assigned first.
        /// </summary>
        public GroupForm1 GroupForm
        {
            get { return groupForm; }
            set
            {
                groupForm = value;
                if (value != null)
                {
                    groupForm.GroupFormKey = worksheetKey;
                }
            }
        }
        #endregion

        public string Name { get { return name; } set { name = value; } }

        public string BankOrdnerId
        {
            get
            {
                return bankOrdnerId;
            }
            set
            {
                bankOrdnerId = value;
            }
        }

        /// <summary>
        /// These four hashes are empty until OriginBankordnerControlData is set; an empty
        /// controlDataHash disables the change check in SerializeCompleteWorksheet.
        /// </summary>
        [NonSerialized]
        String controlDataHash;

        [NonSerialized]
        String dockDataHash;

        [NonSerialized]
        String styleDataHash;

        [NonSerialized]
        String compositeKeyHash;

        string bankOrdnerId = String.Empty;


        /// <summary>
        /// Serialize this Worksheet object.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The key strings "name" and "groupForm" must match those read in the private
            // deserialization constructor.
            info.AddValue("name", name);
            info.AddValue("groupForm", groupForm);
        }

        /// <summary>
        /// Deserialization constructor: tab and tabStyle stay null here, so members that read them
        /// cannot be used until they are supplied elsewhere.
        /// </summary>
        private Worksheet(SerializationInfo info, StreamingContext c)
        {
            name = info.GetString("name");
            groupForm = (GroupForm1)info.GetValue("groupForm", typeof(GroupForm1));
        }   

        /// <summary>
        /// Setting parentTab.Tag to this lets code holding only the tab find its worksheet. The tab
        /// style starts out named after the worksheet.
        /// </summary>
        public Worksheet(String _name, UltraTab parentTab)
        {
            name = _name;
            tab = parentTab;
            parentTab.Tag = this;
            tabStyle = new SingleTabStyle(name);
        }

        /// <summary>
        /// Rewinds the stream first so the hash covers the entire content, not just what follows
        /// the last write position.
        /// </summary>
        private static String computeHash(Stream memoryStream)
        {
            using (SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider())
            {
                memoryStream.Position = 0;
                sha1.ComputeHash(memoryStream);
                return Convert.ToBase64String(sha1.Hash);
            }
        }

        /// <summary>
        /// Hashes a string by writing it through a StreamWriter with its default encoding. Equal
        /// strings always give equal hashes, which is all the comparison needs.
        /// </summary>
        private String computeHash(String instance)
        {
            using (Stream memoryStream = MemoryHelper.CreateMemoryStream())
            using (StreamWriter writer = new StreamWriter(memoryStream))
            {
                writer.Write(instance);
                // Flush is required before hashing; otherwise buffered characters would still sit
                // in the writer and be missing from the stream.
                writer.Flush();
                return computeHash(memoryStream);
            }
        }

        /// <summary>
        /// Zur Serialisierung der Komponenten
        /// </summary>
        public void SerializeControls(WorksheetElementList worksheetElementList, bool layoutOnly, ref SaveWorksheetAnswer saveAnswer, out List<Exception> updateExceptions)
        {
            // Walks every dockable pane of the form's dock manager and adds one WorksheetElement
            // per serializable, undisposed control. Errors in one pane are collected and logged so
            // the remaining panes are still processed.
            updateExceptions = new List<Exception>();
            AppearanceManager theme = (groupForm.MainForm).ThemeManager.AppearanceManager;
            foreach (DockableControlPane pane in GroupForm.UDM.ControlPanes)
            {
                try
                {
                    QuickAccessPanel quickAccessPanel = pane.Control as QuickAccessPanel;
                    var element = pane.Control;
                    // A QuickAccessPanel is only a wrapper: its first child is the control
                    // actually serialized. The panel is renamed using Counter.Count and that name
                    // is stored with the element.
                    if (pane.Control is QuickAccessPanel && pane.Control.Controls.Count > 0 && pane.Control.Controls[0] != null)
                    {
                        element = pane.Control.Controls[0];
                        pane.Control.Name = "QuickAccessPanel" + Counter.Count;
                    }
                    if (element is ISerializableControl && !element.IsDisposed)
                    {
                        WorksheetElement worksheetElement = new WorksheetElement(element, "for compatibility only", WorkSheetKey, pane.Control.Name);

                        // In layout-only mode no control content is serialized and no Bankordner
                        // comparison or dialog happens; only the element entry is recorded.
                        if (!layoutOnly)
                        {
                            //Serialisiert die verschiedenen Apps
                            worksheetElement.Stream = SerializationHelper.SerializeControl(theme, element as ISerializableControl);

                            // The Bankordner check runs only for panels whose id is non-empty and
                            // still known to the main form.
                            if (quickAccessPanel != null && !string.IsNullOrEmpty(quickAccessPanel.BankOrdnerId) && GroupForm.MainForm.IsBankOrdnerIdExists(quickAccessPanel.BankOrdnerId))
                            {
                                // A change is either new serialized content that differs from the
                                // content recorded at load, or a pane caption that differs from
                                // the stored Bankordner text.
                                if (!quickAccessPanel.OriginBankordnerControlData.Equals(worksheetElement.Stream) ||
                                    !pane.Text.Equals(GroupForm.MainForm.GetBankordnerText(quickAccessPanel.BankOrdnerId)))
                                {
                                    if (GroupForm.MainForm.IsBankordnerEntryWritePermissioned(quickAccessPanel.BankOrdnerId))
                                    {
                                        // The dialog is shown only while the running answer is No,
                                        // Yes or None. Any other answer given earlier applies to
                                        // this pane without asking again, because saveAnswer is
                                        // passed by ref.
                                        if (saveAnswer == SaveWorksheetAnswer.No ||
                                            saveAnswer == SaveWorksheetAnswer.Yes ||
                                            saveAnswer == SaveWorksheetAnswer.None)
                                        {
                                            string text = string.Format(Translator.Translation("FRAME.WORKSPACE_Lesezeichen wurde verändert"),
                                                              pane.Text) +
                                                          Environment.NewLine + Translator.Translation("FRAME.WORKSPACE_EintragAktualisieren");
                                            string title = Translator.Translation("FRAME.MAINFORM_Lesezeichen Aktualisierung");
                                            SaveWorksheetChangesDialog dialog = new SaveWorksheetChangesDialog(text);
                                            ThemeDialog.ShowConfigControl(dialog, title);
                                            saveAnswer = dialog.Answer;
                                        }

                                        // Both No and Yes lead to the bookmark update here; any
                                        // other answer skips it. Update failures are returned
                                        // rather than thrown and are collected into
                                        // updateExceptions.
                                        switch (saveAnswer)
                                        {
                                            case SaveWorksheetAnswer.No:
                                            case SaveWorksheetAnswer.Yes:
                                            {
                                                Exception ex;
                                                MainUi.Instance.UpdateBookmark(element as ISerializableControl, false, false,
                                                                               out ex);

                                                if (ex != null)
                                                {
                                                    updateExceptions.Add(ex);
                                                }
                                                // Recording the new stream as the origin means the
                                                // same content is not reported as changed on the
                                                // next save.
                                                quickAccessPanel.OriginBankordnerControlData = worksheetElement.Stream;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        worksheetElement.ControlFileName = "for compatibility only";
                        // Caption and Bankordner id are copied only for wrapped panels in full
                        // mode, so layout-only elements carry none of them.
                        if (!layoutOnly && quickAccessPanel != null)
                        {
                            worksheetElement.IsUserCaption = quickAccessPanel.IsUserCaption;
                            worksheetElement.UserCaption = quickAccessPanel.UserCaption;
                            worksheetElement.BankordnerId = quickAccessPanel.BankOrdnerId;
                        }
                        worksheetElementList.Add(worksheetElement);
                        pane.Tag = null;
                    }
                }
                catch (Exception exception)
                {
                    updateExceptions.Add(exception);
                    AppUtils.Logger.Info(exception);
                }
            }
        }

        /// <summary>
        /// Copies the tab's current colors, text and selection state into tabStyle before
        /// serializing, so tabStyle itself is refreshed as a side effect.
        /// </summary>
        private String SerializeWorksheetStyleAsXml()
        {
            XmlSerializer serializer = new XmlSerializer(typeof(SingleTabStyle));
            using (Stream stream = MemoryHelper.CreateMemoryStream())
            {
                try
                {
                    tabStyle.ColorMmf4.BackColor = tab.Appearance.BackColor;
                    tabStyle.ColorMmf4.ForeColor = tab.Appearance.ForeColor;
                    tabStyle.TAB_NAME = tab.Text;
                    // IsSelected is true only when this tab is its tab control's selected tab.
                    if(tab.TabControl.SelectedTab.Equals(tab))
                    {
                        tabStyle.IsSelected = true;
                    }
                    else
                    {
                        tabStyle.IsSelected = false;
                    }

                serializer.Serialize(stream, tabStyle);
            }
            catch (Exception e)
            {
                AppUtils.Logger.Info(e);
            }
                // If serialization threw, the exception has only been logged, and whatever the
                // stream holds is returned. The caller therefore always receives a string.
                using (StreamReader reader = new StreamReader(stream))
                {
                    stream.Position = 0;
                    return reader.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// Liefert den XML-Code auf Basis des übergebenen DocumentManagers.
        /// </summary>
        private String SerializeDockManagerDataAsXml()
        {
            // Saves the dock manager layout into a memory stream. The stream is rewound after
            // saving so the reader starts at the beginning.
            using (Stream udmStream = MemoryHelper.CreateMemoryStream())
            {
                GroupForm.UDM.SaveAsXML(udmStream);
                udmStream.Flush();
            udmStream.Position = 0;
                using (StreamReader reader = new StreamReader(udmStream))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// Serialization failures are reported through ex instead of being thrown.
        /// SerializeCompleteWorksheet adds them to its exception list and continues with the dock
        /// data.
        /// </summary>
        private String SerializeControlListDataAsXml(WorksheetElementList controlList, out Exception ex)
        {
            ex = null;
            XmlSerializer serializer = new XmlSerializer(typeof(WorksheetElementList));
            using (Stream stream = MemoryHelper.CreateMemoryStream())
            {
                try
                {
                    serializer.Serialize(stream, controlList);
                }
                catch (Exception serializationException)
                {
                    ex = serializationException;
                    AppUtils.Logger.Info(serializationException);
                }
                // The reader detects encoding from any byte-order mark, and the stream is rewound
                // before reading because the serializer leaves it at the end.
                using(StreamReader reader = new StreamReader(stream, true))

                { 
                    stream.Position = 0;

                    return reader.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// Stellt das gesamte Workssheet an Hand des aktuellen Workspaces als XML-String zur Verfügung
        /// </summary>
        public String SerializeCompleteWorksheetAsXml(bool serializeToBankordner, bool layoutOnly, ref SaveWorksheetAnswer saveWorksheetAnswer, out List<Exception> updateException)
        {
            // Always passes true for showMessageOnUpdateException, so update errors are displayed
            // to the user before the XML is produced.
            var element = this.SerializeCompleteWorksheet(serializeToBankordner, layoutOnly, ref saveWorksheetAnswer, true, out updateException);
            XmlSerializer serializer = new XmlSerializer(typeof(SingleWorksheetElement));
            
            using (Stream stream = MemoryHelper.CreateMemoryStream()) 
            {
                serializer.Serialize(stream, element);
                stream.Position = 0;
                using (StreamReader reader = new StreamReader(stream, true))
                {
                return reader.ReadToEnd();
            }
        }
            }
        /// <summary>
        /// Builds the data for one worksheet. The Version is always set, while style, Bankordner id
        /// and key are filled only in full mode. The control, dock and maximization parts come
        /// either from retained raw data or from fresh serialization. updateExceptions gathers
        /// failures from all stages.
        /// </summary>
        public SingleWorksheetElement SerializeCompleteWorksheet(bool serializeToBankordner, bool layoutOnly, ref SaveWorksheetAnswer saveWorksheetAnswer, bool showMessageOnUpdateException, out List<Exception> updateExceptions)
        {
            SingleWorksheetElement lastData = new SingleWorksheetElement();
            updateExceptions = new List<Exception>();
            lastData.Version = MainForm.WorkspaceVersion;
            if (!layoutOnly)
            {
                lastData.StyleData = SerializeWorksheetStyleAsXml();
                lastData.BankordnerId = BankOrdnerId;
                lastData.CompositeKey = WorkSheetKey;
            }
            // Retained raw data is re-emitted as-is, so no control serialization, hash comparison
            // or dialog happens for such a worksheet.
            if (serializationData != null)
            //Wenn z.B. das Bankordnerelement nicht (laut IsUserWriteable oder Existenz) deserialisiert werden kann
            //so werden die rohen Daten wieder serialisiert.
            {
                lastData.ControlData = SerializationData;
                lastData.DockData = UDMStream;
                lastData.MaximizationData = MaximizationStream;
            }
            else
            {
                WorksheetElementList controlList = new WorksheetElementList();
                //Zunächst die Serialisierung vornehmen
                this.SerializeControls(controlList, layoutOnly, ref saveWorksheetAnswer, out updateExceptions);
                // Bankordner update errors from the panes are shown once here, before the control
                // list itself is serialized.
                if (showMessageOnUpdateException && updateExceptions.Count > 0)
                {
                    this.groupForm.MainForm.ShowBankTreeUpdateExceptionMessage(updateExceptions);
                }

                Exception ex;
                lastData.ControlData = SerializeControlListDataAsXml(controlList, out ex);

                if (ex != null)
                {
                    updateExceptions.Add(ex);
                }

                lastData.DockData = SerializeDockManagerDataAsXml();
                lastData.MaximizationData = GroupForm.SerializeMaximizationStatus();

                //überprüfen, ob die serialisierten Daten im Widerspruch zu den Bankordnerdaten steht. Wenn ja, soll ein Dialog, der
                //die Einsparung verhindert, eingeleitet werden.
                if (!layoutOnly && 
                    !string.IsNullOrEmpty(controlDataHash) && 
                    !serializeToBankordner && 
                    this.groupForm.MainForm.IsBankOrdnerIdExists(lastData.BankordnerId))
                {
                    // This check only runs when OriginBankordnerControlData was set, the call is
                    // not a save to the Bankordner and the id still exists. It also requires full
                    // mode, which guarantees that StyleData and CompositeKey were filled. A
                    // difference in any of the four hashes counts as a change.
                    if (!controlDataHash.Equals(this.computeHash(lastData.ControlData)) ||
                        !dockDataHash.Equals(this.computeHash(lastData.DockData)) ||
                        !styleDataHash.Equals(this.computeHash(lastData.StyleData)) ||
                        !compositeKeyHash.Equals(this.computeHash(lastData.CompositeKey)))
                    {
                        // As in SerializeControls, an answer carried in from earlier panes or
                        // worksheets suppresses the dialog unless it is No, Yes or None.
                        if (saveWorksheetAnswer == SaveWorksheetAnswer.No ||
                            saveWorksheetAnswer == SaveWorksheetAnswer.Yes ||
                            saveWorksheetAnswer == SaveWorksheetAnswer.None)
                        {
                            string text = string.Format(Translator.Translation("FRAME.WORKSPACE_Lesezeichen wurde verändert"), Tab.Text) +
                                          Environment.NewLine +
                                          Translator.Translation("FRAME.WORKSPACE_EintragAktualisieren");
                            string title = Translator.Translation("FRAME.MAINFORM_Lesezeichen Aktualisierung");
                            SaveWorksheetChangesDialog dialog = new SaveWorksheetChangesDialog(text);
                            ThemeDialog.ShowConfigControl(dialog, title);
                            saveWorksheetAnswer = dialog.Answer;
                        }

                        switch (saveWorksheetAnswer)
                        {
                            case SaveWorksheetAnswer.No:
                            case SaveWorksheetAnswer.Yes:
                            {
                                List<Exception> exc = null;
                                // After updating the bookmark, the new data becomes the origin, so
                                // the stored hashes match and the next save finds no change.
                                this.GroupForm.MainForm.UpdateWorksheetBookmark(this, out exc);

                                this.OriginBankordnerControlData = lastData;

                                if (exc.Count > 0)
                                {
                                    updateExceptions.AddRange(exc);
                                }

                                break;
                            }
                        }
                    }
                }
            }
            
            return lastData;
        }

        /// <summary>
        /// deserialisiert aus diesem String den WS
        /// </summary>
        /// <param name="xml"></param>
        public static SingleWorksheetElement DeserializeFromXml(String xml)
        {
            // A null argument makes StringReader throw. The result is a new element unrelated to
            // any live tab.
            TextReader reader = new StringReader(xml);
            XmlSerializer serializer = new XmlSerializer(typeof(SingleWorksheetElement));
            SingleWorksheetElement lastData = serializer.Deserialize(reader) as SingleWorksheetElement;
            reader.Close();
            return lastData;
        }

        public static void CopyTo(Stream src, Stream dest)
        {
            // Copies in 4096-byte chunks until Read returns 0, which marks the end of the source
            // stream.
            byte[] bytes = new byte[4096];

            int cnt;

            while ((cnt = src.Read(bytes, 0, bytes.Length)) != 0)
            {
                dest.Write(bytes, 0, cnt);
            }
        }

        /// <summary>
        /// Encodes the string as UTF-8 and gzips it into a memory stream.
        /// </summary>
        public static byte[] Compress(string str)
        {
            byte[] source = Encoding.UTF8.GetBytes(str);
            using (Stream sourceStream = MemoryHelper.CreateMemoryStream(source))
            using (Stream destinationStream = MemoryHelper.CreateMemoryStream())
            {
                // The GZipStream must be disposed before ToArray; disposal writes the final block
                // and trailer, and reading earlier would give truncated data.
                using (GZipStream zipStream = new GZipStream(destinationStream, CompressionMode.Compress))
            {
                CopyTo(sourceStream, zipStream);
            }
                return MemoryHelper.ToArray(destinationStream);
            }
        }

        /// <summary>
        /// Reverses Compress: gunzips the bytes completely, then decodes the result as UTF-8. Input
        /// that is not gzip data makes GZipStream throw.
        /// </summary>
        public static string Decompress(byte[] bytes)
        {
            using (var gzStream = MemoryHelper.CreateMemoryStream(bytes))
            using (var resultStream = MemoryHelper.CreateMemoryStream())
            {
                using (GZipStream zipStream = new GZipStream(gzStream, CompressionMode.Decompress))
                {
                    CopyTo(zipStream, resultStream);
                }
                return Encoding.UTF8.GetString(MemoryHelper.ToArray(resultStream));
            }
        }

        public SingleWorksheetElement SerializableProperties
        {
            get
            {
                // Runs a full, non-layout serialization with a fresh None answer. Reading this
                // property can therefore open the change dialog and trigger bookmark updates.
                // Errors are shown to the user, and the list is then discarded.
                var dummy = SaveWorksheetAnswer.None;
                List<Exception> exceptions;
                return SerializeCompleteWorksheet(false, false, ref dummy, true, out exceptions);
            }
        }

        /// <summary>
        /// Always reports ControlType.All.
        /// </summary>
        public ControlType ControlType
        {
            get { return ControlType.All; }
        }

        /// <summary>
        /// Disposal is delegated to the attached form; the tab is left to its owner.
        /// </summary>
        public void Dispose()
        {
            groupForm.Dispose();
        }
   }

    
}
