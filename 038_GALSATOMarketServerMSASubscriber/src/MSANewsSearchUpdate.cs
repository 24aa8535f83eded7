/*
 * Wraps a news search result message. The constructor that copies a MarketTalk at once runs
 * PreParseMessageFields, which copies numbered body fields into typed properties, turns the time
 * and date fields into a timestamp and splits the category and reference lists. A headline of "-
 * END OF SEARCH -" marks the end of a result set and skips the later parsing.
 * MSANewsSearchUpdateEventArgs pairs such an update with the request ID it answers.
 */
using System;
using System.Globalization;

using GALSATO.MarketServer.Core.Logging;

namespace GALSATO.MarketServer.MSASubscriber
{
	/// <summary>
	/// MSANewsSearchUpdate.
	/// </summary>
	public class MSANewsSearchUpdate : GALSATO.MarketServer.Core.MarketTalk
	{
		private string m_strStoryID;
		private string m_strHeadline;
		private string m_strLanguage;
		private string m_strProvider;
		private DateTime m_dtTimeStamp;
		private enumNewsPriority m_Priority;
		private string [] m_astrReferences = null;
		private string [] m_astrCategories = null;

		private ILog log = LoggerFactory.GetLogger("MSANewsSearchUpdate");

		/// <summary>
		/// Leaves every field unparsed, so the properties must be set by hand.
		/// </summary>
		public MSANewsSearchUpdate()
		{

		}

		public MSANewsSearchUpdate( GALSATO.MarketServer.Core.MarketTalk msUpdate ) : base( msUpdate )
		{
			bool fValid = this.PreParseMessageFields();
		}

		/// <summary>
		/// Reads field 11 as story ID, 5 as headline, 40 as language, 41 as provider, 10 as
		/// priority, 6 as categories, 7 as references, 3 as date and 2 as time, each with an empty
		/// string as the fallback.
		/// </summary>
		public override bool PreParseMessageFields()
		{
			// Use Germany culture for parsing MSA datestamp
			CultureInfo provider = new CultureInfo("de-DE",false);

			m_strStoryID = this.Body.GetField( 11, "" );
			m_strHeadline = this.Body.GetField( 5, "" );
			m_strLanguage = this.Body.GetField( 40, "" );
			m_strProvider = this.Body.GetField( 41, "" );
			string strPriority = this.Body.GetField( 10, "" );
			string strCategories = this.Body.GetField( 6, "" );
			string strReferences = this.Body.GetField( 7, "" );

			string strDate = this.Body.GetField( 3, "" );
			string strTime = this.Body.GetField( 2, "" );

			// The end marker is checked before the date so that its missing timestamp is not
			// treated as an error. It returns true with the current time and an empty story ID,
			// and leaves priority, categories and references unassigned.
			if( this.Headline.CompareTo( "- END OF SEARCH -" ) == 0 )
			{
				this.m_strStoryID = "";
				strPriority = "HIGH";
				this.m_dtTimeStamp = DateTime.Now;
				// Highest priority from latest news
				m_fValid = true;
				return true;
			}
			// Time comes first, then date, joined by one space. A failing parse is logged and
			// returns false, with priority and lists still unset.
			string strDateTime = strTime + " " + strDate; 
			try
			{
				m_dtTimeStamp = DateTime.Parse( strDateTime, provider );
			}
			catch( FormatException ex )
			{
				this.log.Error( "PreParseMessageFields(): Error parsing news datestamp : " + strDateTime + " HL : " + this.Headline, ex, GALSATO.MarketServer.Core.Logging.Component.SubscriberApi );
				return false;
			}

			// Only the exact text NORMAL gives Normal; an empty value or any other value gives
			// High.
			if( strPriority.CompareTo( "NORMAL" ) == 0 )
			{
				m_Priority = enumNewsPriority.Normal;
			}
			else
			{
				m_Priority = enumNewsPriority.High;

			}
			// Empty entries are kept: "A, B" splits into three items, "A", "" and "B", and an
			// empty field gives one empty item.
			char [] chSeparators = { ',', ' ', ';' };
			m_astrReferences = strReferences.Split( chSeparators );
			m_astrCategories = strCategories.Split( chSeparators );

			return true;
		}
		//Properties
		/// <summary>
		/// StoryID.
		/// </summary>
		public string StoryID
		{
			get { return m_strStoryID; }
			set { m_strStoryID = value; }
		}

		public string Headline
		{
			get { return m_strHeadline; }
			set { m_strHeadline = value; }
		}

		public string Language
		{
			get { return m_strLanguage; }
			set { m_strLanguage = value; }
		}

		public string Provider
		{
			get { return m_strProvider; }
			set { m_strProvider = value; }
		}

		public DateTime TimeStamp
		{
			get { return m_dtTimeStamp; }
			set { m_dtTimeStamp = value; }
		}

		public string [] CategoryList
		{
			get { return m_astrCategories; }
			set { m_astrCategories = value; }
		}

		public string [] ReferenceList
		{
			get { return m_astrReferences; }
			set { m_astrReferences = value; }
		}

		public enumNewsPriority Priority
		{
			get { return m_Priority; }
			set { m_Priority = value; }
		}
	}
	public class MSANewsSearchUpdateEventArgs : EventArgs
	{
		private MSANewsSearchUpdate m_NewsSearchUpdate = null;
		private GALSATO.MarketServer.Core.MarketServerRequestID m_MarketServerRequestID = null;

		public MSANewsSearchUpdateEventArgs ( GALSATO.MarketServer.Core.MarketServerRequestID requestID, MSANewsSearchUpdate upd )
		{
			m_MarketServerRequestID = requestID;
			m_NewsSearchUpdate = upd;
		}

		public MSANewsSearchUpdate GetUpdate()
		{
			return m_NewsSearchUpdate;
		}

		public GALSATO.MarketServer.Core.MarketServerRequestID GetMarketServerRequestID()
		{
			return m_MarketServerRequestID;
		}
	}
}
