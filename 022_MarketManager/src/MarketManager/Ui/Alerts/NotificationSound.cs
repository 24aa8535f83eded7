using System;
using System.IO;
using System.Media;

using MarketManager.Core;

namespace MarketManager.Ui.Alerts
{
    /// <summary>
    /// The sound of an alert: a WAV file, by its path or by its name in the program's folder.
    /// A file that is not there plays nothing.
    /// </summary>
    public class NotificationSound
    {
        private readonly string fileName;

        public NotificationSound(string fileName)
        {
            this.fileName = fileName;
        }

        public void Play()
        {
            string path = Path.IsPathRooted(this.fileName) ? this.fileName : Path.Combine(AppUtils.Settings.GetDirectory(MarketManager.Core.Settings.Directory.Application), this.fileName);
            if (!File.Exists(path))
            {
                AppUtils.Logger.Info("NotificationSound: no file " + path);
                return;
            }
            try
            {
                new SoundPlayer(path).Play();
            }
            catch (Exception ex)
            {
                AppUtils.Logger.Info(ex);
            }
        }
    }
}
