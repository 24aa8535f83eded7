/*
 * Holds one result item per kind of search, together with a shared dictionary of sort settings.
 * Callers name a search by its MetadataConsumer type. GetSearchResultItemBySearchSecType maps that
 * type to a field, and AddNewSearchResult and SetStatusRunning update the item it returns. Some
 * types share an item: CERT and VAR use the certificates item, FUT and IDX use the futures item,
 * and EUWAX uses the common item. The lookup reads the current field each time, so an item swapped
 * in through a property setter is the one that later updates reach.
 */
using System;
using System.Collections.Generic;
using MarketManager.Core;
using MarketManager.Data.Metadata;
using MarketManager.Data.Search;
using MarketManager.Ui.Search.Result;
using MarketManager.Ui.Search.SearchResult;

namespace MarketManager.Ui.Search
{
    public class SearchResultCache : IDisposable
    {
        /// <summary>
        /// Every field is created in the constructor, so a fresh cache has an item for each mapped
        /// type; only Dispose or a setter given null leaves a field empty.
        /// </summary>
        private SearchResultItem analysisSearch;
        private SearchResultItem bondSearch;
        private SearchResultItem certificatesSearch;
        /// <summary>
        /// CommonSearchResultItem is assignable to SearchResultItem, which lets the EUWAX lookup
        /// return the common item as a SearchResultItem.
        /// </summary>
        private CommonSearchResultItem commonSearch;
        private CommonSearchResultItem quickSearch;
        private SearchResultItem equitiesSearch;
        private SearchResultItem fundSearch;
        private SearchResultItem futuresSearch;
        private SearchResultItem warrantsSearch;
        private SearchResultItem issuerRatingsSearch;
        /// <summary>
        /// The derivative future and option items, like the quick-search item, have no
        /// MetadataConsumer case here and are reached only through their properties.
        /// </summary>
        private SearchResultItem derivateFutureSearch;
        private SearchResultItem derivateOptionSearch;
        private SearchResultItem gisFinderSearch;
        private SearchResultItem cdsSearch;
        private SearchResultItem dzResearchSearch;
        private SearchResultItem garveliaResearchSearch;

        /// <summary>
        /// Nothing in this class adds entries; the getter hands out the live dictionary, so callers
        /// change it in place.
        /// </summary>
        private Dictionary<String, SortInfo> sortInfo; 

        public Dictionary<String, SortInfo> SortInfo
        {
            get { return sortInfo; }
        } 

        /// <summary>
        /// Creates every item up front and tags each one with a label or key string, so the lookup
        /// finds an item for each mapped type before the first search runs.
        /// </summary>
        public SearchResultCache()
        {
            this.commonSearch = new CommonSearchResultItem();
            this.commonSearch.Tag = "Allgemeine Wertpapiersuche";
            this.equitiesSearch = new SearchResultItem();
            this.equitiesSearch.Tag = "Aktiensuche";
            this.fundSearch = new SearchResultItem();
            this.fundSearch.Tag = "Fondssuche";
            this.futuresSearch = new SearchResultItem();
            this.futuresSearch.Tag = "Futures && Optionensuche";
            this.warrantsSearch = new SearchResultItem();
            this.warrantsSearch.Tag = "Optionsscheinsuche";
            this.certificatesSearch = new SearchResultItem();
            this.certificatesSearch.Tag = "Zertifikatensuche";
            this.bondSearch = new SearchResultItem();
            this.bondSearch.Tag = "Anleihensuche";
            this.analysisSearch = new SearchResultItem();
            this.analysisSearch.Tag = "Analysensuche";
            this.issuerRatingsSearch = new SearchResultItem();
            this.issuerRatingsSearch.Tag = "Issuer Ratings Suche";
            // The quick-search item carries the same tag as the common search item, so the tag
            // alone does not tell the two apart.
            this.quickSearch = new CommonSearchResultItem();
            this.quickSearch.Tag = "Allgemeine Wertpapiersuche";
            this.derivateOptionSearch = new SearchResultItem();
            this.derivateOptionSearch.Tag = "Derivate Optionensuche";
            this.derivateFutureSearch = new SearchResultItem();
            this.derivateFutureSearch.Tag = "Derivate Futuresuche";
            this.gisFinderSearch = new SearchResultItem();
            this.gisFinderSearch.Tag = "RTS_OFFERTEN_SUCHE";
            this.cdsSearch = new SearchResultItem();
            this.cdsSearch.Tag = "RTS_CDS_SEARCH";
            this.sortInfo = new Dictionary<String, SortInfo>();
            this.dzResearchSearch = new SearchResultItem();
            this.dzResearchSearch.Tag = "RTS_DZ_RESEARCH_SEARCH";
            this.garveliaResearchSearch = new SearchResultItem();
            this.garveliaResearchSearch.Tag = "RTS_GARVELIA_RESEARCH_SEARCH";
        }

