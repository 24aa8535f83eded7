using System;
using System.Threading;
using Galsato.DataAnalyticsXL.Data.Web;
using MarketManager.Data;
using MarketManager.Tests.Core;
using MarketManager.Tests.Data;
using Xunit;

namespace MarketManager.Tests.Xl
{
    /// <summary>
    /// The DataCore of the Data tests, logged on to the market-server stand-in (whose HTTP side
    /// serves the XML interface over the same data folder), and the add-in's request helper on
    /// the DataCore's web request server.
    /// </summary>
    public class XlStandIn : IDisposable
    {
        public readonly DataCoreFixture Core = new DataCoreFixture();
        public readonly WebRequestHelper Helper;
        private readonly System.Collections.Generic.List<object> consumers = new System.Collections.Generic.List<object>();

        public XlStandIn()
        {
            Assert.Null(Core.LogOn("alice", "secret"));
            Assert.Equal(DataCore.Login.LoginStatus.Accepted, Core.DataCore.LoginStatus.Status);
            Helper = new WebRequestHelper(Core.DataCore.WebRequestServer);
        }

        public void Write(string file, string text)
        {
            CoreFolders.Write(Core.Data, file, text);
            // The stand-in reads a data file again when its time has changed.
            System.IO.File.SetLastWriteTimeUtc(System.IO.Path.Combine(Core.Data, file), DateTime.UtcNow.AddSeconds(10));
            // The market server looks at its instruments file every 200 ms.
            Thread.Sleep(1000);
        }

        /// <summary>
        /// Shows the instrument's last price as a cell of the add-in would, and waits for it: the
        /// requests check an instrument against its primary listing, which a recap brings.
        /// </summary>
        public void Quote(string instrument)
        {
            object consumer = new object();
            consumers.Add(consumer);
            Core.DataCore.FieldServer.Request(consumer, instrument, "80", true);
            Assert.NotNull(DataCoreFixture.Wait(() => Core.DataCore.FieldServer.IsRequestedOnce(instrument) ? "ok" : null));
        }

        /// <summary>
        /// Starts a request and waits for the event that subscribe hands its arguments on from.
        /// </summary>
        public static T Await<T>(Action<Action<T>> subscribe, Action start) where T : class
        {
            T result = null;
            ManualResetEvent done = new ManualResetEvent(false);
            subscribe(e => { result = e; done.Set(); });
            start();
            // The answers come back through the UI thread's message loop, as in Excel.
            DateTime until = DateTime.Now.AddSeconds(30);
            while (!done.WaitOne(10) && DateTime.Now < until)
            {
                System.Windows.Forms.Application.DoEvents();
            }
            Assert.NotNull(result);
            return result;
        }

        public void Dispose()
        {
            consumers.ForEach(Core.DataCore.FieldServer.Release);
            Core.DataCore.StopMarketServer();
            Core.Dispose();
        }
    }
}
