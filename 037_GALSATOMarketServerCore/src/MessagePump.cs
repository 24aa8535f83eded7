using System;
using System.Diagnostics;
using System.Collections;
using System.Reflection;

using GALSATO.MarketServer.Core.Logging;


namespace GALSATO.MarketServer.Core
{
    /// <summary>
    /// MessagePump - Used to queue messages between MarketServer system
    /// components. There are two internal queues that are swapped between
    /// read and write to avoid the need to continually allocate and 
    /// destroy memory resources.
    /// </summary>
    public class MessagePump
    {
        ILog log = LoggerFactory.GetLogger("MessagePump");

        //MessagePump1 Data
        MessageQueue m_Queue1 = new MessageQueue();

        //MessagePump2 Data
        MessageQueue m_Queue2 = new MessageQueue();

        //Write Queue is the queue we're writing to, reading from or swapping 
        //the read and write queues. Just operates as a pointer to one of 
        //the two queues. Because of the nature of the code the writeQueue 
        //will always be m_Queue1 or m_Queue2, and never Null.
        MessageQueue m_WriteQueue = null;

        //Read Queue is the queue we're reading from, writing to or swapping
        //the read and write queues. Just operates as a pointer to one of
        //the two queues, in this case the read queue can be Null.
        MessageQueue m_ReadQueue = null;

        //Write Lock - Synchronises WriteQueue swap with writes.
        object objectWriteLock = new object();

        //Read Lock - Synchronises ReadQueue swap with Reads.
        object objectReadLock = new object();

        //MyClient - Client that is using this queueing system to
        //process incoming and queued outgoing messages.
        public IMessagePumpClient m_MyClient = null;

        //Synchronise - public lock object that the client can lock on
        //during critical operations, otherwise messages will be sent
        //and received but not processed until the synchronisation lock
        //is released.
        public object Synch = new object();

        /// <summary>
        /// clt must be non-null because logging and processing call it. Both queues get the same
        /// initial length.
        /// </summary>
        public MessagePump(IMessagePumpClient clt, int nInitialQueueLength)
        {
            //Allocate space for memory queues.
            m_Queue1.QueuedMessages = new QueuedMessage[nInitialQueueLength];
            m_Queue2.QueuedMessages = new QueuedMessage[nInitialQueueLength];

            InitialiseQueue(m_Queue1.QueuedMessages, nInitialQueueLength);
            InitialiseQueue(m_Queue2.QueuedMessages, nInitialQueueLength);
      
            m_MyClient = clt;
            // With m_WriteQueue still null, SwapQueue takes its else branch. m_Queue1 becomes the
            // write queue and m_Queue2 the read queue, so neither pointer is null after
            // construction.
            SwapQueue();   
        }

        private void SwapQueue()
        {
            lock (objectWriteLock)
            {
                lock(objectReadLock)
                {
                    // The test is by reference, so the two queues simply alternate roles on each
                    // call.
                    if (m_WriteQueue == m_Queue1)
                    {
                        m_WriteQueue = m_Queue2;
                        m_ReadQueue = m_Queue1;
                    }
                    else
                    {
                        m_WriteQueue = m_Queue1;
                        m_ReadQueue = m_Queue2;
                    }
                }
            }
        }

        private bool Resize(MessageQueue queue)
        {
            QueuedMessage[] oldQueue = queue.QueuedMessages;

            log.Debug(m_MyClient.GetName() + " - Resize Queue : Current Size : " + oldQueue.Length.ToString(), Component.Subscriber);
            
            //Allocate space for memory queues.
            queue.QueuedMessages = new QueuedMessage[oldQueue.Length * 2];

            //Copy Old messages if any
            for (int i = 0; i < queue.QueuedMessages.Length; i++)
            {
                if (i < oldQueue.Length)
                {
                    queue.QueuedMessages[i] = oldQueue[i];
                    // The old array gives up its references. The extra slots below get fresh
                    // objects, so every slot in the new array is non-null, as the Queue methods
                    // expect.
                    oldQueue[i] = null;
                }
                else
                {
                    queue.QueuedMessages[i] = new QueuedMessage();
                }
            }

            return true;

        }

        private bool IncreaseQueueElementCount()
        {
            // Only ever called while objectWriteLock is held by a Queue method, and only after
            // that method has filled the slot at the old count.
            m_WriteQueue.MessagesInQueue++;

            if (m_WriteQueue.MessagesInQueue > m_WriteQueue.WatermarkLevel)
            {
                // WatermarkLevel records the highest count this queue has reached. It is never
                // lowered when the queue is drained.
                m_WriteQueue.WatermarkLevel = m_WriteQueue.MessagesInQueue;
            }
            
            // Growth happens as soon as the last free slot is taken, so the slot at index
            // MessagesInQueue always exists for the next writer to fill. For example, with a
            // length of 4 the fourth message brings the count to 4, 4 + 1 > 4, and the array is
            // doubled to 8.
            if (m_WriteQueue.MessagesInQueue + 1 > m_WriteQueue.QueuedMessages.Length)
            {
                Resize(m_WriteQueue);
            }

            return true;
        }

