/*
 * Holds the logon tests and the shared session. DataCoreLogOnTests builds its own fixture per
 * test, to check a refused logon and that StopMarketServer ends the session on the server.
 * DataCoreSession logs on once with the accepted user and is shared by every test of the partial
 * DataCoreSessionTests class. Both classes belong to the DataCore collection, so xUnit never runs
 * them in parallel.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Collections.Generic;
using MarketManager.Data;
using MarketManager.Data.Fields;
using MarketManager.Data.Pages;
using Xunit;

namespace MarketManager.Tests.Data
{
    /// <summary>
    /// A logon the stand-in refuses.
    /// </summary>
    [Collection("DataCore")]
    public class DataCoreLogOnTests
    {
        [Fact]
        public void AnUnknownUserIsRefused()
        {
            using (DataCoreFixture f = new DataCoreFixture())
            {
                f.LogOn("mallory", "secret");
                Assert.Equal(DataCore.Login.LoginStatus.WrongPass, f.DataCore.LoginStatus.Status);
            }
        }

        [Fact]
        public void StopMarketServerLogsOffAndEndsTheConnection()
        {
            using (DataCoreFixture f = new DataCoreFixture())
            {
                Assert.Null(f.LogOn("alice", "secret"));
                // Reads the server's private m_Sessions collection by reflection; the same
                // collection object is polled below until it is empty.
                ICollection sessions = (ICollection)typeof(MarketServerStandIn.MarketTalkServer).GetField("m_Sessions", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f.Server);
                Assert.NotEqual(0, sessions.Count);
                f.DataCore.StopMarketServer();
                Assert.NotNull(DataCoreFixture.Wait(() => sessions.Count == 0 ? "off" : null));
            }
        }
    }

    /// <summary>
    /// One session of alice against the stand-in, shared by the jobs that run in it.
    /// </summary>
    public class DataCoreSession : DataCoreFixture
    {
        public readonly string StartResult;

        public DataCoreSession()
        {
            // A null result means the logon succeeded; it is kept so the first session test can
            // assert it.
            StartResult = LogOn("alice", "secret");
        }
    }

    [Collection("DataCore")]
    public partial class DataCoreSessionTests : IClassFixture<DataCoreSession>
    {
        private readonly DataCoreSession f;

        public DataCoreSessionTests(DataCoreSession session)
        {
            f = session;
        }

        [Fact]
        public void LogOnWithAKnownUserIsAccepted()
        {
            Assert.Null(f.StartResult);
            Assert.Equal(DataCore.Login.LoginStatus.Accepted, f.DataCore.LoginStatus.Status);
            Assert.True(f.DataCore.IsMarketServerStarted);
        }

        [Fact]
        public void APageArrivesThroughThePageServer()
        {
            Page page = null;
            EventHandler<PageServer.PageChangedEventArgs> handler = (sender, e) => page = e.Page;
            // The test object itself serves as the consumer.
            f.DataCore.PageServer.Request(this, "NEWS1", handler);
            Assert.NotNull(DataCoreFixture.Wait(() => page));
            Assert.Equal("DAX closes higher\n", page.Pdl);
            // Release gets the same consumer, page and handler that Request was given.
            f.DataCore.PageServer.Release(this, "NEWS1", handler);
        }
    }
}
