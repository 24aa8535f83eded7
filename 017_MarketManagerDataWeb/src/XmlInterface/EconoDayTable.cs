/*
 * Builds an HTML table string from assessment data in two passes. The first pass collects the
 * distinct value types across all assessments as header cells and counts them. The second pass
 * renders one row per assessment, padded with blank cells up to that count. Null input leaves
 * Table as an empty string.
 */
using System;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;
using System.Xml.Serialization;

namespace MarketManager.Data.Web.XmlInterface {
    public class EconoDayTable {
        private string table = "";

        public EconoDayTable(EdAssessment[] tableData) {

            if (tableData != null) {
                string column = "<table cellspacing=\"0\"><tr><td class=\"DataHeadTd\"></td>";
                string row = "";
                int columnCount = 0;
                foreach (EdAssessment edAssessment in tableData) {
                    // columnCount is shared across calls, so it ends as the number of distinct
                    // types over all assessments, not per assessment.
                    column = Column(column, edAssessment.value, ref columnCount);
                }
                foreach (EdAssessment edAssessment in tableData) {
                    row += Row(edAssessment.type, edAssessment.value, columnCount);
                }
                table = string.Format("{0}</tr>{1}</table>", column, row);
            }
        }

        public string Table {
            get { return table; }
        }

        private string Column(string head, EdAssessmentValue[] info, ref int columnCount) {
            foreach (EdAssessmentValue value in info) {
                // A type is added only if its exact header cell markup is not already in the
                // string; this is how duplicate types are skipped.
                if (!head.Contains(string.Format("<td class=\"DataHeadTd\">{0}</td>",value.type))) {
                    columnCount++;
                    head += string.Format("<td class=\"DataHeadTd\">{0}</td>", value.type);
                }
            }
            return head;
        }

        private string Row(EdAssessmentType info, EdAssessmentValue[] values, int columnCount) {
            string row = "<tr>";
            // The row label comes from the assessment type's name, and its prefix and suffix wrap
            // every value in the row.
            row += string.Format("<th class=\"DataTh\">{0}</td>", info.name);
            int valueCount = 0;
            foreach (EdAssessmentValue value in values) {
                valueCount++;
                // Cells follow the order of this assessment's own values and are not matched to
                // header columns by type.
                row += string.Format("<td class=\"DataTd\">{0}{1}{2}</td>", info.prefix, value.Value, info.suffix);
            }

            // Example: with 3 header columns and 2 values, one blank cell is appended; with 3 or
            // more values, none are added.
            for (int i = valueCount; i < columnCount; i++) {
                row += "<td class=\"DataTd\">&nbsp;</td>";
            }
            row += "</tr>";
            return row;
        }
    }
}
