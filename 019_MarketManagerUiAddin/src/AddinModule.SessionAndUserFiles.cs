/*
 * Handles the add-in's disposal, its reactions to login-session and price-provider events from the
 * data core, and the copying of shared configuration and user files into per-user folders.
 * Session-status events drive which of the connect and reconnect buttons is shown, and they keep
 * the `connected` flag and the button states in step with the session. The `lastStatFieldProvider`
 * flag is shared by the two provider handlers, so each availability change produces only one
 * status message. The copy helpers all end in the recursive `copyDirectory`, which overwrites a
 * file only when the source copy is newer.
 */
using System;
using System.Windows.Forms;
using ObroVik.MSO;
using ObroVik.XL;
using Excel = Microsoft.Office.Interop.Excel;
using Office = Microsoft.Office.Core;
using ADEXL = ObroVik.XL;
using System.IO;
using Raldator.DataCore.RequestData.ProtoBuf.V2;
using System.Linq;
using MarketManager.Ui.Addin.Controls;
using MarketManager.Ui.Addin.Helpers;
using MarketManager.Ui.Addin.Properties;
using MarketManager.Ui.Addin.TcpServer;
using MarketManager.Core;
using MarketManager.Data;
using MarketManager.Data.Common;
using MarketManager.Data.Contribution;
using MarketManager.Data.Contribution.Interfaces;
using MarketManager.Data.Fields;
using MarketManager.Data.Update;
using MarketManager.Ui.Addin.Interfaces;
using MarketManager.Ui.Settings;
using Galsato.DataAnalyticsXL.Logging;
using static MarketManager.Data.DataCore;
using static MarketManager.Data.DataCore.Permissions;
using Galsato.DataAnalyticsXL.UI;
using Galsato.DataAnalyticsXL.UI.Controls;
using Galsato.DataAnalyticsXL.UI.Data;

namespace MarketManager.Ui.Addin
{
    public partial class AddinModule : ObroVik.MSO.ADXAddinModule, IContributionExcelAddin, IDataCoreConsumer, Extensibility.IDTExtensibility2, IContributionAddin, IDataContextOwner
    {
        #region Ctor and Dtor

        /// <summary>
        /// Detaches and disposes the socket server before the guarded base disposal. The `disposed`
        /// flag makes the base dispose and `OnBeforeDispose` run at most once. Any exception is
        /// logged instead of rethrown, and `OnAfterDispose` runs in every case through the finally
        /// block.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (socketServer != null)
            {
                // Unsubscribing first stops a late status event from reaching this module while
                // the server is being torn down.
                socketServer.SessionStatusChanged -= SocketServer_SessionStatusChanged;
                socketServer.Dispose();
            }

            try
            {
                if (!disposed)
                {
                    OnBeforeDispose();
                    base.Dispose(disposing);
                    disposed = true;
                    IsDisposed = true;
                }
            }
            catch (Exception ex)
            {
                AppUtils.Logger.Info(ex);
            }
            finally
            {
                OnAfterDispose();
            }
        }
        #endregion

