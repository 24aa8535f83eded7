/*
 * Shared base for the news servers: it owns the story and search caches, the dictionaries of
 * active and historic search requests keyed by search id, and their lock objects. The request,
 * release, reconnect, highlight and dispose members do nothing here and serve as virtual defaults.
 * When the market service reports a search as unavailable with no retry, the handler drops the
 * request and raises Unavailable, marshalled onto the UI thread when a UI helper exists. The
 * selector list is static and is loaded from configuration when the type is first used.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using GALSATO.MarketServer.Core;
using GALSATO.MarketServer.MSASubscriber;

using MarketManager.Core;
using static MarketManager.Data.DataCore;

namespace MarketManager.Data.News
{
	public abstract class NewsServerBase : ServerBase, IDisposable
	{
		#region internal constants
		public const string HIGHLIGHT_START = "<h>";
		public const string HIGHLIGHT_END = "</h>";
		#endregion
		
		#region constructor
		internal NewsServerBase()
		{ }
		#endregion
		
		#region public event methods
		public event EventHandler<UnavailableEventArgs> Unavailable;

		/// <summary>
		/// Invokes Unavailable without a null check, so callers must make sure a handler is
		/// attached, as OnUnavailable does.
		/// </summary>
		protected void OnUnavailableInternal(UnavailableEventArgs e)
		{
			Unavailable(this, e);
		}
		
		protected void OnUnavailable(int searchId)
		{
			if(Unavailable != null) {
				UnavailableEventArgs e = new UnavailableEventArgs(searchId);
				
				// With a UI helper present, the event is queued asynchronously through
				// unavailableInternalDelegate, which must already hold a delegate; without one,
				// handlers run synchronously on the calling thread.
				if(UiThreadHelper.HasInstance) {
					UiThreadHelper.Instance.BeginInvoke(this.unavailableInternalDelegate, new object[] { e });
				} else {
					OnUnavailableInternal(e);
				}
			}
		}
		
		protected delegate void UnavailableInternalDelegate(UnavailableEventArgs e);
		protected UnavailableInternalDelegate unavailableInternalDelegate;

		public class UnavailableEventArgs : EventArgs
		{
			private readonly int searchId;
			
			public UnavailableEventArgs(int searchId) {
				this.searchId = searchId;
			}
			
			public int SearchId {
				get {
					return searchId;
				}
			}
		}
		#endregion
		
		#region protected properties
		protected override string ServerId {
			get {
				return "NewsServer";
			}
		}
		#endregion

		#region public properties
		public SearchCache SearchCache {
			get {
				return searchCache;
			}
		}

		public StoryCache StoryCache {
			get {
				return storyCache;
			}
		}
		
		public static NewsSelectorList NewsSelectors {
			get {
				return newsSelectors;
			}
		}
		#endregion
		
		#region protected methods
		/// <summary>
		/// The request's UserData must hold the numeric search id; anything else is only logged,
		/// and removing an unknown id is a no-op. OnUnavailable runs while searchLock is held, so
		/// without a UI helper the event handlers also run inside that lock.
		/// </summary>
		protected void service_OnRequestStatusUnavailableNoRetry(MSAMarketService service, MarketServerStatusEventArgs e)
		{
			MarketServerRequestID requestId = e.GetMarketServerRequestID();

			int searchRequest;
			if(int.TryParse(requestId.UserData, out searchRequest)) {
				lock(searchLock) {
					searchRequests.Remove(searchRequest);
					OnUnavailable(searchRequest);
				}
				AppUtils.Logger.Info("NewsServer: Unavailable für: " + requestId.UserData);
			} else {
				AppUtils.Logger.Info("NewsServer: Unavailable für unbekannte Suche: " + requestId.UserData);
			}
		}
		#endregion

		#region public methods
		public virtual void Request(
			object consumer,
			NewsSearchParameters parameters)
		{ }
		
		public virtual void Release(
			object consumer,
			NewsSearchParameters parameters)
		{ }
	
		internal virtual void Request(string storyId, int? searchId)
		{ }

		public virtual void RequestReconnect(
			object consumer, NewsSearchParameters parameters,
			DateTime fromTimeStamp, DateTime endTimeStamp, string storyIdLatestNews)
		{ }
		
		public virtual string GetHighlightedStoryText(int? searchId, News news)
		{ return null; }

		public virtual void Dispose()
		{ }
		#endregion
		
		#region search request
		protected class SearchRequest
		{
			#region constructors
			public SearchRequest(
				NewsSearchParameters parameters,
				MarketServerRequestID requestId,
				GALSATO.MarketServer.MSASubscriber.News.NewsQuery newsQuery,
				int mappedSearchRequest)
				: this(parameters, requestId, newsQuery)
			{
				this.mappedSearchRequest = mappedSearchRequest;
			}
			
			public SearchRequest(
				NewsSearchParameters parameters,
				MarketServerRequestID requestId,
				GALSATO.MarketServer.MSASubscriber.News.NewsQuery newsQuery)
			{
				if(parameters == null) {
					throw new ArgumentNullException("parameters");
				}
				
				if(requestId == null) {
					throw new ArgumentNullException("requestId");
				}
				
				if(newsQuery == null) {
					throw new ArgumentNullException("newsQuery");
				}

				this.parameters = parameters;
				this.requestId = requestId;
				this.newsQuery = newsQuery;
			}
			
			/// <summary>
			/// Leaves parameters and newsQuery null; only the request id is set.
			/// </summary>
			public SearchRequest(MarketServerRequestID requestId)
			{
				if(requestId == null) {
					throw new ArgumentNullException("requestId");
				}
				
				this.requestId = requestId;
			}
			#endregion

			#region public properties
			public NewsSearchParameters Parameters {
				get {
					return parameters;
				}
			}

			public MarketServerRequestID RequestId {
				get {
					return requestId;
				}
			}

			public GALSATO.MarketServer.MSASubscriber.News.NewsQuery NewsQuery {
				get {
					return newsQuery;
				}
			}

			public List<object> Consumers {
				get {
					return consumers;
				}
			}

			/// <summary>
			/// Throws InvalidOperationException unless the four-argument constructor supplied a
			/// mapped id.
			/// </summary>
			public int MappedSearchRequest {
				get {
					return mappedSearchRequest.Value;
				}
			}
			#endregion

			#region member data
			NewsSearchParameters parameters;
			MarketServerRequestID requestId;
			GALSATO.MarketServer.MSASubscriber.News.NewsQuery newsQuery;
			List<object> consumers = new List<object>();
			object syncRoot = new object();
			int? mappedSearchRequest = null;
			#endregion
		}
		#endregion
		
		#region member data
		protected StoryCache storyCache;
		protected Dictionary<int, SearchRequest> searchRequests = new Dictionary<int, SearchRequest>();
		protected Dictionary<int, SearchRequest> searchRequestsHistoric = new Dictionary<int, SearchRequest>();
		protected SearchCache searchCache = new SearchCache();
		protected object searchLock = new object();

		protected List<string> storyRequests = new List<string>();
		protected object storyLock = new object();
		
		/// <summary>
		/// Static initializer: the config file is read when the type is first used, and a failure
		/// there surfaces as a TypeInitializationException wrapping the
		/// CorruptedConfigFileException.
		/// </summary>
		protected static NewsSelectorList newsSelectors = new NewsSelectorList();
		#endregion
    }
}
