/*
 * Loads fixing markets, and the currencies whose rate requests refer to them, from the shared
 * ValutaInterpolation data into one lazily created shared instance. InitFixingData first collects
 * distinct markets from the FixingMarkt rows. It then walks deposit-rate and interest-rate
 * requests, resolves each FixingReferId through GetFixingData against that list, and groups the
 * markets it finds by currency ISO code. Callers read a group by currency through the indexer or
 * test a market id with ContainsFixingId. FixingInfoData equality rests on the market id alone,
 * and every de-duplication here relies on it.
 */
using System;
using System.Collections.Generic;
using MarketManager.Data.Xml.Schemes;
using MarketManager.Core;

namespace MarketManager.Data.Fields
{
    /// <summary>
    /// Id and display name of one fixing market; two instances count as equal when their ids are
    /// equal, whatever their names.
    /// </summary>
    public class FixingInfoData
    {
        #region Fields
        private string marktId;
        public string MarktId
        {
            get { return marktId; }
            set { marktId = value; }
        }
        private string marktName;
        public string MarktName
        {
            get { return marktName; }
            set { marktName = value; }
        }
        #endregion
        #region Constructors
        internal FixingInfoData(string marktId, string marktName)
        {
            this.marktId = marktId;
            this.marktName = marktName;
        }
        #endregion
        public override bool Equals(object obj)
        {
            if (((FixingInfoData)obj).marktId.Equals(marktId))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Hashes the id only, matching Equals, so instances with the same id and different names
        /// hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return marktId.GetHashCode();
        }

    }

    public class FixingMarket
    {
        #region Fields
        /// <summary>
        /// Maps each currency ISO code to the distinct fixing markets referenced by that currency's
        /// rate requests, in order of first reference.
        /// </summary>
        private Dictionary<string, List<FixingInfoData>> currencyFixingInfoDict;
        /// <summary>
        /// Holds every distinct fixing market from the FixingMarkt rows; the first row for an id
        /// wins.
        /// </summary>
        private List<FixingInfoData> fixingInfoList;
        #endregion
        #region Levels
        #region Singleton Implementation        
        private static FixingMarket fixingInfo;
        public static FixingMarket FixingInfo
        {
            get
            {
                // The instance is created on first access and its constructor loads all the data,
                // so the first read of FixingInfo can throw CorruptedConfigFileException.
                if (fixingInfo == null)
                {
                    fixingInfo = new FixingMarket();
                }
                return fixingInfo;
            }
        }
        #endregion
        #region Indexer
        public List<FixingInfoData> this[string currencyKey]
        {
            get {
                List<FixingInfoData> retFixings=null;
                // TryGetValue leaves retFixings null for an unknown currency, so callers get null
                // rather than an empty list.
                currencyFixingInfoDict.TryGetValue(currencyKey, out retFixings);
                return retFixings;
            }
        }
        #endregion
        #endregion

        public bool ContainsFixingId(string searchFixingId)
        {
            // Linear scan of the distinct market list, comparing ids.
            foreach (FixingInfoData fixingInfoData in fixingInfoList)
            {
                if (searchFixingId.Equals(fixingInfoData.MarktId))
                {
                    return true;
                }
            }
            return false;
        }

        private void InitFixingData()
        {
            fixingInfoList = new List<FixingInfoData>();
            currencyFixingInfoDict = new Dictionary<string, List<FixingInfoData>>();
            ValutaInterpolation valutaInterpolationDataLayer =
                ValutaInterpolationFieldProvider.ValutaInterpolationData;
            try
            {
                foreach (ValutaInterpolation.FixingMarktRow fixingMarktRow
                        in valutaInterpolationDataLayer.FixingMarkt.Rows)
                {
                    FixingInfoData fixingInfoData = 
                        new FixingInfoData(fixingMarktRow.id, fixingMarktRow.MarktName);
                    // Contains uses the id-only Equals, so a repeated id keeps the name from its
                    // first row.
                    if (!fixingInfoList.Contains(fixingInfoData))
                    {
                        fixingInfoList.Add(fixingInfoData);
                    }
                }

                // Request rows are read only after the market list is complete, because
                // GetFixingData resolves references against that list.
                foreach (ValutaInterpolation.DepositRateRequestRow depositRateRequestRow in valutaInterpolationDataLayer.DepositRateRequest.Rows)
                {
                    if(!depositRateRequestRow.IsFixingReferIdNull())
                    {
                        // A reference to an id absent from the FixingMarkt rows yields null, and
                        // the row is skipped.
                        FixingInfoData fixingInfo= GetFixingData(depositRateRequestRow.FixingReferId);
                        if(fixingInfo!=null){
                            string currencyKey = depositRateRequestRow.CurrencyISO;
                            // The first reference for a currency creates its list; later ones add
                            // the market only if it is not already there. For example, two deposit
                            // rows and one interest row naming the same currency and market leave
                            // a single entry.
                            if (!currencyFixingInfoDict.ContainsKey(currencyKey))
                            {
                                List<FixingInfoData> fixingList = new List<FixingInfoData>();
                                fixingList.Add(fixingInfo);
                                currencyFixingInfoDict.Add(currencyKey,fixingList); 
                            }
                            else if (!currencyFixingInfoDict[currencyKey].Contains(fixingInfo))
                            {
                                currencyFixingInfoDict[currencyKey].Add(fixingInfo);
                            }
                        }
                    }
                }

                // Same grouping as above for interest-rate requests; their markets are appended
                // after any already added from deposit requests.
                foreach (ValutaInterpolation.InterestRateRequestRow interestRateRequestRow in valutaInterpolationDataLayer.InterestRateRequest.Rows)
                {
                    if (!interestRateRequestRow.IsFixingReferIdNull())
                    {
                        FixingInfoData fixingInfo = GetFixingData(interestRateRequestRow.FixingReferId);
                        if (fixingInfo != null)
                        {
                            string currencyKey = interestRateRequestRow.CurrencyISO;
                            if (!currencyFixingInfoDict.ContainsKey(currencyKey))
                            {
                                List<FixingInfoData> fixingList = new List<FixingInfoData>();
                                fixingList.Add(fixingInfo);
                                currencyFixingInfoDict.Add(currencyKey, fixingList);
                            }
                            else if (!currencyFixingInfoDict[currencyKey].Contains(fixingInfo))
                            {
                                currencyFixingInfoDict[currencyKey].Add(fixingInfo);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new MarketManager.Core.CorruptedConfigFileException("ValutaInterpolation.xml",
                    "Failed to interpret interpolation date file.", ex);
            }
        }

        /// <summary>
        /// Returns the first market whose id equals the key, or null when none does.
        /// </summary>
        internal FixingInfoData GetFixingData(string fixingMarketKey)
        {
            FixingInfoData fixingData = null;
            foreach (FixingInfoData item in fixingInfoList)
            {
                if (item.MarktId.Equals(fixingMarketKey))
                {
                    fixingData = item;
                    break;
                }
            }
            return fixingData;            
        }
        #region Construction
        private FixingMarket()
        {
            InitFixingData();
        }
        #endregion

    }
}
