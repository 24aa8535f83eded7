/*
 * Walks one alert through the alert server. A numeric alert with an upper bound is inserted, then
 * found in a full load by the id the insert returned. It is then deleted and is absent from the
 * next load. Insert and load answer through events, so each result is polled with
 * DataCoreFixture.Wait.
 */
using System;
using System.Linq;
using MarketManager.Data.Alert;
using MarketManager.Data.Alert.EventArgs;
using Xunit;

namespace MarketManager.Tests.Data
{
    public partial class DataCoreSessionTests
    {
        [Fact]
        public void AnAlertIsInsertedLoadedAndDeletedThroughTheMiddleware()
        {
            AlertServer alerts = f.DataCore.AlertServer;
            NumericAlertItem item = (NumericAlertItem)alerts.GetNewAlertItem("BMW.ETR", AlertItemType.Numeric);
            item.FieldId = "80";
            item.HighBoundary = 95;
            item.Comment = "BMW above 95";
            AlertInsertedEventArgs inserted = null;
            alerts.AlertInserted += (sender, e) => inserted = e;
            bool isSync;
            alerts.InsertAlert(item, out isSync);
            Assert.NotNull(DataCoreFixture.Wait(() => inserted));
            // A return code of 0 marks a successful insert, and the new alert's id comes from the
            // same answer.
            Assert.Equal(0, inserted.ReturnMessage.ReturnMessage.ReturnCode);
            string id = inserted.ReturnMessage.AlertId;

            AlertsLoadedEventArgs loaded = null;
            alerts.AlertsLoaded += (sender, e) => loaded = e;
            alerts.LoadAlerts();
            Assert.NotNull(DataCoreFixture.Wait(() => loaded));
            NumericAlertItem read = (NumericAlertItem)loaded.AlertList.Single(a => a.Id == id);
            Assert.Equal("BMW.ETR", read.Instrument);
            Assert.Equal(95, read.HighBoundary);

            string deleted = null;
            alerts.AlertDeleted += (sender, e) => deleted = e.AlertId;
            alerts.DeleteAlert(id);
            // Checked without waiting: the test expects the delete event to have been raised by
            // the time DeleteAlert returns.
            Assert.Equal(id, deleted);
            // Clears the earlier result so the wait below sees only the new load.
            loaded = null;
            alerts.LoadAlerts();
            Assert.NotNull(DataCoreFixture.Wait(() => loaded));
            Assert.DoesNotContain(loaded.AlertList, a => a.Id == id);
        }
    }
}
