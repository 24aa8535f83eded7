/*
 * Configures, checks and applies self-updates of the server from a remote XML manifest. Init reads
 * the config node and derives the manifest URL and its base URL, which CheckForUpdate and
 * PerformUpdate then share. CheckForUpdate downloads and parses the manifest into m_autoUpdateDoc,
 * compares its date with the running build date and sets m_updateAvailable. PerformUpdate reuses
 * that parsed document, or runs CheckForUpdate itself when no update is flagged. It then downloads
 * the updater and the listed files, starts the updater with the current PID and calls the caller's
 * shutdown handler.
 */
namespace GALSATO.MarketServer.Core
{
    using System;
    using System.Xml;
    using System.IO;
    using System.Diagnostics;
    using System.Text;
    using System.Net;

    using Logging;

    public class AutoUpdate
    {
        /// <summary>
        /// Callback that PerformUpdate invokes after starting the updater process, so the host can
        /// end this process.
        /// </summary>
        public delegate void ShutdownAndExit();

        /// <summary>
        /// Appended to the configured URL when it ends in '/' and so names no file.
        /// </summary>
        private const string AUTOUPDATE_FILE = "AutoUpdate.xml";

        /// <summary>
        /// Lazily created by GetInstance; the public constructor still allows further instances.
        /// </summary>
        private static AutoUpdate m_instance = null;

        // return TRUE if enabled (this is mandatory !)
        private bool                m_enabled = true;

        // the URL to be used to check for a MarketServer update
        private string              m_autoUpdateUrl = null;

        // contains the scheme & domain name parts of AutoUpdateUrl for
        // further download of updated files.
        private string              m_autoUpdateBaseUrl = null;

        // this is the name of the directory where all files for update should be downloaded
        private string              m_updateDir = "updates";

        // here we'll load the xml document from the update service
        private XmlDocument         m_autoUpdateDoc = new XmlDocument();

        // this will be set to TRUE if CheckForUpdate HAS determined that an update
        // is really available.
        private bool                m_updateAvailable = false;


        /// <summary>
        /// Shared logger for every message of this subsystem.
        /// </summary>
        private ILog log = LoggerFactory.GetLogger("AutoUpdate");

        /// <summary>
        /// returns always the _single_ instance of this class
        /// </summary>
        /// <returns>AutoUpdate</returns>
        public static AutoUpdate GetInstance()
        {
            if (m_instance == null)
                m_instance = new AutoUpdate();

            return m_instance;
        }

        public AutoUpdate()
        {
        }

        /// <summary>
        /// Returns false and sets Enabled to false when the node is missing, the URL is empty while
        /// enabled, or parsing throws; a configured "Enabled=false" still returns true.
        /// </summary>
        public bool Init(XmlNode xmlNodeAutoUpdate)
        {
            try
            {
                if (xmlNodeAutoUpdate == null)
                {
                    log.Warn("Cannot initialize AutoUpdate subsystem because it is not configured.");
                    log.Info("AutpUpdate is disabled");
                    Enabled = false;
                    return false;
                }

                MarketServerParameterSet paramSet = new MarketServerParameterSet(null, xmlNodeAutoUpdate);
                m_enabled       = paramSet.GetParameterAsBool("Enabled", true);
                m_autoUpdateUrl = paramSet.GetParameterAsStr("AutoUpdateURL", "");

                // check for configuration errors
                if (m_enabled && ( m_autoUpdateUrl == null || m_autoUpdateUrl.Length == 0 ) )
                {
                    log.Error("Invalid configuration: AutpUpdate enabled and AutpUpdateURL not specified in configuration !!!");
                    log.Warn("Disabling AutpUpdate because of previous error.");
                    Enabled = false;
                    return false;
                }

                m_autoUpdateBaseUrl = m_autoUpdateUrl.Substring(0, m_autoUpdateUrl.LastIndexOf('/') + 1);
                if (m_autoUpdateBaseUrl == m_autoUpdateUrl)
                {
                    // no filename in value
                    m_autoUpdateUrl += AUTOUPDATE_FILE;
                }

                log.Info("AutoUpdate Enabled : " + m_enabled);
                
                // Disabled configurations stop here, after the base URL is already computed, so
                // only enabled ones log the URL details.
                if (!Enabled)
                    return true;

                log.Info("AutoUpdate URL      : " + m_autoUpdateUrl);
                log.Info("AutoUpdate Base URL : " + m_autoUpdateBaseUrl);
                log.Info("AutoUpdate UpdateDir: " + m_updateDir);

                return true;
            }
            catch (Exception e)
            {
                log.Error("FATAL: Failed to initialize AutoUpdate subsystem from XML config: " + e.Message, e);
                Enabled = false;
                return false;
            }
        }

