/*
 * Tracks one news search job: the request ID it is published under, the request ID it is
 * subscribed under, either an MSANewsSearch or a NewsQuery, and a status. A job starts as Created;
 * its status, subscribed ID and original request change only through their setters.
 */
using GALSATO.MarketServer.Core;
using GALSATO.MarketServer.MSASubscriber.News;

namespace GALSATO.MarketServer.MSASubscriber
{
	/// <summary>
	/// NewsSearchJob.
	/// </summary>
	public class NewsSearchJob
	{
		public enum enumNewsSearchJobStatus
		{
			NotDefined = 0,
			Stale,
			Created,
			Requested,
			InProgress,
			Updating,
			Finished,
			Error
		}
		private enumNewsSearchJobStatus m_Status;
		private MarketServerRequestID m_PublishedRid = null;
		private MarketServerRequestID m_SubscribedRid = null;
		private MSANewsSearch m_msaSearch = null;
		private NewsQuery m_NewsQuery = null;
		private MarketTalk m_OriginalRequest = null;

		/// <summary>
		/// When built from an MSANewsSearch, the subscribed ID stays null until it is set.
		/// </summary>
		public NewsSearchJob( MarketServerRequestID rid, MSANewsSearch msaSearch )
		{
			m_PublishedRid = rid;
			m_msaSearch = msaSearch;
			m_Status = enumNewsSearchJobStatus.Created;;
		}

		/// <summary>
		/// When built from a NewsQuery, the same ID serves as both the published and the subscribed
		/// ID.
		/// </summary>
		public NewsSearchJob( MarketServerRequestID rid, NewsQuery query )
		{
			m_PublishedRid = rid;
			m_SubscribedRid = rid;
			m_NewsQuery = query;
			m_Status = enumNewsSearchJobStatus.Created;;
		}

		public MarketServerRequestID PublishedRequestID
		{
			get { return m_PublishedRid; }
		}

		public MarketServerRequestID SubscribedRequestID
		{
			get { return m_SubscribedRid; }
			set { m_SubscribedRid = value; }
		}

		public MarketTalk OriginalRequest
		{
			get { return m_OriginalRequest; }
			set { m_OriginalRequest = value; }
		}

		public enumNewsSearchJobStatus Status
		{
			get { return m_Status; }
			set { m_Status = value;}
		}

		public MSANewsSearch NewsSearchRequest
		{
			get { return m_msaSearch; }
		}

		public NewsQuery NewsSearchQuery
		{
			get { return m_NewsQuery;}
		}
	}
}
