/*
 * Contract for objects that carry an enumProcessingStatus and a WatchListEntry, and that get and
 * set a LinkedListNode of the same interface type.
 */
using System.Collections.Generic;

namespace GALSATO.MarketServer.Core
{
	public interface IProcessingStatus
	{
		enumProcessingStatus GetProcessingStatus();
		void SetProcessingStatus(enumProcessingStatus s);

		WatchListEntry GetWatchListEntry();

		LinkedListNode<IProcessingStatus> GetNode();
		void SetNode(LinkedListNode<IProcessingStatus> n);
	}
}
