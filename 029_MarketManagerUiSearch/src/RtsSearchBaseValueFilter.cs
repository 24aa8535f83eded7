/*
 * Turns instrument-type names from strings into InstrumentTypeEnum values and keeps the resulting
 * filter objects in a shared static registry. Each RtsSearchBaseValueFilter has one identifying
 * type (Id) and a list of instrument types, both filled by parsing text. Names that fail to parse
 * are logged instead of thrown. RtsSearchBaseValueFilters holds the filters for the whole process
 * and finds one by its Id.
 */
#region

using System;
using System.Collections.Generic;
using MarketManager.Core;
using MarketManager.Data.Search.SearchServer;

#endregion

namespace MarketManager.Ui.Search {
    internal class RtsSearchBaseValueFilter {
        private InstrumentTypeEnum id = InstrumentTypeEnum.Unknown;

        private List<InstrumentTypeEnum> listInstrumentTypes =
            new List<InstrumentTypeEnum>();

        public InstrumentTypeEnum Id { get => id; set => id = value; }

        /// <summary>
        /// Enum.Parse is case-sensitive here. A numeric string such as "7" also parses, even if no
        /// named member has that value. Any failure resets Id to Unknown, so an earlier valid Id is
        /// lost.
        /// </summary>
        public void SetSearchInstrumentTypeId(string value) {
            try {
                id = (InstrumentTypeEnum)Enum.Parse(
                    typeof(InstrumentTypeEnum), value);
            }
            catch (Exception e) {
                id = InstrumentTypeEnum.Unknown;
                AppUtils.Logger.Info(e.ToString());
                AppUtils.Logger.Info(
                    "MM.Ui.Search SearchBaseValueFilter: Unknown FilterType '" +
                    value + "'.");
            }
        }

        public List<InstrumentTypeEnum> InstrumentTypes {
            get => listInstrumentTypes;
            set => listInstrumentTypes = value;
        }

        /// <summary>
        /// Appends to the existing list without clearing it, so calling this twice, or passing
        /// duplicates, adds repeated entries. Each bad name is logged and skipped, so the names
        /// after it are still processed.
        /// </summary>
        public void SetInstrumentTypes(List<string> instrumentTypes) {
            foreach (string instrType in instrumentTypes)
                try {
                    listInstrumentTypes.Add(
                        (InstrumentTypeEnum)Enum.Parse(typeof(InstrumentTypeEnum),
                            instrType));
                }
                catch (Exception e) {
                    AppUtils.Logger.Info(e.ToString());
                    AppUtils.Logger.Info(
                        "MM.Ui.Search SetInstrumentTypes: Unknown FilterType '" +
                        instrType + "'.");
                }
        }
    }

    /// <summary>
    /// Static state, shared by every caller for the life of the process.
    /// </summary>
    internal static class RtsSearchBaseValueFilters {
        private static List<RtsSearchBaseValueFilter> filter =
            new List<RtsSearchBaseValueFilter>();

        public static List<RtsSearchBaseValueFilter> Filter {
            get => filter;
            set => filter = value;
        }

        /// <summary>
        /// Adding a filter with an Id already present is allowed.
        /// </summary>
        public static void Add(RtsSearchBaseValueFilter filter) {
            RtsSearchBaseValueFilters.filter.Add(filter);
        }

        /// <summary>
        /// Linear scan that returns the first filter with a matching Id, so with duplicate Ids the
        /// earliest added wins. Returns null when none matches, including for an empty registry.
        /// </summary>
        public static RtsSearchBaseValueFilter GetFilterByInstrumentType(
            InstrumentTypeEnum id) {
            foreach (RtsSearchBaseValueFilter valueFilter in filter)
                if (valueFilter.Id == id)
                    return valueFilter;
            return null;
        }
    }
}
