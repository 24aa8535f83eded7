/*
 * Turns the text of a worksheet-function argument into a value of type T. Parse strips double
 * quotes from the text and passes it to Excel's Evaluate, then normalizes the result: a range
 * becomes its Value2 unless T is Range, and results of the wrong kind are dropped in favor of the
 * raw text. A chain of conversion blocks follows, each guarded by the success flag, so the first
 * block that matches both the value's runtime type and T sets the result. If no block matches,
 * default(T) is returned.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Galsato.DataAnalyticsXL.UI.Convensys
{
    #region UDFParameterParser

    public static class UDFParameterParser<T>
    {
        public static T Parse(string input)
        {
            Type paramType = typeof(T);
            T result = default(T);
            // Every double quote is removed, so the argument "abc" typed with its quotes arrives
            // as abc.
            input = input.Replace("\"", "");
            // Empty text becomes 0 for long and FALSE for bool; any other T keeps the empty text.
            if (string.IsNullOrEmpty(input))
            {
                if (paramType == typeof(long))
                {
                    input = "0";
                }
                else if (paramType == typeof(bool))
                {
                    input = "FALSE";
                }
            }
            object evalobject = null;
			bool success = false;

			try
			{
				evalobject = ExcelAddin.Instance.InvokeMethod1033(ExcelAddin.Instance.ExcelApp, "Evaluate", new object[] { input });

				// When T is not Range, a reference such as A1 is replaced by its cell contents;
				// Value2 gives dates as plain numbers.
				if ((evalobject is Microsoft.Office.Interop.Excel.Range) && !(paramType == typeof(Microsoft.Office.Interop.Excel.Range)))
				{
					Microsoft.Office.Interop.Excel.Range inputrange = (evalobject as Microsoft.Office.Interop.Excel.Range);
					evalobject = ExcelAddin.Instance.GetProperty1033(inputrange, "Value2", new object[0]);
					if ((evalobject is Microsoft.Office.Interop.Excel.Range) && (paramType == typeof(Microsoft.Office.Interop.Excel.Range)))
					{
						success = true;
					}
				}
				else if ((evalobject is Microsoft.Office.Interop.Excel.Range) && (paramType == typeof(Microsoft.Office.Interop.Excel.Range)))	// fully qualify range object
				{
					Microsoft.Office.Interop.Excel.Range inputrange = (evalobject as Microsoft.Office.Interop.Excel.Range);
					object tempobject = evalobject;
					evalobject = ExcelAddin.Instance.GetProperty1033(inputrange, "Value2", new object[0]);
					if (evalobject != null && evalobject is Microsoft.Office.Interop.Excel.Range)
					{
						success = false;
					}
					else
					{
						success = true;
						evalobject = tempobject;
					}
				}
                else if (evalobject is double && paramType == typeof(DateTime))
                {
                    success = false;
                    if ((double)evalobject < 1)
                    {
                        evalobject = input;
                    }
                }
				else
				{
					// Text, a boolean for a bool T and a number for a non-string T are kept for the
					// typed branches below. Any other result is discarded; the raw input text takes
					// its place below and goes through the string branches.
					if (!(evalobject is string || (evalobject is bool && paramType == typeof(bool)) || (evalobject is double && paramType != typeof(string))))
					{
						evalobject = null;
					}
				}
            }
            catch (Exception ex)
            {
                Galsato.DataAnalyticsXL.Logging.Logger.Instance.Error(ex);
            }

			// Only the Range branches set success before this point.
			if (success)
            {
				return (T)evalobject;
			}

			if (evalobject == null)
			{
                evalobject = input;
			}

			// Resolves the text as an address through Application.Range. A bad address is traced
			// and leaves success false, so a Range T ends up null.
			if (evalobject is string && paramType.Equals(typeof(Microsoft.Office.Interop.Excel.Range)))
			{
                try
                {
                    evalobject = ((Microsoft.Office.Interop.Excel._Application)ExcelAddin.Instance.ExcelApp).Range[evalobject, Type.Missing];
                    result = (T)evalobject;
                    success = true;
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine("UDFParameterParser.Parse: " + ex);
                    success = false;
                }
			}

			if (!success && evalobject is DateTime && paramType.Equals(typeof(DateTime)))
			{
				result = (T)evalobject;
				success = true;
			}

			// An Excel serial number becomes a date through the OLE Automation date conversion.
			if (!success && evalobject is double && paramType.Equals(typeof(DateTime)))
			{
				result = (T)(object)DateTime.FromOADate((double)evalobject);
				success = true;
			}
			else if (!success && evalobject is string && paramType.Equals(typeof(DateTime)))
			{
				DateTime date = DateTime.MinValue;
				bool parsable = false;

                try
                {
                    // Tries the current culture first, then en-US, allowing surrounding white
                    // space.
                    parsable = DateTime.TryParse(evalobject as string, System.Threading.Thread.CurrentThread.CurrentCulture, System.Globalization.DateTimeStyles.AllowWhiteSpaces, out date);
                    if (!parsable && date.Equals(DateTime.MinValue))
                    {
                        parsable = DateTime.TryParse(evalobject as string, new System.Globalization.CultureInfo("en-US"), System.Globalization.DateTimeStyles.AllowWhiteSpaces, out date);
                    }

                    if (!parsable && date.Equals(DateTime.MinValue))
                    {
                        success = false;
                    }

                    // When both attempts fail, result stays default(DateTime), which is
                    // DateTime.MinValue.
                    if (parsable)
                        result = (T)(object)(date);
                    success = true; // set success to true no matter what, because we do not want a #VALUE 

                }
                catch (Exception ex)
                {
                    Galsato.DataAnalyticsXL.Logging.Logger.Instance.Error(ex);
                }
			}

			if (!success && evalobject is string && paramType.Equals(typeof(string)))
			{
				try
				{
					result = (T)evalobject;
					success = true;
				}
				catch (Exception)
				{ }
			}

			if (!success && evalobject is bool && paramType.Equals(typeof(bool)))
			{
				result = (T)evalobject;
				success = true;
			}

			// bool.TryParse accepts only true or false, ignoring case and surrounding white space;
			// any other text yields false.
			if (!success && evalobject is string && paramType.Equals(typeof(bool)))
			{
				bool b;
				bool.TryParse((string)evalobject, out b);
				result = (T)(object)b;
				success = true;
			}

			if (!success && evalobject is long && paramType.Equals(typeof(long)))
			{
				result = (T)evalobject;
				success = true;
			}

			// No later block takes text, so text that is not a whole number in the long range
			// leaves the result at 0.
			if (!success && evalobject is string && paramType.Equals(typeof(long)))
			{
                long l = 0;
                if (Int64.TryParse((string)evalobject, out l))
                {
                    result = (T)(object)l;
                    success = true;
                }
			}

			// Convert.ToInt64 rounds to the nearest integer with ties to even, so 2.5 gives 2 and
			// 3.5 gives 4. A value outside the long range throws, is logged and leaves 0.
			if (!success && evalobject is double && paramType.Equals(typeof(long)))
			{
                try
                {
                    result = (T)(object)Convert.ToInt64((double)evalobject);
                    success = true;
                }
                catch (Exception ex)
                {
                    Galsato.DataAnalyticsXL.Logging.Logger.Instance.Error(ex);
                }
            }

			// Same rounding as for long; an out-of-range value is logged and leaves 0.
			if (!success && evalobject is double && paramType.Equals(typeof(int)))
			{
                try
                {
                    result = (T)(object)Convert.ToInt32((double)evalobject);
                    success = true;
                }
                catch (Exception ex)
                {
                    Galsato.DataAnalyticsXL.Logging.Logger.Instance.Error(ex);
                }
            }

			// Text that is not an integer makes Convert.ToInt32 throw; the error is logged and 0
			// is returned.
			if (!success && evalobject is string && paramType.Equals(typeof(int)))
			{
                try
                {
                    result = (T)(object)Convert.ToInt32((string)evalobject);
                    success = true;
                }
                catch (Exception ex)
                {
                    Galsato.DataAnalyticsXL.Logging.Logger.Instance.Error(ex);
                }
            }

			if (!success && evalobject is double && paramType.Equals(typeof(double)))
			{
                try
                {
                    result = (T)evalobject;
                    success = true;
                }
                catch (Exception ex)
                {
                    Galsato.DataAnalyticsXL.Logging.Logger.Instance.Error(ex);
                }
            }

			// Double.Parse follows the current culture's number format; text it rejects is logged
			// and gives 0.
			if (!success && evalobject is string && paramType.Equals(typeof(double)))
			{
                try
                {
                    // This parses evalobject, which is the input text unless Evaluate returned text.
                    result = (T)(object)Double.Parse((string)evalobject);
                    success = true;

                }
                catch (Exception ex)
                {
                    Galsato.DataAnalyticsXL.Logging.Logger.Instance.Error(ex);
                }
            }

			// Still default(T) when no block matched, for example when T is a type that none of
			// the blocks handles.
			return result;
        }

        /// <summary>
        /// Splitting the formula into parameter strings is left entirely to
        /// ExcelHelper.GetFormulaParams.
        /// </summary>
        public static List<string> ParseFormulaParameters(string formula)
        {
            return (Galsato.DataAnalyticsXL.UI.Xls.ExcelHelper.GetFormulaParams(formula));
        }
    }

    #endregion
}
