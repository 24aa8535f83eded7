/*
 * Builds a quote-search request that asks for at most one stock match for an instrument string,
 * and reads the ISIN back from the response. CreateRequestedBlock fills requestedBlock with the
 * search parameters and then calls the base with SecType.Stock. Once responseBlock holds a
 * response, Result exposes it and Isin takes the ISIN from it.
 */
using System;
using System.Linq;
using MarketManager.Data.Common;
using MarketManager.Data.Web.XmlInterface;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;

namespace Galsato.DataAnalyticsXL.UI.Controls
{
	public class ISINRawData : InstrumentRequestParametersBase
	{
		private const string BLOCKKEY = "MSC_BasicQuoteSearch";
		private const string KEY_SEARCHSTRING = "searchstring";
		private const string KEY_COUNTTYPE = "countType";
		private const string KEY_FILTERTYPE = "filterType";
		private const string KEY_OFFSET = "offset";
		private const string KEY_COUNT = "count";

		private const string VALUE_STK = "STK";

		public ISINRawData(string id, string instrument)
			: base(id, instrument)
		{
		}

		public MSC_BasicQuoteSearch Result
		{
			// The 'as' cast yields null when responseBlock is unset or holds another block type.
			get { return responseBlock as MSC_BasicQuoteSearch; }
		}

		public string Isin
		{
			get
			{
				var result = Result;
				// Zero or several underlying entries give null, so an ISIN is returned only for an
				// unambiguous single match.
				if (result != null && result.underlying != null && result.underlying.Count() == 1)
				{
					return result.underlying[0].instrumentdata.isin;
				}
				return null;
			}
		}

		protected override void CreateRequestedBlock(string instrument, SecType secType)
		{
			// Offset "0" with count "1" asks for only the first match, and both the count type and
			// the filter type are limited to STK.
			requestedBlock = new RequestedBlockType()
			{
				key = BLOCKKEY,
				id = this.Id,
				parameter = new[]
				{
					new RequestedBlockTypeParameter(KEY_SEARCHSTRING, instrument),
					new RequestedBlockTypeParameter(KEY_COUNTTYPE, VALUE_STK),
					new RequestedBlockTypeParameter(KEY_FILTERTYPE, VALUE_STK), 
					new RequestedBlockTypeParameter(KEY_OFFSET, "0"),
					new RequestedBlockTypeParameter(KEY_COUNT, "1"),
				}
			};

			// The base is always called with SecType.Stock, whatever security type was passed in.
			base.CreateRequestedBlock(instrument, SecType.Stock);
		}
	}
}
