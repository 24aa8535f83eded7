/*
 * Keeps, per quotation, the set of flags decoded from a base64 bit field, and tells listeners
 * registered for that quotation when a new value arrives. Update decodes a value into the stored
 * flag list and then calls the callbacks that Register and UnRegister maintain. GetInfo answers
 * queries against the stored lists, but only when the cache is enabled. The constructor sets that
 * from whether the field cache's metadata holds field 2039, and it also registers a GetFlags admin
 * command that lists one quotation's stored flags.
 */
using System;
using System.Collections.Generic;
using System.Text;

using static MarketManager.Core.AppUtils;

using GALSATO.MarketServer.Core;

namespace MarketManager.Data.Fields
{
    public class QuotationFlagCache
    {

        /// <summary>
        /// Key looked up in the field cache metadata by the constructor to set Enabled.
        /// </summary>
        public const string FieldId = "2039";
        /// <summary>
        /// Each value is a bit position in the decoded flag bytes; positions 22, 23 and 28 have no
        /// name.
        /// </summary>
        public enum QuotationFlag
        {
            IsValid = 0,
            FundProspectus_galsatoNl = 1,
            FundProspectus_StockSelection = 2,
            ProductProspectus_VR = 3,
            TheScreener = 4,
            Estimates_Factset = 5,
            Estimates_Reuters = 6,
            FundamentalData_Convensys = 7,
            FundamentalData_GalsatoBeNl = 8,
            FundMasterData_Galsato = 9,
            FundMasterData_galsatoBeNl = 10,
            Timeseries_Historical = 11,
            Underlying_Warrants = 12,
            Underlying_Certificates = 13,
            Underlying_Options = 14,
            Underlying_Futures = 15,
            Ratings_Edg = 16,
            ExtendedHistoricalData = 17,
            DZ_Certificate = 18,
            DZ_Warrant = 19,
            Underlying_DZ_Certificates = 20,
            Underlying_DZ_Warrants = 21,
            DZ_PIB = 24,
            CertificateProspectus_StockSelection = 25,
            Underlying_DZ_LeverageProduct = 26,
            DZ_Offer = 27,
            DZ_TopProduct = 29,
            DZ_CapitalMarketFavorite = 30,
            Underlying_DZ_Offer = 31,
            DZ_PIB_MarginDialog = 32,
            LME_Composite = 33,
            IndexWithConstituents = 34,
            DZ_HasInHouseOpinion1 = 35,
            DZ_HasInHouseOpinion2 = 36,
            DZ_HasInHouseOpinion3 = 37,
            DZ_HasInHouseOpinion4 = 38,
            LME_Warehouse = 39,
            Garvelia_Research = 40,
            HasLEIEquity = 41,
            HasLEIBonds = 42,
            HasLEIIssuerRatings = 43,
            // Other parts' names for flags above.
            HasLmeCompositeQuote = LME_Composite,
            HasLmeWarehouseQuote = LME_Warehouse,
            Index = IndexWithConstituents
        }

        public delegate void QuotationFlagCacheChangedDelegate(String quotation);

        /// <summary>
        /// Set once in the constructor; Update stores values even when it is false, and only
        /// GetInfo checks it.
        /// </summary>
        private Boolean enabled;
        public Boolean Enabled { get { return this.enabled; } }

        public static readonly string traceClassId = typeof(QuotationFlagCache).Name;
        /// <summary>
        /// Maps a quotation to its decoded flags; the shown code never removes an entry once
        /// created.
        /// </summary>
        private Dictionary<string, List<QuotationFlag>> dictionary = new Dictionary<string, List<QuotationFlag>>();

        /// <summary>
        /// Per-quotation listener lists; UnRegister drops a quotation's entry when its list becomes
        /// empty.
        /// </summary>
        private Dictionary<String, List<QuotationFlagCacheChangedDelegate>> callbacks = new Dictionary<String, List<QuotationFlagCacheChangedDelegate>>();

        internal QuotationFlagCache(FieldCache fieldCache)
        {
            if (fieldCache == null)
            {
                throw new ArgumentNullException("fieldCache");
            }
            FieldMetaData md;
            this.enabled = fieldCache.MetaData.TryGetValue(FieldId, out md);

            // Runs once per instance, so each new cache registers the admin command again.
            RegisterAdminCommands();
        }

        /// <summary>
        /// Duplicates are not checked: a delegate registered twice for one quotation is called
        /// twice per update.
        /// </summary>
        public void Register(String quotation, QuotationFlagCacheChangedDelegate callback)
        {
            List<QuotationFlagCacheChangedDelegate> list;
            if (!this.callbacks.TryGetValue(quotation, out list))
            {
                list = new List<QuotationFlagCacheChangedDelegate>();
                this.callbacks.Add(quotation, list);
            }

            list.Add(callback);
        }

