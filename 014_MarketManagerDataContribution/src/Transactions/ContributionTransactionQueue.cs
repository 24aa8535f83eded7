/*
 * Holds contribution transactions in first-in, first-out order, along with a storage directory and
 * a settable operating mode. Callers add items with EnqueueTranscation and take them one at a time
 * with DequeueTransaction. ListOpenTransactions shows what is pending without removing anything.
 */
using System;
using System.Collections.Generic;
namespace MarketManager.Data.Contribution.Transactions
{
    internal class ContributionTransactionQueue : IDisposable
    {
        #region Members

        Queue<ContributionTransaction> m_transactionQueue;
        string m_storageDirectory;
        OperatingMode m_operatingMode;

        #endregion

        #region Properties

        public string StorageDirectory
        {
            get { return m_storageDirectory; }
        }

        public OperatingMode OperatingMode
        {
            get { return m_operatingMode; }
            set { m_operatingMode = value; }
        }

        #endregion

        public ContributionTransactionQueue(string storageDirectory)
        {
            m_transactionQueue = new Queue<ContributionTransaction>();
            // New queues start in Repeatable mode; the setter can change it, but nothing in this
            // class reads the mode.
            m_operatingMode = OperatingMode.Repeatable;
            m_storageDirectory = storageDirectory;
        }

        public void Initialize()
        {

        }

        public void EnqueueTranscation(ContributionTransaction transaction)
        {
            m_transactionQueue.Enqueue(transaction);
        }

        public ContributionTransaction DequeueTransaction()
        {
            ContributionTransaction transaction = null;

            // Checking Count first makes an empty queue return null instead of letting
            // Queue.Dequeue throw, so callers must test for null.
            if (m_transactionQueue.Count > 0)
            {
                transaction = m_transactionQueue.Dequeue();
            }

            return transaction;
        }

        public List<ContributionTransaction> ListOpenTransactions()
        {
            // Returns a new list in dequeue order; editing it does not change the queue, though
            // the transaction objects themselves are shared.
            return new List<ContributionTransaction>(m_transactionQueue.ToArray());
        }

        #region IDisposable Members

        public void Dispose()
        {
        }
        #endregion
    }
}