        private void InitialiseQueue(QueuedMessage[] q, int len)
        {
            for (int i = 0; i < len; i++)
            {
                q[i] = new QueuedMessage();
            }
        }

        public bool QueueSubscribeData(MarketServerRequestID rid, MarketTalk mt, IDataSubscriber s, MarketServerCredentials msc)
        {
            lock (objectWriteLock)
            {
                // Slots are reused objects rather than new allocations. Fields this message type
                // does not set keep whatever the slot last held, unless Reset cleared them.
                QueuedMessage q = m_WriteQueue.QueuedMessages[m_WriteQueue.MessagesInQueue];
                
                q.src = enumMessageSource.MessageSource_SubscribeData;
                q.mt = mt;
                q.rid = rid;
                q.sub = s;
                q.msc = msc;

                IncreaseQueueElementCount();
            }

            return true; 
        }

        public bool QueueUnsubscribeData(IDataSubscriber s, MarketServerRequestID rid)
        {
            lock (objectWriteLock)
            {
                QueuedMessage q = m_WriteQueue.QueuedMessages[m_WriteQueue.MessagesInQueue];
                q.src = enumMessageSource.MessageSource_UnsubscribeData;
                q.rid = rid;
                q.sub = s;
                IncreaseQueueElementCount();
            }

            return true;
        }

        public bool QueueContributeData(MarketServerRequestID rid, MarketTalk mt, IDataSubscriber s, MarketServerCredentials msc)
        {
            lock (objectWriteLock)
            {
                QueuedMessage q = m_WriteQueue.QueuedMessages[m_WriteQueue.MessagesInQueue];
                q.src = enumMessageSource.MessageSource_ContributeData;
                q.mt = mt;
                q.rid = rid;
                q.sub = s;
                q.msc = msc;
                IncreaseQueueElementCount();
            }

            return true;
        }

        public bool QueuePublishData(MarketServerRequestID rid, MarketTalk mt)
        {
            lock(objectWriteLock)
            {
                QueuedMessage q = m_WriteQueue.QueuedMessages[m_WriteQueue.MessagesInQueue];
                q.src = enumMessageSource.MessageSource_PublishData;
                q.mt = mt;
                q.rid = rid;
                IncreaseQueueElementCount();
            }

            return true;
        }

        public bool QueuePublishBroadcast(MarketTalk mt)
        {
            lock (objectWriteLock)
            {
                QueuedMessage q = m_WriteQueue.QueuedMessages[m_WriteQueue.MessagesInQueue];
                q.src = enumMessageSource.MessageSource_PublishBroadcast;
                q.mt = mt;
                IncreaseQueueElementCount();
            }

            return true;
        }

        public bool QueuePublishStatus(MarketServerRequestID rid, MarketServerRequestStatus msrs)
        {
            lock (objectWriteLock)
            {
                QueuedMessage q = m_WriteQueue.QueuedMessages[m_WriteQueue.MessagesInQueue];
                q.src = enumMessageSource.MessageSource_PublishStatus;
                q.msrs = msrs;
                q.rid = rid;
                IncreaseQueueElementCount();
            }

            return true;
        }

        public bool QueuePublisherServiceStatusChange(IDataPublisher pub, MarketTalk mtSvcStatus)
        {
            lock (objectWriteLock)
            {
                QueuedMessage q = m_WriteQueue.QueuedMessages[m_WriteQueue.MessagesInQueue];
                q.src = enumMessageSource.MessageSource_PublishServiceStatus;
                q.mt = mtSvcStatus;
                q.pub = pub;
                IncreaseQueueElementCount();
            }

            return true;
        }

        public bool QueueMarketServiceStatusChange(MarketService ms, bool fAvailable)
        {
            lock (objectWriteLock)
            {
                QueuedMessage q = m_WriteQueue.QueuedMessages[m_WriteQueue.MessagesInQueue];
                q.src = enumMessageSource.MessageSource_MarketServiceServiceStatus;
                q.available = fAvailable;
                q.ms = ms;
                IncreaseQueueElementCount();
                // Returning inside the lock still releases it, because lock expands to
                // try/finally.
                return true;
            }
        }

