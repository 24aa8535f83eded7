using System;
using System.Drawing;
using System.Web;
using System.Windows.Forms;

using MarketManager.Data.GenericServers.Messages.Alerts;
using MarketManager.Data.News;

namespace MarketManager.Ui.Alerts.Controls
{
    /// <summary>
    /// The main window's desktop alerts (022 has no alerts part): a small window at the bottom
    /// right of the screen with a caption and a text, which closes itself after some seconds or
    /// on a click. The alert server's limit alerts show their instrument, field, value and
    /// comment; a news alert its description and headline.
    /// </summary>
    public class CustomDesktopAlert
    {
        /// <summary>
        /// How long an alert stays, in milliseconds.
        /// </summary>
        public int Duration = 8000;

        public void Show(string caption, string text, bool autoClose)
        {
            Form window = new Form();
            window.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            window.ShowInTaskbar = false;
            window.TopMost = true;
            window.StartPosition = FormStartPosition.Manual;
            window.Size = new Size(320, 120);
            window.Text = caption;
            Label label = new Label();
            label.Dock = DockStyle.Fill;
            label.Padding = new Padding(6);
            label.Text = text;
            label.Click += (sender, e) => window.Close();
            window.Controls.Add(label);
            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            window.Location = new Point(area.Right - window.Width - 8, area.Bottom - window.Height - 8);
            if (autoClose)
            {
                Timer timer = new Timer();
                timer.Interval = this.Duration;
                timer.Tick += (sender, e) => { timer.Dispose(); window.Close(); };
                timer.Start();
            }
            window.Show();
        }

        public void Show(string text)
        {
            this.Show(string.Empty, text, true);
        }

        public void Show(NumericAlertMessage message)
        {
            this.Show(message.Instrument, message.FieldID + ": " + message.TriggerValue + Environment.NewLine + message.Comment, true);
        }

        public void Show(CharacterAlertMessage message)
        {
            this.Show(message.Instrument, message.FieldID + ": " + message.TriggerValue + Environment.NewLine + message.Comment, true);
        }

        /// <summary>
        /// A news alert: its text is HTML, lines broken by "br" tags.
        /// </summary>
        public void Show(string html, NewsId newsId, NewsSearchParameters newsSearchParameters)
        {
            this.Show(newsId.Headline, HttpUtility.HtmlDecode(html.Replace("<br/>", Environment.NewLine)), true);
        }
    }
}