        /// <summary>
        /// Reacts to session status changes in a fixed order: session taken, then logged out, then
        /// session timeout, then logged in. The first matching branch returns, so a status that
        /// carries both the SessionTaken and LoggedOut bits is handled only as a taken session.
        /// </summary>
        private void m_dataCore_SessionStatusChanged(object sender, DataCore.SessionStatusChangedEventArgs e)
        {
            // SessionTaken and LoggedOut are tested as bit flags. SessionTimeout and LoggedIn
            // below need an exact match.
            if (((e.CurrentStatus & LoginSessionStatus.SessionTaken) == LoginSessionStatus.SessionTaken))
            {
                // Force take over immediately if requested
                if (forceReconnect && m_isRtdPermissioned)
                {
                    // Reclaims the session without asking the user. The RTD permission must be
                    // present, otherwise the code falls through to the confirmation dialog.
                    e.ConfirmSession();
                    SetButtonsStateAfterInitialise(true);
                    btReconnect.Visible = false;
                    B_CONNECT.Visible = true;
                    connected = true;
                    return;
                }

                // Before the dialog opens, the UI is switched to the disconnected state. If the
                // user declines, or answers Yes without RTD permission, it stays that way.
                SetButtonsStateAfterInitialise(false);
                btReconnect.Visible = true;
                B_CONNECT.Visible = false;
                connected = false;
                var result = MessageBox.Show(
                    TranslateWithCurrentCulture("CONFIRM_SESSION_1") + Environment.NewLine + Environment.NewLine + TranslateWithCurrentCulture("CONFIRM_SESSION_2") + Environment.NewLine + Environment.NewLine + TranslateWithCurrentCulture("CONFIRM_SESSION_3"),
                    "galsato data analytics XL", MessageBoxButtons.YesNo);

                // Answering Yes without RTD permission still rejects the session, because both
                // conditions must hold.
                if ((result == DialogResult.Yes) && (m_isRtdPermissioned))
                {
                    e.ConfirmSession();
                    SetButtonsStateAfterInitialise(true);
                    btReconnect.Visible = false;
                    B_CONNECT.Visible = true;
                    connected = true;
                    AppUtils.Logger.Info(TranslateWithCurrentCulture("SESSION_TAKEN_BACK"));
                    AddMessage(new StatusMessage(global::Galsato.DataAnalyticsXL.UI.Controls.MessageType.Normal, TranslateWithCurrentCulture("SESSION_TAKEN_BACK")));
                }
                else
                {
                    // Rejecting leaves the session with the other application, and the composite
                    // form is hidden because no data can flow.
                    e.RejectSession();
                    HideCompositeForm();
                    AppUtils.Logger.Info(TranslateWithCurrentCulture("SESSION_LEFT_AT_OTHER_APPLICATION"));
                    AddMessage(new StatusMessage(global::Galsato.DataAnalyticsXL.UI.Controls.MessageType.Normal, TranslateWithCurrentCulture("SESSION_LEFT_AT_OTHER_APPLICATION")));
                }
                return;
            }

            if (((e.CurrentStatus & LoginSessionStatus.LoggedOut) == LoginSessionStatus.LoggedOut))
            {
                SetButtonsStateAfterInitialise(false);
                connected = false;

                // For any logout that is not an API timeout, the plain connect button is shown so
                // the user can log in again.
                if (!m_dataCore.LoginStatus.Equals(DataCore.Login.LoginStatus.ApiTimeout))
                {
                    btReconnect.Visible = false;
                    B_CONNECT.Visible = true;
                    return;
                }

                // After an API timeout, the reconnect button appears only with this permission.
                // Without it, both button visibilities stay as they were before the event.
                if (m_dataCore.AdditionalPermissions.IsPermissioned(PermissionableFunction.MdaUsageGenericWithoutAutoLogout))
                {
                    btReconnect.Visible = true;
                    B_CONNECT.Visible = false;
                    HideCompositeForm();
                }

                return;
            }

            if (e.CurrentStatus == LoginSessionStatus.SessionTimeout)
            {
                btReconnect.Visible = false;
                B_CONNECT.Visible = true;
                connected = false;
                HideCompositeForm();
                MessageBox.Show("SessionTimeout");
                return;
            }

            // A login without RTD permission leaves the buttons disabled and `connected`
            // unchanged.
            if ((e.CurrentStatus == LoginSessionStatus.LoggedIn) && (m_isRtdPermissioned))
            {
                SetButtonsStateAfterInitialise(true);
                btReconnect.Visible = false;
                B_CONNECT.Visible = true;
                connected = true;
            }
        }

        /// <summary>
        /// Any permission change on the market server triggers a fresh permission request instead
        /// of patching the current permissions.
        /// </summary>
        private void MarketServerPermissionChanged(object sender, EventArgs e)
        {
            AppUtils.Logger.Info("MarketServerPermissionChanged ..., requesting permissions");
            RequestPermissions();
        }


