/*
 * Collects one Convensys request as entered on the sheet. This covers the year range, period and
 * sort codes, the symbol range, field id, extra field formulas and the insert and clear switches,
 * along with a list of errors. Derived properties turn the year range into a span, a starting year
 * that depends on sort order, and the total number of output columns. A year of 0 means "not
 * entered", which makes DiffYears return -1 and InitialYear return null. ToString builds a German
 * summary and reads SymbolRange's address, so SymbolRange has to be set before it is called.
 */
using Microsoft.Office.Interop.Excel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Galsato.DataAnalyticsXL.UI.Convensys
{
    public class ConvensysInputData
    {
        /// <summary>
        /// new int() is 0, the value DiffYears and InitialYear treat as an unset year.
        /// </summary>
        private int yearFrom = new int();
        private int yearTo = new int();
        /// <summary>
        /// Defaults select yearly periods sorted chronologically.
        /// </summary>
        private string period = "Y";
        private string sort = "C";
        private List<String> convensysFields;
        private string cellFieldId;
        private string fieldId;
        private bool isInsertName = new bool();
        private bool isInsertIsin = new bool();
        private bool isInsertLastPrice = new bool();
        private bool isClearRow = new bool();
        private bool isShortFormula = new bool();
        /// <summary>
        /// Created once and exposed only through a getter. Callers add messages to the list itself,
        /// and HasErrors just checks whether it has any.
        /// </summary>
        private List<String> errors = new List<string>();
        private Range symbolRange;
        private bool historical = new bool();

        public int YearFrom
        {
            get { return yearFrom; }
            set { this.yearFrom = value; }
        }
        
        public int YearTo
        {
            get { return yearTo; }
            set { this.yearTo = value; }
        }        

        public string Period
        {
            get { return period; }
            set { this.period = value; }
        }

        public string Sort
        {
            get { return sort; }
            set { this.sort = value; }
        }

        public int NrOfCols
        {
            get
            {
                // Two fixed columns plus one for each enabled insert option; the year and field
                // columns are added below.
                int result = 2;
                result += (isInsertIsin ? 1 : 0) + (isInsertName ? 1 : 0) + (isInsertLastPrice ? 1 : 0);
                // result columns depend on period
                result +=  IsYear() ? DiffYears : DiffYears * 3;                
                // add potential convensys fields
                if (convensysFields != null)
                {
                    // Extra fields add one column more than their count; for three fields that is
                    // 4. An empty list adds nothing, just as a null list does.
                    result += convensysFields.Count > 0 ? convensysFields.Count + 1 : 0;
                }
                return result;
            }
        }

        public List<string> ConvensysFields
        {
            get
            {
                return convensysFields;
            }
            set
            {
                this.convensysFields = value;
            }
        }

        public int DiffYears
        {
            get
            {
                if (this.yearFrom != 0 && this.yearTo != 0)
                {
                    // The span counts both end years, so 2010 to 2014 gives 5. If yearTo is before
                    // yearFrom, the result is 0 or negative.
                    return this.yearTo - this.yearFrom + 1;
                }
                else
                {
                    return -1;
                }
            }
        }

        public int? InitialYear
        {
            get
            {
                if (this.yearFrom != 0 && this.yearTo != 0)
                {
                    // With chronological sort the output starts at yearFrom, otherwise at yearTo.
                    // For example, 2010 to 2014 sorted "R" starts at 2014.
                    return this.IsChronological() ? this.yearFrom : this.yearTo;
                }
                else
                {
                    return null;
                }
            }
        }

        public string CellFieldId
        {
            get
            {
                return cellFieldId;
            }
            set
            {
                this.cellFieldId = value;
            }
        }

        public bool HasErrors()
        {
            return errors.Count > 0;
        }

        public string FieldId
        {
            get
            {
                return fieldId;
            }
            set
            {
                this.fieldId = value;
            }
        }

        public bool IsChronological()
        {
            // Any value other than "C", including null, is treated as reverse order.
            return "C".Equals(sort);
        }

        public bool IsYear()
        {
            // Calling ToString on a null period throws. Every code other than "Y" or "YRN" falls
            // through to the quarterly layout.
            return this.period.ToString().Equals(ConvensysExcelConstants.SHORTCUT_PERIOD_YEAR)
                    || this.period.ToString().Equals(ConvensysExcelConstants.SHORTCUT_PERIOD_SHORTFISCALYEAR);
        }

        public bool IsInsertName
        {
            get
            {
                return isInsertName;
            }
            set
            {
                isInsertName = value;
            }
        }

        public bool IsInsertIsin
        {
            get
            {
                return isInsertIsin;
            }
            set
            {
                isInsertIsin = value;
            }
        }

        public bool IsInsertLastPrice
        {
            get
            {
                return isInsertLastPrice;
            }
            set
            {
                isInsertLastPrice = value;
            }
        }

        public bool IsClearRow
        {
            get
            {
                return isClearRow;
            }
            set
            {
                isClearRow = value;
            }
        }

        public bool IsShortFormula
        {
            get
            {
                return isShortFormula;
            }
            set
            {
                isShortFormula = value;
            }
        }

        public List<string> Errors
        {
            get
            {
                return this.errors;
            }
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Convensys-Eingabedaten:")
              .Append("Historische Daten: ").AppendLine(this.historical.ToString())
              .Append("Symbol-Spalte    : ").AppendLine(symbolRange.get_Address(Type.Missing, Type.Missing, XlReferenceStyle.xlA1, Type.Missing, Type.Missing))
              .Append("FeldId           : ").AppendLine(this.fieldId)
              .Append("Jahr-Von         : ").AppendLine(this.yearFrom.ToString())
              .Append("Jahr-Bis         : ").AppendLine(this.yearTo.ToString())
              .Append("Periode          : ").AppendLine(this.period)
              .Append("Sortierung       : ").AppendLine(this.sort)
              .Append("Name einfügen    : ").AppendLine(this.isInsertName.ToString())
              .Append("Isin einfügen    : ").AppendLine(this.isInsertIsin.ToString())
              .Append("l.Preis einfügen : ").AppendLine(this.isInsertLastPrice.ToString())
              .Append("Zeile löschen    : ").AppendLine(this.isClearRow.ToString())
              .Append("Kurze Formel     : ").AppendLine(this.isShortFormula.ToString());
            if (this.convensysFields != null && this.convensysFields.Count > 0)
            {
                sb.Append("weitere Felder: ");
                for (int i = 0; i < convensysFields.Count; i++)
                {
                    // Each entry loses the prefix and all ")" characters, so "=galsatoConv(123)"
                    // is shown as '123'.
                    sb.Append("'" + this.convensysFields.ElementAt(i).Replace(ConvensysExcelConstants.FUNCTION_NAME_FIELD, "").Replace(")", "") + "' ");
                }
                sb.AppendLine("");
            }
            return sb.ToString();
        }




        public Range SymbolRange
        {
            get
            {
                return symbolRange;
            }
            set
            {
                symbolRange = value;
            }
        }

        public bool Historical
        {
            get
            {
                return historical;
            }
            set
            {
                historical = value;
            }
        }
    }
}
