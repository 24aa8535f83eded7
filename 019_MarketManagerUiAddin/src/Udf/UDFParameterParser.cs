/*
 * Converts the text of a worksheet function argument into a requested type T, trying Excel's own
 * evaluation first and .NET parsing second. Quotes are stripped, and an empty argument becomes 0
 * or FALSE for long and bool. The text is then passed to Excel's Evaluate, and the first branches
 * keep that result only when it fits T, reading Value2 from ranges. When nothing usable remains,
 * the raw text is used, and a chain of type-specific conversions, each skipped once
 * foundParserAnswer is set, fills the result. Conversion errors are traced and swallowed, so an
 * unconvertible argument yields default(T).
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using Excel = Microsoft.Office.Interop.Excel;
using System.Runtime.InteropServices;
using System.Threading;
using Galsato.DataAnalyticsXL.UI.Interfaces;
using Galsato.DataAnalyticsXL.UI.Xls;

namespace MarketManager.Ui.Addin.Udf
{
    [ComVisible(false)]
    public static class UDFParameterParser<T>
    {
        public static T Parse(string input, Excel.Application excelApp)
        {


            Type t = typeof(T);
            T value = default(T);
            // All double quotes are removed, so a quoted literal is handled as its bare text. Only
            // long and bool get an empty-input default; other types continue with the empty
            // string.
            input = input.Replace("\"", "");
            if (string.IsNullOrEmpty(input))
            {
                if (t == typeof(long))
                {
                    input = "0";
                }
                else if (t == typeof(bool))
                {
                    input = "FALSE";
                }
            }


            object evaluateResult = null;
            bool foundParserAnswer = false;
            try
            {
                // Evaluation goes through the add-in's InvokeMethod1033 on the caller's Excel
                // application; an exception leaves evaluateResult as it was, and the raw-text path
                // takes over.
                evaluateResult = ((IExcelAddin)ExcelContributionAddin.ContributionAddinInstance).InvokeMethod1033(excelApp, "Evaluate", new object[] { input });

                // For a non-range T, a range result is replaced by its Value2, so a cell reference
                // yields the cell's content.
                if (evaluateResult is Excel.Range && t != typeof(Excel.Range))
                {
                    //dynamic fault -> even result is string => will be shown as Excel.Range
                    Excel.Range evaluat = evaluateResult as Excel.Range;

                    evaluateResult = ((IExcelAddin)ExcelContributionAddin.ContributionAddinInstance).GetProperty1033(evaluat, "Value2", new object[0]);
                    if (evaluateResult is Excel.Range && t == typeof(Excel.Range))
                    {
                        foundParserAnswer = true;
                    }
                }
                else if (evaluateResult is Excel.Range && t == typeof(Excel.Range))
                {

                    // For a range T, the original range is restored and returned straight away
                    // unless its Value2 is itself a range.
                    Excel.Range evaluat = evaluateResult as Excel.Range;
                    object backup_evaluateResult = evaluateResult;
                    evaluateResult = ((IExcelAddin)ExcelContributionAddin.ContributionAddinInstance).GetProperty1033(evaluat, "Value2", new object[0]);
                    if (evaluateResult != null && evaluateResult is Excel.Range)
                    {
                        //parser answer is better, than dynamic
                        foundParserAnswer = false;
                    }
                    else
                    {
                        //did not parsed, fallback to dynamic result
                        foundParserAnswer = true;
                        evaluateResult = backup_evaluateResult;
                    }
                }
                else if (evaluateResult is double && t == typeof(DateTime))
                {
                    foundParserAnswer = false;

                    //first date in excel is 01.01.1900
                    if ((double)evaluateResult < 1)
                    {
                        //not a valid ordinal date, so use input instead
                        evaluateResult = input;
                    }
                }
                else if (!((evaluateResult is double && (t == typeof(double) || t == typeof(long) || t == typeof(int))) || (evaluateResult is bool && t == typeof(bool))))
                {
                    evaluateResult = null;
                }
            }
            catch
            {
                //not parsed in this try, continue as normal
            }

            if (foundParserAnswer)
            {
                return (T)evaluateResult;
            }

            // Falls back to the quote-stripped text, which the string-based branches below then
            // parse.
            if (evaluateResult == null)
            {
                //try to parse the raw input
                evaluateResult = input;
            }
            if (evaluateResult is string && t.Equals(typeof(Excel.Range)))
            {
                //evaluate of a string returns null for an string, but if input is a string, the variable "input" could be parsed as a range
                try
                {
                    // Treats the text as an address on the add-in's ExcelApp; an invalid address
                    // is traced, and the result stays null.
                    evaluateResult = ((Excel._Application)((IExcelAddin)ExcelContributionAddin.ContributionAddinInstance).ExcelApp).get_Range(evaluateResult, Type.Missing);
                    value = (T)evaluateResult;

                    foundParserAnswer = true;
                }
                catch (Exception x)
                {
                    System.Diagnostics.Trace.WriteLine("wrong parameter for ExcelApp.get_Range in UDFParamaterParser: " + x);
                    System.Diagnostics.Trace.WriteLine("EvaluateResult = " + evaluateResult);
                    foundParserAnswer = false;
                }
            }

            if (!foundParserAnswer && evaluateResult is DateTime && t.Equals(typeof(DateTime)))
            {
                // DateTime from Excel and DateTime
                // Convert 
                value = (T)evaluateResult;
                foundParserAnswer = true;
            }
            // A serial of 1 or more becomes a date through DateTime.FromOADate.
            if (!foundParserAnswer && evaluateResult is double && t.Equals(typeof(DateTime)))
            {
                // DateTime as double Converted to DateTime
                value = (T)(object)DateTime.FromOADate((double)evaluateResult);
                foundParserAnswer = true;
            }
            else if (!foundParserAnswer && evaluateResult is string && t.Equals(typeof(DateTime)))
            {
                //DateTime as string 
                var date = DateTime.MinValue;
                var dateTimeParseResult = false;
                try
                {
                    // Tries the current culture first and en-US second; if both fail, the flag is
                    // still set and the result stays default(DateTime).
                    dateTimeParseResult = DateTime.TryParse((evaluateResult as string), Thread.CurrentThread.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out date);
                    if (!dateTimeParseResult && date.Equals(DateTime.MinValue))
                    {
                        dateTimeParseResult = DateTime.TryParse((evaluateResult as string), new CultureInfo("en-US"), DateTimeStyles.AllowWhiteSpaces, out date);
                    }

                    if (!dateTimeParseResult && date.Equals(DateTime.MinValue))
                    {
                        foundParserAnswer = false;
                    }
                    if (dateTimeParseResult)
                    {
                        value = (T)(object)date;
                    }
                    foundParserAnswer = true;
                }
                catch (Exception x)
                {
                    System.Diagnostics.Trace.WriteLine(x);
                }
            }


            if (!foundParserAnswer && evaluateResult is string && t.Equals(typeof(string)))
            {
                try
                {
                    value = (T)evaluateResult;
                    foundParserAnswer = true;
                }
                catch (Exception)
                {
                    Trace.WriteLine($"could not parse '{input}'");
                }
            }

            if (!foundParserAnswer && evaluateResult is bool && t.Equals(typeof(bool)))
            {
                value = (T)evaluateResult;
            }
            // bool.TryParse accepts only true or false, ignoring case; any other text gives false.
            if (!foundParserAnswer && evaluateResult is string && t.Equals(typeof(bool)))
            {
                bool val;
                bool.TryParse((string)evaluateResult, out val);
                value = (T)(object)val;
                foundParserAnswer = true;
            }

            if (!foundParserAnswer && evaluateResult is long && t.Equals(typeof(long)))
            {
                value = (T)evaluateResult;
                foundParserAnswer = true;
            }

            if (!foundParserAnswer && evaluateResult is string && t.Equals(typeof(long)))
            {
                long val = 0;
                if (long.TryParse((string)evaluateResult, out val))
                {
                    value = (T)(object)val;
                    foundParserAnswer = true;
                }
            }


            // Convert.ToInt64 rounds to the nearest integer with ties to even, so 2.5 gives 2 and
            // 3.5 gives 4; a value outside the long range is traced, and the result stays 0.
            if (!foundParserAnswer && evaluateResult is double && t.Equals(typeof(long)))
            {
                try
                {
                    value = (T)(object)Convert.ToInt64((double)evaluateResult);
                    foundParserAnswer = true;
                }
                catch (Exception x)
                {
                    System.Diagnostics.Trace.WriteLine(x);
                }
            }

            // Uses the same rounding for int; 2147483648.0 overflows, is traced and leaves 0.
            if (!foundParserAnswer && evaluateResult is double && t.Equals(typeof(int)))
            {
                try
                {
                    value = (T)(object)Convert.ToInt32((double)evaluateResult);
                    foundParserAnswer = true;
                }
                catch (Exception x)
                {
                    System.Diagnostics.Trace.WriteLine(x);
                }
            }

            if (!foundParserAnswer && evaluateResult is string && t.Equals(typeof(int)))
            {
                try
                {
                    string s = (string)evaluateResult;
                    // Convert.ToInt32 parses with the current culture; text such as 1.5 or abc
                    // throws, is traced and leaves 0.
                    value = (T)(object)Convert.ToInt32(s);
                    foundParserAnswer = true;
                }
                catch (Exception x)
                {
                    System.Diagnostics.Trace.WriteLine(x);
                }
            }

            if (!foundParserAnswer && evaluateResult is double && t.Equals(typeof(double)))
            {
                try
                {
                    value = (T)evaluateResult;
                    foundParserAnswer = true;
                }
                catch (Exception x)
                {
                    System.Diagnostics.Trace.WriteLine(x);
                }
            }
            if (!foundParserAnswer && evaluateResult is string && t.Equals(typeof(double)))
            {
                try
                {
                    // double.Parse uses the current culture, so the decimal separator must match
                    // it; a failure leaves 0.
                    value = (T)(object)double.Parse((string)evaluateResult);
                    foundParserAnswer = true;
                }
                catch (Exception x)
                {
                    System.Diagnostics.Trace.WriteLine(x);
                }
            }

            // When no branch matched, this is default(T): null for a range, 0 for numbers.
            return value;
        }

        public static List<string> ParseFormulaParameters(string formula)
        {
            return ExcelHelper.GetFormulaParams(formula);
        }
    }
}