        /// <summary>
        /// Like every setter below, this replaces the stored item outright; a null set here makes
        /// later AddNewSearchResult or SetStatusRunning calls for the mapped types dereference
        /// null.
        /// </summary>
        public SearchResultItem IssuerRatingsSearch
        {
            get { return issuerRatingsSearch; }
            set { issuerRatingsSearch = value; }
        }

        public CommonSearchResultItem CommonSearch
        {
            get { return commonSearch; }
            set { commonSearch = value; }
        }

        public CommonSearchResultItem QuickSearch
        {
            get { return quickSearch; }
            set { quickSearch = value; }
        }

        public SearchResultItem EquitiesSearch
        {
            get { return equitiesSearch; }
            set { equitiesSearch = value; }
        }

        public SearchResultItem FundSearch
        {
            get { return fundSearch; }
            set { fundSearch = value; }
        }

        public SearchResultItem FuturesSearch
        {
            get { return futuresSearch; }
            set { futuresSearch = value; }
        }

        public SearchResultItem WarrantsSearch
        {
            get { return warrantsSearch; }
            set { warrantsSearch = value; }
        }

        public SearchResultItem CertificatesSearch
        {
            get { return certificatesSearch; }
            set { certificatesSearch = value; }
        }

        public SearchResultItem BondSearch
        {
            get { return bondSearch; }
            set { bondSearch = value; }
        }

        public SearchResultItem AnalysisSearch
        {
            get { return analysisSearch; }
            set { analysisSearch = value; }
        }

        public SearchResultItem GisFinderSearch
        {
            get { return gisFinderSearch; }
            set { gisFinderSearch = value; }
        }

        public SearchResultItem CdsSearch
        {
            get { return cdsSearch; }
            set { cdsSearch = value; }
        }

        public SearchResultItem DzResearchSearch
        {
            get { return dzResearchSearch; }
            set { dzResearchSearch = value; }
        }

        public SearchResultItem GarveliaResearchSearch
        {
            get { return garveliaResearchSearch; }
            set { garveliaResearchSearch = value; }
        }

        public SearchResultItem DerivateFutureSearch
        {
            get { return derivateFutureSearch; ;}
            set { derivateFutureSearch = value; }
        }

        public SearchResultItem DerivateOptionSearch
        {
            get { return derivateOptionSearch; }
            set { derivateOptionSearch = value; }
        }

        /// <summary>
        /// Replaces the stored result for a search type. The instruments become a new field list,
        /// and total becomes the row count without being checked against instruments.Count.
        /// Example: 3 instruments with total 120 give a 3-entry list, AllRowsCount 120 and
        /// RunWithMatch.
        /// </summary>
        public void AddNewSearchResult(MetadataConsumer secType, List<string> instruments, int total)
        {
            SearchResultItem searchResultItem = GetSearchResultItemBySearchSecType(secType);

            // Resetting first leaves the item as an empty, unmatched run if filling the list fails
            // part way, for example on a null instruments list.
            searchResultItem.AllRowsCount = 0;
            searchResultItem.LastRunResult = LastRunStatus.RunWithNoMatch;
            
            // A new FieldLists drops the previous run's instruments instead of appending to them.
            searchResultItem.FieldList = new FieldLists();

            foreach (String i in instruments)
            {
                searchResultItem.FieldList.Add(i);
            }

            searchResultItem.AllRowsCount = total;

            // Status follows total, not the list: total 0 gives RunWithNoMatch even when
            // instruments were added, and so does a negative total.
            if (total > 0)
            {
                searchResultItem.LastRunResult = LastRunStatus.RunWithMatch;
            }
        }

        /// <summary>
        /// Marks the item for a search type as running, passing the requested page index and the
        /// paging flag to its Set.
        /// </summary>
        public void SetStatusRunning(MetadataConsumer secType, int pageIndex, bool isPaging)
        {
            // An unmapped type already throws NotImplementedException in this lookup, before the
            // switch below runs.
            SearchResultItem searchResultItem = GetSearchResultItemBySearchSecType(secType);

            // Each case picks the same field as the lookup, so a new search type has to be added
            // to both switches.
            switch (secType)
            {
                case MetadataConsumer.ANALYSIS:
                    searchResultItem = this.analysisSearch;
                    break;

                case MetadataConsumer.BOND:
                    searchResultItem = this.bondSearch;
                    break;

                case MetadataConsumer.CERT:
                    searchResultItem = this.certificatesSearch;
                    break;

                case MetadataConsumer.EUWAX:
                    searchResultItem = this.commonSearch;
                    break;

                case MetadataConsumer.FUND:
                    searchResultItem = this.fundSearch;
                    break;

                case MetadataConsumer.FUT:
                    searchResultItem = this.futuresSearch;
                    break;

                case MetadataConsumer.VAR:
                    searchResultItem = this.certificatesSearch;
                    break;
                
                case MetadataConsumer.IDX:
                    searchResultItem = this.futuresSearch;
                    break;

                case MetadataConsumer.STK:
                    searchResultItem = this.equitiesSearch;
                    break;

                case MetadataConsumer.IREN:
                    searchResultItem = this.issuerRatingsSearch;
                    break;
                
                case MetadataConsumer.WARR:
                    searchResultItem = this.warrantsSearch;
                    break;

                case MetadataConsumer.RTS_OFFERTEN_SUCHE:
                    searchResultItem = this.gisFinderSearch;
                    break;

                case MetadataConsumer.RTS_CDS_SEARCH:
                    searchResultItem = this.cdsSearch;
                    break;

                case MetadataConsumer.DZ_RESEARCH:
                    searchResultItem = this.dzResearchSearch;
                    break;

                case MetadataConsumer.GARVELIA_RESEARCH:
                    searchResultItem = this.garveliaResearchSearch;
                    break;

                default:
                    throw new NotImplementedException();
            }

            searchResultItem.Set(LastRunStatus.Running, pageIndex, isPaging);
        }

