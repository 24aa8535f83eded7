/*
 * Saves and loads workspaces. A workspace is a WorkspaceFiles dataset whose rows describe
 * worksheets through style, control and dock data, or through file names. Saving writes the
 * dataset as XML to a temp workspace.txt, zips it into a numbered part, and hands oversized parts
 * to SplitAndSaveWorkspace. Loading unzips or reads that XML, then builds one worksheet per row,
 * either from Bankordner control data or from the row's own streams, and either at once or lazily.
 * The loops share the fields numberOfWorkspaceParts, isWorkspaceLoading, the break flags and
 * loadWorkspaceScreen, and the field server stays suspended while sheets are rebuilt.
 */
using System;
using MarketManager.Ui.Frame.Controls;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using Infragistics.Win.UltraWinDock;
using MarketManager.Core;
using MarketManager.Ui.Frame.Serialize;
using MarketManager.Ui.Frame.Workspace.Serialize;
using MarketManager.Ui.Look.Controls;
using MarketManager.Ui.Main.Style;
using MarketManager.Ui.Serialization;
using BRANODOR.Workspace;
using BRANODOR.Workspace.Serialize;
using Serial = BRANODOR.Workspace.Serialize;
using Xceed.FileSystem;
using Xceed.Zip;

namespace MarketManager.Ui.Frame {
    /// <summary>
    /// This is the main form.
    /// </summary>
    public partial class MainForm : Form, IMainUi, MarketManager.Ui.Tools.IToolEventHandler, MarketManager.Data.IDataContextOwner {
        #region Serialization

        #region Save

        /// <summary>
        /// Reads a workspace description from a plain XML text file into a new WorkspaceFiles. The
        /// reader is disposed before returning, and open or parse errors propagate to the caller.
        /// </summary>
        private WorkspaceFiles LoadWorkspace(string fileName)
        {
            WorkspaceFiles workspace = new WorkspaceFiles();

            using (StreamReader infile = new StreamReader(fileName))
            {
                workspace.ReadXml(infile);
            }

            return workspace;
        }

        /// <summary>
        /// Writes the workspace as one numbered zip part next to zipFileName. If the result is too
        /// large, it undoes that part and delegates to SplitAndSaveWorkspace.
        /// </summary>
        private void SaveWorkspace(WorkspaceFiles workspace,string zipFileName,string txtFileName)
        {           
            // ContainsSelectedWorksheet only does a text search. When no row carries the selected
            // marker, the second row (index 1) is marked by string replacement, so this branch
            // expects at least two rows and that row's StyleStream to contain the exact unselected
            // marker.
            if (!ContainsSelectedWorksheet(workspace))
            {
                //If the selected worksheet is in the other parts of split file, than no worksheet is seleceted
                workspace.Files[1].StyleStream = workspace.Files[1].StyleStream.Replace("<IsSelected>false</IsSelected>", "<IsSelected>true</IsSelected>");                
            }

            // Strips zipExtention from the end and inserts the part counter before it. The counter
            // is post-incremented: with numberOfWorkspaceParts at 0, "base" + zipExtention becomes
            // "base_0" + zipExtention and the field becomes 1. Remove throws if zipFileName is
            // shorter than zipExtention.
            string zipFileNameWithCounter = zipFileName.Remove(zipFileName.Length - zipExtention.Length) + String.Format("_{0}" + zipExtention, numberOfWorkspaceParts++);
            
            ZipAndSaveWorkspace(workspace, zipFileNameWithCounter);

            // The size check runs on the archive already written to disk. An oversized part is
            // deleted and the counter rolled back, so the number is reused, and the split path
            // then gets the unsuffixed names.
            if (IsWorkspaceTooBig(zipFileNameWithCounter))
            {
                File.Delete(zipFileNameWithCounter);
                numberOfWorkspaceParts--;

                SplitAndSaveWorkspace(zipFileName, txtFileName);
            }
        }

        /// <summary>
        /// Plain substring match, so it depends on the flag being serialized exactly as
        /// "&lt;IsSelected&gt;true&lt;/IsSelected&gt;" with no whitespace inside. An empty Files
        /// collection yields false.
        /// </summary>
        private bool ContainsSelectedWorksheet(WorkspaceFiles workspace)
        {
            return workspace.Files.Any(file => file.StyleStream.Contains("<IsSelected>true</IsSelected>"));
        }

