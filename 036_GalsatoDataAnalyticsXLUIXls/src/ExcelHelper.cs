using System;
using System.Collections.Generic;

namespace Galsato.DataAnalyticsXL.UI.Xls
{
    public class ExcelHelper
    {
        /// <summary>
        /// Forms the column string from the given column index.
        /// </summary>
        /// <param name="column">The column index.</param>
        /// <returns>The column string of the given column index.</returns>
        public static string GetColumnLetter(int column)
        {
            // Any column below 1, including zero and negatives, falls back to "A" instead of
            // producing an empty string.
            if (column < 1)
            {
                return "A";
            }
            string letter = "";
            while (column > 0)
            {
                // Column letters are bijective base 26 with no zero digit, so shifting to
                // zero-based before each step makes 26 map to "Z" and 27 to "AA" (26 gives 25 ->
                // 'Z', then 0 stops the loop).
                column--;
                int r = column % 26;
                // Digits are produced least significant first, so each new letter is prepended.
                letter = (char)('A' + r) + letter;
                column /= 26;
            }
            return letter;
        }

        /// <summary>
        /// Gets the cell reference for the given column and row indexes.
        /// </summary>
        /// <param name="column">The column index.</param>
        /// <param name="row">The row index.</param>
        /// <returns>The string cell reference.</returns>
        public static string GetCellReferenceFromColumnRow(int column, int row)
        {
            // The row is appended as given; no range check is made on it, so a zero or negative
            // row yields references like "A0" or "A-1".
            return GetColumnLetter(column) + row.ToString();
        }

        /// <summary>
        /// Returns the parameters of a formula from a fixed index (the opening parenthesis).
        /// Use it when cell's formula gets modified or when a new cell is created.
        /// For sub-operations one level transparency is used. That means for sub-operations
        /// the operands are returned instead of the sub-operation itself.
        /// </summary>        
        /// <param name="formula">The new formula to parse.</param>
        /// <returns>An array with the params of the formula.</returns>
        public static List<String> GetFormulaParams(String formula)
        {
            List<String> returnArray = new List<String>();
            String activeString = string.Empty;

            // True while the scan is inside a nested call, so commas there belong to the inner
            // call and do not split parameters.
            bool level1 = false;
            int openpars = 0;
            int from = 0;
            int subStart = 0;

            for (int i = 0; i < formula.Length; i++)
            {
                if (formula[i] == '(')
                {
                    // Each delimiter refreshes the prefix up to itself, so after the loop this
                    // holds everything before the last '(', ')' or ','.
                    activeString = formula.Substring(0, i);
                    openpars++;
                    if (openpars > 1)
                    {
                        level1 = true;
                    }

                    if (openpars == 1)
                    {
                        // subnode start + 1 (skipping '(' ) will be the start index 
                        subStart = i + 1;
                    }
                }

                if (formula[i] == ')')
                {
                    activeString = formula.Substring(0, i);
                    openpars--;
                    // Dropping back to depth one means the nested call has closed and commas split
                    // parameters again.
                    if (openpars == 1)
                    {
                        level1 = false;
                    }
                }

                if (formula[i] == ',')
                {
                    activeString = formula.Substring(0, i);
                    if (!level1)
                    {
                        // if we have no sub-operator just take the value between from and i
                        // for initial params from is 0 (not 1) to avoid confusion within actions arguments
                        if (from == 0)
                        {
                            // The first parameter starts just after the outermost '(' because no
                            // comma has set from yet.
                            String param = activeString.Substring(subStart);
                            returnArray.Add(param);
                        }
                        else
                        {
                            // if we have a sub-operator we have to skip the part belonging to this
                            // operator and start at the start of this operators level1 value (Operand 1)
                            // we know the last open paranthesis and that's the first operand
                            String param = activeString.Substring(from);
                            returnArray.Add(param);
                        }
                        // The next parameter starts right after this comma.
                        from = i + 1;
                    }
                }
            } // for

            // take the rest to the last index (length) ... this should be the last parameter
            String lastParam = activeString.Substring(from == 0 ? subStart : from);

            returnArray.Add(lastParam);

            return returnArray;
        }
    }

}
