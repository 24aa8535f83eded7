/*
 * Builds symbol search requests as MarketTalk messages, hands them to the base service's Request,
 * and passes each incoming update on to subscribers through an event. QuickSymbolSearchRequest
 * turns a plain symbol string into an MSASymbolSearch with one or two criteria and then calls
 * SymbolSearchRequest, which fills the message fields and returns the request ID. Replies come
 * back through ProcessUpdate, wrapped together with that request ID. The default return field list
 * is kept per instance and can be replaced through DefaultReturnFields before a quick search.
 */
using System;
using GALSATO.MarketServer.Core;
using GALSATO.MarketServer.Core.Logging;
using GALSATO.MarketServer.Subscriber;

namespace GALSATO.MarketServer.MSASubscriber
{
	public class MSAMarketService_SymbolSearch : MSAMarketService
	{
		#region Public Events
		public delegate void SymbolSearchUpdateHandler( MSAMarketService_SymbolSearch msSymbolSearchService, MSASymbolSearchUpdateEventArgs SymbolSearchUpdate );
		public event SymbolSearchUpdateHandler OnSymbolSearchUpdate;
		#endregion

		#region Private Member Variables
		private ILog log = LoggerFactory.GetLogger("MSA_Symbol");
		/// <summary>
		/// Space-separated return fields used only by QuickSymbolSearchRequest; SymbolSearchRequest
		/// sends whatever list the caller's search object carries.
		/// </summary>
		private string m_strDefaultReturnFields = "ISIN Name_Lang Name_Kurz Kursart";
		#endregion

		#region Public Constructors
		public MSAMarketService_SymbolSearch(MarketServerAPI msAPI, 
			enumServiceType type, uint uServiceID, 
			string strServicename, 
			MarketServerParameterSet msParameterSet, 
			bool fCacheActive ) : base (msAPI, type, uServiceID, strServicename, msParameterSet, fCacheActive )
		{
		}
		#endregion

		#region Public Functions
		/// <summary>
		/// Request a SymbolSearch through MSDataService.
		/// </summary>
		/// <param name="search">Search Object</param>
		/// <param name="strUserData">UserData</param>
		/// <returns>MarketServerRequestID</returns>
		public MarketServerRequestID SymbolSearchRequest( MSASymbolSearch search, string strUserData )
		{
			// Only the search object is checked; strUserData goes into the message as given.
			if(search == null)
				throw new MarketServerException("SymbolSearch Invalid parameter", -30);
			
			MarketTalkBuilder mtBuilder = new MarketTalkBuilder();

			// Each call takes a new value from GetUniqueSessionID, so every search carries its own
			// request tag of the form SEARCH:<id>.
			string 	strRequest = "SEARCH:" + MarketServerCore.GetUniqueSessionID();
			MarketServerCore.TraceLog.Write( enumTraceLogComponent.PublicAPI, enumTraceLogType.GeneralEvent, enumTraceLogLevel.Functional,
				"MarketServer_SymbolSearch:SymbolSearchRequest : Assign " + strRequest + " to Query [" + search.SearchString + "]");

			mtBuilder.AddField(MsgField.Type, MsgType.Search);
			mtBuilder.AddField(MsgField.Request, strRequest);
			mtBuilder.AddField(MsgField.SearchString, search.SearchString);
			mtBuilder.AddField(MsgField.UserData, strUserData);
			mtBuilder.AddField(MsgField.ReturnFieldList, search.ReturnFieldList);
			mtBuilder.AddField(MsgField.MaxResults, search.MaxResults);
			mtBuilder.AddField(MsgField.LoginName, m_msAPI.Credentials.User);
			mtBuilder.AddField(MsgField.Subscription, 'R');
			mtBuilder.AddField(MsgField.Action, 'S');

			// The ID returned here is the one later handed back with each update in ProcessUpdate.
			MarketServerRequestID msRequestID = base.Request(new MarketTalk(mtBuilder));
			
			return msRequestID;
		}

