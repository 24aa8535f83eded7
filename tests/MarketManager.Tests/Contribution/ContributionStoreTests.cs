/*
 * Drives the contribution store as the add-in does, on a shared DataCore fixture logged on as a
 * user whose contributor rules allow MY symbols on OTC. The fixture writes those rules and derives
 * MSApiCustom.xml from MSApi.xml by adding a contribution provider and market service. It then
 * makes sure the UI thread helper exists, logs on, starts the store and waits for it to become
 * available. The service's events arrive through the message loop, so every wait pumps messages.
 * PutUntilContributed repeats a put until the statistics show the instrument, because the first
 * put only opens a session. All tests share one store and cover fields, records, transactions,
 * refused instruments, chains, pages and the state panels.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;
using MarketManager.Data.Contribution.Controls;
using Xceed.Grid;
using MarketManager.Data.Contribution;
using MarketManager.Data.Contribution.Core;
using MarketManager.Data.Contribution.Pages;
using MarketManager.Data.Contribution.Quotes;
using MarketManager.Data.Contribution.Transactions;
using MarketManager.Tests.Core;
using MarketManager.Tests.Data;
using Xunit;

namespace MarketManager.Tests.Contribution
{
    /// <summary>
    /// The contribution store started on a DataCore as the add-in does, logged on as alice, whose
    /// contributor rules (written here) allow symbols beginning with MY on OTC.
    /// </summary>
    public class ContributionStoreSession : DataCoreFixture
    {
        public readonly ContributionStore Store;

        public ContributionStoreSession()
        {
            // Unlike the service test's rules, these also allow the RTRPAGE format, which the page
            // tests use.
            CoreFolders.Write(Data, "contributors/alice.xml",
@"<galsatoContributorPermission userid='alice' desc='own quotes'>
  <PermissionRule>
    <symbols><symbol>^MY</symbol></symbols><exchanges><exchange>^OTC$</exchange></exchanges>
    <formats><format>QUOTE</format><format>RTRPAGE</format></formats><sectypes><sectype>.*</sectype></sectypes>
  </PermissionRule>
  <ThrottleRule><InitialCredits>500</InitialCredits><ReplenishCredits>5</ReplenishCredits></ThrottleRule>
</galsatoContributorPermission>");
            string config = Path.Combine(Folders.App, "Config");
            // Inserts a CONTRIB provider before the PAGE provider and a Contrib market service
            // that uses it, leaving MSApi.xml itself unchanged.
            CoreFolders.Write(config, "MSApiCustom.xml", File.ReadAllText(Path.Combine(config, "MSApi.xml"))
                .Replace("<ProviderService name='PAGE'", "<ProviderService name='CONTRIB' type='Contrib' />\n<ProviderService name='PAGE'")
                .Replace("</MarketServices>", "<MarketService name='Contrib' type='CONTRIB'><ProviderService>PrimaryMarketServer:CONTRIB</ProviderService></MarketService></MarketServices>"));
            // As the program does on its UI thread, before the store starts.
            if (!MarketManager.Data.UiThreadHelper.HasInstance) DataCore.MagicCallFromUiThread();
            LogOn("alice", "secret");
            Store = new ContributionStore(DataCore, Path.Combine(Folders.User, "contribution"));
            Store.Start();
            // Waits up to ten seconds for the store to report Available, and a timeout is not
            // checked here.
            Pump(() => Store.GetState() == StateType.Available);
        }

        /// <summary>Waits while pumping the UI thread's messages, which carry the service's events.</summary>
        public static bool Pump(Func<bool> probe, int tenths = 100)
        {
            // Each round pumps messages and then sleeps 100 ms. The default of 100 rounds gives
            // about ten seconds, and the probe's final value is returned.
            for (int i = 0; i < tenths && !probe(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(100);
            }
            return probe();
        }

        /// <summary>
        /// Puts until the store has contributed to the instrument: the first put opens its session,
        /// a put after the server reported the session available is contributed.
        /// </summary>
        public bool PutUntilContributed(string instrument, Func<bool> put)
        {
            // put runs on every round, so it must be safe to repeat. The instrument appears in the
            // quote statistics only once a put has actually been contributed.
            return Pump(() => put() && Store.GetQuoteStatistics().Any(s => s.Instrument == instrument));
        }

        /// <summary>The value of a field as the field server, asked for it, holds it.</summary>
        public object Quote(string instrument, string fieldId)
        {
            // Requests the field with this fixture as the requester and waits for the cache to
            // hold a valid value. On a timeout the cached value is returned as it stands.
            DataCore.FieldServer.Request(this, instrument, fieldId, true);
            Pump(() => DataCore.FieldServer.FieldCache[instrument, fieldId].HasValidValue);
            return DataCore.FieldServer.FieldCache[instrument, fieldId].Value;
        }
    }

    [Collection("DataCore")]
    public class ContributionStoreTests : IClassFixture<ContributionStoreSession>
    {
        private readonly ContributionStoreSession s;

        public ContributionStoreTests(ContributionStoreSession session)
        {
            s = session;
        }

        [Fact]
        public void AFieldAndARecordPutForAnInstrumentAreContributedAndServedBack()
        {
            // Once this loop has opened the session, the record below can be put with a single
            // call.
            Assert.True(s.PutUntilContributed("MYQUOTE.OTC", () => s.Store.PutField("MYQUOTE.OTC", "OTC", 1, "80", 12.5, "OTC", 2)));
            QuoteRecord record = s.Store.CreateQuoteRecord();
            string[] fields = { "30", "28" };
            object[] values = { 12.4, 12.6 };
            // The field list and the value list pair up by position, so field 30 gets 12.4 and
            // field 28 gets 12.6.
            record.SetFieldList(ref fields);
            record.SetValueList(ref values);
            Assert.True(s.Store.PutRecord("MYQUOTE.OTC", "OTC", 1, record, "OTC", 2, ContributionDataMode.All));

            Assert.Equal(12.5, s.Quote("MYQUOTE.OTC", "80"));
            Assert.Equal(12.4, s.Quote("MYQUOTE.OTC", "30"));
            Assert.Equal(12.6, s.Quote("MYQUOTE.OTC", "28"));
            // The store's own copy of field 28 matches what the field server serves.
            Assert.Equal(12.6, ((ContributionField)s.Store.GetField("MYQUOTE.OTC", "OTC", 1, "OTC", "28")).Value);
            // The state and statistics that the panels show.
            Assert.Equal(StateType.Available, s.Store.GetState());
            ContributionRequestStatistic statistic = s.Store.GetQuoteStatistics().Single(q => q.Instrument == "MYQUOTE.OTC");
            Assert.Equal(RequestType.Quote, statistic.Type);
            Assert.True(statistic.CountUpdates >= 1);
        }

        [Fact]
        public void ATransactionSendsItsChangesOnlyWhenCommittedAndOnce()
        {
            Assert.True(s.PutUntilContributed("MYBOND.OTC", () => s.Store.PutField("MYBOND.OTC", "OTC", 1, "80", 99.0, "OTC", 2)));
            Assert.Equal(99.0, s.Quote("MYBOND.OTC", "80"));

            NamedTransactionScope scope = s.Store.BeginTransaction("close");
            // While a scope named "close" is open, a second one of the same name is refused with
            // null.
            Assert.Null(s.Store.BeginTransaction("close"));
            scope.AddQuote("MYBOND.OTC", "OTC", 1, "80", 99.25, "OTC", 2, ContributionActionType.Put, ContributionDataMode.All);
            // Pumps for two seconds with a probe that is never true, giving an uncommitted change
            // time to show. The served value must still be 99.0.
            ContributionStoreSession.Pump(() => false, 20);
            Assert.Equal(99.0, s.DataCore.FieldServer.FieldCache["MYBOND.OTC", "80"].Value);

            // Commit sends the quote. After that the served value becomes 99.25 and the name is
            // freed.
            Assert.True(s.Store.CommitTransaction("close").Success);
            Assert.True(ContributionStoreSession.Pump(() => (double)s.DataCore.FieldServer.FieldCache["MYBOND.OTC", "80"].Value == 99.25));
            Assert.False(s.Store.ContainsTransactionScope("close"));
            // A second commit of the same name fails, so the change is sent only once.
            Assert.False(s.Store.CommitTransaction("close").Success);
        }

        [Fact]
        public void AContributionToAnInstrumentOutsideTheUsersRulesIsRefused()
        {
            // The pause between the two puts lets any answer to the first put arrive before the
            // second.
            s.Store.PutField("SAP.ETR", "ETR", 1, "80", 1.0, "ETR", 2);
            ContributionStoreSession.Pump(() => false, 20);
            s.Store.PutField("SAP.ETR", "ETR", 1, "80", 1.0, "ETR", 2);
            // Neither put reaches the statistics, and the served value stays 101.5, untouched by
            // the puts.
            Assert.DoesNotContain(s.Store.GetQuoteStatistics(), q => q.Instrument == "SAP.ETR");
            Assert.Equal(101.5, s.Quote("SAP.ETR", "80"));
        }

        [Fact]
        public void AChainKeepsItsInstrumentsInOrderWithoutGaps()
        {
            // The empty name in the list is dropped, so the chain holds the two instruments in the
            // given order.
            Assert.True(s.Store.PutChain("MYCHAIN", "own quotes", new[] { "MYQUOTE.OTC", "", "MYBOND.OTC" }, "OTC", "OTC", ContributionDataMode.All));
            Assert.Equal(new[] { "MYQUOTE.OTC", "MYBOND.OTC" }, s.Store.GetChainInstruments("MYCHAIN"));
            Assert.True(s.Store.DeleteChain("MYCHAIN", "OTC", 0, "OTC"));
            // Once the chain is deleted, its instrument list reads as null.
            Assert.Null(s.Store.GetChainInstruments("MYCHAIN"));
        }
    
        [Fact]
        public void APageIsContributedRowByRowAndReadBack()
        {
            // A registered page is one that PageExists and GetPage find afterwards.
            IContributionPage page = s.Store.RegisterPage("MYPAGE");
            page.Exchange = "OTC";
            page.Destination = "OTC";
            object title = "Own prices", line = "MYQUOTE 12.50";
            // SetCell takes the row first and the column second. Row 0 holds the title and row 1 a
            // quote line.
            page.SetCell(0, 0, ref title, PageCellType.Text);
            page.SetCell(1, 0, ref line, PageCellType.Text);
            // As with quotes, PutPage is repeated until the page statistics list MYPAGE.
            Assert.True(ContributionStoreSession.Pump(() => s.Store.PutPage(page, PageType.REUTERS, ContributionDataMode.All)
                && s.Store.GetPageStatistics().Any(p => p.Instrument == "MYPAGE")));
            Assert.Equal(RequestType.Page, s.Store.GetPageStatistics().Single(p => p.Instrument == "MYPAGE").Type);
            Assert.True(s.Store.PageExists("MYPAGE"));
            Assert.Equal("MYQUOTE 12.50", s.Store.GetPage("MYPAGE").GetCellValue(1, 0));
        }

        [Fact]
        public void TheStatePanelsShowTheStoresStateAndItsContributions()
        {
            Assert.True(s.PutUntilContributed("MYPANEL.OTC", () => s.Store.PutField("MYPANEL.OTC", "OTC", 1, "80", 3.5, "OTC", 2)));
            // Both panels are bound to the shared store and disposed when the block ends.
            using (ContributionStatePanel state = new ContributionStatePanel { Store = s.Store })
            using (QuoteStatePanel quotes = new QuoteStatePanel { Store = s.Store })
            {
                // The lights of the store's state: available is lit green, unavailable stays gray.
                Assert.Equal(Color.Green.ToArgb(), Light(state, "IAvailable").ToArgb());
                Assert.Equal(Color.Gray.ToArgb(), Light(state, "IUnavailable").ToArgb());
                // The quote panel lists each contributed instrument once, at its refresh.
                GridControl grid = (GridControl)quotes.Controls.Find("BaseGrid1", true).Single();
                // The grid fills at the panel's refresh, so the test waits for the row while
                // pumping messages.
                Assert.True(ContributionStoreSession.Pump(() => grid.DataRows.Cast<Xceed.Grid.DataRow>().Any(r => "MYPANEL.OTC".Equals(r.Cells["INSTRUMENT"].Value))));
            }
        }

        [Fact]
        public void ATransactionWithoutChangesCommitsAndFreesItsName()
        {
            // The scope returned by BeginTransaction is not needed, because the name alone
            // identifies it for the commit.
            s.Store.BeginTransaction("nothing");
            Assert.True(s.Store.CommitTransaction("nothing").Success);
            Assert.False(s.Store.ContainsTransactionScope("nothing"));
        }

        [Fact]
        public void APageCellKeepsItsPlaceWhenALaterCellWidensThePage()
        {
            IContributionPage page = s.Store.CreateNonCachedPage("MYWIDE");
            object below = "12.50", right = "13.00";
            page.SetCell(1, 0, ref below, PageCellType.Text);
            // Column 3 on row 0 widens the page after row 1 was set, and the earlier cell must
            // still read back at (1, 0).
            page.SetCell(0, 3, ref right, PageCellType.Text);
            Assert.Equal("12.50", page.GetCellValue(1, 0));
        }

        [Fact]
        public void ARecordPutAfterARecordOfOnlyEmptyValuesIsAccepted()
        {
            string[] fields = { "80" };
            object[] empty = { null }, values = { 7.5 };
            QuoteRecord first = s.Store.CreateQuoteRecord(), second = s.Store.CreateQuoteRecord();
            first.SetFieldList(ref fields);
            first.SetValueList(ref empty);
            second.SetFieldList(ref fields);
            second.SetValueList(ref values);
            // The first record's only value is null, and its result is not checked.
            s.Store.PutRecord("MYEMPTY.OTC", "OTC", 1, first, "OTC", 2, ContributionDataMode.OnlyChanges);
            // With OnlyChanges, the second record's 7.5 must still be accepted after the all-empty
            // record.
            Assert.True(s.Store.PutRecord("MYEMPTY.OTC", "OTC", 1, second, "OTC", 2, ContributionDataMode.OnlyChanges));
        }

        private static Color Light(Control panel, string name)
        {
            // Reads the pixel at (8, 8) of the image in the named picture box, which the panel
            // colors by state.
            return ((Bitmap)((PictureBox)panel.Controls.Find(name, true).Single()).Image).GetPixel(8, 8);
        }
    }
}
