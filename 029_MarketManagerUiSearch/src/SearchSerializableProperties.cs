/*
 * Holds the saved state of one search in serializable form. That state is the query as a
 * collection of linked term groups, the base-value selection, certificate and futures
 * sub-settings, sort field and direction, control type, result tab and a version number.
 * CreateInstance builds an instance from the older SearchSubProperties objects by turning each
 * typed search term into a string term. OnDeserializationCompleted normalizes a loaded instance in
 * place. It merges repeated search-string, currency and market groups, rewrites old certificate
 * type keys, derives the control type from the futures service type and fills the tab name from
 * the tab enum.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using MarketManager.Ui.Search.Structures;
using System.Xml.Serialization;
using MarketManager.Ui.Search.Certificates.Serialize;
using Xceed.Grid;
using MarketManager.Data.Metadata;
using MarketManager.Ui.Search.Futures.Serialize;
using MarketManager.Ui.Search.Wrapper;
using MarketManager.Data.Search.SearchServer;
using MarketManager.Ui.Serialization;
using MarketManager.Data.Search;
using MarketManager.Ui.Search.Futures;

namespace MarketManager.Ui.Search
{
    [System.Serializable]
    public class SearchSerializableProperties
    {
        /// <summary>
        /// A new instance starts with these values: sort by Name ascending, page 0, base value type
        /// WKN, result tab Auto and version 1.0.
        /// </summary>
        private bool useUnderlyingBaseValue = false;
        private InstrumentTypeEnum selectedBaseValueType = InstrumentTypeEnum.WKN;
        private string selectedBaseValueSearchString = string.Empty;
        private BaseValue baseValue;
        private CertificateSearchSerializableProperties cerProperties;
        private FuturesSearchSerializableProperties futureAndOptionProperties;
        private int requestedPageIndex = 0;
        private LinkedTermsCollection linkedTerms;
        private string sortedByField = "Name";
        private bool sortAscending = true;
        private ControlType controlType;
        private SearchResultControlType selectedResultTab = SearchResultControlType.Auto;
        /// <summary>
        /// Null means no tab name is stored; OnDeserializationCompleted fills it from
        /// selectedResultTab unless that is Auto.
        /// </summary>
        private string selectedResultTabStr = null;
        /// <summary>
        /// Instances built by the constructor or the data-level CreateInstance keep 1.0; the
        /// UI-level overload sets the current search version.
        /// </summary>
        private double version = 1.0;

        /// <summary>
        /// Starts with no term groups, the Empty certificate and futures settings and an unset
        /// control type, so IsEmpty is true.
        /// </summary>
        public SearchSerializableProperties()
        {
            linkedTerms = new LinkedTermsCollection();
            cerProperties = CertificateSearchSerializableProperties.Empty;
            futureAndOptionProperties = FuturesSearchSerializableProperties.Empty;
            controlType = ControlType.SEARCH_NON_SET;
        }

        /// <summary>
        /// The getter always returns Ascending and the setter discards its value, so any direction
        /// assigned here is lost; the stored direction lives in SortAscending.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public SortDirection SortDirection
        {
            get { return SortDirection.Ascending; }
            set { }
        }

        /// <summary>
        /// Same pattern as SortDirection: reads always give -1 and assignments are ignored.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int SelectedInnerTabIndex
        {
            get { return -1; }
            set { }
        }

        public BaseValue BaseValue
        {
            get
            {
                return this.baseValue;
            }
            set
            {
                this.baseValue = value;
            }
        }

        public bool UnderlyingBaseValueInUse
        {
            get
            {
                return this.useUnderlyingBaseValue;
            }
            set
            {
                this.useUnderlyingBaseValue = value;
            }
        }

        public InstrumentTypeEnum SelectedBaseValueType
        {
            get
            {
                return this.selectedBaseValueType;
            }
            set
            {
                this.selectedBaseValueType = value;
            }
        }

        public string SelectedBaseValueSearchString
        {
            get
            {
                return this.selectedBaseValueSearchString;
            }
            set
            {
                this.selectedBaseValueSearchString = value;
            }
        }

        public CertificateSearchSerializableProperties CERProperties
        {
            get
            {
                return this.cerProperties;
            }
            set
            {
                this.cerProperties = value;
            }
        }

        public FuturesSearchSerializableProperties FutureAndOptionProperties
        {
            get
            {
                return this.futureAndOptionProperties;
            }
            set
            {
                this.futureAndOptionProperties = value;
            }
        }

        /// <summary>
        /// With XmlSerializer the collection is written as a LinkedTermsArray element holding one
        /// LinkedTermsElement per group.
        /// </summary>
        [XmlArray("LinkedTermsArray")]
        [XmlArrayItem("LinkedTermsElement", typeof(LinkedTerms))]
        public LinkedTermsCollection LinkedTerms
        {
            get
            {
                return this.linkedTerms;
            }
            set
            {
                this.linkedTerms = value;
            }
        }

        public ControlType ControlType
        {
            get
            {
                return this.controlType;
            }
            set
            {
                this.controlType = value;
            }
        }

        public double Version
        {
            get
            {
                return this.version;
            }
            set
            {
                this.version = value;
            }
        }

        public int RequestedPageIndex
        {
            get { return this.requestedPageIndex; }
            set { this.requestedPageIndex = value; }
        }

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so the result is true when there are no term groups or
        /// the control type is still SEARCH_NON_SET. Example: a futures search with two groups
        /// gives false, while any search whose type is SEARCH_NON_SET gives true even with groups.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                var empty = this != null && this.linkedTerms.Count == 0 || this.controlType == ControlType.SEARCH_NON_SET;
                return empty;
            }
        }

        public string SortedByField
        {
            get { return this.sortedByField; }
            set { this.sortedByField = value; }
        }

        public bool SortAscending
        {
            get { return this.sortAscending; }
            set { this.sortAscending = value; }
        }

        public SearchResultControlType SelectedResultTab
        {
            get { return this.selectedResultTab; }
            set { this.selectedResultTab = value; }
        }

        public string SelectedResultTabStr
        {
            get { return this.selectedResultTabStr; }
            set { this.selectedResultTabStr = value; }
        }

        /// <summary>
        /// Changes the term groups, the certificate settings and the control type in place.
        /// futureAndOptionProperties must be non-null when it runs.
        /// </summary>
        public void OnDeserializationCompleted()
        {
            LinkedTerms searchstringLinkedTerms = null;
            LinkedTerms marketLinkedTerms = null;
            LinkedTerms currencyLinkedTerms = null;
            // Groups to drop are collected here and removed after the loop, so the collection is
            // not changed while it is being enumerated.
            List<LinkedTerms> removeList = new List<LinkedTerms>();

            foreach (var linkedTerm in this.linkedTerms)
            {
                // MoveFirst runs before each of the three checks, and the append below reads
                // Current on both the kept group and the later one.
                if (linkedTerm.MoveFirst() && linkedTerm.Count >0 && linkedTerm[0].Field == "searchstring")
                {
                    if (searchstringLinkedTerms == null)
                    {
                        searchstringLinkedTerms = linkedTerm;
                    }
                    else
                    {
                        // Later groups for the same field are folded into the first one: values A
                        // and B become A@B, and the later group is dropped.
                        searchstringLinkedTerms.Current.Value += "@" + linkedTerm.Current.Value;
                    }
                    // The kept group is also removed and then re-added after the loop, so every
                    // merged group ends up last.
                    removeList.Add(linkedTerm);

                }
                if (linkedTerm.MoveFirst() && linkedTerm.Count >0 && linkedTerm[0].Field == "currency")
                {
                    if (currencyLinkedTerms == null)
                    {
                        currencyLinkedTerms = linkedTerm;
                    }
                    else
                    {
                        currencyLinkedTerms.Current.Value += "@" + linkedTerm.Current.Value;
                    }
                    removeList.Add(linkedTerm);

                }
                
                if (linkedTerm.MoveFirst() && linkedTerm.Count >0 && linkedTerm[0].Field == "market")
                {
                    if (marketLinkedTerms == null)
                    {
                        marketLinkedTerms = linkedTerm;
                    }
                    else
                    {
                        marketLinkedTerms.Current.Value += "@" + linkedTerm.Current.Value;
                    }
                    removeList.Add(linkedTerm);
                }
            }

            foreach (var linkedTerms in removeList)
            {
                this.linkedTerms.Remove(linkedTerms);
            }

            // Re-adding in this order leaves at most one searchstring, then one currency, then one
            // market group at the end of the collection.
            if (searchstringLinkedTerms != null)
            {
                this.linkedTerms.Add(searchstringLinkedTerms);
            }
            if (currencyLinkedTerms != null)
            {
                this.linkedTerms.Add(currencyLinkedTerms);
            }
            if (marketLinkedTerms != null)
            {
                this.linkedTerms.Add(marketLinkedTerms);
            }


            #region Zertifikatetyp mappen

            // Old certificate searches used the field certificateTypeFENDAZO with German names.
            // These are rewritten to typeKey with the new keys.
            if (ControlType == ControlType.SEARCH_CERTIFICATES)
            {
                foreach(var linkedTerms in this.linkedTerms)
                {
                    // Example: a group certificateTypeFENDAZO = Bonus becomes typeKey =
                    // CERT_BONUS.
                    if (linkedTerms.Count > 0 && linkedTerms.Current.Field == "certificateTypeFENDAZO")
                    {
                        linkedTerms.Current.Field = "typeKey";
                        linkedTerms.Current.Value = CertKeyMapping(linkedTerms.Current.Value);
                    }
                }

                // Only runs when there is a selected key or at least one specific property, and
                // then adds a typeKey term built from the mapped selected key unless one exists.
                if (cerProperties != null && !(string.IsNullOrEmpty(cerProperties.SelectedCertificateSearchKey) && cerProperties.SpecificSearchProperties.Count <= 0))
                {
                    // The group is built from the mapped selected key, so Discount gives typeKey
                    // EQ CERT_DISCOUNT. When only specific properties exist, the value is the
                    // empty or null key, which the mapping passes through unchanged.
                    var certificateFendaZoTypeSearch = new LinkedTerms();

                    cerProperties.SelectedCertificateSearchKey = CertKeyMapping(cerProperties.SelectedCertificateSearchKey);

                    // Specific property tags go through the same old-to-new mapping as the
                    // selected key.
                    for (int i = 0; i < cerProperties.SpecificSearchProperties.Count; i++)
                    {
                        cerProperties.SpecificSearchProperties[i].Tag = CertKeyMapping(cerProperties.SpecificSearchProperties[i].Tag);
                    }

                    var term = new Term("typeKey", Data.Search.Operator.EQ, cerProperties.SelectedCertificateSearchKey);
                    certificateFendaZoTypeSearch.Add(term);
                    // A group that already starts with typeKey, such as one rewritten above, is
                    // kept, and the new group is added only when no such group exists.
                    if (!this.linkedTerms.Cast<LinkedTerms>().Any(lt => lt.Count > 0 && lt[0].Field == "typeKey"))
                    {
                        LinkedTerms.Add(certificateFendaZoTypeSearch);
                    }
                }
            }
            #endregion

            #region ControlType mappen
            // This runs after the certificate step, so that step sees the stored control type. A
            // Future or Option service type then overrides the stored control type, while
            // Unspecified leaves it as it is.
            switch (futureAndOptionProperties.RequestedServiceType)
            {
                case Service.Future:
                    controlType = ControlType.SEARCH_FUTURES;
                    break;
                case Service.Option:
                    controlType = ControlType.SEARCH_OPTIONS;
                    break;
                case Service.Unspecified:
                    break;
            }
            #endregion

            #region Tab Key
            // Sets the string tab key from the enum name only when no key was stored and the enum
            // is not Auto; an Auto tab keeps a null key.
            if (selectedResultTabStr == null)
            {
                if (selectedResultTab != SearchResultControlType.Auto)
                {
                    selectedResultTabStr = selectedResultTab.ToString();
                }
            }
            #endregion

        }

        /// <summary>
        /// Mappt einen String vom alten zum Neuen Key
        /// </summary>
        /// <param name="oldKey"></param>
        /// <returns></returns>
        private String CertKeyMapping(String oldKey)
        {
            // Matching is exact and case-sensitive. Several old spellings share one key, and
            // CERT_KNOCKOUT maps to KNOCK.
            String newKey = "";

            switch(oldKey)
            {
                case "Aktienanleihe":
                case "Aktienanleihen":
                    newKey = "CERT_REVERSE_CONVERTIBLE";
                    break;

                case "Basket-Zertifikat":
                    newKey = "CERT_BASKET";
                    break;

                case "Bonus":
                    newKey = "CERT_BONUS";
                    break;

                case "Rohstoffanleihe":
                    newKey = "CERT_REVERSE_CONVERTIBLE_COM";
                    break;

                case "Strukturierte Anleihen":
                    newKey = "CERT_STRUCTURED_BOND";
                    break;

                case "Discount":
                    newKey = "CERT_DISCOUNT";
                    break;

                case "Express":
                    newKey = "CERT_EXPRESS";
                    break;

                case "Garantie":
                    newKey = "CERT_GUARANTEE";
                    break;

                case "Index":
                    newKey = "CERT_INDEX";
                    break;

                case "CERT_KNOCKOUT":
                case "Knock-Outs":
                    newKey = "KNOCK";
                    break;

                case "Outperformance":
                    newKey = "CERT_OUTPERFORMANCE";
                    break;

                case "Sonstige":
                    newKey = "CERT_OTHER";
                    break;

                case "Sprint":
                    newKey = "CERT_SPRINT";
                    break;

                case "Discount OS FX":
                case "WARR_DISCOUNTFX":
                    newKey = "WARR_DISCOUNTFX";
                    break;

                case "Optionsscheine Sonstige":
                case "Optionsscheine":
                    newKey = "WARR_OTHER";
                    break;

                case "Währungsanleihe":
                    newKey = "CERT_REVERSE_CONVERTIBLE_CUR";
                    break;
                // Unknown keys, new keys and null come back unchanged, and every key this method
                // returns maps to itself, so mapping a key twice gives the same result.
                default:
                    newKey = oldKey;
                    break;
            }

            return newKey;

        }

        /// <summary>
        /// Runs the data-level overload on the same object, then adds the control type, the result
        /// tab and the current search version from the UI-level properties.
        /// </summary>
        public static SearchSerializableProperties CreateInstance(MarketManager.Ui.Serialization.SearchSubProperties dataObjectProperties)
        {
            var searchSerializableProperties = CreateInstance((MarketManager.Data.Search.SearchSubProperties)dataObjectProperties);
            searchSerializableProperties.controlType = dataObjectProperties.ControlType;
            searchSerializableProperties.selectedResultTab = dataObjectProperties.SelectedResultTab;
            searchSerializableProperties.Version = RtsMainSearchControlEx.SearchVersion;
            return searchSerializableProperties;
        }

        /// <summary>
        /// Copies the page index and sort direction; the sort field is copied only when non-empty,
        /// so a missing one leaves Name in place.
        /// </summary>
        public static SearchSerializableProperties CreateInstance(MarketManager.Data.Search.SearchSubProperties dataObjectProperties)
        {
            var searchSerializableProperties = new SearchSerializableProperties();
            searchSerializableProperties.requestedPageIndex = dataObjectProperties.RequestedPageIndex;
            searchSerializableProperties.sortAscending = dataObjectProperties.SortAscending;
            if (!String.IsNullOrEmpty(dataObjectProperties.SortFieldId))
            {
                searchSerializableProperties.sortedByField = dataObjectProperties.SortFieldId;
            }
            // A null term list yields an instance with no groups, which IsEmpty reports as empty.
            if (dataObjectProperties.SearchTerms != null)
            {
#pragma warning disable 612
                foreach (var oldLinkedTerms in dataObjectProperties.SearchTerms)
#pragma warning restore 612
                {
                    var linkedTerms = new LinkedTerms();
                    foreach (var term in oldLinkedTerms)
                    {
                        Term newTerm;
                        // Each typed term becomes a string term with the same name and operator,
                        // its value formatted by ToString under the current culture. Example: a
                        // SearchTermInt with Value 5 gives "5". Terms of any other type are
                        // skipped.
                        if (term is SearchTermDouble)
                        {
                            newTerm = new Term(term.Name, term.Operator, ((SearchTermDouble)term).Value.ToString());
                        }
                        else if (term is SearchTermInt)
                        {
                            newTerm = new Term(term.Name, term.Operator, ((SearchTermInt)term).Value.ToString());
                        }
                        else if (term is SearchTermDate)
                        {
                            newTerm = new Term(term.Name, term.Operator, ((SearchTermDate)term).Value.ToString());
                        }
                        else if (term is SearchTermString)
                        {
                            newTerm = new Term(term.Name, term.Operator, ((SearchTermString)term).Value.ToString());
                        }
                        else
                        {
                            newTerm = null;
                        }

                        if (newTerm != null)
                        {
                            linkedTerms.Add(newTerm);
                        }
                    }

                    // The internal field is always copied, but InputValue is set only when the old
                    // InternalValue is non-empty; otherwise it keeps the new group's default.
                    linkedTerms.InternalSearchField = oldLinkedTerms.InternalSearchField;
                    if (!string.IsNullOrEmpty(oldLinkedTerms.InternalValue))
                    {
                        linkedTerms.InputValue = oldLinkedTerms.InternalValue;
                    }

                    // A group is added even when all of its terms were skipped and it is empty.
                    searchSerializableProperties.linkedTerms.Add(linkedTerms);
                }
            }

            return searchSerializableProperties;
        }
    }
}