        /// <summary>
        /// The XML always goes to the fixed name workspace.txt in the temp workspace folder, so
        /// each call overwrites the previous one. LoadApplication later extracts a file of that
        /// same name from the zip. Despite its name, tempDirectory holds the full file path after
        /// the Combine.
        /// </summary>
        private void ZipAndSaveWorkspace(WorkspaceFiles workspace, string zipFileName)
        {
            // zip & save workspace
            string tempDirectory = AppUtils.Settings.GetDirectory(MarketManager.Core.Settings.Directory.TempWorkspace);
            tempDirectory = System.IO.Path.Combine(tempDirectory, "workspace.txt");

            workspace.WriteXml(tempDirectory);

            DiskFile txtFile = new DiskFile(tempDirectory);
            DiskFile wssFile = new DiskFile(zipFileName);

            ZipArchive wssContent = new ZipArchive(wssFile);

            // The archive changes are made inside a BeginUpdate/EndUpdate pair, and the copy is
            // committed to zipFileName at EndUpdate; the true argument lets an existing
            // workspace.txt entry be replaced.
            wssContent.BeginUpdate();
            txtFile.CopyTo(wssContent, true);
            wssContent.EndUpdate();
        }

        /// <summary>
        /// Rotates numbered backups named fileName + "__backup_" + index. With count N, the loop
        /// copies __backup_{i-1} over __backup_i for i from N-1 down to 1, then copies the current
        /// file to __backup_0. Example N=3: backup_1→backup_2, backup_0→backup_1, file→backup_0.
        /// Going from the highest index down overwrites the oldest copy before its source is itself
        /// replaced.
        /// </summary>
        private void CreateBackupWorkspaceFiles(string fileName)
        {
            // Stays 0 when ApplicationSettings is null or the setting is outside 1 to 10. With 0
            // or 1 the loop body never runs and only __backup_0 is written.
            int MAX_BACKUP_FILE_COUNT_CONST = 0;
            if (AppUtils.ApplicationSettings != null)
            {
                int result = AppUtils.Settings.GetInt("BACKUP_WORKSPACE_COUNT", 2);
               
                switch (result)
                {
                    case 2:
                        MAX_BACKUP_FILE_COUNT_CONST = 2;
                        break;
                    default:
                        if (result > 0 && result < 11)
                        {
                            MAX_BACKUP_FILE_COUNT_CONST = result;
                        }
                        else
                        {
                            result = 2;
                        }
                        break;
                }
            }

            // Loop bound is N-1, so the highest backup index kept is N-1, giving N backup files in
            // total.
            for (int i = MAX_BACKUP_FILE_COUNT_CONST - 1; i > 0; i--)
            {
                string fName = fileName + "__backup_" + (i - 1);
                string fNameBackup = fileName + "__backup_" + i;

                CreateSingleBackupFile(fName, fNameBackup);
            }
            CreateSingleBackupFile(fileName, fileName + "__backup_0");
        }

        /// <summary>
        /// Copies with overwrite only when the source exists, so a missing source is skipped
        /// silently. Any IO error is logged, not thrown, so one failed copy does not stop the
        /// rotation in CreateBackupWorkspaceFiles.
        /// </summary>
        public void CreateSingleBackupFile(string fileName, string backupFileName)
        {
            try
            {
                if (File.Exists(fileName))
                {
                    File.Copy(fileName, backupFileName, true);
                }
            }
            catch (Exception exp)
            {
                AppUtils.Logger.Info("Erstellen Fehler beim erstellen der Backup Dateien vom Workspace '" + fileName + "'.");
                AppUtils.Logger.Info(exp); ;
            }
        }

