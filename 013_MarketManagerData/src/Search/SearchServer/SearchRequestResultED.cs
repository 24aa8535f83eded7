/*
 * Holds one page of earnings-date search results and exposes its entries as finder elements. The
 * data constructor keeps the passed array by reference, so the two properties hand out that same
 * array. SetMetadata edits a matching entry in place, and GetInstruments reads the entries in
 * array order. The error constructor stores no array.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using MarketManager.Data.Web.XmlInterface;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;

namespace MarketManager.Data.Search.SearchServer
{
    /// <summary>
    /// Dieses C#-Konstrukt entspricht der XSD-Vorlage: earnings_dates.xsd
    /// </summary>
    public class SearchRequestResultED : SearchRequestResultBase, IFinder
    {
        private readonly SearchRequestResultEDDataObject[] dataObject;

        #region CONSTRUCTORS

        /// <summary>
        ///     only for deserialisation
        /// </summary>
        public SearchRequestResultED( string id, Dictionary<string, SearchMetadataEntries> metadata, int count,
            int offset, int total, string query, SearchRequestResultEDDataObject[] dataObject )
            : base( id, metadata, count, offset, total, query ) {
            this.dataObject = dataObject;
        }

        public SearchRequestResultED( string errorMessage ) : base( errorMessage ) {
        }

        #endregion

        #region FINDERSTUFF

        #region PROPERTIES

        /// <summary>
        ///     list of all DataObjects in the current Data of a FinderObject
        /// </summary>
        public SearchRequestResultEDDataObject[] DataObjects {
            get { return dataObject; }
        }

        /// <summary>
        ///     Returns one or more <c>FinderElement</c> instances from the current <c>Finder</c>
        /// </summary>
        public IFinderElement[] Elements {
            get {
                // The entry array is returned as IFinderElement[] through array covariance,
                // without copying, so storing a different IFinderElement type into the result
                // would throw.
                var result = DataObjects;
                return result;
            }
        }

        #endregion

        #region FINDER METHODS

        public bool SetMetadata(string uid, string country, string countryFlag, string eventText, string weekDay)
        {
            // The search is linear, and only the first entry with a matching release id is
            // changed. For example, with two entries sharing one id, only the earlier one is
            // updated.
            foreach(var e in dataObject)
            {
                if(e.RealeaseUId == uid)
                {
                    e.WeekDay = weekDay;
                    e.Country = country;
                    e.CountryFlag = countryFlag;
                    e.EventText = eventText;
                    return true;
                }
            }
            // No entry matched, which includes the case of an empty array.
            return false;
        }

        public List<string> GetInstruments()
        {
            var result = new List<string>();
            // Instruments are added in entry order, and duplicates and null values are kept as
            // they are.
            foreach(var e in dataObject)
            {
                result.Add(e.Instrument);
            }

            return result;
        }

        #endregion

        #endregion
    }
}
