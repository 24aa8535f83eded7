/*
 * Relays status updates from the add-in to two child panels that the designer partial creates on
 * this Excel task pane. Messages go to the message panel, which is initialized on the first
 * message. Outstanding and failed request counts are routed by request type to the matching
 * counter on the request status panel. Any request type outside the four handled cases is ignored.
 */
using System;
using ObroVik.XL;
using Galsato.DataAnalyticsXL.UI.Controls;
using Galsato.DataAnalyticsXL.UI.Data;

using Galsato.DataAnalyticsXL.Data.Web;

namespace MarketManager.Ui.Addin.Controls
{
    public partial class DaxlTaskPane : ADXExcelTaskPane
    {
        #region Constructors

        public DaxlTaskPane()
        {
            // Creates and adds both panels; the other methods dereference them, so they depend on
            // this having run first.
            InitializeComponent();
        }

        #endregion Constructors

        #region Public methods

        /// <summary>
        /// Adds the message.
        /// </summary>
        /// <param name="message">The message.</param>
        public void AddMessage(StatusMessage message)
        {
            // Initialize is called only while the panel reports it is not initialized, so it runs
            // once, just before the first message is added.
            if (!this.messagesPanel.Initialized)
            {
                this.messagesPanel.Initialize();
            }

            this.messagesPanel.AddMessage(message);
        }

        /// <summary>
        /// Sets the outstanding request count.
        /// </summary>
        /// <param name="requestType">Type of the request.</param>
        /// <param name="count">The count.</param>
        public void SetOutstandingRequestCount(RunningRequestInfo.RequestInfoTypeEnum requestType, int count)
        {
            // The count is passed through unchanged, with no range check here, so a value such as
            // 0 or -1 reaches the panel as given.
            switch (requestType)
            {
                case RunningRequestInfo.RequestInfoTypeEnum.HistoryData:
                    this.requestStatusPanel.SetOutStandingHistoricalRequests(count);
                    break;
                case RunningRequestInfo.RequestInfoTypeEnum.IntradayData:
                    this.requestStatusPanel.SetOutStandingIntradayRequests(count);
                    break;
                case RunningRequestInfo.RequestInfoTypeEnum.IndexComposition:
                    this.requestStatusPanel.SetOutStandingIndexCompositionRequests(count);
                    break;
                // Yield structure requests update the panel's interest-rate counter.
                case RunningRequestInfo.RequestInfoTypeEnum.YieldStructure:
                    this.requestStatusPanel.SetOutStandingInterestRateRequests(count);
                    break;
            }
        }

        /// <summary>
        /// Sets the Failed request count.
        /// </summary>
        /// <param name="requestType">Type of the request.</param>
        /// <param name="count">The count.</param>
        public void SetFailedRequestCount(RunningRequestInfo.RequestInfoTypeEnum requestType, int count)
        {
            // Uses the same type-to-counter mapping as SetOutstandingRequestCount, but sets the
            // failed counters instead.
            switch (requestType)
            {
                case RunningRequestInfo.RequestInfoTypeEnum.HistoryData:
                    this.requestStatusPanel.SetFailedHistoricalRequests(count);
                    break;
                case RunningRequestInfo.RequestInfoTypeEnum.IntradayData:
                    this.requestStatusPanel.SetFailedIntradayRequests(count);
                    break;
                case RunningRequestInfo.RequestInfoTypeEnum.IndexComposition:
                    this.requestStatusPanel.SetFailedIndexCompositionRequests(count);
                    break;
                case RunningRequestInfo.RequestInfoTypeEnum.YieldStructure:
                    this.requestStatusPanel.SetFailedInterestRateRequests(count);
                    break;
            }
        }

        #endregion Public methods
    }
}