        public int Pump()
        {
            //Swap the read and write queues so that we just work with a copy.
            int nProcessed = 0;

            //Synchronise read and write queues if we have messages waiting.
            //Using two locks leave the possibility for is to read messages
            //and write messages at the same time - but still synchronise the
            //read and write queue swap.
            lock (Synch)
            {
                //Note - must lock in the correct order otherwise deadlock may result.
                lock (objectReadLock)
                {
                    // Pump takes the read lock and then the write lock. SwapQueue takes them in
                    // the opposite order, but here both are already held by this thread and
                    // Monitor locks are re-entrant, so no new ordering is added. The Queue methods
                    // take only the write lock.
                    lock (objectWriteLock)
                    {
                        if (m_WriteQueue.MessagesInQueue > 0)
                        {
                            // A swap while the read queue still holds messages would hand those
                            // unprocessed messages back to writers to be overwritten. Instead
                            // nothing is swapped and 1 is returned.
                            if (m_ReadQueue.MessagesInQueue > 0)
                            {
                                log.Error("Message Pump Error : " + m_MyClient.GetName() + " : Read Q not empty", null, Component.Core);
                                return (1);
                            }

                            SwapQueue();
                        }
                        else
                        {
                            return 0;
                        }
                    }


                    // The write lock has been released by this point, so producers can fill the
                    // new write queue while this loop drains the read queue. The read lock still
                    // keeps the read queue from being swapped underneath it.
                    for (int i = 0; i < m_ReadQueue.MessagesInQueue; i++)
                    {
                        try
                        {
                            QueuedMessage q = m_ReadQueue.QueuedMessages[i];

                            switch (q.src)
                            {
                                case enumMessageSource.MessageSource_PublishData:
                                    m_MyClient.OnProcessPublishData(q.rid, q.mt);
                                    break;

                                case enumMessageSource.MessageSource_PublishBroadcast:
                                    m_MyClient.OnProcessPublishBroadcast(q.mt);
                                    break;

                                case enumMessageSource.MessageSource_PublishStatus:
                                    m_MyClient.OnProcessPublishStatus(q.rid, q.msrs);
                                    break;

                                case enumMessageSource.MessageSource_SubscribeData:
                                    m_MyClient.OnProcessSubscribeData(q.rid, q.mt, q.sub, q.msc);
                                    break;

                                case enumMessageSource.MessageSource_UnsubscribeData:
                                    m_MyClient.OnProcessUnsubscribeData(q.sub, q.rid);
                                    break;

                                case enumMessageSource.MessageSource_ContributeData:
                                    m_MyClient.OnProcessContributeData(q.rid, q.mt, q.sub, q.msc);
                                    break;

                                case enumMessageSource.MessageSource_MarketServiceServiceStatus:
                                    q.ms.ProcessServiceStatus(q.available, false);
                                    break;

                            }

                            // The count includes only messages whose handler returned without
                            // throwing.
                            nProcessed++;

                            // Reset runs only on success. A slot whose handler threw keeps its
                            // fields until that slot is next reset.
                            q.Reset();
                        }
                        catch (Exception e)
                        {
                            log.Error("Message Pump Exception : " + m_MyClient.GetName() + " : " + e.Message, e, Component.None);
                            QueuedMessage q = m_ReadQueue.QueuedMessages[i];
                            if (q.mt != null)
                            {
                                LoggingUtils.Dump(log, Severity.ERROR, q.mt);
                            }
                        }
                    }

                    // Clearing the count marks the whole read queue as consumed, including failed
                    // messages, so the next Pump is allowed to swap.
                    m_ReadQueue.MessagesInQueue = 0;
                }

                return nProcessed;
            }
        }

        private int CalcInternalLatency(MarketTalk msUpdate)
        {
            // Latency is measured only for updates.
            if (msUpdate.DataResponseType != enumDataResponseType.Update)
                return 0;

            string strSource = msUpdate.Header.GetField(37);

            if (strSource != "")
            {
                DateTime dtSource;

                try
                {
                    dtSource = DateTime.Parse(strSource);
                }
                catch (System.Exception)
                {
                    // -1 marks a source time that could not be parsed. Only non-update messages
                    // and an empty field give 0.
                    return -1;
                }

                DateTime now = DateTime.Now;

                // This is the age of the update in milliseconds against local time. For example, a
                // source time of 12:00:00.250 read at 12:00:01.000 gives 750. A source clock ahead
                // of local time gives a negative result.
                return (int)((now - dtSource).TotalMilliseconds);
            }

            return 0;
        }

        public string Status()
        {
            string strOut = "";

            // Reads both queues without taking either lock, so the figures may be mid-update.
            strOut += "WriteQ : " + m_WriteQueue.Status() + "\n";
            strOut += "ReadQ  : " + m_ReadQueue.Status() + "\n";

            return strOut;
        }

        //Accessor Methods
        MessageQueue ReadQueue
        {
            get { return m_ReadQueue; }
        }

        public int MessagesEnqueued
        {
            // This reads the read queue's count, which Pump sets back to 0 when it finishes.
            // Messages waiting in the write queue are not included.
            get { return m_ReadQueue.MessagesInQueue; }
        }
    }
}