        /// <summary>
        /// Returns a human-readable status string in every case rather than throwing, and only the
        /// "newer version" branch sets m_updateAvailable to true.
        /// </summary>
        public string CheckForUpdate()
        {
            try
            {
                if (!m_enabled)
                {
                    return("AutoUpdate is disabled.");
                }

                log.Info("Retrieve AutoUpdate document from " + m_autoUpdateUrl + " ...");

                // get the XML document from autoupdate url
                byte[] xmlBytes = null;

                try
                {
                    xmlBytes = MarketServerCore.GetBinaryURL(m_autoUpdateUrl);
                }
                catch (Exception e)
                {
                    log.Error("Failed to download AutoUpdate URL '" + m_autoUpdateUrl + "': " + e.Message);
                    return("Failed to download AutoUpdate URL : " + m_autoUpdateUrl + ": " + e.Message + ". See logfiles for details.");
                }

                // The download helper's null result is treated as a separate failure from an
                // exception.
                if (xmlBytes == null)
                {
                    log.Error("Internal error: Failed to download AutoUpdate URL '" + m_autoUpdateUrl + "'");
                    return("Internal error");
                }

                // parse the XML document
                try
                {
                    string xmlDoc = System.Text.Encoding.UTF8.GetString(xmlBytes);
                    log.Debug("Retrieved " + xmlBytes.Length + " bytes.");

                    log.Debug("AutoUpdate document is:" + xmlDoc);
                    // With no resolver the parser does not fetch external DTDs or entities
                    // referenced by the downloaded document.
                    m_autoUpdateDoc.XmlResolver = null;
                    m_autoUpdateDoc.LoadXml(xmlDoc);
                }
                catch (Exception e)
                {
                    log.Error("Failed to parse AutoUpdate XML document: " + e.Message, e);
                    // A parse failure clears the flag so PerformUpdate will not act on this
                    // document.
                    m_updateAvailable = false;
                    return("Failed to parse AutoUpdate.xml document. Some internal error occured.");
                }

                log.Debug("AutoUpdate document successfully parsed.");

                // check if there is an update available
                XmlNode xmlVersion = m_autoUpdateDoc.SelectSingleNode("//AutoUpdate/Version");
                // A missing Version node or attribute throws NullReferenceException here, which
                // the outer catch turns into an internal-error message.
                string newVer    = xmlVersion.Attributes.GetNamedItem("version").Value;
                string newVerStr = xmlVersion.Attributes.GetNamedItem("date").Value;
                // Parsed with the current culture; an unparseable date throws FormatException,
                // also handled by the outer catch.
                DateTime newVerDate = DateTime.Parse(newVerStr);

                // Only dates are compared; the manifest's version string is merely reported. A
                // negative result means the build date is earlier than the manifest date.
                int diff = MarketServerVersion.BuildDate.CompareTo(newVerDate);

                // BuildDate == newVersion
                if (diff == 0)
                {
                    log.Info("No update found, version is identical. Version on update server is " + newVer + " (" + newVerStr + ")");
                    m_updateAvailable = false;
                    return("MSC is up to date, no updates available. Reported version from update server is " + newVer + "(" + newVerStr + ")");
                }

                // BuildDate > newVersion ==> BuildDate is later than newVersion
                if (diff > 0)
                {
                    string nu = "The version running (" + MarketServerVersion.Version + ", " + MarketServerVersion.BuildDate + ") is NEWER than the version on update server (" + newVer + ", " + newVerStr + "). Manual update occured !?";
                    log.Info(nu);
                    return(nu);
                }

                if (diff < 0)
                {
                    log.Info("New version on update server found! Version " + newVer + " (" + newVerStr + ")");
                    m_updateAvailable = true;
                    return("New version on update server found! Version " + newVer + " (" + newVerStr + ")");
                }

                return("FIXME");
            }
            catch (Exception e)
            {
                log.Error("FATAL: Internal error in CheckForUpdate occured: " + e.Message, e);
                m_updateAvailable = false;
                return("Internal error: Failed to determine if update is available: " + e.Message);
            }
        }

