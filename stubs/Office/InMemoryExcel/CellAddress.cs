// Part of the in-memory Excel (stand-in for Excel): A1 references, as Range("Sheet1!$A$1:B2") and
// Address read and write them.
using System;
using System.Text;
using System.Text.RegularExpressions;

namespace InMemoryExcel
{
    internal static class CellAddress
    {
        internal const int MaxRows = 1048576;
        internal const int MaxColumns = 16384;

        private static readonly Regex Reference = new Regex(
            @"^(?:(?:'(?<sheet>(?:[^']|'')+)'|(?<sheet>(?:\[[^\]]+\])?[A-Za-z_][\w.]*))!)?" +
            @"(?:\$?(?<c1>[A-Za-z]{1,3})\$?(?<r1>\d+)(?::\$?(?<c2>[A-Za-z]{1,3})\$?(?<r2>\d+))?" +
            @"|\$?(?<cc1>[A-Za-z]{1,3}):\$?(?<cc2>[A-Za-z]{1,3})|\$?(?<rr1>\d+):\$?(?<rr2>\d+))$");

        /// <summary>Parses "A1", "$B$2:C3", "A:B", "1:3" with an optional sheet ("Sheet1!", "'My sheet'!", "[Book1]Sheet1!").</summary>
        internal static bool TryParse(string text, out string sheet, out int top, out int left, out int bottom, out int right)
        {
            sheet = null;
            top = left = bottom = right = 0;
            Match m = Reference.Match(text.Trim());
            if (!m.Success)
            {
                return false;
            }
            if (m.Groups["sheet"].Success)
            {
                sheet = Regex.Replace(m.Groups["sheet"].Value.Replace("''", "'"), @"^\[[^\]]+\]", "");
            }
            if (m.Groups["c1"].Success)
            {
                left = ColumnNumber(m.Groups["c1"].Value);
                top = int.Parse(m.Groups["r1"].Value);
                right = m.Groups["c2"].Success ? ColumnNumber(m.Groups["c2"].Value) : left;
                bottom = m.Groups["r2"].Success ? int.Parse(m.Groups["r2"].Value) : top;
            }
            else if (m.Groups["cc1"].Success)
            {
                top = 1;
                bottom = MaxRows;
                left = ColumnNumber(m.Groups["cc1"].Value);
                right = ColumnNumber(m.Groups["cc2"].Value);
            }
            else
            {
                left = 1;
                right = MaxColumns;
                top = int.Parse(m.Groups["rr1"].Value);
                bottom = int.Parse(m.Groups["rr2"].Value);
            }
            if (top > bottom)
            {
                int row = top; top = bottom; bottom = row;
            }
            if (left > right)
            {
                int column = left; left = right; right = column;
            }
            return top >= 1 && bottom <= MaxRows && left >= 1 && right <= MaxColumns;
        }

        internal static int ColumnNumber(string letters)
        {
            int number = 0;
            foreach (char c in letters.ToUpperInvariant())
            {
                number = number * 26 + (c - 'A' + 1);
            }
            return number;
        }

        internal static string ColumnLetters(int column)
        {
            StringBuilder letters = new StringBuilder();
            for (; column > 0; column = (column - 1) / 26)
            {
                letters.Insert(0, (char)('A' + (column - 1) % 26));
            }
            return letters.ToString();
        }

        internal static string Format(int row, int column, bool rowAbsolute, bool columnAbsolute, bool r1c1)
        {
            // In R1C1 style the absolute flags are ignored and the reference is always absolute,
            // as "R2C3". Excel writes relative parts such as "R[1]C[2]" when a flag is false.
            if (r1c1)
            {
                return "R" + row + "C" + column;
            }
            return (columnAbsolute ? "$" : "") + ColumnLetters(column) + (rowAbsolute ? "$" : "") + row;
        }

        internal static string QuoteSheet(string name)
        {
            return Regex.IsMatch(name, @"^[A-Za-z_][\w.]*$") ? name : "'" + name.Replace("'", "''") + "'";
        }
    }
}
