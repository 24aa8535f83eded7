/*
 * Quote message whose parse first takes the security type from header field 5, when that field is
 * present, and then defers to the base MarketTalk parse; a non-numeric value makes Convert.ToInt32
 * throw.
 */
using System;

namespace GALSATO.MarketServer.MSASubscriber
{
	/// <summary>
	/// Summary description for MSAQuoteUpdate.
	/// </summary>
	public class MSAQuoteUpdate : GALSATO.MarketServer.Core.MarketTalk
	{
		public MSAQuoteUpdate( GALSATO.MarketServer.Core.MarketTalk msUpdate ) : base( msUpdate )
		{
		}

		public override bool PreParseMessageFields()
		{
			string strSecType = this.Header.GetField( 5 );
			if( !String.IsNullOrEmpty( strSecType ) )
			{
				base.SecurityType =(ushort)Convert.ToInt32( strSecType );
			}

			return base.PreParseMessageFields();
		}
	}
}
