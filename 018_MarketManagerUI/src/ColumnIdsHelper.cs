/*
 * Restores and captures a grid's column layout as semicolon-joined strings. The constructor parses
 * a list of visible column keys and a "key;direction" sort string, and InitColumns applies them to
 * an Infragistics column collection. GetColumnsKey and GetSortColumnString read the current grid
 * back into strings of the same two formats, so their output can be passed to a later constructor.
 */
using Infragistics.Win.UltraWinGrid;
using System;
using System.Collections.Generic;

namespace MarketManager.Ui {
    public class ColumnIdsHelper {

        private List<String> visibleColumns = new List<string>();
        private string sortedColumnId = "";
        private int sortDirection = 0;

        public const char Split = ';';

        public ColumnIdsHelper(string visibleColIds, string sortedKey) {
            visibleColumns.AddRange(visibleColIds.Split(Split));
            var split = sortedKey.Split(Split);
            if (split.Length == 2) {
                sortedColumnId = split[0];
                // This throws if the part after the separator is not an integer. A sort string
                // without exactly one separator leaves no sort column.
                sortDirection = int.Parse(split[1]);
            }
        }

        public void InitColumns(ColumnsCollection columns) {
            foreach (var column in columns) {

                if (visibleColumns.Contains(column.Key)) {
                    // The list index becomes the display position, so "FIELDNAME;ID" shows
                    // FIELDNAME first and ID second.
                    column.Header.VisiblePosition = visibleColumns.IndexOf(column.Key);
                } else {
                    column.Hidden = true;
                }
            }

            if (!String.IsNullOrEmpty(sortedColumnId) && columns.Exists(sortedColumnId)) {
                columns[sortedColumnId].SortIndicator = (SortIndicator)sortDirection;
            }
        }

        public string GetColumnsKey(ColumnsCollection columns) {
            var ids = "";
            for (int i = 0; i < columns.Count; i++) {
                foreach (var column in columns) {
                    // For each position from 0 to Count-1, the first visible column at that
                    // position is appended, so the keys come out in display order, such as
                    // "FIELDNAME;ID".
                    if (!column.Hidden && column.Header.VisiblePosition == i) {
                        ids = ids + (ids.Length > 0 ? Split.ToString() : "") + column.Key;
                        break;
                    }
                }
            }
            return ids;
        }

        public string GetSortColumnString(ColumnsCollection columns) {
            foreach (var column in columns) {
                if (column.SortIndicator != SortIndicator.None) {
                    // The first sorted column wins, giving for example "ID;1". The method returns
                    // an empty string when no column is sorted.
                    return column.Key + Split.ToString() + (int)column.SortIndicator;
                }
            }
            return "";
        }
    }
}
