/*
 * A publisher that is also a subscriber, so publishers can be chained into a tree. Each publisher
 * keeps a list of downstream subscribers and, through its base class, a list of upstream
 * publishers. A publisher with upstream publishers counts as available when any of them is
 * available; a publisher without them uses a flag set through SetOnline, SetOffline or
 * SetPublisherStatus. A change of status is passed on to every subscriber through their available
 * or unavailable callbacks, and ProcessBroadcast forwards each broadcast to all subscribers with
 * this publisher named as the source.
 */
using System;
using System.Collections;
using GALSATO.MarketServer.Core.Logging;

namespace GALSATO.MarketServer.Core
{
    //
    // This class is implemented by Service Publisher components.
    // 
    public abstract class ServicePublisher
        : ServiceSubscriber
        , IServicePublisher
    {
        /// <summary>
        /// Rejects a subscriber that is already in the list, using ArrayList.Contains equality, and
        /// returns false.
        /// </summary>
        public virtual bool AddSubscriberService(IServiceSubscriber s)
        {
            if (m_ServiceSubscribers == null)
                return false;

            if (m_ServiceSubscribers.Contains(s))
                return false;

            m_ServiceSubscribers.Add(s);
            return true;
        }

        public virtual bool RemoveSubscriberService(IServiceSubscriber s)
        {
            if (m_ServiceSubscribers.Contains(s))
            {
                m_ServiceSubscribers.Remove(s);
                return true;
            }

            return false;
        }
        /// <summary>
        /// Removes every subscriber; the return value is false even when subscribers were removed.
        /// </summary>
        public virtual bool RemoveAllSubscriberService()
        {
            m_ServiceSubscribers.Clear();
            return false;
        }

        private ILog    log = LoggerFactory.GetLogger("ServicePublisher");

        /// <summary>
        /// The availability flag; for a publisher with upstream publishers it is overwritten
        /// whenever availability is recalculated.
        /// </summary>
        public bool     m_fAvailable;

        public virtual bool IsAvailable()
        {
            return m_fAvailable;
        }

        /// <summary>
        /// Sets the flag and then notifies through OnPublisherServiceUnavailable, which
        /// recalculates first; for a publisher with upstream publishers the recalculated value, not
        /// the one just set, is what subscribers are told.
        /// </summary>
        public virtual bool SetOffline()
        {
            m_fAvailable = false;
            OnPublisherServiceUnavailable(null);
            return true;
        }

        public virtual bool SetOnline()
        {
            m_fAvailable = true;
            OnPublisherServiceAvailable(null);
            return true;
        }

        /// <summary>
        /// The base constructor has already set Name; every publisher starts as unavailable until
        /// it is set online or recalculated.
        /// </summary>
        public ServicePublisher(string strPublisherName)
            : base(strPublisherName)
        {
            Name = strPublisherName;
            m_fAvailable = false;
        }

        /// <summary>
        /// The incoming source is not passed on: each subscriber receives this publisher as the
        /// source, in list order.
        /// </summary>
        public override bool ProcessBroadcast(IServicePublisher s, MarketTalk mtBroadcast)
        {
            foreach (IServiceSubscriber ss in m_ServiceSubscribers)
            {
                ss.ProcessBroadcast(this, mtBroadcast);
            }

            return true;
        }

        /// <summary>
        /// Recalculates and notifies subscribers only when the result differs from the value held
        /// before the call, so repeated calls with no change send nothing.
        /// </summary>
        public void NotifySubscriberOfPublisherStatusIfChanged()
        {
            bool fWasAvailable = m_fAvailable;

            CalcPublisherAvailability();            // Update our status.
            if (fWasAvailable != m_fAvailable)
            {
                NotifySubscriberOfPublisherStatus();
            }
        }

        public virtual bool CalcPublisherAvailability()
        {
            return CalcPublisherAvailability(DataPublisher.enumBalanceMode.Failover);
        }

        public void SetPublisherStatus(bool fAvail)
        {
            m_fAvailable = fAvail;
        }

        /// <summary>
        /// For example, with upstream publishers A (unavailable) and B (available), the flag
        /// becomes true at B. With no upstream publishers the stored flag is returned unchanged.
        /// The mode argument plays no part in the result.
        /// </summary>
        public virtual bool CalcPublisherAvailability(DataPublisher.enumBalanceMode mode)
        {
            if (m_ServicePublishers.Count == 0)
            {
                return m_fAvailable;
            }

            m_fAvailable = false;

            // Check all dependent publishers.
            // We are available so long as one publisher is available.

            foreach (IServicePublisher x in m_ServicePublishers)
            {
                if (x.IsAvailable())
                {
                    m_fAvailable = true;
                    break;
                }
            }

            return m_fAvailable;
        }



        /// <summary>
        /// Logs the publisher tree below wlv depth-first; every upstream entry must be a
        /// ServicePublisher, or the cast throws InvalidCastException.
        /// </summary>
        public void DumpRelations(ServicePublisher wlv)
        {
            log.Debug(" --- Start : Dump Service Relations : [" + wlv.Name + "]", Logging.Component.Api);

            for (int c = 0; c < wlv.Publishers.Count; c++)
            {
                ServicePublisher ch = (ServicePublisher) wlv.Publishers[c];
                log.Debug("          Parent [" + wlv.Name + "] : child : " + ch.Name, Logging.Component.Api);

                DumpRelations(ch);
            }

            log.Debug(" --- End : Dump Service Relations : [" + wlv.Name + "]", Logging.Component.Api);

        }

        public override void OnPublisherServiceAvailable(IServicePublisher src)
        {
            NotifySubscriberOfPublisherStatus();
        }

        public override void OnPublisherServiceUnavailable(IServicePublisher src)
        {
            NotifySubscriberOfPublisherStatus();
        }

        /// <summary>
        /// Always recalculates before notifying, so subscribers receive the current state even when
        /// it has not changed.
        /// </summary>
        public void NotifySubscriberOfPublisherStatus()
        {
            CalcPublisherAvailability();

            foreach (IServiceSubscriber s in m_ServiceSubscribers)
            {
                if (m_fAvailable)
                {
                    s.OnPublisherServiceAvailable(this);
                }
                else
                {
                    s.OnPublisherServiceUnavailable(this);
                }
            }
        }


        /// <summary>
        /// Matches names by upper-casing both sides and returns the first match, or null when there
        /// is none.
        /// </summary>
        public IServiceSubscriber LocateSubscriberServiceByName(string strSubscriberName)
        {
            strSubscriberName = strSubscriberName.ToUpper();

            foreach (IServiceSubscriber iss in m_ServiceSubscribers)
            {
                if (iss.GetName().ToUpper() == strSubscriberName)
                {
                    return iss;
                }
            }
            return null;
        }

        public ArrayList ServiceSubscribers
        {
            get { return m_ServiceSubscribers; }
        }
        private ArrayList     m_ServiceSubscribers = new System.Collections.ArrayList();
    }
}
