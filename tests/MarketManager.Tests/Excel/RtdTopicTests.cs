/*
 * Drives an ADXRTDServerModule through its IRtdServer interface the way an RTD client does. It
 * starts the server with an update callback, connects topic ids with string arrays, waits for the
 * notification, pulls values with RefreshData, then disconnects and terminates. A topic registered
 * on the module's container acts as a template, and its Connect, RefreshData and Disconnect
 * handlers run for each connected clone.
 */
using System;
using System.ComponentModel;
using System.Threading;
using ObroVik.RTD;
using Xunit;

namespace MarketManager.Tests.Excel
{
    public class RtdTopicTests
    {
        /// <summary>
        /// Supplies the container that the topic below is created with.
        /// </summary>
        private class TopicModule : ADXRTDServerModule
        {
            private readonly IContainer components = new Container();

            public override IContainer GetContainer()
            {
                return this.components;
            }
        }

        /// <summary>
        /// Records that the server asked for a refresh, so the test can wait for it instead of
        /// sleeping.
        /// </summary>
        private class UpdateEvent : IRTDUpdateEvent
        {
            public readonly ManualResetEventSlim Notified = new ManualResetEventSlim();

            public void UpdateNotify()
            {
                this.Notified.Set();
            }
        }

        [Fact]
        public void TopicIsConnectedRefreshedAndDisconnectedByTheModule()
        {
            // A small Interval keeps the wait for UpdateNotify short.
            TopicModule module = new TopicModule { Interval = 10 };
            ADXRTDTopic topic = new ADXRTDTopic(module.GetContainer()) { String01 = "PRICE", String02 = "*", DefaultValue = "n/a" };
            string connected = null, disconnected = null;
            double price = 0;
            topic.Connect += (sender, e) => connected += ((ADXRTDTopic)sender).Text + ";";
            topic.Disconnect += (sender, e) => disconnected += ((ADXRTDTopic)sender).String02 + ";";
            topic.RefreshData += sender => price += 1.5;

            IRtdServer server = module;
            UpdateEvent excel = new UpdateEvent();
            server.ServerStart(excel);
            Array strings = new object[] { "price", "BMW" };
            bool getNewValues = true;
            // The lowercase first string still matches PRICE, and any second string matches *, so
            // the topic connects and returns DefaultValue until data arrives.
            Assert.Equal("n/a", server.ConnectData(7, ref strings, ref getNewValues));
            strings = new object[] { "PRICE", "SAP", "X" };
            // Three strings do not match the two-string template, so nothing connects and null
            // comes back.
            Assert.Null(server.ConnectData(8, ref strings, ref getNewValues));

            // The "*" topic stays a template: topic 7 is its clone, holding the strings of the call.
            Assert.Equal("priceBMW;", connected);
            Assert.Equal(-1, topic.TopicID);
            Assert.True(excel.Notified.Wait(5000));
            int count = 0;
            // RefreshData returns a 2 x count array: row 0 holds the topic ids and row 1 their
            // values. The value is what the RefreshData handler returned, 0 + 1.5 after its one
            // call.
            object[,] data = (object[,])server.RefreshData(ref count);
            Assert.Equal(1, count);
            Assert.Equal(7, data[0, 0]);
            Assert.Equal(1.5, data[1, 0]);

            server.DisconnectData(7);
            server.ServerTerminate();
            Assert.Equal("BMW;", disconnected);
            // After terminate no topic is left to report, so the array is empty.
            Assert.Equal(0, server.RefreshData(ref count).Length);
        }
    }
}
