/*
 * Parses a day-history formula: instrument, start date, target cell, one output format and an
 * optional function text, with no end date. It overrides the base Parse and requires at least four
 * arguments and an Excel application. Failures are reported through messages translated by
 * ExcelAddin.Instance.
 */
namespace MarketManager.Ui.Addin.Data.UDF;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using MarketManager.Ui.Addin.Udf;
using Microsoft.Office.Interop.Excel;
using global::Galsato.DataAnalyticsXL.UI;

[ComVisible(false)]
public class HistoryDayParameters : HistoryParameters
{
	public override UDFParseResult Parse(string formula, Microsoft.Office.Interop.Excel.Application excelApp)
    {
        UDFParseResult res = new UDFParseResult();
        List<string> paramList = UDFParameterParser<string>.ParseFormulaParameters(formula);

        if (paramList.Count >= 4 && excelApp != null)
        {
            int argNum = 0;
            foreach (string stringParam in paramList)
            {
                try
                {
                    switch (argNum)
                    {
                        case 0:
                            this.instrument = UDFParameterParser<string>.Parse(stringParam, excelApp).ToString().ToUpper();
                            break;
                        case 1:
                            this.From = UDFParameterParser<DateTime>.Parse(stringParam, excelApp);
                            // A start date in the future is moved to the current time.
                            if (this.From > DateTime.Now)
                            {
                                this.From = DateTime.Now;
                            }
                            res.Message = ExcelAddin.Instance.TranslateWithCurrentCulture("DATE_FROM_AUTO_TODAY_CORRECTION");
                            break;
                        case 2:
                            targetCell = UDFParameterParser<Range>.Parse(stringParam, excelApp);
                            // A null range flags the result, yet the later arguments are still
                            // read.
                            CheckTargetCell(ref res);
                            break;
                        case 3:
                            // The single format argument is routed by prefix. After upper-casing,
                            // text starting with "FND:{" becomes the fund format and clears the
                            // non-fund format; any other text does the reverse.
                            if (UDFParameterParser<string>.Parse(stringParam, excelApp).ToString().ToUpper().StartsWith("FND:{"))
                            {
                                // The argument is parsed again here rather than reusing the
                                // upper-cased value from the test above.
                                this.OutputFormatFonds = UDFParameterParser<string>.Parse(stringParam, excelApp).ToString().ToUpper();
                                this.OutputFormatNonFonds = "";
                            }
                            else
                            {
                                this.OutputFormatFonds = "";
                                this.OutputFormatNonFonds = UDFParameterParser<string>.Parse(stringParam, excelApp).ToString().ToUpper();
                            }
                            break;
                        case 4:
                            this.FunctionText = UDFParameterParser<string>.Parse(stringParam, excelApp).ToString();
                            break;
                    }
                }
                catch (Exception e)
                {
                    System.Diagnostics.Trace.WriteLine(e);
                    res.Error = true;
                    res.Message = ExcelAddin.Instance.TranslateWithCurrentCulture("FORMULA_INVALID_FORMAT");
                    // argNum is not advanced, so no later argument is read.
                    break;
                }

                argNum++;
            }
        }
        else
        {
            // Too few arguments leave Message unset, unlike the translated format error above.
            res.Error = true;
            System.Diagnostics.Trace.WriteLine("Not enough parameters for galsatoHistoryDay function. Formula: " + formula);
            System.Diagnostics.Trace.WriteLine("Formula syntax maybe really invalid, but excel interop transforms it to a pseudo-valid formula(i.e. fomula starts with a ')");
        }

        return res;
    }
}