        /// <summary>
        /// Copies each file named in the FilesToCopy setting from the common application-data path
        /// to the user's application-data path. Sources that do not exist are skipped silently.
        /// </summary>
        private void CopyFilesFromAllUsersDirectory()
        {
            string srcpath = MarketManager.Ui.Addin.Helpers.HelperFunctions.CommonAppDataPath;
            string targetpath = MarketManager.Ui.Addin.Helpers.HelperFunctions.UserAppDataPath;

            foreach (string filetocopy in Properties.Settings.Default.FilesToCopy)
            {
                string src = Path.Combine(srcpath, filetocopy);

                string target = Path.Combine(targetpath, filetocopy);

                // Each file has its own try block, so one failed copy is logged and the remaining
                // files are still attempted.
                try
                {
                    if (File.Exists(src))
                    {
                        if (File.Exists(target))
                        {
                            // Resetting the attributes to Normal clears a read-only flag, which
                            // would otherwise make the overwriting `File.Copy` fail.
                            File.SetAttributes(target, FileAttributes.Normal);
                        }

                        File.Copy(src, target, true);
                    }
                }
                catch (Exception ex)
                {
                    AppUtils.Logger.Info(ex);
                }
            }

        }

        /// <summary>
        /// Copies the logger configuration folder into `targetPath`, creating `targetPath` first if
        /// needed. The flag is true when the folder already exists or was just created. If creation
        /// throws, nothing is copied and no error is shown.
        /// </summary>
        private void CopyDaxlLoggerConfigFiles(string sourcePath, string targetPath)
        {
            bool create_new_folder = false;
            if (!Directory.Exists(targetPath))
            {
                try
                {
                    Directory.CreateDirectory(targetPath);
                    create_new_folder = true;
                }
                catch
                {
                    create_new_folder = false;
                }

            }
            else
            {
                create_new_folder = true;

            }

            if (create_new_folder)
            {
                var targetLoggerConfigFileDirPath = Path.Combine(targetPath, Properties.Settings.Default.LoggerDirName);
                // Calls `copyDirectory` with logging off for this top-level copy, so existing user
                // files are kept unless the source file is newer.
                copyDirectory(Path.Combine(sourcePath, Properties.Settings.Default.LoggerDirName), targetLoggerConfigFileDirPath, false);
            }

        }