		/// <summary>
		/// With "BASE,EXCH" or "BASE.EXCH" input, the query is base symbol wildcard AND exchange
		/// equal to EXCH; without a separator the whole symbol is searched with wildcards.
		/// </summary>
		public MarketServerRequestID QuickSymbolSearchRequest(string strSymbol, string strSecurityList, int nMaxResults, string strUserData)
		{
			MSASymbolSearch search = new MSASymbolSearch("QuickSearch");
			search.MaxResults	   = nMaxResults;
			search.ReturnFieldList = DefaultReturnFields; 
			search.SecurityList    = strSecurityList;

			MSASymbolSearchCriteria			criteria = new MSASymbolSearchCriteria("(QUICK)");
			
			search.AddSearchCriteria( criteria );

			string					strBaseSymbol;
			string					strExchange;

			// Example: "BMW.DE" gives base "BMW" and exchange "DE", so two criteria are built.
			// Plain "BMW" gives an empty exchange, and only the first criterion is used.
			ParseSymbol(strSymbol, out strBaseSymbol, out strExchange);
			if (strExchange.Length > 0)
			{
				// Search criteria on KURSART for supporting symbols (like symbol,exchange)
				MSASymbolSearchElement elemName = new MSASymbolSearchElement( strBaseSymbol,
					enumLogicalSearchOperator.And,enumSearchOperator.LikeLeftRightWildcard);
				criteria.AddSearchElement( elemName );

				// Second criteria on KURSART for supporting symbols (like symbol,exchange)
				MSASymbolSearchCriteria			criteria2 = new MSASymbolSearchCriteria("(EXCHANGE)");
				// The exchange criterion is joined to the first one with And, so a result must
				// match both the base symbol and the exchange.
				criteria2.LogicalOperator = enumLogicalSearchOperator.And;
				search.AddSearchCriteria( criteria2 );
				
				MSASymbolSearchElement elemKursart = new MSASymbolSearchElement( strExchange,
					enumLogicalSearchOperator.Or,enumSearchOperator.Equals);
				criteria2.AddSearchElement( elemKursart );

			} else
			{
				// Search criteria on KURSART for supporting symbols
				MSASymbolSearchElement element = new MSASymbolSearchElement( strSymbol,
					enumLogicalSearchOperator.And,enumSearchOperator.LikeLeftRightWildcard);
				criteria.AddSearchElement( element );
			}
			return SymbolSearchRequest(search, strUserData);	
		}
		#endregion


		public override bool ProcessUpdate(MarketServerRequestID requestID, MarketTalk msUpdate)
		{
			// With no subscriber the update is not parsed, but it is still reported as handled.
			if(OnSymbolSearchUpdate != null)
			{
				MSASymbolSearchUpdate ssus = new MSASymbolSearchUpdate(msUpdate);
				MSASymbolSearchUpdateEventArgs ea = new MSASymbolSearchUpdateEventArgs(requestID, ssus);
				OnSymbolSearchUpdate(this, ea);
			}
			return true;
		}

		// helper method
		private void ParseSymbol(string strSymbol, out string strBaseSymbol, out string strBoerse) 
		{
			char[] splitSymbol = new Char[]{',','.'};
			// Both ',' and '.' split the input, and only the last piece counts as the exchange.
			// For example, "A.B,C" gives exchange "C" and base "A.B".
			string[] tmpSymbol = strSymbol.Split(splitSymbol);

			int	nSize = tmpSymbol.Length;
			if (nSize > 1)
			{
				strBoerse = tmpSymbol[nSize-1];
				// Removes the exchange and the single separator before it: "A.B,C" has length 5,
				// minus 1 for "C" and 1 for ',', which leaves 3 characters, "A.B".
				strBaseSymbol = strSymbol.Substring(0, strSymbol.Length - strBoerse.Length - 1);
			} 
			else
			{
				strBoerse = "";
				strBaseSymbol = strSymbol;
			} 
		}

		/// <summary>
		/// Read at each QuickSymbolSearchRequest call, so a change affects only quick searches made
		/// afterwards.
		/// </summary>
		public string DefaultReturnFields
		{
			get { return m_strDefaultReturnFields; }
			set { m_strDefaultReturnFields = value; }
		}
	}
}