        /// <summary>
        /// Returns the part after the last backslash. "C:\dir\file.txt" gives "file.txt", a
        /// trailing backslash as in "C:\dir\" gives "", and a name with no backslash (index -1) is
        /// returned whole.
        /// </summary>
        private string getFileNameWithoutDir(string fileName)
        {
            int lastindex = fileName.LastIndexOf(@"\");
            string fName = "";

            if (lastindex + 1 < fileName.Length)
                fName = fileName.Substring(lastindex + 1);

            return fName;
        }

        /// <summary>
        /// Returns everything up to and including the last backslash. "C:\dir\file.txt" gives
        /// "C:\dir\", and a name without a backslash gives "".
        /// </summary>
        private string getDirectory(string fileName)
        {
            string dName = "";

            int lastindex = fileName.LastIndexOf(@"\");
            if (lastindex >= 0)
                dName = fileName.Substring(0, lastindex + 1);

            return dName;
        }

        /// <summary>
        /// Extracts the bare name between the last backslash and the last dot. "C:\dir\file.txt":
        /// backslash 6, dot 11, count 4, giving "file".
        /// </summary>
        private string getFileNameWithoutDirAndExt(string fileName)
        {
            int lastindex = fileName.LastIndexOf(@"\");
            int lastindexExt = fileName.LastIndexOf('.');

            int count = lastindexExt - lastindex - 1;

            // A dot that sits before the last backslash belongs to a folder, so the rest after the
            // backslash is taken. In "C:\d.x\file" the backslash is at 6 and the dot at 4, so
            // count = 11-6-1 = 4, giving "file".
            if (lastindexExt - lastindex -1 < 0 && lastindex >= 0)
                count = fileName.Length - lastindex - 1;

            // No backslash and no dot: count becomes -1, so the whole length is used instead.
            // "file" stays "file", while "file.zip" already gets count 4 from the first formula.
            if (lastindexExt - lastindex - 1 < 0 && lastindex == -1)
                count = fileName.Length;

            string fName = fileName.Substring(lastindex + 1, count);

            return fName;
        }

        /// <summary>
        /// Copies the panel's caption settings onto the element. A null panel leaves the element
        /// untouched.
        /// </summary>
        void ProcessUserCaptionSettings(BRANODOR.Workspace.Serialize.WorksheetElement element, QuickAccessPanel qap)
        {
            if (qap != null)
            {
                element.IsUserCaption = qap.IsUserCaption;
                element.UserCaption = qap.UserCaption;
            }
        }

        /// <summary>
        /// Serializes the list to fileName, creating or truncating the file first. A serialization
        /// error is logged and shown to the user with the file name formatted into the translated
        /// text, not rethrown; the using block still closes the stream.
        /// </summary>
        public void SerializeControlList(string fileName, BRANODOR.Workspace.Serialize.WorksheetElementList controlList)
        {
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(Serial.WorksheetElementList));

            using (Stream stream = File.Open(fileName, FileMode.Create))                      
            {
                try
                {
                    xmlSerializer.Serialize(stream, controlList);
                }
                catch (Exception exception)
                {
                    AppUtils.Logger.Info(exception);
                    ThemeMessageBox.ShowError(this, string.Format(Translator.Translation("FRAME.MAINFORM_Beim speichern der Worksheet ControlList ist ein Fehler aufgetreten"), fileName) +
                        Environment.NewLine + Translator.Translation("FRAME.MAINFORM_Die Workspace wird nicht mehr korrekt geladen werden"));
                }
            }
        }

        #endregion

        #region Load

        /// <summary>
        /// Load
        /// </summary>
        public SingleTabStyle LoadWorksheetStyleFromXml(string xml)
        {
            // Any parse error is logged and yields null. A root that deserializes to something
            // other than SingleTabStyle also yields null through the 'as' cast. A new serializer
            // is built on every call.
            try
            {
                using (TextReader infile = new StringReader(xml))
                {
                    XmlSerializer xmlSerializer =
               new XmlSerializer(typeof(MarketManager.Ui.Main.Style.SingleTabStyle));

                    return xmlSerializer.Deserialize(infile) as MarketManager.Ui.Main.Style.SingleTabStyle;
                }
            }
            catch (Exception ex)
            {
                AppUtils.Logger.Info(ex);
            }

            return null;
        }

        /// <summary>
        /// Load
        /// </summary>
        public SingleTabStyle LoadWorksheetStyle(string fileName)
        {
            // Same as LoadWorksheetStyleFromXml but reads from a file. A missing or locked file is
            // caught by the same handler and also returns null.
            try
            {
                using (Stream stream = File.Open(fileName, FileMode.Open))
                {
                    XmlSerializer xmlSerializer =
                new XmlSerializer(typeof(MarketManager.Ui.Main.Style.SingleTabStyle));

                    return xmlSerializer.Deserialize(stream) as MarketManager.Ui.Main.Style.SingleTabStyle;
                }
            }
            catch (Exception ex)
            {
                AppUtils.Logger.Info(ex);
            }

            return null;
        }

        /// <summary>
        /// Load
        /// </summary>
        public Serial.WorksheetElementList DeserializeControlList(string fileName)
        {
            // Errors are handled at two levels. Open failures are swallowed without logging,
            // deserialization failures are logged, and in both cases null is returned. The finally
            // closes the stream only if it was opened.
            Serial.WorksheetElementList result = null;
            Stream elementFile = null;

            try
            {
                try
                {
                    elementFile = File.Open(fileName, FileMode.Open);
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(Serial.WorksheetElementList));

                    try
                    {
                        result = xmlSerializer.Deserialize(elementFile) as Serial.WorksheetElementList;
                    }
                    catch (Exception ex) { AppUtils.Logger.Info(ex); }
                }
                catch (Exception)
                {
                }
            }
            finally
            {
                if (elementFile != null)
                    elementFile.Close();
            }
            return result;
        }

        /// <summary>
        /// Load
        /// </summary>
        public Serial.WorksheetElementList DeserializeControlStreamList(string str)
        {
            // The string is encoded to UTF-8 bytes and read back through a UTF-8 StreamReader.
            // Inner deserialization errors are logged, outer ones swallowed, and null is returned
            // on either.
            Serial.WorksheetElementList result = null;
            MemoryStream elementFile = null;
            TextReader textReader = null;
            byte[] byteArray = null;
            try
            {
                try
                {
                    byteArray = Encoding.UTF8.GetBytes(str);
                    elementFile = new MemoryStream(byteArray);
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(Serial.WorksheetElementList));
                    textReader = new StreamReader(elementFile, Encoding.UTF8);
                    try
                    {
                        result = xmlSerializer.Deserialize(textReader) as Serial.WorksheetElementList;
                    }
                    catch (Exception ex)
                    {
                        AppUtils.Logger.Info(ex);
                    }
                }
                catch (Exception)
                {
                }
            }
            finally
            {
                if (elementFile != null)
                    elementFile.Close();
                if (textReader != null)
                    textReader.Close();
            }
            return result;
        }

