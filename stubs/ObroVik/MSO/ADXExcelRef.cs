// Stand-in for ObroVik.MSO.ADXExcelRef and ADXExcelError: a cell reference as a worksheet function
// receives it, and an Excel error value (#N/A, #VALUE!...) inside a function's arguments.
using System.Runtime.CompilerServices;
using Microsoft.Office.Interop.Excel;

namespace ObroVik.MSO
{
    public class ADXExcelRef
    {
        private static readonly ConditionalWeakTable<object, object> SheetIds = new ConditionalWeakTable<object, object>();
        private static long lastSheetId;
        private readonly Range range;

        internal ADXExcelRef(Range range)
        {
            this.range = range;
        }

        /// <summary>A number that stays the same for one worksheet while Excel runs.</summary>
        public long SheetId
        {
            get
            {
                return (long)SheetIds.GetValue(this.range.Worksheet, sheet => ++lastSheetId);
            }
        }

        /// <summary>The reference in A1 style, for example "$B$2" or "$B$2:$C$4".</summary>
        public string ConvertToA1Style()
        {
            return this.range.get_Address();
        }

        public object GetValue()
        {
            return this.range.Value2;
        }
    }

    public class ADXExcelError
    {
        internal ADXExcelError()
        {
        }
    }
}
