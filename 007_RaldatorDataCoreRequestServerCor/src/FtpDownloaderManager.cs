using Raldator.DataCore.Core.Logging;
using Raldator.DataCore.Core.Utils;
using Raldator.DataCore.Core.Utils.Caching;
using Raldator.DataCore.RequestData.ProtoBuf.V2;
using Raldator.DataCore.RequestData.RequestMessages;
using Raldator.DataCore.RequestServer.Configuration;
using Raldator.DataCore.Tools.Extensions;
using Raldator.DataCore.Tools.Xml;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;

namespace Raldator.DataCore.RequestServer.Core
{
    /// <summary>
    /// Polls every 10 seconds and starts each configured FTP download once a day, on the first tick
    /// at or after that task's daily time.
    /// </summary>
    public class FtpDownloaderManager
    {
        private Timer m_downloadTimer;
        /// <summary>
        /// Polling period; a task is due on the first tick at or after its daily time.
        /// </summary>
        private int m_donwloadTimerIntervallInSeconds = 10;
        private List<DownloadTask> m_downloadTasks;
        private bool m_started;

        public FtpDownloaderManager()
        {
            m_downloadTasks = new List<DownloadTask>();
            Logger.Log.Info("Create ftp download manager...");
        }

        public void Start()
        {
            if (!m_started)
            {
                // Tasks are appended to the list, so a fresh list is used on every Start to keep
                // reading the configuration from duplicating every download.
                m_downloadTasks = new List<DownloadTask>();
                ReadConfiguration();

                Logger.Log.Info("Start ftp download manager...");

                m_downloadTimer = new Timer(m_donwloadTimerIntervallInSeconds * 1000);
                m_downloadTimer.Elapsed += new ElapsedEventHandler(m_downloadTimer_Elapsed);
                m_downloadTimer.Start();

                m_started = true;
            }
        }

        /// <summary>
        /// The timer is disabled while Execute runs so a slow download cannot overlap the next
        /// tick, and it is re-enabled even after an exception, unless Stop was called meanwhile.
        /// </summary>
        private void m_downloadTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Timer anhalten
            m_downloadTimer.Enabled = false;

            try
            {
                Execute();
            }
            catch (Exception ex)
            {
                Logger.Log.Error(ex);
            }

            // Timer starten
            if (m_started && sender == m_downloadTimer)
                m_downloadTimer.Enabled = true;
        }

        public void Stop()
        {
            // Throws a NullReferenceException if Start was never called, because the timer is only
            // created there.
            m_downloadTimer.Stop();
            m_started = false;
        }

        private void ReadConfiguration()
        {
            for (int i = 0; i < ServerConfiguration.Configuration.FtpDownloadTasks.Count; i++)
            {
                FtpDownloadTask cfgTask = ServerConfiguration.Configuration.FtpDownloadTasks[i];

                DownloadTask downloadTask = new DownloadTask();
                downloadTask.Task = cfgTask;
                downloadTask.DailyLoadTime = cfgTask.DailyLoadTime;
                downloadTask.LastCheck = DateTime.Now;

                m_downloadTasks.Add(downloadTask);
            }
        }

        /// <summary>
        /// Runs on every tick and downloads each task whose daily time was passed since the
        /// previous tick.
        /// </summary>
        private void Execute()
        {
            string baseUserDataPath = string.Empty;

            if (ServerConfiguration.Configuration.BaseConfig.IsValidUserDataBasePath)
            {
                baseUserDataPath = ServerConfiguration.Configuration.BaseConfig.UserDataBasePath;
            }

            // Local time is read once so every task in this pass is compared against the same
            // instant.
            DateTime dtNow = DateTime.Now;

            foreach (var task in m_downloadTasks)
            {
                DateTime downloadTime = new DateTime(dtNow.Year, dtNow.Month, dtNow.Day, task.DailyLoadTime.Hour.IntValue(), task.DailyLoadTime.Minute.IntValue(), task.DailyLoadTime.Second.IntValue());
                
                // The task is due on the first tick at or after its load time, so it runs once a
                // day even when a tick is delayed.
                bool due = task.LastCheck < downloadTime && dtNow >= downloadTime;
                task.LastCheck = dtNow;
                if(due)
                {
                    DateTime dtPrevDay = dtNow.Subtract(new TimeSpan(1, 0, 0, 0));
                    DateTime fileDate = dtNow;

                    string remoteFile = task.Task.RemoteFilePattern;
                    // A $PD marker switches every date placeholder to the previous day. For
                    // example, on 2024-03-01 "$YYYY$MM$PD" becomes "20240229".
                    if (remoteFile.Contains("$PD"))
                    {
                        fileDate = dtPrevDay;
                    }
                    remoteFile = remoteFile.Replace("$YYYY", fileDate.Year.ToString("0000"));
                    remoteFile = remoteFile.Replace("$MM", fileDate.Month.ToString("00"));
                    remoteFile = remoteFile.Replace("$DD", fileDate.Day.ToString("00"));
                    // $PD is replaced last so the earlier placeholders have already been filled
                    // with the chosen date.
                    remoteFile = remoteFile.Replace("$PD", fileDate.Day.ToString("00"));

                    // Files land in a subdirectory named after the task's DMCUser beneath OutDir.
                    string dmcUserOutputDir = Path.Combine(task.Task.OutDir, task.Task.DMCUser);

                    bool makeDownload = true;

                    // create output directory if not exist
                    try
                    {
                        if (!Directory.Exists(dmcUserOutputDir))
                        {
                            Directory.CreateDirectory(dmcUserOutputDir);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Log.Error(ex);
                        // When the directory cannot be created, only this task is skipped and the
                        // remaining tasks still run.
                        makeDownload = false;
                    }

                    if(makeDownload)
                    {
                        FtpDownloader downloader = new FtpDownloader(task.Task.Server, task.Task.User, task.Task.Password, remoteFile, dmcUserOutputDir);
                        downloader.Download();
                    }
                    else
                    {
                        Logger.Log.Error("Could not download file due the output directory could not created.");
                    }
                }
            }
        }
    }

    internal class DownloadTask
    {
        public AbsoluteReloadType DailyLoadTime { get; set; }

        public FtpDownloadTask Task { get; set; }

        public DateTime LastCheck { get; set; }
    }
}