        /// <summary>
        /// Load
        /// </summary>
        private void LoadApplication()
        {
            // Pending application data is saved before the dialog opens. workspaceFileName changes
            // only when the user confirms, and the full collection runs whether or not a file was
            // chosen.
            SaveAllApplicationData();
            OPEN_DIALOG.InitialDirectory = AppUtils.Settings.GetDirectory(MarketManager.Core.Settings.Directory.Workspace);
            OPEN_DIALOG.Title = AppUtils.Translations[OPEN_DIALOG.Title];
            if (OPEN_DIALOG.ShowDialog(this) == DialogResult.OK)
            {
                workspaceFileName = OPEN_DIALOG.FileName;
                LoadApplication(OPEN_DIALOG.FileName);
                EnableDisableSaveMenuItem(true);                
            }
            MarketManager.Ui.Frame.Utils.MemoryHelper.GcFullCollect();          
        }

        /// <summary>
        /// Load
        /// </summary>
        /// <param name="_fileName"></param>
        private void LoadApplication(string _fileName)
        {
            // Field server request processing is suspended here and resumed in the finally. The
            // main tab is hidden and isWorkspaceLoading is raised for the whole rebuild.
            loadWorkspaceScreen.ShowConvertTexts = false;
            WorkspaceFiles workspace = new WorkspaceFiles();
            MainUi.Instance.DataCore.FieldServer.SuspendRequestProcessing();
            SaveAllApplicationData();
            breakLoadingdueFutureVersion = false;
            MAIN_TAB.Visible = false;
            isWorkspaceLoading = true;
            AppUtils.Logger.Info("start loading workspace '" + _fileName + "'...");
            AppUtils.Logger.Info("Use LazyLoading = " + AppUtils.Settings.GetBool("USE_LAZY_LOADING", true));

            try
            { 
                //Overlay muss über Hauptmodale Forms kommen
                ShowOverlay(MainFormOverlay.Trigger.Serialisation);               

                // splash screen for loading process
                loadWorkspaceScreen.Reset();
                loadWorkspaceScreen.Show();
                loadWorkspaceScreen.Refresh();

                // Existing sheets are removed before any row is read, so a failed read leaves an
                // empty workspace rather than the old one.
                RemoveAllWorkSheets();

                workspace.Clear();

                // set local filENames

                workspaceFilesFileName = _fileName;
                // The title and history are updated before reading, so they show the new name even
                // if the read below fails.
                workspaceFileName = _fileName;
                SetFormTitle();
                UpdateWorkspaceHistory(false);
                // read serialization files infos
                string oldWorkspaceFilesFileName = workspaceFilesFileName;
                try
                {
                    string zippedFilesPath = "";

                    // A zipped workspace is extracted into the temp workspace folder, and the
                    // workspace.txt written by ZipAndSaveWorkspace is read from there. A leftover
                    // copy is deleted first, so an archive without that entry makes the
                    // StreamReader fail instead of reading stale data.
                    if (workspaceFilesFileName.EndsWith(zipExtention))
                    {
                        string fileNameNoExt = getFileNameWithoutDirAndExt(workspaceFilesFileName);

                        zippedFilesPath = AppUtils.Settings.GetDirectory(MarketManager.Core.Settings.Directory.TempWorkspace);
                        string strFileName = System.IO.Path.Combine(zippedFilesPath, @"workspace.txt");
                        if (File.Exists(strFileName))
                        {
                            File.Delete(strFileName);
                        }

                        DiskFile txtWorkspaceFile = new DiskFile(workspaceFilesFileName);
                        ZipArchive wsContent = new ZipArchive(txtWorkspaceFile);

                        DiskFolder zipDir = new DiskFolder(zippedFilesPath);
                        wsContent.CopyFilesTo(zipDir, true, true);

                        using (StreamReader infile = new StreamReader(strFileName))
                        {
                            workspace.ReadXml(infile);
                        }
                    }
                    else
                        workspace.ReadXml(workspaceFilesFileName);
                }
                catch (Exception exception)
                {
                    // A read failure is reported but not rethrown. The loop below then runs over
                    // whatever rows were read, possibly none.
                    ThemeMessageBoxNonModal.ShowError(this, AppUtils.Translations["FRAME.LOAD_APPLICATION_Eine Datei für die Workspaces"] + oldWorkspaceFilesFileName + AppUtils.Translations["FRAME.LOAD_APPLICATION_konnte nicht geladen werden"]);
                    AppUtils.Logger.Info(exception);
                }

                var fileInfo = new FileInfo(_fileName);
                bool anyOtherDir = false;
                BRANODOR.Workspace.Worksheet selectedWorkSheet = null;

                loadWorkspaceScreen.ShowWorkspaceBar = true;
                // The progress maximum is rows minus one, clamped to 0 for an empty table.
                loadWorkspaceScreen.SetWorkspaceMaximum(Math.Max(0, workspace.Files.Rows.Count - 1));
                // A single DeserializeInfoList is shared by every sheet of this load.
                BRANODOR.Workspace.Serialize.DeserializeInfoList deserializeInfoList = new BRANODOR.Workspace.Serialize.DeserializeInfoList();
                List<WorksheetElement> listMatrix = new List<WorksheetElement>();
                // The version comes from the first Versions row, or is empty if there are none.
                string workspaceVersion = workspace.Versions.Count > 0 ? workspace.Versions[0].Version : "";
                foreach (WorkspaceFiles.FilesRow file in workspace.Files.Rows)
                {
                    bool noBankordnerData = file.IsBankordnerIdNull()
                    && file.IsCompositeKeyNull()
                    && file.IsStyleStreamNull()
                    && file.IsUDMStreamNull();


                    string styleFilePath = Path.Combine(
                        AppUtils.Settings.GetDirectory(MarketManager.Core.Settings.Directory.Serialization),
                        file.FileName + "S");
                    string controlFilePath = "";

                    // Note the two similar names: fileInfo is the workspace file and fileinfo is
                    // the row's style name. A relative style name is therefore looked up by its
                    // bare name in the workspace file's folder.
                    if (!file.IsAbsolutFileNameNull())
                    {
                        styleFilePath = file.AbsolutStyleFileName;
                    }
                    else
                    {
                        FileInfo fileinfo = new FileInfo(file.StyleFileName);
                        styleFilePath = fileInfo.DirectoryName + "\\" + fileinfo.Name;
                    }

                    if (!file.IsControlFileNameNull())
                        controlFilePath = file.ControlFileName;

                    string filePath = Path.Combine(
                        AppUtils.Settings.GetDirectory(MarketManager.Core.Settings.Directory.Serialization),
                        file.FileName);

                    // With an absolute name, the row's folder is compared case-insensitively with
                    // the workspace file's folder. Once any row differs, anyOtherDir stays true
                    // for all remaining rows.
                    if (!file.IsAbsolutFileNameNull())
                    {
                        filePath = file.AbsolutFileName;
                        FileInfo info = new FileInfo(file.AbsolutFileName);


                        string toCompareDir = fileInfo.DirectoryName;
                        string infoCompDir = info.DirectoryName;
                        if (!toCompareDir.ToUpper().Equals(infoCompDir.ToUpper()))                        
                            anyOtherDir = true;
                    }
                    else
                    {
                        FileInfo fileinfo = new FileInfo(file.FileName);
                        filePath = fileInfo.DirectoryName + "\\" + fileinfo.Name;
                    }
                    // When rows point to another folder, the worksheet, style and control paths
                    // are rebased onto the workspace file's folder, keeping only their file names.
                    // The rewritten paths are also stored back into the row.
                    if (anyOtherDir)
                    {
                        FileInfo wsFileInfo = new FileInfo(workspaceFilesFileName);

                        FileInfo compFileInfo = new FileInfo(filePath);
                        FileInfo fileInfoWD = new FileInfo(filePath);
                        FileInfo fileInfoSD = new FileInfo(styleFilePath);
                        string sFileName = fileInfoWD.FullName.Replace(fileInfoWD.DirectoryName, "");
                        string sConFileName = fileInfoSD.FullName.Replace(fileInfoSD.DirectoryName, "");
                        filePath = wsFileInfo.DirectoryName + "\\" + sFileName;
                        styleFilePath = wsFileInfo.DirectoryName + "\\" + sConFileName;


                        if (controlFilePath.Length > 0)
                        {
                            FileInfo ccFileInfo = new FileInfo(controlFilePath);
                            string sCFileNames = ccFileInfo.FullName.Replace(ccFileInfo.DirectoryName, "");
                            controlFilePath = wsFileInfo.DirectoryName + "\\" + sCFileNames;
                            file.ControlFileName = controlFilePath;
                        }
                        file.AbsolutFileName = filePath;
                        file.AbsolutStyleFileName = styleFilePath;
                    }


                    // read style
                    SingleTabStyle style = null;

                    // Inline style XML takes precedence. The style file is only read when the row
                    // has some link data; otherwise style stays null and the tab name stays empty.
                    if (file.StyleStream != null && file.StyleStream.Length > 0)
                    {
                        style = LoadWorksheetStyleFromXml(file.StyleStream);
                    }
                    else if (!noBankordnerData)
                    {
                        style = LoadWorksheetStyle(styleFilePath);
                    }

                    string name = "";
                    if (style != null)
                    {
                        name = style.TAB_NAME;
                    }

                    BRANODOR.Workspace.Worksheet sheet = null;


                    // Reset for each row. A row without ControlFileName sets it, and the check
                    // after this block then stops the whole loop.
                    breakLoadingdueIncompatibleVersion = false;

                    if (controlFilePath.Length == 0)
                    {
                        breakLoadingdueIncompatibleVersion = true;
                    }
                    else
                    {
                        try
                        {

                            bool _bankordnerLoadSuccessfull = false;
                            bool _bankordnerLoadFailed = false;
                            bool _useLazyLoading = AppUtils.Settings.GetBool("USE_LAZY_LOADING", true);

                            // Bankordner path. With lazy loading the sheet only stores the raw
                            // control and dock data, with empty file, tab and control names, for
                            // later deserialization. Otherwise LoadWorkSheet154 builds it now and
                            // the composite key, if any, is applied.
                            if (!file.IsBankordnerIdNull() && !String.IsNullOrEmpty(file.BankordnerId))
                            {

                                
                                BankordnerControlData _controlData = LoadControlDataFromBankordner(file.BankordnerId);

                                if (_controlData.loaded == true)
                                {
                                    
                                    var content = _controlData.controlData;
                                    sheet = AddWorksheet();
                                    SingleWorksheetElement deserializedComposite = BRANODOR.Workspace.Worksheet.DeserializeFromXml(content);
                                    
                                    if (_useLazyLoading)
                                    {
                                        sheet.SerializationData =
                                            deserializedComposite.ControlData;
                                        sheet.FileName = "";
                                        sheet.TabName = "";
                                        sheet.ControlFileName = "";
                                        sheet.DeserializeInfoList =
                                            deserializeInfoList;
                                        sheet.UDMStream = deserializedComposite.DockData;
                                        sheet.WorkspaceVersion =
                                            workspaceVersion;
                                        sheet.BankOrdnerId = file.BankordnerId;
                                        sheet.MaximizationStream = file.MaximizationStream;
                                    }
                                    else
                                    {
                                        sheet =
                                            LoadWorkSheet154(sheet,
                                                "",
                                                "",
                                                "",
                                                deserializeInfoList,
                                                deserializedComposite.ControlData,
                                                deserializedComposite.DockData,
                                                workspaceVersion,
                                                file.BankordnerId, null);

                                        if (!String.IsNullOrEmpty(deserializedComposite.CompositeKey))
                                        {
                                            SetWorksheetCompositeKey(sheet, deserializedComposite.CompositeKey);
                                        }
                                    }
                                    _bankordnerLoadSuccessfull = true;
                                    // The deserialized composite is kept on the sheet in both the
                                    // lazy and the eager case.
                                    sheet.OriginBankordnerControlData = deserializedComposite;
                                }
                                else
                                {
                                    _bankordnerLoadFailed = true;
                                }

                            }

                            if (!_bankordnerLoadSuccessfull)
                            {
                                // Rows without any link data are deserialized as unlinked
                                // elements. The continue skips the rest of the body, so these rows
                                // create no sheet, apply no style, do not advance the progress bar
                                // and skip the version checks.
                                if (file.IsBankordnerIdNull() && file.IsCompositeKeyNull() && file.IsStyleStreamNull() && file.IsUDMStreamNull())
                                {
                                    LoadUnlinkedWorksheetElements(file.ControlStream);
                                    continue;
                                }
                                else
                                {
                                    sheet = AddWorksheet();
                                    // Same split as the Bankordner path, but using the row's
                                    // control stream, dock stream, paths, tab name and composite
                                    // key.
                                    if (_useLazyLoading)
                                    {
                                        sheet.SerializationData =
                                             file.ControlStream;
                                        sheet.FileName =
                                            filePath;
                                        sheet.TabName = name;
                                        sheet.ControlFileName =
                                            controlFilePath;
                                        sheet.DeserializeInfoList =
                                            deserializeInfoList;
                                        sheet.UDMStream = file.UDMStream;
                                        sheet.WorkspaceVersion =
                                            workspaceVersion;
                                        sheet.BankOrdnerId = file.BankordnerId;
                                        sheet.MaximizationStream = file.MaximizationStream;
                                    }
                                    else
                                    {
                                        sheet = LoadWorkSheet154(sheet,
                                                      filePath,
                                                      name,
                                                      controlFilePath,
                                                      deserializeInfoList,
                                                      file.ControlStream,
                                                      file.UDMStream,
                                                      workspaceVersion,
                                                      file.BankordnerId,
                                                      file.MaximizationStream);

                                        if (!file.IsCompositeKeyNull() && !String.IsNullOrEmpty(file.CompositeKey))
                                        {
                                            SetWorksheetCompositeKey(sheet, file.CompositeKey);
                                        }
                                    }
                                }
                            }

                            sheet.DeserializeFromBankordnerFailed = _bankordnerLoadFailed;
                        }
                        catch (Exception exception)
                        {
                            // Errors while building one sheet are logged and loading moves on to
                            // the next steps for this row.
                            AppUtils.Logger.Info(exception);
                        }
                    }

                    // future version of the workspace

                    if (breakLoadingdueFutureVersion)
                    {
                        loadWorkspaceScreen.Visible = false;
                        ThemeMessageBox.ShowError(this, Translator.Translation("FRAME.MAINFORM_Workspace wurde mit einer späteren Version erstellt") + Environment.NewLine + Translator.Translation("FRAME.MAINFORM_Der Workspace wird nicht geladen"));
                        break; // break the for loop.
                    }

                    if (breakLoadingdueIncompatibleVersion)
                    {
                        loadWorkspaceScreen.Visible = false;
                        ThemeMessageBox.ShowError(this, Translator.Translation("FRAME.MAINFORM_Workspace wurde mit einer älteren Version erstellt") + Environment.NewLine + Translator.Translation("FRAME.MAINFORM_Workspace nicht geladen an Kundenservice wenden"));
                        break; // break the for loop.                       
                    }

                    // update splash screen
                    loadWorkspaceScreen.IncrementWorkspaceProgress();

                    if (style != null)
                    {
                        // In convert mode, each single '&' in the tab name is doubled so the tab
                        // shows a literal ampersand instead of a mnemonic. "A&B" becomes "A&&B". A
                        // trailing "A&" is left unchanged because nothing follows the ampersand.
                        if (loadWorkspaceScreen.ShowConvertTexts)
                        {
                            if (style.TAB_NAME.Contains("&"))
                            {
                                string s = style.TAB_NAME;
                                int i = 0;
                                while (i < s.Length)
                                {
                                    i = s.IndexOf("&", i);
                                    if (i == -1)
                                        break;

                                    if (i + 1 < s.Length && s[i+1] != '&')
                                    {
                                        s = s.Insert(i + 1, "&");
                                        i+=1;
                                    }
                                    i += 1;
                                }
                                style.TAB_NAME = s;
                            }
                        }

                        sheet.Style = style;

                        // If several styles are marked selected, the last one read wins.
                        if (style.IsSelected)
                        {
                            selectedWorkSheet = sheet;
                        }
                    }

                    // On cancel, the flag is cleared and an empty workspace is created. The
                    // finally still restores the UI and resumes the field server, but the steps
                    // after it (permissions, feed connections, notifications) are skipped.
                    if (IsCancelingDeserialization)
                    {
                        cancelDeserialization = false;
                        NewWorkspace();                         
                        return;
                    }
                }

                // Only a load that did not stop on a version error clears the tab selection,
                // applies tab styles and restores the selected sheet.
                if (!breakLoadingdueFutureVersion && !breakLoadingdueIncompatibleVersion)
                {
                    MAIN_TAB.SelectedTab = null;

                    ApplyTabStyles();
                    loadWorkspaceScreen.Hide();

                    if (selectedWorkSheet != null)
                    {
                        selectedWorksheet = selectedWorkSheet;
                    }

                    isWorkspaceLoading = false;
                }

                // HasChanged is cleared even after a version break, so the partially loaded
                // workspace counts as unchanged.
                HasChanged = false;

                // For every loaded sheet, the dock close button is hidden and each
                // QuickAccessPanel's Maximized mirrors its pane. Maximized panels get their plain
                // title, and the tab appearance is reapplied with the style's font if it has one.
                foreach (BRANODOR.Workspace.Worksheet wsheet in worksheets)
                {
                    wsheet.GroupForm.UDM.ShowCloseButton = false;
                    foreach (DockableControlPane pane in wsheet.GroupForm.UDM.ControlPanes)
                    {
                        if (pane.Control is QuickAccessPanel)
                        {
                            (pane.Control as QuickAccessPanel).Maximized = pane.Maximized;
                        }
                        if (pane.Maximized && pane.Control is QuickAccessPanel)
                        {
                            SetWindowTitle(pane, (pane.Control as QuickAccessPanel).PlainTitle);
                        }
                    }
                    MarketManager.Ui.Look.FontInfo? fontInfo = null;
                    if (wsheet.Style.FontMmf4 != null)
                    {
                        fontInfo = wsheet.Style.FontMmf4.FontInfo;
                    }
                    MarketManager.Ui.Look.AppearanceUtil.ApplyAppearance(wsheet.Tab, ThemeManager.ActiveTheme,
                        null, null, fontInfo, GetWorksheetImageId(wsheet));
                }

                SetTabSizes();
            }
            catch (Exception exception)
            {
                AppUtils.Logger.Info("LoadApplication: " + exception);
                ThemeMessageBoxNonModal.ShowError(this, AppUtils.Translations["FRAME.LOAD_APPLICATION_Eine Datei für die Workspaces"] + _fileName + AppUtils.Translations["FRAME.LOAD_APPLICATION_konnte nicht geladen werden"]);
            }
            finally
            {
                // Runs on success, error and cancel, so the loading flag, overlay, tab visibility,
                // splash and field server are always restored and the dataset is disposed.
                isWorkspaceLoading = false;
                HideOverlay();
                MAIN_TAB.Visible = true;
                AppUtils.Logger.Info("finished loading workspace '" + _fileName + "'...");
                // hide the splash screen
                loadWorkspaceScreen.Hide();
                MainUi.Instance.DataCore.FieldServer.ResumeRequestProcessing();
                workspace.Dispose();
            }
            EnableDisableControlsDuePermission();
            // Only sheets whose group form is visible are connected to the feed here.
            foreach (BRANODOR.Workspace.Worksheet workSheet in WorksheetList)
            {
                  if (workSheet.GroupForm.Visible)
                      ConnectWorksheetControlsToFeed(workSheet);
            }

            // Lets pending UI messages run before the notification controls are told they are
            // displayed.
            Application.DoEvents();

            foreach (BRANODOR.Workspace.Worksheet workSheet in worksheets)
            {
                List<IDisplayedNotificationControl> notficationControls = GetDisplayNotficationControls(workSheet);
                foreach (IDisplayedNotificationControl idisplay in notficationControls)
                    idisplay.ControlDisplayed();                    
            }

            // After a conversion, the user is informed and Save As is opened so the converted
            // workspace can be stored.
            if (loadWorkspaceScreen.ShowConvertTexts)
            {
                string summary = AppUtils.Translations["FRAME.MAINFORM_WorkspaceConvertedText"];
                string caption = AppUtils.Translations["FRAME.MAINFORM_WorkspaceConvertedCaption"];                
                ThemeMessageBox.ShowInformation(this, summary);
                SaveApplicationAs();
            }
        }