        /// <summary>
        /// List.Remove takes out only the first matching delegate; returns false if the quotation
        /// has no list or the delegate is not in it.
        /// </summary>
        public Boolean UnRegister(String quotation, QuotationFlagCacheChangedDelegate callback)
        {
            List<QuotationFlagCacheChangedDelegate> list;
            if (this.callbacks.TryGetValue(quotation, out list) && list.Remove(callback))
            {
                if (list.Count == 0)
                {
                    this.callbacks.Remove(quotation);
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// A null or empty value is ignored entirely: nothing is stored and no callback runs.
        /// </summary>
        internal void Update(string quotation, string flagString)
        {
            if (!String.IsNullOrEmpty(flagString))
            {
                List<QuotationFlag> list;
                // The entry is created before decoding, so even invalid base64 makes the quotation
                // known to GetInfo. The list would be empty on a first value, or keep its earlier
                // flags, since FromBase64String throws before Clear.
                if (!this.dictionary.TryGetValue(quotation, out list))
                {
                    list = new List<QuotationFlag>();
                    this.dictionary.Add(quotation, list);
                }

                try
                {
                    var bytes = Convert.FromBase64String(flagString);
                    // Each value carries all flags of the quotation, so it replaces those stored.
                    list.Clear();
                    for (var byteIndex = 0; byteIndex < bytes.Length; byteIndex++)
                    {
                        var _byte = bytes[byteIndex];
                        for (var i = 0; i < 8; i++)
                        {
                            // Mask for bit i: i = 3 gives 8, so byte 0x08 at index 1 yields flag
                            // 11, Timeseries_Historical.
                            var bit = (int)Math.Pow(2, i);
                            if ((_byte & bit) == bit)
                            {
                                // Bit i of byte n maps to flag n*8+i, least significant bit first:
                                // bytes 0x01, 0x04 give IsValid (0) and FundMasterData_galsatoBeNl
                                // (10). Positions with no named member are stored as bare numbers.
                                var flag = (QuotationFlag)(byteIndex * 8 + i);
                                if (!list.Contains(flag))
                                {
                                    list.Add(flag);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error(String.Format("Quotationflags konnten nicht interpretiert werden für '{0}', '{1}'. Exception: {2}", quotation, flagString, ex));
                }

                // Listeners are notified even when decoding failed. Each callback has its own try,
                // so a throwing callback does not skip those after it. A copy of the list is
                // enumerated, so registering or unregistering for the same quotation inside a
                // callback does not disturb the loop.
                try
                {
                    List<QuotationFlagCacheChangedDelegate> callbacks;
                    if (this.callbacks.TryGetValue(quotation, out callbacks))
                    {
                        foreach (var callback in callbacks.ToArray())
                        {
                            try
                            {
                                callback(quotation);
                            }
                            catch (Exception ex)
                            {
                                Logger.Error(String.Format("Fehler beim Aufruf von Callbacks für '{0}', '{1}'. Exception: {2}", quotation, flagString, ex));
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error(String.Format("Fehler beim Aufruf von Callbacks für '{0}', '{1}'. Exception: {2}", quotation, flagString, ex));
                }
            }
        }

        /// <summary>
        /// Takes an empty params array without error and then leaves isSet false.
        /// </summary>
        public void GetInfo(string quotation, out bool isKnown, out bool isSet, params QuotationFlag[] flags)
        {
            isKnown = false;
            isSet = false;

            List<QuotationFlag> list;
            // isKnown means the cache is enabled and at least one non-empty value has arrived for
            // this quotation.
            if (this.enabled && this.dictionary.TryGetValue(quotation, out list))
            {
                isKnown = true;
                // Requested flags count only when IsValid is also set. With a stored list of
                // {IsValid, TheScreener}, a request for (Estimates_Factset, TheScreener) gives
                // isSet true. Without IsValid, the same request gives false.
                if (list.Contains(QuotationFlag.IsValid))
                {
                    for (var i = 0; i < flags.Length; i++)
                    {
                        // Assigns and tests in one step; the loop stops at the first requested
                        // flag present.
                        if (isSet = isSet || list.Contains(flags[i]))
                        {
                            break;
                        }
                    }
                }
            }
        }

        private void RegisterAdminCommands() {

            // The command is listed under the group "mmf.QuotationFlagCache" with the name
            // "GetFlags", and is handled by AdminCommandGetFlags.
            var cmd = new AdminCommandDefinition(
                "mmf.QuotationFlagCache",
                "GetFlags",
                "Returns all quotation flags.",
                AdminCommandGetFlags);
            MarketServerCore.Admin.RegisterCommand(cmd);

        }

        /// <summary>
        /// Reads the stored lists directly, so it shows flags even when Enabled is false.
        /// </summary>
        private String AdminCommandGetFlags(AdminCommand adminCommand) {

            // Only the first argument is used; any others are ignored.
            if (adminCommand.Args.Length >= 1) {

                var quotation = adminCommand.Args[0];
                var builder = new StringBuilder();
                builder.AppendLine(quotation);
                builder.AppendLine();
                List<QuotationFlag> list;
                // An unknown quotation yields just the quotation line and a blank line; otherwise
                // one flag name follows per line, in stored order.
                if (this.dictionary.TryGetValue(quotation, out list)) {

                    foreach (var item in list) {
                        builder.AppendLine(item.ToString());
                    }

                }

                return builder.ToString();
            }
            else {
                return "Quotation required.";
            }

        }

    }

}
