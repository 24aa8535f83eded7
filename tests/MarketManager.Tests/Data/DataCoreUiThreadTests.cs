/*
 * Checks that once the data core has been called from a UI thread, a simulated recap calls back
 * through that thread's message loop exactly once rather than directly. Afterwards
 * UiThreadHelper's static control is disposed and cleared by reflection.
 */
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using MarketManager.Data;
using MarketManager.Data.Fields;
using Xunit;

namespace MarketManager.Tests.Data
{
    public partial class DataCoreSessionTests
    {
        [Fact]
        public void ARecapSimulatedWithTheUiThreadHelperReachesItsCallbackOnceOnThatThread()
        {
            FieldCache cache = f.DataCore.FieldServer.FieldCache;
            // As the program does from its window's thread.
            f.DataCore.MagicCallFromUiThread();
            try
            {
                int calls = 0;
                cache.SimulateRecap("SAP.ETR", (sender, e) => calls++, false);
                // No callback runs before messages are pumped.
                Assert.Equal(0, calls);
                // Pumps the message queue for about two seconds so that the posted callback can
                // run.
                for (int i = 0; i < 100; i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(20);
                }
                Assert.Equal(1, calls);
            }
            finally
            {
                // The other tests take the data core's events on the server's threads.
                FieldInfo instance = typeof(UiThreadHelper).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static);
                ((Control)instance.GetValue(null)).Dispose();
                instance.SetValue(null, null);
            }
        }
    }
}
