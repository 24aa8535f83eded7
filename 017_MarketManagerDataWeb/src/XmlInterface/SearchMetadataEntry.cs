/*
 * Holds one selectable search option: a required non-empty key, a changeable display name, and an
 * optional info string that, when it is an integer, is shown as a count. The Create overloads map
 * each XML element type to an entry, using a different field as the key for each, and return false
 * when that key is empty.
 */
using System;
using MarketManager.Core;
using MarketManager.Data.Common;

using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;

namespace MarketManager.Data.Web.XmlInterface
{
	public class SearchMetadataEntry
	{
		private const string integerFormat = "###,###,###,##0";
		/// <summary>
		/// Cached on first use, but only after AppUtils.Settings exists. Until then a null provider
		/// is passed to ToString, which formats with the current culture.
		/// </summary>
		private static System.Globalization.NumberFormatInfo numberFormatInfo = null;

		public SearchMetadataEntry( string key, string name, string info)
		{
			if( string.IsNullOrEmpty( key))
			{
				throw new ArgumentNullException( "key");
			}

			this.key = key;
			this.name = name;
			this.info = info;
		}

		public SearchMetadataEntry( string key, string name) : this( key, name, null)
		{
		}

		public SearchMetadataEntry( string key) : this( key, key, null)
		{
		}

		private static System.Globalization.NumberFormatInfo NumberFormatInfo
		{
			get
			{
				if( numberFormatInfo == null && AppUtils.Settings != null)
				{
					numberFormatInfo = AppUtils.Settings.NumberFormatInfo;
				}

				return numberFormatInfo;
			}
		}

		public string Text
		{
			get
			{
				string result = name;
				int count = 0;
				// Only integer info adds a count. For example, name "Banks" with info "1234" gives
				// "Banks (1,234)", with the group separator taken from the number format.
				// Non-numeric or null info leaves the name alone.
				if( Int32.TryParse( info, out count))
				{
					result = result + " (" + count.ToString(integerFormat, NumberFormatInfo) + ")";
				}

				return result;
			}
		}

		public string Key
		{
			get { return key; }
		}

		public string Name
		{
			get
			{
				return name;
			}

			set
			{
				name = value;
			}
		}

		public string Info
		{
			get
			{
				return info;
			}

			set
			{
				info = value;
			}
		}

		public static bool Create( FinderMetaListElement element, out SearchMetadataEntry entry)
		{
			entry = null;
			if( !string.IsNullOrEmpty( element.key))
			{
				// The element's count text becomes Info, which Text shows in brackets.
				entry = new SearchMetadataEntry( element.key, element.name, element.count);
			}

			return entry != null;
		}

		public static bool Create( SearchMetadataCurrency element, out SearchMetadataEntry entry)
		{
			entry = null;
			if( !string.IsNullOrEmpty( element.isosymbol))
			{
				entry = new SearchMetadataEntry( element.isosymbol, element.name, null);
			}

			return entry != null;
		}

		public static bool Create( SearchMetadataMarket element, out SearchMetadataEntry entry)
		{
			entry = null;
			if( !string.IsNullOrEmpty( element.vwdsymbol))
			{
				// Markets are keyed by their vwdsymbol, and currencies by isosymbol.
				entry = new SearchMetadataEntry( element.vwdsymbol, element.name, null);
			}

			return entry != null;
		}

		private string key;

		private string name;

		private string info;
	}
}
