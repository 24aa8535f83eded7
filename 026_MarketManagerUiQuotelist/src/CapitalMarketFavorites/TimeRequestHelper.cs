/*
 * Keeps a search fresh on a timer for an ITimeSearchRequestControl. The constructor starts the
 * first search with the control's parameters. Each result set is stored and passed to
 * control.LoadData, then a WinForms timer is armed with an interval in minutes from the
 * application settings. On each tick the timer stops and a new search starts with the control's
 * current parameters. Before each new search the previous results are disposed. Dispose stops and
 * releases the timer and nulls it, so later results are dropped.
 */
using System;
using System.Windows.Forms;
using MarketManager.Data.Search.SearchServer;
using MarketManager.Core;

namespace MarketManager.Ui.Quotelist.CapitalMarketFavorites
{
    public class TimeRequestHelper : IDisposable
    {
        private SearchRequestDataInfoObject[] parameters;
        private Timer timer = new Timer();
        private ITimeSearchRequestControl control;
        private SearchRequestResult[] results;
        private const string AppSettingsKey = "TIME_REQUEST_INTERVAL";

        public SearchRequestDataInfoObject[] Request
        {
            // Every assignment, even of the same array, starts a new search at once.
            set { parameters = value; BeginRequest(); }
        }

        public TimeRequestHelper(ITimeSearchRequestControl control)
        {
            this.control = control;
            // control must be set first, because BeginRequest reads its DataCore and finder type.
            this.Request = this.control.Parameters;
        }

        public void BeginRequest()
        {
            // Results from the previous search are disposed before the next one starts, so at most
            // one result set is held.
            DisposeRequests();
            
            SearchRequestIdentifier.SearchReceiveDelegate searchReceive = new SearchRequestIdentifier.SearchReceiveDelegate(SearchServer_SearchReceive);
            // The search uses the stored parameters field.
            control.DataCore.SearchServer.DoSearch("TimeRequestHelper", searchReceive, control.GetFinderType(), parameters);
        }

        void SearchServer_SearchReceive(SearchRequestResult[] results, SearchRequestFinder finder)
        {

            // Results arriving after Dispose are ignored, because the timer is cleared there.
            if (control != null && timer != null)
            {
                this.results = results;

                control.LoadData(results);

                // The setting is in minutes and defaults to 60: 60 × 60 × 1000 gives 3,600,000 ms,
                // and a setting of 15 gives 900,000 ms.
                timer.Interval = AppUtils.ApplicationSettings.GetInt(AppSettingsKey, 60) * 60 * 1000;
                AppUtils.Logger.Info("Timer für ein XmlRequest gestartet. Interval: " + timer.Interval + 
                    " (" + AppUtils.ApplicationSettings.GetInt(AppSettingsKey, 60) + " Min)");
                // Removing the handler before adding it keeps exactly one subscription, even
                // though this runs after every result.
                timer.Tick -= new EventHandler(timer_Tick);
                timer.Tick += new EventHandler(timer_Tick);
                timer.Start();
            }         
        }

        void timer_Tick(object sender, EventArgs e)
        {
            // The timer stays stopped while the new search runs and is restarted only when its
            // results arrive.
            timer.Stop();
            this.Request = control.Parameters;
        }

        /// <summary>
        /// Disposes every stored result and clears the array; does nothing when no results are
        /// held.
        /// </summary>
        private void DisposeRequests()
        {
            if(this.results != null)
            {
                foreach(SearchRequestResult r in results)
                {
                    r.Dispose();
                }
                this.results = null;
            }

        }

        #region IDisposable Members

        public void Dispose()
        {
            DisposeRequests();

            if(timer != null)
            {
                timer.Stop();
                // The handler is detached and the timer nulled, which makes late search results
                // fail the timer check in SearchServer_SearchReceive.
                timer.Tick -= new EventHandler(timer_Tick);
                timer.Dispose();
                timer = null;
            }

            parameters = null;
        }

        #endregion
    }
}