        /// <summary>
        /// Maps a search type to its item field and returns the field's current value, which is
        /// null after Dispose for the types Dispose clears.
        /// </summary>
        private SearchResultItem GetSearchResultItemBySearchSecType(MetadataConsumer secType)
        {
            SearchResultItem searchResultItem = null;
            switch (secType)
            {
                case MetadataConsumer.ANALYSIS:
                    searchResultItem = this.analysisSearch;
                    break;

                case MetadataConsumer.BOND:
                    searchResultItem = this.bondSearch;
                    break;

                // CERT and VAR share the certificates item, so a result stored for one replaces
                // the result for the other.
                case MetadataConsumer.CERT:
                    searchResultItem = this.certificatesSearch;
                    break;

                // EUWAX results go to the common search item.
                case MetadataConsumer.EUWAX:
                    searchResultItem = this.commonSearch;
                    break;

                case MetadataConsumer.FUND:
                    searchResultItem = this.fundSearch;
                    break;

                case MetadataConsumer.FUT:
                    searchResultItem = this.futuresSearch;
                    break;

                case MetadataConsumer.VAR:
                    searchResultItem = this.certificatesSearch;
                    break;
                
                // IDX shares the futures item with FUT.
                case MetadataConsumer.IDX:
                    searchResultItem = this.futuresSearch;
                    break;

                case MetadataConsumer.STK:
                    searchResultItem = this.equitiesSearch;
                    break;

                case MetadataConsumer.IREN:
                    searchResultItem = this.issuerRatingsSearch;
                    break;
                
                case MetadataConsumer.WARR:
                    searchResultItem = this.warrantsSearch;
                    break;

                case MetadataConsumer.RTS_OFFERTEN_SUCHE:
                    searchResultItem = this.gisFinderSearch;
                    break;

                case MetadataConsumer.RTS_CDS_SEARCH:
                    searchResultItem = this.cdsSearch;
                    break;

                case MetadataConsumer.DZ_RESEARCH:
                    searchResultItem = this.dzResearchSearch;
                    break;

                case MetadataConsumer.GARVELIA_RESEARCH:
                    searchResultItem = this.garveliaResearchSearch;
                    break;

                // Any type without a case throws instead of returning null.
                default:
                    throw new NotImplementedException();
            }
            return searchResultItem;
        }

        #region IDispose
        /// <summary>
        /// Disposes and nulls the common, equities, fund, futures, warrants, certificates, bond,
        /// analysis and CDS items, logging before and after. Callers must not update those types
        /// afterwards, because their lookups then return null.
        /// </summary>
        public void Dispose()
        {
            AppUtils.Logger.Info("Beginn Dispose der letzten Suchergebnisse");

            // The null checks make a second Dispose call skip the items it already released.
            if (this.commonSearch != null)
            {
                this.commonSearch.Dispose();
                this.commonSearch = null;

            }

            if (this.equitiesSearch != null)
            {
                this.equitiesSearch.Dispose();
                this.equitiesSearch = null;
            }

            if (this.fundSearch != null)
            {
                this.fundSearch.Dispose();
                this.fundSearch = null;
            }

            if (this.futuresSearch != null)
            {
                this.futuresSearch.Dispose();
                this.futuresSearch = null;
            }

            if (this.warrantsSearch != null)
            {
                this.warrantsSearch.Dispose();
                this.warrantsSearch = null;
            }

            if (this.certificatesSearch != null)
            {
                this.certificatesSearch.Dispose();
                this.certificatesSearch = null;
            }

            if (this.bondSearch != null)
            {
                this.bondSearch.Dispose();
                this.bondSearch = null;
            }

            if (this.analysisSearch != null)
            {
                this.analysisSearch.Dispose();
                this.analysisSearch = null;
            }

            if (this.cdsSearch != null)
            {
                this.cdsSearch.Dispose();
                this.cdsSearch = null;
            }

            AppUtils.Logger.Info("Dispose der letzten Suchergebnisse ist fertig!");
        }
        #endregion
    }
}
