/*
 * Base for components that take data from upstream publishers. It keeps the list of publishers
 * this component is subscribed to, without duplicates, and leaves the reactions to availability
 * changes and broadcasts to subclasses. Credentials come from the shared core, not from the
 * subscriber.
 */
using System;
using System.Collections;
using GALSATO.MarketServer.Core.Logging;

namespace GALSATO.MarketServer.Core
{
    //
    // This class is implemented by Service Subscriber components.
    // 
    public abstract class ServiceSubscriber
        : StatisticsGeneratorObject
        , IServiceSubscriber
    {

        public ServiceSubscriber(string strSubscriber)
        {
            Name = strSubscriber;
        }

        /// <summary>
        /// Rejects a publisher already in the list, using ArrayList.Contains equality, and returns
        /// false.
        /// </summary>
        public bool SubscribePublisherService(IServicePublisher s)
        {
            if (m_ServicePublishers.Contains(s))
                return false;

            m_ServicePublishers.Add(s);
            return true;
        }
        public string GetName()
        {
            return Name;
        }

        /// <summary>
        /// Every subscriber returns the same core-wide credentials object.
        /// </summary>
        public MarketServerCredentials GetCredentials()
        {
            return MarketServerCore.Credentials;
        }

        public bool UnsubscribePublisherService(IServicePublisher s)
        {
            if (m_ServicePublishers.Contains(s))
            {
                m_ServicePublishers.Remove(s);
                return true;
            }

            return false;
        }
        public bool UnsubscribeAllPublisherService()
        {
            m_ServicePublishers.Clear();
            return true;
        }

        public abstract void OnPublisherServiceAvailable(IServicePublisher src);
        public abstract void OnPublisherServiceUnavailable(IServicePublisher src);
        public abstract bool ProcessBroadcast(IServicePublisher s, MarketTalk mtBroadcast);

        public ArrayList Publishers
        {
            get { return m_ServicePublishers; }
        }

        /// <summary>
        /// Protected so ServicePublisher can compute its availability from, and dump, its upstream
        /// publishers.
        /// </summary>
        protected ArrayList     m_ServicePublishers = new System.Collections.ArrayList();

    }
}
