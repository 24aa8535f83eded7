using System;
using System.Collections.Generic;
using GALSATO.MarketServer.Core.Logging;

namespace GALSATO.MarketServer.Core
{
	/// <summary>
	/// Linked list of items that all share one processing status. New items go at the front and
	/// Dequeue takes from the back, so order is first in, first out.
	/// </summary>
	public class MarketServerQueue
	{
		private ILog log = LoggerFactory.GetLogger("MSQueue");

		public enumProcessingStatus m_ProcessingStatus = enumProcessingStatus.undefined ;
		private LinkedList<IProcessingStatus> m_LinkedList = new LinkedList<IProcessingStatus>();

		/// <summary>
		/// Public so callers can take the same lock over several queue operations.
		/// </summary>
		public object Synch = new object() ;

		public MarketServerQueue(enumProcessingStatus sts)
		{
			this.m_ProcessingStatus = sts ;
			this.m_LinkedList = new LinkedList<IProcessingStatus>();
		}

		public LinkedListNode<IProcessingStatus> First
		{
			get 
			{ 
				return this.m_LinkedList.First; 
			}
		}

		public LinkedListNode<IProcessingStatus> Last
		{
			get 
			{ 
				return this.m_LinkedList.Last; 
			}
		}

		public IProcessingStatus FirstValue
		{
			get 
			{ 
				// Throws when the queue is empty, because First is null.
				return this.m_LinkedList.First.Value; 
			}
		}

		public IProcessingStatus LastValue
		{
			get 
			{ 
				return this.m_LinkedList.Last.Value; 
			}
		}


		/// <summary>
		/// Add to front of queue.
		/// </summary>
		public void Enqueue(IProcessingStatus sts)
		{
			if (sts == null)
			{
				log.Error("Trying to Enqueue null value to queue : " + m_ProcessingStatus.ToString());
				return ;
			}

			// Sets the item's status before taking the lock. The item keeps its own node so Remove
			// can unlink it directly.
			sts.SetProcessingStatus(this.m_ProcessingStatus);

			// Lock object from being accessed
			lock(this.Synch)
			{
				LinkedListNode<IProcessingStatus> ll = m_LinkedList.AddFirst(sts); // Add to Front
				sts.SetNode(ll);
			}
		}

		/// <summary>
		/// Add to end of queue.
		/// </summary>
		public void EnqueueToEnd(IProcessingStatus sts)
		{
			if (sts == null)
			{
				log.Error("Trying to EnqueueToEnd null value to queue : " + m_ProcessingStatus.ToString());
				return ;
			}

			sts.SetProcessingStatus(this.m_ProcessingStatus);

			// Lock object from being accessed
			lock(this.Synch)
			{
				LinkedListNode<IProcessingStatus> ll = m_LinkedList.AddLast(sts); // Add to End
				sts.SetNode(ll);
	
			}
		}

		/// <summary>
		/// Remove from end of queue.
		/// </summary>
		public IProcessingStatus Dequeue()
		{
			try
			{
				lock(this.Synch)
				{
					// Remove it from the linked list
					LinkedListNode<IProcessingStatus> ll = m_LinkedList.Last;
					if( ll != null)
					{
						m_LinkedList.RemoveLast();
					}
					// On an empty queue ll is null; the resulting exception is caught and null is
					// returned.
					return ll.Value;
				}
			}
			catch (Exception )
			{
				return null;
			}
		}

		/// <summary>
		/// Remove a specific item from the queue.
		/// </summary>
		public IProcessingStatus Remove(IProcessingStatus sts)
		{
			try
			{
				lock(this.Synch)
				{
					// Remove it from the linked list
					LinkedListNode<IProcessingStatus> ll = sts.GetNode();
					if (ll != null)
					{
						// Throws if the node belongs to another list; that exception is caught and
						// null is returned.
						m_LinkedList.Remove(ll);
						return sts;
					}
					else
						return null;
				}
			}
			catch (Exception )
			{
				return null;
			}
		}

		public int Count
		{
			get 
			{
				return this.m_LinkedList.Count;	
			}
		}
	}
}
