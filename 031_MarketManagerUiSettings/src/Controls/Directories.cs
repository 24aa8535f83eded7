/*
 * Settings page for relocating the workspace, portfolio, worksheet-layout and chart folders. For
 * the first three, a change goes through the settings store: the new path is written under the key
 * from directoryConfigKeys, the previous folder's contents are copied recursively into the new
 * one, and the label is reread from the store. A new folder can come from a browse dialog, from
 * the store's own default (found by blanking the override key) or from a named subfolder under the
 * user's APPDATA path. Chart folders are handled apart: nothing is copied, and a change sets
 * DefaultFilesDirectory on three chart-related ControlFileInfos entries together.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using MarketManager.Core;
using MarketManager.Core.Xml;
using Infragistics.Win.Misc;
using MarketManager.Ui.Look.Controls;

namespace MarketManager.Ui.Settings.Controls
{
    public class Directories : ConfigurationBaseControl
    {
        /// <summary>
        /// Relative folder that TryGetWindowsDirectory places under the APPDATA path; the per-type
        /// subfolder name is appended after it.
        /// </summary>
        private string galsatoAppDirectory = @"galsato\Market Manager";
        /// <summary>
        /// Maps each relocatable directory type to the settings key that holds its user override.
        /// Chart has no entry, so passing it to the methods below that index this dictionary would
        /// throw KeyNotFoundException.
        /// </summary>
        private Dictionary<Core.Settings.Directory, string> directoryConfigKeys;

        /// <summary>
        /// Each group box holds one path label and three buttons: browse (btnChoose…), default
        /// (ultraButton1, 4, 7, 10) and APPDATA subfolder (ultraButton2, 5, 8, 11).
        /// </summary>
        private UltraLabel labelWorkspaceDirectory;
        private UltraButton btnChooseWorkSpaceDirectory;
        private UltraButton ultraButton2;
        private UltraButton ultraButton1;
        private UltraButton btnChoosePortfolioDirectory;
        private UltraLabel labelPortfolioDirectory;
        private UltraButton ultraButton4;
        private UltraButton ultraButton5;
        private UltraButton btnChooseWorksheetLayoutDirectory;
        private UltraLabel labelWorksheetLayoutsDirectory;
        private UltraButton ultraButton7;
        private UltraButton ultraButton8;
        private UltraButton btnChooseChartDirectory;
        private UltraLabel labelChartDirectory;
        private UltraButton ultraButton10;
        private UltraButton ultraButton11;
        private ThemeGroupBox groupBox1;
        private ThemeGroupBox groupBox2;
        private ThemeGroupBox groupBox3;
        private ThemeGroupBox groupBox4;
        private System.ComponentModel.IContainer components = null;

        public Directories(string configName, ConfigurationBaseForm owningForm)
            : base(configName, owningForm)
        {
            // Must run first, because the labels filled below are created there.
            InitializeComponent();

            // Only these three types go through the settings store; charts use ControlFileInfos
            // instead.
            this.directoryConfigKeys = new Dictionary<Core.Settings.Directory, string>();
            this.directoryConfigKeys.Add(Core.Settings.Directory.Portfolio, "PORTFOLIO_DIRECTORY");
            this.directoryConfigKeys.Add(Core.Settings.Directory.Workspace, "WORKSPACE_DIRECTORY");
            this.directoryConfigKeys.Add(Core.Settings.Directory.Worksheetlayout, "WORKSHEET_LAYOUT_DIRECTORY");

            // Fills the three path labels from the store before translation runs.
            SetDirectoryLabels(Core.Settings.Directory.Workspace);
            SetDirectoryLabels(Core.Settings.Directory.Portfolio);
            SetDirectoryLabels(Core.Settings.Directory.Worksheetlayout);

            // The chart label is read from the same ControlFileInfos entry that the chart buttons
            // write.
            this.labelChartDirectory.Text = MainUi.Instance.ControlFileInfos[ControlType.Chart].FileDirectory;

            // Runs last so it sees the controls InitializeComponent added; the designer texts are
            // uppercase identifiers meant for this translation.
            Translator.TranslateTextControls(this.Controls, "");
        }

        /// <summary>
        /// Browse path: on OK the picked folder goes to the two-argument
        /// ProcessSelectedTargetDirectory, and the label is refreshed only when that reports a
        /// change. Cancel does nothing.
        /// </summary>
        private void ProcessChosenDirectory(Core.Settings.Directory directoryType)
        {
            FolderBrowserDialog _Dialog = new FolderBrowserDialog();

            if (_Dialog.ShowDialog() == DialogResult.OK)
            {
                String _SelectedPath = _Dialog.SelectedPath;

                if (ProcessSelectedTargetDirectory(directoryType, _SelectedPath))
                {
                    SetDirectoryLabels(directoryType);
                }                
            }
        }

        /// <summary>
        /// Default path: reads the current resolved directory, blanks the override key and reads
        /// again, then hands both paths to the three-argument overload.
        /// </summary>
        private void ProcessStandardDirectory(Core.Settings.Directory directoryType, string standardDirectory)
        {
            string _OldSelectedPath = AppUtils.Settings.GetDirectory(directoryType);

            // Blanked before the second read, so that read reflects the store with no user
            // override for this type.
            AppUtils.Settings[directoryConfigKeys[directoryType]] = "";
            string _NewSelectedPath = AppUtils.Settings.GetDirectory(directoryType);

            // The explicit old path is needed because the key is already empty and can no longer
            // supply it.
            if (ProcessSelectedTargetDirectory(directoryType, _OldSelectedPath, _NewSelectedPath))
            {
                SetDirectoryLabels(directoryType);
            }
        }

        /// <summary>
        /// APPDATA path: the subfolder is built and created first; if creation fails (already
        /// logged) the setting and label stay unchanged.
        /// </summary>
        private void ProcessWinDirectory(Core.Settings.Directory directoryType, string underDirectory)
        {
            string _WinDirectory = "";
            if (TryGetWindowsDirectory(out _WinDirectory, underDirectory))
            {
                if (ProcessSelectedTargetDirectory(directoryType, _WinDirectory))
                {
                    SetDirectoryLabels(directoryType);
                }
            }
        }

        /// <summary>
        /// Old path is the stored override, or the resolved directory when none is stored. Returns
        /// true only when old and new differ by exact string comparison, after storing the new path
        /// and copying the old folder into it.
        /// </summary>
        private bool ProcessSelectedTargetDirectory(Core.Settings.Directory directoryType, string newDirectory)
        {
            string _OldSelectedPath = AppUtils.Settings.GetString(directoryConfigKeys[directoryType], "");

            if (string.IsNullOrEmpty(_OldSelectedPath))
            {
                _OldSelectedPath = AppUtils.Settings.GetDirectory(directoryType);
            }
            
            if (_OldSelectedPath != newDirectory)
            {
                // The key is written before the copy and nothing here catches exceptions, so if
                // CopyDirectory throws, the new path is already stored.
                AppUtils.Settings[directoryConfigKeys[directoryType]] = newDirectory;

                DirectoryInfo sourceDir = new DirectoryInfo(_OldSelectedPath);
                DirectoryInfo targetDir = new DirectoryInfo(newDirectory);

                // Copies rather than moves: the old folder keeps its files.
                CopyDirectory(sourceDir, targetDir);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Same steps as the overload above, but the caller supplies the old path.
        /// </summary>
        private bool ProcessSelectedTargetDirectory(Core.Settings.Directory directoryType, string oldDirectory, string newDirectory)
        {
            if (oldDirectory != newDirectory)
            {
                AppUtils.Settings[directoryConfigKeys[directoryType]] = newDirectory;

                DirectoryInfo sourceDir = new DirectoryInfo(oldDirectory);
                DirectoryInfo targetDir = new DirectoryInfo(newDirectory);

                CopyDirectory(sourceDir, targetDir);

                return true;
            }

            return false;
        }


        /// <summary>
        /// Refreshes one label from GetDirectory. Only the three mapped types are valid: any other
        /// throws at the dictionary lookup before the switch is reached.
        /// </summary>
        private void SetDirectoryLabels(Core.Settings.Directory directoryType)
        {
            string _SelectedPath = AppUtils.Settings.GetString(directoryConfigKeys[directoryType], "");

            if (string.IsNullOrEmpty(_SelectedPath))
            {
                _SelectedPath = AppUtils.Settings.GetDirectory(directoryType);
            }

            switch (directoryType)
            {
                case Core.Settings.Directory.Worksheetlayout:
                    this.labelWorksheetLayoutsDirectory.Text = AppUtils.Settings.GetDirectory(directoryType);
                    break;
                case Core.Settings.Directory.Workspace:
                    this.labelWorkspaceDirectory.Text = AppUtils.Settings.GetDirectory(directoryType);
                    break;
                case Core.Settings.Directory.Portfolio:
                    this.labelPortfolioDirectory.Text = AppUtils.Settings.GetDirectory(directoryType);
                    break;
            }
        }

        /// <summary>
        /// Builds APPDATA, then the app folder, then targetUnderDirectory (for example
        /// "Portfolio"), and creates it if absent. On a creation error the stack trace is logged
        /// and false is returned, though the out parameter still holds the built path.
        /// </summary>
        private bool TryGetWindowsDirectory(out string winDirectory, string targetUnderDirectory)
        {
            bool _Succeed = true;

            winDirectory = Path.Combine(Environment.GetEnvironmentVariable("APPDATA"), galsatoAppDirectory);
            winDirectory = Path.Combine(winDirectory, targetUnderDirectory);

            if (!Directory.Exists(winDirectory))
            {
                try
                {
                    Directory.CreateDirectory(winDirectory);
                }
                catch (Exception ex)
                {
                    AppUtils.Logger.Info("Ui.Settings: der Ordner " + winDirectory + " kann nicht erstellt werden." + Environment.NewLine + ex.StackTrace);
                    _Succeed = false;
                }
            }

            return _Succeed;
        }

        /// <summary>
        /// Starts the recursion with the top target fixed as the folder never to descend into.
        /// </summary>
        private void CopyDirectory(DirectoryInfo sourceDirectory, DirectoryInfo targetDirectory)
        {
            CopyDirectory(sourceDirectory, targetDirectory, targetDirectory.FullName);
        }

        /// <summary>
        /// Recursive copy that overwrites same-named files. rootTargetDirectory stays fixed so that
        /// when the target lies inside the source, the copy does not walk into its own output.
        /// Example: source C:\A, target C:\A\B; among C:\A's subfolders C:\A\B matches the root and
        /// is skipped, while C:\A\C becomes C:\A\B\C.
        /// </summary>
        private void CopyDirectory(DirectoryInfo sourceDirectory, DirectoryInfo targetDirectory, string rootTargetDirectory)
        {
            // Create the target directory if it doesn't exist
            if (!Directory.Exists(targetDirectory.FullName))
            {
                // Created before the source check, so a missing source still leaves an empty
                // target folder.
                Directory.CreateDirectory(targetDirectory.FullName);
            }

            if (Directory.Exists(sourceDirectory.FullName))
            {
                // All the files in source directory will be copied
                foreach (FileInfo fi in sourceDirectory.GetFiles())
                {
                    fi.CopyTo(Path.Combine(targetDirectory.ToString(), fi.Name), true);
                }

                // Copying directories recursively
                foreach (DirectoryInfo diSourceDir in sourceDirectory.GetDirectories())
                {
                    // Compared case-insensitively with trailing separators trimmed, so C:\A\B\ and
                    // c:\a\b count as the same folder.
                    if (string.Equals(diSourceDir.FullName.TrimEnd(Path.DirectorySeparatorChar), rootTargetDirectory.TrimEnd(Path.DirectorySeparatorChar), StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                    DirectoryInfo nextTargetDir = targetDirectory.CreateSubdirectory(diSourceDir.Name);
                    CopyDirectory(diSourceDir, nextTargetDir, rootTargetDirectory);
                }
            }
            else
            {
                // A missing source is only logged; the calling ProcessSelectedTargetDirectory
                // still returns true.
                AppUtils.Logger.Info("Settings. User-Verzeichnisse. Quellpfad: " + sourceDirectory.FullName + " existiert nicht.");
            }
            
        }

        /// <summary>
        /// The three browse buttons differ only in the directory type they pass.
        /// </summary>
        private void btnChooseWorkSpaceDirectory_Click(object sender, EventArgs e)
        {
            ProcessChosenDirectory(Core.Settings.Directory.Workspace);
        }

        private void btnChoosePortfolioDirectory_Click(object sender, EventArgs e)
        {
            ProcessChosenDirectory(Core.Settings.Directory.Portfolio);
        }

        private void btnChooseWorksheetLayoutDirectory_Click(object sender, EventArgs e)
        {
            ProcessChosenDirectory(Core.Settings.Directory.Worksheetlayout);
        }

        /// <summary>
        /// The three default buttons; the name strings are passed along with the type.
        /// </summary>
        private void ultraButton1_Click(object sender, EventArgs e)
        {
            ProcessStandardDirectory(Core.Settings.Directory.Workspace, "Workspace");
        }

        private void ultraButton4_Click(object sender, EventArgs e)
        {
            ProcessStandardDirectory(Core.Settings.Directory.Portfolio, "Portfolio");
        }

        private void ultraButton7_Click(object sender, EventArgs e)
        {
            ProcessStandardDirectory(Core.Settings.Directory.Worksheetlayout, "WorksheetLayout");
        }

        /// <summary>
        /// The three APPDATA buttons; each string names the subfolder created under the app folder.
        /// </summary>
        private void ultraButton2_Click(object sender, EventArgs e)
        {
            ProcessWinDirectory(Core.Settings.Directory.Workspace, "Workspace");
        }

        private void ultraButton5_Click(object sender, EventArgs e)
        {
            ProcessWinDirectory(Core.Settings.Directory.Portfolio, "Portfolio");
        }

        private void ultraButton8_Click(object sender, EventArgs e)
        {
            ProcessWinDirectory(Core.Settings.Directory.Worksheetlayout, "WorksheetLayout");
        }

        /// <summary>
        /// Loads ControlFileInfos.xml from the internal layouts directory and, for the first row
        /// whose control matches, returns Layouts joined with that row's dir and styleDir. Example:
        /// dir "X", styleDir "Y" gives Layouts\X\Y. Returns "" when no row matches.
        /// </summary>
        private string GetStandardStyleDirectory(string control)
        {
            string _ControlFileInfosFileName = "ControlFileInfos.xml";
            MarketManager.Ui.Xml.Schemes.ControlFileInfos _ControlFileInfos = new MarketManager.Ui.Xml.Schemes.ControlFileInfos();

            // A load failure throws ApplicationException instead of returning "".
            if (!XmlSerializationHelper.LoadXmlFile(Path.Combine(AppUtils.Settings.GetDirectory(Core.Settings.Directory.LayoutsInternal), _ControlFileInfosFileName), _ControlFileInfos))
            {
                _ControlFileInfos = null;
                throw new ApplicationException("Failed to read control file infos file '" + _ControlFileInfosFileName + "'.");
            }

            foreach (MarketManager.Ui.Xml.Schemes.ControlFileInfos.ControlFileInfoRow row in _ControlFileInfos.ControlFileInfo.Rows)
            {
                if (control == row.control)
                {
                    string _StandardChartPatternDir = Path.Combine(AppUtils.Settings.GetDirectory(Core.Settings.Directory.Layouts), row.dir);
                    _StandardChartPatternDir = Path.Combine(_StandardChartPatternDir, row.styleDir);

                    return _StandardChartPatternDir;
                }
            }
            return "";
        }

        /// <summary>
        /// Chart browse: updates all three chart entries' DefaultFilesDirectory; no files are
        /// copied.
        /// </summary>
        private void btnChooseChartDirectory_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog _Dialog = new FolderBrowserDialog();
            
            if (_Dialog.ShowDialog() == DialogResult.OK)
            {
                // The old path falls back from Chart to ChartWindow to ConfigurationChartWindow,
                // taking the first that is not null or empty.
                String _OldSelectedPath = MainUi.Instance.ControlFileInfos[ControlType.Chart].FileDirectory;

                if (string.IsNullOrEmpty(_OldSelectedPath))
                {
                    _OldSelectedPath = MainUi.Instance.ControlFileInfos[ControlType.ChartWindow].FileDirectory;
                }

                if (string.IsNullOrEmpty(_OldSelectedPath))
                {
                    _OldSelectedPath = MainUi.Instance.ControlFileInfos[ControlType.ConfigurationChartWindow].FileDirectory;
                }

                String _NewSelectedPath = _Dialog.SelectedPath;

                // Picking the current folder clears the override on all three entries instead of
                // storing the path, and the label is left unchanged.
                if (_OldSelectedPath == _NewSelectedPath)
                {
                    MainUi.Instance.ControlFileInfos[ControlType.Chart].DefaultFilesDirectory = null;
                    MainUi.Instance.ControlFileInfos[ControlType.ChartWindow].DefaultFilesDirectory = null;
                    MainUi.Instance.ControlFileInfos[ControlType.ConfigurationChartWindow].DefaultFilesDirectory = null;
                }
                else
                {
                    // All three chart types are kept in step so they share one folder.
                    MainUi.Instance.ControlFileInfos[ControlType.Chart].DefaultFilesDirectory = _NewSelectedPath;
                    MainUi.Instance.ControlFileInfos[ControlType.ChartWindow].DefaultFilesDirectory = _NewSelectedPath;
                    MainUi.Instance.ControlFileInfos[ControlType.ConfigurationChartWindow].DefaultFilesDirectory = _NewSelectedPath;
                    this.labelChartDirectory.Text = _NewSelectedPath;
                }
            }
        }

        /// <summary>
        /// Chart reset: clears the override on all three entries.
        /// </summary>
        private void ultraButton10_Click(object sender, EventArgs e)
        {
            MainUi.Instance.ControlFileInfos[ControlType.Chart].DefaultFilesDirectory = null;
            MainUi.Instance.ControlFileInfos[ControlType.ChartWindow].DefaultFilesDirectory = null;
            MainUi.Instance.ControlFileInfos[ControlType.ConfigurationChartWindow].DefaultFilesDirectory = null;

            // Read back after clearing, so the label shows what FileDirectory reports without an
            // override.
            this.labelChartDirectory.Text = MainUi.Instance.ControlFileInfos[ControlType.Chart].FileDirectory;
        }

        /// <summary>
        /// Chart APPDATA button: builds the Chart subfolder, then follows the same old-path
        /// fallback and compare as the browse handler.
        /// </summary>
        private void ultraButton11_Click(object sender, EventArgs e)
        {
            string _WinDirectory = "";
            if (TryGetWindowsDirectory(out _WinDirectory, "Chart"))
            {
                string _OldSelectedPath = MainUi.Instance.ControlFileInfos[ControlType.Chart].FileDirectory;

                if (string.IsNullOrEmpty(_OldSelectedPath))
                {
                    _OldSelectedPath = MainUi.Instance.ControlFileInfos[ControlType.ChartWindow].FileDirectory;
                }

                if (string.IsNullOrEmpty(_OldSelectedPath))
                {
                    _OldSelectedPath = MainUi.Instance.ControlFileInfos[ControlType.ConfigurationChartWindow].FileDirectory;
                }

                // A match clears the overrides instead of storing the path, as in
                // btnChooseChartDirectory_Click.
                if (_OldSelectedPath == _WinDirectory)
                {
                    MainUi.Instance.ControlFileInfos[ControlType.Chart].DefaultFilesDirectory = null;
                    MainUi.Instance.ControlFileInfos[ControlType.ChartWindow].DefaultFilesDirectory = null;
                    MainUi.Instance.ControlFileInfos[ControlType.ConfigurationChartWindow].DefaultFilesDirectory = null;
                }
                else
                {
                    MainUi.Instance.ControlFileInfos[ControlType.Chart].DefaultFilesDirectory = _WinDirectory;
                    MainUi.Instance.ControlFileInfos[ControlType.ChartWindow].DefaultFilesDirectory = _WinDirectory;
                    MainUi.Instance.ControlFileInfos[ControlType.ConfigurationChartWindow].DefaultFilesDirectory = _WinDirectory;
                    this.labelChartDirectory.Text = _WinDirectory;
                }
            }
        }

        /// <summary>
        /// Disposes the designer container along with the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the four group boxes stack at y 5, 75, 145 and 219, and inside each box
        /// the buttons sit at x 351, 432 and 513 with the label to their left. The constructor
        /// passes all Text values to the Translator after this runs.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnChooseWorkSpaceDirectory = new UltraButton();
            this.labelWorkspaceDirectory = new UltraLabel();
            this.ultraButton1 = new UltraButton();
            this.ultraButton2 = new UltraButton();
            this.btnChoosePortfolioDirectory = new UltraButton();
            this.labelPortfolioDirectory = new UltraLabel();
            this.ultraButton4 = new UltraButton();
            this.ultraButton5 = new UltraButton();
            this.btnChooseWorksheetLayoutDirectory = new UltraButton();
            this.labelWorksheetLayoutsDirectory = new UltraLabel();
            this.ultraButton7 = new UltraButton();
            this.ultraButton8 = new UltraButton();
            this.btnChooseChartDirectory = new UltraButton();
            this.labelChartDirectory = new UltraLabel();
            this.ultraButton10 = new UltraButton();
            this.ultraButton11 = new UltraButton();
            this.groupBox1 = new ThemeGroupBox();
            this.groupBox2 = new ThemeGroupBox();
            this.groupBox3 = new ThemeGroupBox();
            this.groupBox4 = new ThemeGroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox2)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox3)).BeginInit();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox4)).BeginInit();
            this.groupBox4.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnChooseWorkSpaceDirectory
            // 
            this.btnChooseWorkSpaceDirectory.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnChooseWorkSpaceDirectory.Location = new Point(351, 24);
            this.btnChooseWorkSpaceDirectory.Name = "btnChooseWorkSpaceDirectory";
            this.btnChooseWorkSpaceDirectory.Size = new Size(75, 23);
            this.btnChooseWorkSpaceDirectory.TabIndex = 1;
            this.btnChooseWorkSpaceDirectory.Text = "SETTINGS_WORKSPACE_CHOOSE_DIRECTORY";
            this.btnChooseWorkSpaceDirectory.Click += new EventHandler(this.btnChooseWorkSpaceDirectory_Click);
            // 
            // labelWorkspaceDirectory
            // 
            this.labelWorkspaceDirectory.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.labelWorkspaceDirectory.Location = new Point(17, 29);
            this.labelWorkspaceDirectory.Name = "labelWorkspaceDirectory";
            this.labelWorkspaceDirectory.Size = new Size(328, 16);
            this.labelWorkspaceDirectory.TabIndex = 2;
            this.labelWorkspaceDirectory.Text = "ultraLabel2";
            this.labelWorkspaceDirectory.UseAppStyling = false;
            // 
            // ultraButton1
            // 
            this.ultraButton1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.ultraButton1.Location = new Point(432, 24);
            this.ultraButton1.Name = "ultraButton1";
            this.ultraButton1.Size = new Size(75, 23);
            this.ultraButton1.TabIndex = 3;
            this.ultraButton1.Text = "SETTINGS_WORKSPACE_GALSATO_DIRECTORY";
            this.ultraButton1.Click += new EventHandler(this.ultraButton1_Click);
            // 
            // ultraButton2
            // 
            this.ultraButton2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.ultraButton2.Location = new Point(513, 24);
            this.ultraButton2.Name = "ultraButton2";
            this.ultraButton2.Size = new Size(75, 23);
            this.ultraButton2.TabIndex = 4;
            this.ultraButton2.Text = "SETTINGS_WORKSPACE_WINDOWS_DIRECTORY";
            this.ultraButton2.Click += new EventHandler(this.ultraButton2_Click);
            // 
            // btnChoosePortfolioDirectory
            // 
            this.btnChoosePortfolioDirectory.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnChoosePortfolioDirectory.Location = new Point(351, 24);
            this.btnChoosePortfolioDirectory.Name = "btnChoosePortfolioDirectory";
            this.btnChoosePortfolioDirectory.Size = new Size(75, 23);
            this.btnChoosePortfolioDirectory.TabIndex = 1;
            this.btnChoosePortfolioDirectory.Text = "SETTINGS_PORTFOLIO_CHOOSE_DIRECTORY";
            this.btnChoosePortfolioDirectory.Click += new EventHandler(this.btnChoosePortfolioDirectory_Click);
            // 
            // labelPortfolioDirectory
            // 
            this.labelPortfolioDirectory.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.labelPortfolioDirectory.Location = new Point(17, 29);
            this.labelPortfolioDirectory.Name = "labelPortfolioDirectory";
            this.labelPortfolioDirectory.Size = new Size(328, 15);
            this.labelPortfolioDirectory.TabIndex = 2;
            this.labelPortfolioDirectory.Text = "ultraLabel2";
            this.labelPortfolioDirectory.UseAppStyling = false;
            // 
            // ultraButton4
            // 
            this.ultraButton4.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.ultraButton4.Location = new Point(432, 24);
            this.ultraButton4.Name = "ultraButton4";
            this.ultraButton4.Size = new Size(75, 23);
            this.ultraButton4.TabIndex = 3;
            this.ultraButton4.Text = "SETTINGS_PORTFOLIO_GALSATO_DIRECTORY";
            this.ultraButton4.Click += new EventHandler(this.ultraButton4_Click);
            // 
            // ultraButton5
            // 
            this.ultraButton5.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.ultraButton5.Location = new Point(513, 24);
            this.ultraButton5.Name = "ultraButton5";
            this.ultraButton5.Size = new Size(75, 23);
            this.ultraButton5.TabIndex = 4;
            this.ultraButton5.Text = "SETTINGS_PORTFOLIO_WINDOWS_DIRECTORY";
            this.ultraButton5.Click += new EventHandler(this.ultraButton5_Click);
            // 
            // btnChooseWorksheetLayoutDirectory
            // 
            this.btnChooseWorksheetLayoutDirectory.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnChooseWorksheetLayoutDirectory.Location = new Point(351, 24);
            this.btnChooseWorksheetLayoutDirectory.Name = "btnChooseWorksheetLayoutDirectory";
            this.btnChooseWorksheetLayoutDirectory.Size = new Size(75, 23);
            this.btnChooseWorksheetLayoutDirectory.TabIndex = 1;
            this.btnChooseWorksheetLayoutDirectory.Text = "SETTINGS_WORKSHEETLAYOUTS_CHOOSE_DIRECTORY";
            this.btnChooseWorksheetLayoutDirectory.Click += new EventHandler(this.btnChooseWorksheetLayoutDirectory_Click);
            // 
            // labelWorksheetLayoutsDirectory
            // 
            this.labelWorksheetLayoutsDirectory.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.labelWorksheetLayoutsDirectory.Location = new Point(17, 29);
            this.labelWorksheetLayoutsDirectory.Name = "labelWorksheetLayoutsDirectory";
            this.labelWorksheetLayoutsDirectory.Size = new Size(328, 16);
            this.labelWorksheetLayoutsDirectory.TabIndex = 2;
            this.labelWorksheetLayoutsDirectory.Text = "ultraLabel2";
            this.labelWorksheetLayoutsDirectory.UseAppStyling = false;
            // 
            // ultraButton7
            // 
            this.ultraButton7.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.ultraButton7.Location = new Point(432, 24);
            this.ultraButton7.Name = "ultraButton7";
            this.ultraButton7.Size = new Size(75, 23);
            this.ultraButton7.TabIndex = 3;
            this.ultraButton7.Text = "SETTINGS_WORKSHEETLAYOUTS_GALSATO_DIRECTORY";
            this.ultraButton7.Click += new EventHandler(this.ultraButton7_Click);
            // 
            // ultraButton8
            // 
            this.ultraButton8.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.ultraButton8.Location = new Point(513, 24);
            this.ultraButton8.Name = "ultraButton8";
            this.ultraButton8.Size = new Size(75, 23);
            this.ultraButton8.TabIndex = 4;
            this.ultraButton8.Text = "SETTINGS_WORKSHEETLAYOUTS_WINDOWS_DIRECTORY";
            this.ultraButton8.Click += new EventHandler(this.ultraButton8_Click);
            // 
            // btnChooseChartDirectory
            // 
            this.btnChooseChartDirectory.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnChooseChartDirectory.Location = new Point(351, 24);
            this.btnChooseChartDirectory.Name = "btnChooseChartDirectory";
            this.btnChooseChartDirectory.Size = new Size(75, 23);
            this.btnChooseChartDirectory.TabIndex = 1;
            this.btnChooseChartDirectory.Text = "SETTINGS_CHART_PATTERN_CHOOSE_DIRECTORY";
            this.btnChooseChartDirectory.Click += new EventHandler(this.btnChooseChartDirectory_Click);
            // 
            // labelChartDirectory
            // 
            this.labelChartDirectory.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.labelChartDirectory.Location = new Point(17, 29);
            this.labelChartDirectory.Name = "labelChartDirectory";
            this.labelChartDirectory.Size = new Size(328, 15);
            this.labelChartDirectory.TabIndex = 2;
            this.labelChartDirectory.Text = "ultraLabel2";
            this.labelChartDirectory.UseAppStyling = false;
            // 
            // ultraButton10
            // 
            this.ultraButton10.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.ultraButton10.Location = new Point(432, 24);
            this.ultraButton10.Name = "ultraButton10";
            this.ultraButton10.Size = new Size(75, 23);
            this.ultraButton10.TabIndex = 3;
            this.ultraButton10.Text = "SETTINGS_CHART_PATTERN_GALSATO_DIRECTORY";
            this.ultraButton10.Click += new EventHandler(this.ultraButton10_Click);
            // 
            // ultraButton11
            // 
            this.ultraButton11.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.ultraButton11.Location = new Point(513, 24);
            this.ultraButton11.Name = "ultraButton11";
            this.ultraButton11.Size = new Size(75, 23);
            this.ultraButton11.TabIndex = 4;
            this.ultraButton11.Text = "SETTINGS_CHART_PATTERN_WINDOWS_DIRECTORY";
            this.ultraButton11.Click += new EventHandler(this.ultraButton11_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Border = GroupBoxBorder.Top;
            this.groupBox1.ContentPadding.Bottom = 10;
            this.groupBox1.ContentPadding.Left = 11;
            this.groupBox1.ContentPadding.Right = 10;
            this.groupBox1.ContentPadding.Top = 5;
            this.groupBox1.Controls.Add(this.labelWorkspaceDirectory);
            this.groupBox1.Controls.Add(this.btnChooseWorkSpaceDirectory);
            this.groupBox1.Controls.Add(this.ultraButton1);
            this.groupBox1.Controls.Add(this.ultraButton2);
            this.groupBox1.Location = new Point(5, 5);
            this.groupBox1.Margin = new Padding(3, 3, 3, 5);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(604, 65);
            this.groupBox1.TabIndex = 5;
            this.groupBox1.Text = "SETTINGS_WORKSPACE_DIRECTORY";
            this.groupBox1.UseAppStyling = false;
            // 
            // groupBox2
            // 
            this.groupBox2.Border = GroupBoxBorder.Top;
            this.groupBox2.ContentPadding.Bottom = 17;
            this.groupBox2.ContentPadding.Left = 11;
            this.groupBox2.ContentPadding.Right = 10;
            this.groupBox2.ContentPadding.Top = 5;
            this.groupBox2.Controls.Add(this.btnChoosePortfolioDirectory);
            this.groupBox2.Controls.Add(this.labelPortfolioDirectory);
            this.groupBox2.Controls.Add(this.ultraButton4);
            this.groupBox2.Controls.Add(this.ultraButton5);
            this.groupBox2.Location = new Point(5, 75);
            this.groupBox2.Margin = new Padding(3, 0, 3, 5);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(604, 65);
            this.groupBox2.TabIndex = 6;
            this.groupBox2.Text = "SETTINGS_PORTFOLIO_DIRECTORY";
            this.groupBox2.UseAppStyling = false;
            // 
            // groupBox3
            // 
            this.groupBox3.Border = GroupBoxBorder.Top;
            this.groupBox3.ContentPadding.Bottom = 17;
            this.groupBox3.ContentPadding.Left = 11;
            this.groupBox3.ContentPadding.Right = 10;
            this.groupBox3.ContentPadding.Top = 5;
            this.groupBox3.Controls.Add(this.labelWorksheetLayoutsDirectory);
            this.groupBox3.Controls.Add(this.btnChooseWorksheetLayoutDirectory);
            this.groupBox3.Controls.Add(this.ultraButton7);
            this.groupBox3.Controls.Add(this.ultraButton8);
            this.groupBox3.Location = new Point(5, 145);
            this.groupBox3.Margin = new Padding(3, 0, 3, 5);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new Size(604, 69);
            this.groupBox3.TabIndex = 7;
            this.groupBox3.Text = "SETTINGS_WORKSHEETLAYOUTS_DIRECTORY";
            this.groupBox3.UseAppStyling = false;
            // 
            // groupBox4
            // 
            this.groupBox4.Border = GroupBoxBorder.Top;
            this.groupBox4.ContentPadding.Bottom = 17;
            this.groupBox4.ContentPadding.Left = 11;
            this.groupBox4.ContentPadding.Right = 10;
            this.groupBox4.ContentPadding.Top = 5;
            this.groupBox4.Controls.Add(this.btnChooseChartDirectory);
            this.groupBox4.Controls.Add(this.labelChartDirectory);
            this.groupBox4.Controls.Add(this.ultraButton10);
            this.groupBox4.Controls.Add(this.ultraButton11);
            this.groupBox4.Location = new Point(5, 219);
            this.groupBox4.Margin = new Padding(3, 0, 3, 5);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new Size(604, 67);
            this.groupBox4.TabIndex = 8;
            this.groupBox4.Text = "SETTINGS_CHART_PATTERN_DIRECTORY";
            this.groupBox4.UseAppStyling = false;
            // 
            // Directories
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Name = "Directories";
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupBox2)).EndInit();
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupBox3)).EndInit();
            this.groupBox3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupBox4)).EndInit();
            this.groupBox4.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
