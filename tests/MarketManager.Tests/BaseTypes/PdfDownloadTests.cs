/*
 * Serves a small binary file from the fixture's HTTP server and checks that PDF_Download copies it
 * byte for byte into a local file, reporting the file's length and the local path. The download
 * runs asynchronously. The test hooks the length, completion and failure events, starts GetData
 * with a base URL, a file name and a target path, then waits for either completion or failure
 * while pumping messages. A TestMainUi holding the fixture's DataCore is installed for the
 * download and removed afterwards.
 */
using System.IO;
using System.Threading;
using System.Windows.Forms;
using MarketManager.BaseTypes;
using MarketManager.Tests.Core;
using MarketManager.Tests.Data;
using MarketManager.Tests.Ui;
using MarketManager.Ui;
using Xunit;

namespace MarketManager.Tests.BaseTypes
{
    [Collection("DataCore")]
    public class PdfDownloadTests : IClassFixture<DataCoreFixture>
    {
        private readonly DataCoreFixture f;

        public PdfDownloadTests(DataCoreFixture f)
        {
            this.f = f;
        }

        [Fact]
        public void DownloadsADocumentOfTheMarketServerIntoALocalFile()
        {
            // These are the served bytes, which the final assert compares unchanged with the local
            // file.
            byte[] document = { 0x25, 0x50, 0x44, 0x46, 0x2d, 0x31, 0x2e, 0x34, 0x0a, 0x00, 0xff };
            // The file goes under files/ in the data folder, which is the path the URL below asks
            // for.
            Directory.CreateDirectory(Path.Combine(f.Data, "files"));
            File.WriteAllBytes(Path.Combine(f.Data, "files", "report.pdf"), document);
            string local = Path.Combine(f.Folders.User, "report.pdf");
            MainUi.Instance = new TestMainUi(null, null, f.DataCore);
            try
            {
                PDF_Download download = new PDF_Download();
                ManualResetEvent done = new ManualResetEvent(false);
                string completed = null;
                long length = 0;
                download.LengthReceived += l => length = l;
                download.OnGetDataComplete += file => { completed = file; done.Set(); };
                // Failure also releases the wait, so the assert on completed reports the log at
                // once instead of waiting out the loop.
                download.OnGetDataFailed += file => done.Set();

                download.GetData("http://127.0.0.1:" + f.HttpServer.Port + "/files/", "report.pdf", local);

                // Where a UI thread helper is present the callbacks come through the message loop.
                for (int i = 0; i < 600 && !done.WaitOne(50); i++)
                {
                    // The loop waits at most 600 rounds of 50 ms, about 30 seconds, and pumps
                    // messages each round so that callbacks routed through the UI thread can run.
                    Application.DoEvents();
                }
                // On failure the assert message carries the core log.
                Assert.True(completed != null, CoreFolders.Log);
                Assert.Equal(local, completed);
                Assert.Equal(document.Length, length);
                Assert.Equal(document, File.ReadAllBytes(local));
            }
            finally
            {
                // MainUi.Instance is static, so it is cleared even when an assert fails, keeping
                // it out of later tests.
                MainUi.Instance = null;
            }
        }
    }
}