        /// <summary>
        /// Copies the properties, app-config, contribution and Pridanor subfolders, then the
        /// individual FilesToCopy entries, from `sourcePath` into `targetPath`. Only a failure to
        /// create `targetPath` is reported to the user, through an error dialog. Failures on single
        /// files are logged.
        /// </summary>
        private void CopyUserSpecificFiles(string sourcePath, string targetPath)
        {
            bool create_new_folder = false;
            if (!Directory.Exists(targetPath))
            {
                try
                {
                    Directory.CreateDirectory(targetPath);
                    create_new_folder = true;
                }
                catch
                {
                    create_new_folder = false;
                }

            }
            else
            {
                create_new_folder = true;

            }

            if (create_new_folder)
            {
                var targetPropertiesFilesDirPath = Path.Combine(targetPath, Properties.Settings.Default.PropertiesDirName);
                // The folders go through `copyDirectory`, which keeps a user's file when it is
                // newer. The single files below are always overwritten.
                copyDirectory(Path.Combine(sourcePath, Properties.Settings.Default.PropertiesDirName), targetPropertiesFilesDirPath, true);

                var targetAppConfigFilesDirPath = Path.Combine(targetPath, Properties.Settings.Default.AppConfigDirName);
                copyDirectory(Path.Combine(sourcePath, Properties.Settings.Default.AppConfigDirName), targetAppConfigFilesDirPath, true);

                var targetContributionFilesDirPath = Path.Combine(targetPath, Properties.Settings.Default.ContributionDirName);
                copyDirectory(Path.Combine(sourcePath, Properties.Settings.Default.ContributionDirName), targetContributionFilesDirPath, true);

                var targetPridanorFilesDirPath = Path.Combine(targetPath, Properties.Settings.Default.PridanorDirName);
                copyDirectory(Path.Combine(sourcePath, Properties.Settings.Default.PridanorDirName), targetPridanorFilesDirPath, true);

                foreach (string filetocopy in Properties.Settings.Default.FilesToCopy)
                {
                    string src = Path.Combine(sourcePath, filetocopy);
                    string target = Path.Combine(targetPath, filetocopy);

                    try
                    {
                        if (File.Exists(src))
                        {
                            if (File.Exists(target))
                            {
                                File.SetAttributes(target, FileAttributes.Normal); // remove from readonly
                            }

                            // Overwrites unconditionally, unlike `copyDirectory`, so a user-edited
                            // copy of any of these files is replaced by the source version.
                            File.Copy(src, target, true);
                        }
                    }
                    catch (Exception ex)
                    {
                        AppUtils.Logger.Info("Could not copy file from " + src + " to " + target);
                        AppUtils.Logger.Info(ex);
                    }
                }
            }
            else
            {
                MessageBox.Show("Could not create user specific folder: " + targetPath, MarketManager.Ui.Addin.Helpers.HelperFunctions.AssemblyProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }



        /// <summary>
        /// KopierungVerz Copy a directory
        /// </summary>
        /// <param name="Src">Full path of the directory to copy</param>
        /// <param name="Dst">Full path to the destination</param>
        public static void copyDirectory(string Src, string Dst, bool log = true)
        {
            // The log messages are written in German. Passing `log` as false suppresses all of
            // them at this level.
            if (log)
            {
                AppUtils.Logger.Info("Kopiere Dateien aus Verzeichnis '" + Src + "' nach Verzeichnis '" + Dst + "'.");
            }
            // A missing source is treated as nothing to copy. The destination folder is then not
            // created either.
            if (!Directory.Exists(Src))
            {
                return;
            }

            // A trailing separator is ensured because file names are appended by plain string
            // concatenation. For example, "C:\Data" becomes "C:\Data\", so "a.xml" is joined as
            // "C:\Data\a.xml".
            if (Dst[Dst.Length - 1] != Path.DirectorySeparatorChar)
            {
                Dst += Path.DirectorySeparatorChar;
            }

            if (!Directory.Exists(Dst))
            {
                Directory.CreateDirectory(Dst);
                if (log)
                {
                    AppUtils.Logger.Info("Verzeichnis '" + Dst + "' angelegt, da dieses nicht existiert.");
                }
            }

            // GetFileSystemEntries returns both files and subfolders. Each entry is sorted by
            // checking Directory.Exists.
            string[] fileSystemEntries = Directory.GetFileSystemEntries(Src);
            foreach (string Element in fileSystemEntries)
            {
                if (Directory.Exists(Element))
                {
                    // Subfolders are copied recursively under a folder of the same name in the
                    // destination.
                    copyDirectory(Element, Dst + Path.GetFileName(Element));
                }
                else
                {
                    string file = Dst + Path.GetFileName(Element);
                    if (!File.Exists(file))
                    {
                        // A file that does not exist at the destination is copied without
                        // overwrite.
                        File.Copy(Element, file, false);

                        if (log)
                        {
                            AppUtils.Logger.Info("Datei '" + new FileInfo(file).Name + "' kopiert.");
                        }
                    }
                    else
                    {
                        // For an existing target, the last-write times decide. A source written at
                        // 10:05 replaces a target from 09:00, while an equal or older source
                        // leaves the target untouched.
                        FileInfo targetfi = new FileInfo(file);
                        FileInfo srcfi = new FileInfo(Element);
                        if (srcfi.LastWriteTime > targetfi.LastWriteTime)
                        {
                            // Only the ReadOnly bit is removed, because `File.Copy` with overwrite
                            // fails on a read-only destination. The other attributes are kept.
                            targetfi.Attributes = targetfi.Attributes & ~FileAttributes.ReadOnly;
                            File.Copy(Element, file, true);
                            if (log)
                            {
                                AppUtils.Logger.Info("Datei '" + new FileInfo(file).Name + "' überschrieben, da eine Neuere existiert.");
                            }
                        }
                        else
                        {
                            if (log)
                            {
                                AppUtils.Logger.Info("Datei '" + new FileInfo(file).Name + "' nicht kopiert, da diese bereits existiert.");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the settings first in both cases. The composite form is built, and
        /// `m_IsInitialised` set, only when the data core is available. Otherwise a warning is
        /// posted and the buttons are disabled.
        /// </summary>
        private void InitialiseAddinUi(bool dataCoreAvailable)
        {
            m_settings.Read();

            if (dataCoreAvailable)
            {
                InitializeCompositeForm();
                ExcelAddin.Instance.AddMessage(new StatusMessage(global::Galsato.DataAnalyticsXL.UI.Controls.MessageType.Normal, HelperFunctions.AssemblyProductName + " " + TranslateWithCurrentCulture("DATACONNECTION_AVAILABLE") + "."));
                m_IsInitialised = true;
            }
            else
            {
                ExcelAddin.Instance.AddMessage(new StatusMessage(global::Galsato.DataAnalyticsXL.UI.Controls.MessageType.Warning, HelperFunctions.AssemblyProductName + " " + TranslateWithCurrentCulture("DATACONNECTION_UNAVAILABLE") + "."));
                SetButtonsStateAfterInitialise(false);
            }


        }


        /// <summary>
        /// this event is fired after CREQ message has been sent and the market server responded
        /// </summary>
        private void FieldServer_HasSnapshotInstrumentsChanged(object sender, EventArgs e)
        {
            // During shutdown the ribbon button is left alone, but the wait dialog is still closed
            // below.
            if (!m_isInShutdown)
            {
                AppUtils.Logger.Info("FieldServer signals existing snapshot instruments?: " + DataCore.FieldServer.HasSnapshotInstruments);
                // The snapshot refresh button is enabled only while the field server reports
                // snapshot instruments.
                B_SNAPSHOT_REFRESH.Enabled = DataCore.FieldServer.HasSnapshotInstruments;
            }
            DisposeWaitDialogStatus();
        }

        /// <summary>
        /// Posts the warning only on a change from available to unavailable, so repeated events
        /// produce one message. The wait dialog is closed whether or not a message was posted.
        /// </summary>
        private void FieldServer_ProviderUnavailable(object sender, MarketManager.Data.Fields.FieldServer.ProviderUnavailableEventArgs e)
        {
            if (lastStatFieldProvider)
            {
                StatusMessage message = new StatusMessage(global::Galsato.DataAnalyticsXL.UI.Controls.MessageType.Warning, TranslateWithCurrentCulture("PRICE_UNAVAILABLE"));
                AppUtils.Logger.Warn(TranslateWithCurrentCulture("PRICE_UNAVAILABLE"));
                global::Galsato.DataAnalyticsXL.UI.ExcelAddin.Instance.AddMessage(message);
                lastStatFieldProvider = false;
            }
            DisposeWaitDialogStatus();
        }

        /// <summary>
        /// The reverse of the unavailable handler: a message is posted only when the previous state
        /// was unavailable, and the flag is then set so later events stay silent.
        /// </summary>
        private void FieldServer_ProviderAvailable(object sender, MarketManager.Data.Fields.FieldServer.ProviderAvailableEventArgs e)
        {
            if (!lastStatFieldProvider)
            {
                StatusMessage message = new StatusMessage(global::Galsato.DataAnalyticsXL.UI.Controls.MessageType.Normal, TranslateWithCurrentCulture("PRICE_AVAILABLE"));
                global::Galsato.DataAnalyticsXL.Logging.Logger.Instance.InfoExt(TranslateWithCurrentCulture("PRICE_AVAILABLE"));
                global::Galsato.DataAnalyticsXL.UI.ExcelAddin.Instance.AddMessage(message);
                lastStatFieldProvider = true;
            }
            DisposeWaitDialogStatus();
        }
    }
}
