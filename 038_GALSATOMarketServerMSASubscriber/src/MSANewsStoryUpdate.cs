/*
 * Parses a full news story message into typed properties. It uses the same field layout as the
 * search update, plus the story text in field 9, and the constructor that copies a MarketTalk runs
 * the parse at once. Unlike the search update, it records the outcome in the inherited validity
 * flag, exposed as Valid, and it splits lists on commas only.
 */
using System;
using System.Globalization;
using GALSATO.MarketServer.Core;

namespace GALSATO.MarketServer.MSASubscriber
{
	/// <summary>
	/// MSANewsStoryUpdate.
	/// </summary>
	public class MSANewsStoryUpdate : GALSATO.MarketServer.Core.MarketTalk
	{
		private string m_strStoryID;
		private string m_strHeadline;
		private string m_strStory;
		private string m_strLanguage;
		private string m_strProvider;
		private DateTime m_dtTimeStamp;
		private enumNewsPriority m_Priority;
		private string [] m_alReferences = null;
		private string [] m_alCategories = null;

		public MSANewsStoryUpdate()
		{
		}

		public MSANewsStoryUpdate( GALSATO.MarketServer.Core.MarketTalk msUpdate ) : base( msUpdate )
		{
			this.PreParseMessageFields();
		}

		public override bool PreParseMessageFields()
		{
			// Use Germany culture for parsing MSA datestamp
			CultureInfo provider = new CultureInfo("de-DE",false);

			// Reset first so that a reparse that fails leaves Valid false instead of keeping an
			// earlier success.
			m_fValid = false;

			string strPriority = this.Body.GetField( 10, "" );
			m_strHeadline = this.Body.GetField( 5, "" );
			m_strStory = this.Body.GetField( 9, "" );
			m_strStoryID = this.Body.GetField( 11, "" );

			string strCategories = this.Body.GetField( 6, "" );
			string strReferences = this.Body.GetField( 7, "" );

			m_strLanguage = this.Body.GetField( 40, "" );
			m_strProvider = this.Body.GetField( 41, "" );

			// The end-of-search marker clears the story and story ID, stamps the current time and
			// counts as valid without reading the date fields.
			if( this.Headline.CompareTo( "- END OF SEARCH -" ) == 0 )
			{
				this.m_strStory = "";
				this.m_strStoryID = "";
				strPriority = "HIGH";
				this.m_dtTimeStamp = DateTime.Now;
				// Highest priority from latest news
				m_fValid = true;
				return true;
			}

			string strDate = this.Body.GetField( 3, "" );
			string strTime = this.Body.GetField( 2, "" );

			// Only commas separate, so "A, B" gives "A" and " B" with the space kept.
			char [] chSeparators = { ',' };

			// Lists and priority are filled before the date parse, so they stay populated even
			// when that parse fails and Valid is false.
			m_alCategories = strCategories.Split( chSeparators );
			m_alReferences = strReferences.Split( chSeparators );

			if( strPriority.CompareTo( "NORMAL" ) == 0 )
			{
				m_Priority = enumNewsPriority.Normal;
			}
			else
			{
				m_Priority = enumNewsPriority.High;
			}

			string strDateTime = strTime + " " + strDate;
			try
			{
				// Parsed as time, a space, then date under German culture. On FormatException the
				// error goes to the core trace log at verbose level and false is returned.
				m_dtTimeStamp = DateTime.Parse( strDateTime, provider );
			}
			catch( FormatException ex )
			{
				GALSATO.MarketServer.Core.MarketServerCore.TraceLog.Write( enumTraceLogComponent.News, enumTraceLogType.Exception, enumTraceLogLevel.Verbose, "Error parsing news datestamp : " + strDateTime + " HL : " + this.Headline + "Error :" + ex.Message );
				return this.m_fValid;
			}

			m_fValid = true;
			return this.m_fValid;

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

		public string Story
		{
			get { return m_strStory; }
			set { m_strStory = value; }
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
			get { return m_alCategories; }
			set { m_alCategories = value; }
		}

		public string [] ReferenceList
		{
			get { return m_alReferences; }
			set { m_alReferences = value; }
		}

		public enumNewsPriority Priority
		{
			get { return m_Priority; }
			set { m_Priority = value; }
		}

		public bool Valid
		{
			get { return m_fValid; }
		}


	}
}
