/*
 * Builds an ordered, key-unique list of search metadata entries from XML finder lists, currency
 * lists or market lists, then optionally translates and sorts their display names. Each
 * constructor turns the source elements into entries through SearchMetadataEntry.Create and passes
 * them to Add. When a type name is given, TranslateAndSort runs: per-property translation rules
 * first, then a sort that moves "miscellaneous" names to the end. A dictionary gives lookup by key
 * and a parallel list keeps display order, and every change goes through Add or MakeFirst so the
 * two stay in step.
 */
using System;
using System.Collections.Generic;
using MarketManager.Core;
using MarketManager.Data.Common;

using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;

namespace MarketManager.Data.Web.XmlInterface
{
	public class SearchMetadataEntries : IEnumerable<SearchMetadataEntry>
	{
		/// <summary>
		/// Builds the static lists shared by every instance. The misc texts can be replaced by the
		/// SEARCH_METADATA_MISC setting, split on '|'. Compare matches them against trimmed,
		/// lowercased names, so only lowercase setting values can ever match.
		/// </summary>
		static SearchMetadataEntries()
		{
			string miscs = "sonstiges|sonstige|other|miscellaneous|varie";
			if( AppUtils.ApplicationSettings != null)
			{
				miscs = AppUtils.ApplicationSettings.GetString("SEARCH_METADATA_MISC", miscs);
			}

			sortMiscTexts = new List<string>( miscs.Split('|'));

			sortBlacklist = new List<string>();
			// Entries for this type keep their source order, and so do entries of
			// STK_FinderMetadata's "index" property, because Sort checks both typeName and
			// typeName + propertyName.
			sortBlacklist.Add( typeof(MSC_CompanyDateFinderMetadata).Name);
			sortBlacklist.Add( typeof(STK_FinderMetadata).Name + "index");

			translateBlacklist = new List<string>();
			translateBlacklist.Add("issuername");
			translateBlacklist.Add("marketAdmission");
			translateBlacklist.Add("ratingFeri");
			translateBlacklist.Add("ratingMorningstar");
			translateBlacklist.Add("recommendation");
			translateBlacklist.Add("optionType");
		}

		#region Initialisation
		public SearchMetadataEntries()
		{
		}

		public SearchMetadataEntries( SearchMetadataEntries list)
		{
			foreach( SearchMetadataEntry entry in list)
			{
				Add( entry);
			}
		}

		public SearchMetadataEntries( string typeName, string propertyName, FinderMetaList list)
		{
			// Only enum-flagged lists get the "+" prefix; for all other lists KeyPrefix stays
			// null.
			if( list.@enum)
			{
				keyPrefix = defaultKeyPrefix;
			}

			if( list.element != null)
			{
				foreach( FinderMetaListElement element in list.element)
				{
					SearchMetadataEntry entry;
					if( SearchMetadataEntry.Create( element, out entry))
					{
						Add( entry);
					}
				}

				// Translation and sorting run only when the source has elements, so an empty
				// source gives an empty, unsorted collection.
				TranslateAndSort( typeName, propertyName);
			}
		}

		public SearchMetadataEntries( FinderMetaList list) : this(string.Empty, string.Empty, list)
		{
		}

		public SearchMetadataEntries( string typeName, string propertyName, SearchMetadataCurrency[] list)
		{
            if (list != null)
            {
				foreach( SearchMetadataCurrency element in list)
				{
					SearchMetadataEntry entry;
					if( SearchMetadataEntry.Create( element, out entry))
					{
						Add( entry);
					}
				}

				TranslateAndSort( typeName, propertyName);
			}
		}

		public SearchMetadataEntries( string typeName, string propertyName, SearchMetadataMarket[] list)
		{
            if (list != null)
            {
				foreach( SearchMetadataMarket element in list)
				{
					SearchMetadataEntry entry;
					if( SearchMetadataEntry.Create( element, out entry))
					{
						Add( entry);
					}
				}

				TranslateAndSort( typeName, propertyName);
			}
		}
		#endregion

		public SearchMetadataEntry this[int index]
		{
			get { return list[index]; }
		}

		public int Count
		{
			get { return list.Count; }
		}

		public string KeyPrefix
		{
			get { return keyPrefix; }
		}

		public void Translate( string prefix)
		{
			foreach( SearchMetadataEntry entry in this)
			{
				// This public overload does a plain lookup, with the metadata flag false, on the
				// caller's prefix joined to the current name.
				string key = prefix + entry.Name;
				TranslateEntry( key, entry, false);
			}
		}

		private void TranslateAndSort( string typeName, string propertyName)
		{
			// An empty typeName skips both steps. An empty propertyName skips translation but
			// still sorts.
			if( !string.IsNullOrEmpty( typeName))
			{
				if( !string.IsNullOrEmpty( propertyName))
				{
					Translate( typeName, propertyName);
				}

				Sort( typeName, propertyName);
			}
		}

		public void Add( SearchMetadataEntry entry)
		{
			if( entry == null)
			{
				throw new ArgumentNullException( "entry");
			}

			// The first entry with a given key wins, and later duplicates are logged and dropped.
			// This keeps the dictionary and list consistent, because Dictionary.Add would throw on
			// a repeated key.
			if( dictionary.ContainsKey( entry.Key))
			{
				// append nothing to avoid terrible crash (non unique key error)
				AppUtils.Logger.Info( "SearchMetadataEntries: Entry with non unique key '" + entry.Key + "' ignored.");
			}
			else
			{
				dictionary.Add( entry.Key, entry);
				list.Add( entry);
			}
		}

		public bool Contains( SearchMetadataEntry entry)
		{
			return dictionary.ContainsKey( entry.Key);
		}