        /// <summary>
        /// Deserializes UnlinkedWorksheetElementList
        /// </summary>
        /// <param name="controlStream"></param>
        private UnlinkedWorksheetElementList DeserializeUnlinkedWorksheetElementList(string controlStream)
        {
            // The reader is created before the try, so a null controlStream throws to the caller.
            // Deserialization errors are logged, outer errors swallowed, and null is returned in
            // both cases; the reader is always closed.
            UnlinkedWorksheetElementList serializedElements = null;
            TextReader controlsFile = new StringReader(controlStream);

            try
            {
                try
                {
                    XmlSerializer xmlSerializer =
                        new XmlSerializer(typeof(UnlinkedWorksheetElementList));

                    try
                    {
                        serializedElements =
                            xmlSerializer.Deserialize(controlsFile) as UnlinkedWorksheetElementList;
                    }
                    catch (Exception exception)
                    {
                        AppUtils.Logger.Info(exception);
                    }
                }
                catch (Exception)
                { 
                }
            }
            finally
            {
                controlsFile.Close();
            }
            return serializedElements;
        }

        /// <summary>
        /// Rebuilds free-floating controls from an unlinked element list. Elements that are not
        /// UnlinkedWorksheetElement are ignored.
        /// </summary>
        private void LoadUnlinkedWorksheetElements(string controlStream)
        {
            UnlinkedWorksheetElementList serializedElements = DeserializeUnlinkedWorksheetElementList(controlStream);

            Look.AppearanceManager appearanceManager = themeManager.AppearanceManager;

            foreach (WorksheetElement element in serializedElements)
            {
                if (element is UnlinkedWorksheetElement)
                {
                    UnlinkedWorksheetElement unlinkedElement = element as UnlinkedWorksheetElement;

                    DeserializedWorksheetElement deserializedElement =
                            new DeserializedWorksheetElement(element, controlCreator, this);

                    Assembly _assembly = null;
                    try
                    {
                        // The type is resolved through the translated assembly and type names. A
                        // failed load is logged and leaves _assembly null, so the element is
                        // skipped by the check below.
                        _assembly = Assembly.Load(deserializedElement.TranslatedNames.AssemblyName);
                    }
                    catch (Exception ex)
                    {
                        AppUtils.Logger.Info(ex);
                    }
                    Type _type =
                        _assembly == null ? null : _assembly.GetType(deserializedElement.TranslatedNames.TypeName);

                    // Abstract types and types that do not derive from Control cannot be
                    // instantiated as controls, so they are logged and skipped.
                    if (_type == null || _type.IsAbstract || !typeof(Control).IsAssignableFrom(_type))
                    {
                        AppUtils.Logger.Info("Typ '" + deserializedElement.TranslatedNames.TypeName + "' ist kein Steuerelement und wird übersprungen.");
                        continue;
                    }

                    Control control = SerializationHelper.DeserializeControl(appearanceManager, _type,
                        deserializedElement.Element.Stream) as Control;

                    // Controls that own a data context are connected to the feed before they are
                    // shown with their stored caption and window properties.
                    if (control is MarketManager.Data.IDataContextOwner)
                    {
                        MainUi.Instance.ConnectControlToFeed(control as MarketManager.Data.IDataContextOwner);
                    }

                    ShowControlInForm(control, unlinkedElement.UserCaption, unlinkedElement.WindowProperties);
                }
            }
        }

        #endregion
        #endregion
    }
}
