/*
 * Builds a request for a metadata block named after T, then collects the lists in the returned
 * block into a dictionary keyed by member name. BeginCreateRequestedBlock fills the requested
 * block from the id and any extra parameters, then reports back to the owning request. The
 * response later arrives through the ResponseBlock setter, which gathers the metadata and stores
 * the block that Result exposes. The static helpers translate element names through
 * AppUtils.Translations and sort lists so that entries in the miscellaneous list come last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using MarketManager.Core;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;
using Raldator.Common.Data;

using System.Reflection;


namespace MarketManager.Data.Web.XmlInterface
{
    public class SearchMetadataParameters<T> : RequestParametersBase where T : class
    {

        #region Static

        /// <summary>
        /// Lower-case names that sort after all other entries. Compare lower-cases and trims the
        /// name before the lookup, but the entries are used exactly as split, so each must be
        /// lower-case and carry no surrounding spaces to match.
        /// </summary>
        private static List<string> exceptions;

        static SearchMetadataParameters()
        {
            string miscs = "sonstiges,sonstige,other,miscellaneous";
            if (AppUtils.ApplicationSettings != null)
            {
                miscs = AppUtils.ApplicationSettings.GetString("SEARCH_METADATA_MISC", miscs);
            }
            exceptions = new List<string>(miscs.Split(",".ToCharArray()));
        }

        #endregion

        #region Fields

        /// <summary>
        /// Extra parameters that BeginCreateRequestedBlock copies into the requested block as an
        /// array. Callers add them through AdditionalParameters before the request is built,
        /// because later changes don't reach the copy.
        /// </summary>
        protected List<RequestedBlockTypeParameter> additionalSearchParameters = new List<RequestedBlockTypeParameter>();
        /// <summary>
        /// Filled by the ResponseBlock setter, with keys such as currency and market.
        /// Dictionary.Add throws on a repeated key, so one instance takes one response.
        /// </summary>
        protected Dictionary<string, SearchMetadataEntries> metadata = new Dictionary<string, SearchMetadataEntries>();

        #endregion


        #region Properties

        public T Result
        {
            get
            {
                return this.responseBlock as T;
            }
        }

        public List<RequestedBlockTypeParameter> AdditionalParameters
        {
            get
            {
                return this.additionalSearchParameters;
            }
        }

        #endregion


        #region Constructors

        public SearchMetadataParameters(string id)
            : base(id)
        {
        }

        #endregion


        #region Overrides

        internal override BlockType ResponseBlock
        {
            get
            {
                return base.ResponseBlock;
            }

            set
            {
                // Metadata is gathered only when translations are available and a block was
                // received; the block itself is stored in every case.
                if (AppUtils.Translations != null && value != null)
                {
                    string key = value.GetType().Name;

                    // MSC_SearchMetadata contributes only its currency and market members, each
                    // only when not null; every other block type is scanned by reflection.
                    if (value is MSC_SearchMetadata)
                    {
                        MSC_SearchMetadata searchMetadata = (MSC_SearchMetadata)value;

                        string member;

                        if (searchMetadata.currency != null)
                        {
                            member = "currency";
                            this.metadata.Add(member, new SearchMetadataEntries(key, member, searchMetadata.currency));
                        }

                        if (searchMetadata.market != null)
                        {
                            member = "market";
                            this.metadata.Add(member, new SearchMetadataEntries(key, member, searchMetadata.market));
                        }
                    }
                    else
                    {
                        foreach (KeyValuePair<string, FinderMetaList> kvp in this.GetMetadata(value))
                        {
                            this.metadata.Add(kvp.Key, new SearchMetadataEntries(key, kvp.Key, kvp.Value));
                        }
                    }
                }

                this.responseBlock = value;
            }
        }

        #endregion

        public Dictionary<string, SearchMetadataEntries> Metadata
        {
            get
            {
                return this.metadata;
            }
        }

        #region Private

        private Dictionary<string, FinderMetaList> GetMetadata(object instance)
        {
            Dictionary<string, FinderMetaList> metadata = new Dictionary<string, FinderMetaList>();
            // Only public instance properties whose declared type is exactly FinderMetaList are
            // read. Null values are skipped, so the result holds one entry per non-null list,
            // keyed by property name.
            PropertyInfo[] properties = instance.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
            foreach (PropertyInfo property in properties)
            {
                if (property.PropertyType == typeof(FinderMetaList))
                {
                    FinderMetaList metaList = (FinderMetaList)property.GetValue(instance, null);
                    if (metaList != null)
                    {
                        metadata.Add(property.Name, metaList);
                    }
                }
            }
            return metadata;
        }

        /// <summary>
        /// prefix is a format string that takes the type name as {0} and the element name as {1}.
        /// Elements with empty names keep their name but are still sorted. Sorting after
        /// translation orders the list by the translated names.
        /// </summary>
        private static void TranslateMetadata(FinderMetaList metadata, string typeName, string prefix)
        {
            foreach (FinderMetaListElement element in metadata.element)
            {
                if (!string.IsNullOrEmpty(element.name))
                {
                    string translationKey = string.Format(prefix, typeName, element.name);
                    TranslateMetadata(translationKey, element);
                }
            }
            // sortiere alle Eintraege alphabtetisch, sodass sonstige und andere am Ende stehen.
            Array.Sort(metadata.element, Compare);
        }

        private static void TranslateMetadataCurrency(FinderMetaList metadata, string typeName, string prefix)
        {
            foreach (FinderMetaListElement element in metadata.element)
            {
                if (!string.IsNullOrEmpty(element.name))
                {
                    string translationKey = string.Format(prefix, typeName, element.name);
                    TranslateMetadataCurrency(translationKey, element);
                }
            }
            // sortiere alle Eintraege alphabtetisch, sodass sonstige und andere am Ende stehen.
            Array.Sort(metadata.element, Compare);
        }

        private static void TranslateMetadata(string translationKey, FinderMetaListElement element)
        {
            string defaultName = element.name;
            // A result equal to the key counts as a missing translation; the original name is then
            // looked up as a key of its own.
            element.name = AppUtils.Translations[translationKey, true];
            if (element.name.Equals(translationKey))
            {
                AppUtils.Logger.Info("SearchMetadataParameters: Translations nicht verfügbar für Key: " + translationKey);
                element.name = AppUtils.Translations[defaultName];
            }
        }

        private static void TranslateMetadataCurrency(string translationKey, FinderMetaListElement element)
        {
            // Tries MMF.Currencies.<name> first, then the bare name. For example, with name EUR
            // and a translation Euro, the element becomes "Euro (EUR)"; a name that no lookup
            // changes stays as it is.
            string defaultName = "MMF.Currencies.{0}";
            defaultName = string.Format(defaultName, element.name);
            string name = AppUtils.Translations[defaultName];
            if (name == defaultName)
            {
                name = AppUtils.Translations[element.name];
            }
            if (name != element.name)
            {
                element.name = string.Format("{0} ({1})", name, element.name);
            }
        }


        /// <summary>
        /// Unlike the FinderMetaListElement overload, a missing translation restores the original
        /// name unchanged instead of looking it up; the market and type overloads below do the
        /// same.
        /// </summary>
        private static void TranslateMetadata(string translationKey, SearchMetadataCountry element)
        {
            string defaultName = element.name;
            element.name = AppUtils.Translations[translationKey, true];
            if (element.name.Equals(translationKey))
            {
                AppUtils.Logger.Info("SearchMetadataParameters: Translations nicht verfügbar für Key: " + translationKey);
                element.name = defaultName;
            }
        }

        private static void TranslateMetadata(string translationKey, SearchMetadataMarket element)
        {
            string defaultName = element.name;
            element.name = AppUtils.Translations[translationKey, true];
            if (element.name.Equals(translationKey))
            {
                AppUtils.Logger.Info("SearchMetadataParameters: Translations nicht verfügbar für Key: " + translationKey);
                element.name = defaultName;
            }
        }
        /// <summary>
        /// Works from the ISO symbol instead of the name, and leaves the element untouched when
        /// there is no symbol. The name becomes the currency translation, or else the symbol's own
        /// translation, with the symbol appended in parentheses when the two differ.
        /// </summary>
        private static void TranslateMetadata(string translationKey, SearchMetadataCurrency element)
        {
            if (!string.IsNullOrEmpty(element.isosymbol))
            {
                string key = "MMF.Currencies.{0}";
                key = string.Format(key, element.isosymbol);

                string name = AppUtils.Translations[key];
                if (name == key)
                {
                    element.name = AppUtils.Translations[element.isosymbol];
                }
                else
                {
                    element.name = name;
                }

                if (element.name != element.isosymbol)
                {
                    element.name = string.Format("{0} ({1})", element.name, element.isosymbol);
                }
            }
        }

        private static void TranslateMetadata(string translationKey, SearchMetadataType element)
        {
            string defaultName = element.name;
            element.name = AppUtils.Translations[translationKey, true];
            if (element.name.Equals(translationKey))
            {
                AppUtils.Logger.Info("SearchMetadataParameters: Translations nicht verfügbar für Key: " + translationKey);
                element.name = defaultName;
            }
        }


        /// <summary>
        /// Puts names from the exceptions list after all others: if lhs is listed it returns 1,
        /// otherwise if rhs is listed it returns -1. Two ordinary names use culture-sensitive
        /// string.CompareTo. For example, " Other" against "Euro": lhs trims and lower-cases to
        /// "other", which is listed, so the result is 1 and Euro sorts first.
        /// </summary>
        private static int Compare(string lhs, string rhs)
        {
            // wenn man mit Exceptions vergleicht
            if (exceptions.Contains(lhs.ToLower().Trim()) || exceptions.Contains(rhs.ToLower().Trim()))
            {
                // eines von beiden ist excluded?
                if (exceptions.Contains(lhs.ToLower().Trim()))
                {
                    // lhs ist excluded, aber rhs nicht => rhs soll vor lhs stehen
                    return 1;
                }
                else
                {
                    // sonst
                    return -1;
                }
            }
            else
                return lhs.CompareTo(rhs);
        }

        /// <summary>
        /// Each element-type overload compares by name, so Array.Sort can order any of these arrays
        /// by the same rule.
        /// </summary>
        private static int Compare(FinderMetaListElement lhs, FinderMetaListElement rhs)
        {
            return Compare(lhs.name, rhs.name);
        }

        private static int Compare(SearchMetadataCurrency lhs, SearchMetadataCurrency rhs)
        {
            return Compare(lhs.name, rhs.name);
        }

        private static int Compare(SearchMetadataMarket lhs, SearchMetadataMarket rhs)
        {
            return Compare(lhs.name, rhs.name);
        }

        private static int Compare(SearchMetadataType lhs, SearchMetadataType rhs)
        {
            return Compare(lhs.name, rhs.name);
        }
        #endregion

        /// <summary>
        /// key names the block after T, and id ties the response back to this parameter set. The
        /// shared request's locales are overwritten with German alone, and parameter stays unset
        /// when there are no extra parameters. Registering comes last because the owning request
        /// may send once every parameter set has reported.
        /// </summary>
        protected internal override void BeginCreateRequestedBlock(IXmlInterfaceRequestBase xmlInterfaceRequestBase)
        {
            RequestedBlockType requestedBlockType = new RequestedBlockType();
            requestedBlockType.key = typeof(T).Name;
            requestedBlockType.id = this.Id;
            xmlInterfaceRequestBase.Locales = new string[] { "de" };

            if (this.additionalSearchParameters.Count > 0)
            {
                requestedBlockType.parameter = this.additionalSearchParameters.ToArray();
            }

            this.requestedBlock = requestedBlockType;
            xmlInterfaceRequestBase.RegisterCreateRequestBlockCompleted(this);
        }
    }
}