		public bool ContainsKey( string key)
		{
			return dictionary.ContainsKey( key);
		}

		public bool TryGetValue( string key, out SearchMetadataEntry entry)
		{
			return dictionary.TryGetValue( key, out entry);
		}

		public void MakeFirst( SearchMetadataEntry entry)
		{
			// The entry must already be known by key. It is then moved to position 0 of the
			// display list, and the dictionary is left as it is.
			if( !Contains( entry))
			{
				throw new InvalidOperationException( "Unknown entry.");
			}

			list.Remove( entry);
			list.Insert( 0, entry);
		}

		private static void TranslateEntry( string translationKey, SearchMetadataEntry entry, bool metadata)
		{
			if( AppUtils.Translations != null)
			{
				string translationKeyBackUp = entry.Name;
				// If the lookup returns the key unchanged, it is treated as untranslated, and the
				// original name itself is passed to a plain lookup instead.
				entry.Name = AppUtils.Translations[translationKey, metadata];
				if( entry.Name == translationKey)
				{
					AppUtils.Logger.Info( "SearchMetadataEntries: Translations nicht verfügbar für Key: " + translationKey);

					entry.Name = AppUtils.Translations[translationKeyBackUp];
				}
			}
		}

		private static void TranslateCurrency( string translationKey, SearchMetadataEntry entry)
		{
			if( AppUtils.Translations != null)
			{
				// The lookup key is built from the name, e.g. "MMF.Currencies.Dollar". If that
				// comes back unchanged, the entry key (e.g. "USD") is tried next. A result that
				// differs from the name, such as "US-Dollar", becomes "US-Dollar (USD)".
				string translation = AppUtils.Translations[translationKey];
				if( translation == translationKey)
				{
					translation = AppUtils.Translations[entry.Key];
				}
				if( translation != entry.Name)
				{
					entry.Name = string.Format( "{0} ({1})", translation, entry.Key);
				}
			}
		}

		private static void TranslateCountryIso( string translationKey, SearchMetadataEntry entry)
		{
			if( AppUtils.Translations != null)
			{
				// Follows the same fallback as TranslateCurrency, but replaces the name without
				// adding the key.
				string translation = AppUtils.Translations[translationKey];
				if( translation == translationKey)
				{
					translation = AppUtils.Translations[entry.Key];
				}
				if( translation != entry.Name)
				{
					entry.Name = translation;
				}
			}
		}

		private void Translate( string typeName, string propertyName)
		{
			// Blacklisted properties keep their names as delivered. Entries with an empty name are
			// skipped in every branch.
			if( !translateBlacklist.Contains( propertyName))
			{
				switch( propertyName)
				{
					case "currency":
					case "currencyIso":
						foreach( SearchMetadataEntry entry in list)
						{
							if( !string.IsNullOrEmpty( entry.Name))
							{
								string translationKey = string.Format( translationCurrencyPrefix, entry.Name);
								TranslateCurrency( translationKey, entry);
							}
						}
						break;

					case "countryIso":
						foreach( SearchMetadataEntry entry in list)
						{
							if( !string.IsNullOrEmpty( entry.Name))
							{
								string translationKey = string.Format( translationCountryIsoPrefix, entry.Name);
								TranslateCountryIso( translationKey, entry);
							}
						}
						break;

					default:
						foreach( SearchMetadataEntry entry in list)
						{
							if( !string.IsNullOrEmpty( entry.Name))
							{
								// Produces a key such as "METADATA.{type}.{property}.{name}",
								// looked up with the metadata flag set.
								string translationKey = string.Format( translationDefaultPrefix, typeName, propertyName, entry.Name);
								TranslateEntry( translationKey, entry, true);
							}
						}
						break;
				}
			}
		}

		private static int Compare( string lhs, string rhs)
		{
			// A misc name always sorts after a non-misc one. For example, "Other" against "Banks"
			// returns 1, so "Other" goes last. Two names of the same kind use string.CompareTo,
			// which compares by the current culture.
			bool isLhsMisc = sortMiscTexts.Contains( lhs.Trim().ToLower());
			bool isRhsMisc = sortMiscTexts.Contains( rhs.Trim().ToLower());
			if( isLhsMisc != isRhsMisc)
			{
				if( isLhsMisc)
				{
					return 1;
				}
				else
				{
					return -1;
				}
			}
			else
			{
				return lhs.CompareTo( rhs);
			}
		}

		private static int Compare( SearchMetadataEntry lhs, SearchMetadataEntry rhs)
		{
			return Compare( lhs.Name, rhs.Name);
		}

		private void Sort( string typeName, string propertyName)
		{
			if( !sortBlacklist.Contains( typeName) && !sortBlacklist.Contains( typeName + propertyName))
			{
				list.Sort( Compare);
			}
		}

		/// <summary>
		/// Both collections hold the same entries; the dictionary is keyed by Key and the list
		/// keeps display order.
		/// </summary>
		private Dictionary<string, SearchMetadataEntry> dictionary = new Dictionary<string, SearchMetadataEntry>();
		private List<SearchMetadataEntry> list = new List<SearchMetadataEntry>();

		private string keyPrefix = null;
		private const string defaultKeyPrefix = "+";

		private const string translationDefaultPrefix = "METADATA.{0}.{1}.{2}";
		private const string translationCurrencyPrefix = "MMF.Currencies.{0}";
		private const string translationCountryIsoPrefix = "MMF.CountryIso.{0}";

		private static List<string> sortMiscTexts;
		private static List<string> sortBlacklist;
		private static List<string> translateBlacklist;

		public IEnumerator<SearchMetadataEntry> GetEnumerator()
		{
			return list.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
