using System;

namespace MarketManager.Data.Contribution.Core
{
    /// <summary>
    /// Contains number of updates happened over a specific contribution request 
    /// </summary>
    public class ContributionRequestStatistic : ICloneable
    {
        /// <summary>
        /// instrument code
        /// </summary>
        public string Instrument;
        /// <summary>
        /// exchange code
        /// </summary>
        public string Exchange;
        /// <summary>
        /// security type
        /// </summary>
        public int SecType;
        /// <summary>
        /// destination
        /// </summary>
        public string Destination;
        /// <summary>
        /// type of the request
        /// </summary>
        public RequestType Type;
        /// <summary>
        /// time of the latest update for this request
        /// </summary>
        public DateTime LastUpdate;
        /// <summary>
        /// status of the request 
        /// </summary>
        public RequestStatusType RequestStatus;
        /// <summary>
        /// total number of updates for this request
        /// </summary>
        public int CountUpdates;

        #region ICloneable Members

        /// <summary>
        /// Copies every field into a new object so callers receive a snapshot that later counting
        /// does not change. All copied fields are strings, numbers, enums or DateTime, so this
        /// shallow copy has no shared mutable state.
        /// </summary>
        public object Clone()
        {
            return new ContributionRequestStatistic()
            {
                Instrument = this.Instrument,
                Exchange = this.Exchange,
                LastUpdate = this.LastUpdate,
                Destination = this.Destination,
                SecType = this.SecType,
                RequestStatus = this.RequestStatus,
                CountUpdates = this.CountUpdates,
                Type = this.Type,
            };
        }

        #endregion
    }

}