        /// <summary>
        /// With force set, the files are downloaded and the updater is started even when the check
        /// finds no newer version, which allows a downgrade.
        /// </summary>
        public string PerformUpdate(ShutdownAndExit shutdownHandler, string serviceName, bool force = false)
        {
            try
            {
                if (!m_enabled)
                    return "AutoUpdate is disabled.";

                // A flag left over from an earlier CheckForUpdate call skips the new check, and
                // the document loaded by that call is reused.
                if (!m_updateAvailable)
                {
                    log.Info("AutoUpdate:Update: check for updates first ...");

                    // Its status string is ignored; only the flag it sets and the document it
                    // loads matter here.
                    CheckForUpdate();
                    if (!m_updateAvailable && !force)
                    {
                        return "No updates available.";
                    }
                }

                if (force)
                    log.Warn("WARNING: Forcing an update, this can actually also be a downgrade !!!!");

                string updaterProgram = null;

                try
                {
                    // get updater program, download ...
                    XmlNode updater = m_autoUpdateDoc.SelectSingleNode("//AutoUpdate/Updater");
                    // Each File element's name attribute is a path relative to the base URL and to
                    // m_updateDir.
                    XmlNodeList xmlFiles = m_autoUpdateDoc.SelectNodes("//AutoUpdate/File");

                    WebClient Client = new WebClient();

                    updaterProgram = updater.Attributes.GetNamedItem("name").Value;

                    // The updater is saved under its own name relative to the working directory,
                    // so the name must resolve to a path strictly below ".".
                    if (string.IsNullOrEmpty(updaterProgram) || !IsInsideFolder(".", updaterProgram))
                    {
                        log.Error("Error in AutoUpdate document: invalid updater name '" + updaterProgram + "'.");
                        return("Internal error: Update failed");
                    }

                    log.Info("Downloading updater program from " + m_autoUpdateBaseUrl + updaterProgram + " ...");
                    // Overwrites any existing file of that name in the working directory.
                    Client.DownloadFile(m_autoUpdateBaseUrl + updaterProgram, updaterProgram);

                    // we're here if download was successful

                    // create update subdirectory to keep our world clean
                    log.Info("Cleaning update directory '" + m_updateDir + "'");

                    // The whole update directory is deleted recursively and recreated, so it holds
                    // only the files of this run.
                    if (Directory.Exists(m_updateDir))
                        Directory.Delete(m_updateDir, true);
                 
                    Directory.CreateDirectory(m_updateDir);

                    // Processing stops at the first bad entry, leaving the files downloaded so far
                    // in place.
                    foreach (XmlNode file in xmlFiles)
                    {
                        string fileName = file.Attributes.GetNamedItem("name").Value;

                        if (string.IsNullOrEmpty(fileName))
                        {
                            log.Error("Error in AutoUpdate document: no updater element found.");
                            return("Internal error: Update failed");
                        }

                        // Rejects names such as "..\x.dll" that resolve outside m_updateDir.
                        if (!IsInsideFolder(m_updateDir, fileName))
                        {
                            log.Error("Error in AutoUpdate document: invalid file name '" + fileName + "'.");
                            return("Internal error: Update failed");
                        }

                        log.Info("Downloading update file '" + fileName + "' ...");
                        // The remote path and the local path use the same name, so subfolders in
                        // the name mirror the URL layout.
                        Client.DownloadFile(m_autoUpdateBaseUrl + fileName, m_updateDir + Path.DirectorySeparatorChar + fileName);
                    }
                }
                catch (Exception e)
                {
                    log.Error("FATAL: AutoUpdate.xml document seems to be corrupt.", e);
                    return("Interal error occured on Update: AutoUpdate.xml seems to be corrupt. See logfiles for details.");
                }

                log.Info("Download of all required files finished. Now start Updater process and terminate.");
                // Built from the current process name, e.g. "MarketServer" gives
                // "MarketServer.exe".
                string updaterProgramExec = Process.GetCurrentProcess().ProcessName + ".exe";
                // Passes the current PID after /waitfor and the update directory after /updatedir;
                // the mode arguments below depend on whether a service name was given.
                string updaterArgs        = "/waitfor " + Process.GetCurrentProcess().Id + " /updatedir " + m_updateDir;

                if (serviceName == null)
                {
                    updaterArgs += " /start \"" + Process.GetCurrentProcess().ProcessName + ".exe\""
                        + " /exe \"" + updaterProgramExec + "\"";
                } else {
                    // WE ARE A SERVICE
                    updaterArgs += " /service \"" + serviceName;
                }

                // Started with the working directory as its base, where the updater was just
                // downloaded.
                Process updater2 = Process.Start(updaterProgram, updaterArgs);

                log.Info("Started updater '" + updaterProgram + "' with arguments '" + updaterArgs + "'");
                log.Info("PID of updater is " + updater2.Id);
                log.Info("Shutdown down now to let the started updater complete the update process.");

                // Now let the caller shutdown
                shutdownHandler();

                // Reached only if the shutdown handler returns; the updater's PID is reported back
                // to the caller.
                return("Upgrade will be performed now (PID=" + updater2.Id + ").");
            }
            catch (Exception e)
            {
                log.Error("Internal error occured on PerformUpdate(): " + e.Message, e);
                return("Internal error occured. AutoUpdate failed.");
            }
        }

        private static bool IsInsideFolder(string baseDir, string relativePath)
        {
            string root = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                root += Path.DirectorySeparatorChar;

            // An absolute relativePath replaces the root in Path.Combine, so only the prefix test
            // decides whether it is accepted.
            string full = Path.GetFullPath(Path.Combine(root, relativePath));
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase) && full.Length > root.Length;
        }

        /// <summary>
        /// Public setter lets callers turn updates off or on after Init; CheckForUpdate and
        /// PerformUpdate read the same backing field.
        /// </summary>
        public bool Enabled
        {
            set
            {
                m_enabled = value;
            }
            get
            {
                return m_enabled;
            }
        }
    }
}
