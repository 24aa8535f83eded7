/*
 * Reports a news alert notification through the news ids and the news alert item rather than
 * through a message.
 */
using System;
using System.Collections.Generic;
using MarketManager.Data.GenericServers.Messages.Alerts;
using MarketManager.Data.News;

namespace MarketManager.Data.Alert.EventArgs
{
    public class NewsAlertNotificationEventArgs : NotificationEventArgs<NewsAlertMessage>
    {
        #region Fields

        public readonly NewsAlertItem AlertItem;

        public readonly List<NewsId> NewsIds;

        #endregion

        #region Constructors

        /// <summary>
        /// The base message is always null here, so readers get Message as null and must use
        /// NewsIds and AlertItem.
        /// </summary>
        public NewsAlertNotificationEventArgs(List<NewsId> newsIds, NewsAlertItem item)
            : base(null)
        {
            AlertItem = item;
            NewsIds = newsIds;
        }

        #endregion
    }
}
