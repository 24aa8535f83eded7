/*
 * Parses an aggregated intraday formula: instrument, start and end date, target cell, requested
 * fields, and optional advanced options and function text. It reuses the Intraday2Parameters
 * properties but hides that Parse with its own, which needs at least five arguments. After the
 * loop it always validates the range, requiring From before To and at most 100 calendar days
 * between their dates. Each later failing check overwrites the Message of an earlier one.
 */
namespace MarketManager.Ui.Addin.Data.UDF;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using MarketManager.Ui.Addin.Udf;
using Microsoft.Office.Interop.Excel;
using global::Galsato.DataAnalyticsXL.UI;

[ComVisible(false)]
public class IntradayAggregatedParameters : Intraday2Parameters
{
    public string RequestedFields { get; set; }

    public UDFParseResult Parse(string formula, Microsoft.Office.Interop.Excel.Application excelApp)
    {
        UDFParseResult res = new UDFParseResult();
        List<string> paramList = UDFParameterParser<string>.ParseFormulaParameters(formula);

        res.Error = false;

        if (paramList.Count >= 5 && excelApp != null)
        {
            int argNum = 0;
            foreach (string stringParam in paramList)
            {
                try
                {
                    switch (argNum)
                    {
                        case 0:
                            Instrument = UDFParameterParser<string>.Parse(stringParam, excelApp).ToString().ToUpper();
                            break;
                        case 1:
                            From = UDFParameterParser<DateTime>.Parse(stringParam, excelApp);
                            // A future start date is clamped to now and also reported as an error,
                            // yet the loop keeps reading the remaining arguments.
                            if (From > DateTime.Now)
                            {
                                From = DateTime.Now;
                                res.Message = ExcelAddin.Instance.TranslateWithCurrentCulture("DATE_FROM_AUTO_TODAY_CORRECTION");
                                res.Error = true;
                            }
                            break;
                        case 2:
                            To = UDFParameterParser<DateTime>.Parse(stringParam, excelApp);
                            if (To > DateTime.Now)
                            {
                                To = DateTime.Now;
                                // The same applies to the end date, with its own translated
                                // message.
                                res.Message = ExcelAddin.Instance.TranslateWithCurrentCulture("DATE_TO_AUTO_TODAY_CORRECTION");
                                res.Error = true;
                            }
                            else
                            {
                                //Move a bare date to the last second of that day
                                if (To.TimeOfDay.TotalMilliseconds == 0) To = new DateTime(To.Date.Year, To.Date.Month, To.Date.Day, 23, 59, 59);
                            }
                            break;
                        case 3:
                            // The target cell comes fourth here, earlier than in
                            // Intraday2Parameters.
                            targetCell = UDFParameterParser<Range>.Parse(stringParam, excelApp);
                            CheckTargetCell(ref res);
                            break;
                        case 4:
                            // Requested fields are upper-cased; advanced options and function text
                            // are kept as the parser returns them.
                            RequestedFields = UDFParameterParser<string>.Parse(stringParam, excelApp).ToString().ToUpper();
                            break;
                        case 5:
                            AdvancedOptions = UDFParameterParser<string>.Parse(stringParam, excelApp);
                            break;
                        case 6:
                            FunctionText = UDFParameterParser<string>.Parse(stringParam, excelApp);
                            break;
                    }
                }
                catch (Exception e)
                {
                    System.Diagnostics.Trace.WriteLine(e);
                    res.Error = true;
                    res.Message = ExcelAddin.Instance.TranslateWithCurrentCulture("FORMULA_INVALID_FORMAT");
                    break;
                }

                argNum++;
            }
        }
        else
        {
            // On too few arguments From and To keep their values, which for a new object are both
            // DateTime.MinValue, so the order check below also sets a Message.
            res.Error = true;
        }

        if (From >= To)
        {
            res.Error = true;
            res.Message = ExcelAddin.Instance.TranslateWithCurrentCulture("DATE_FROM_MUST_BE_BEFORE_DATE_TO");
        }

        // Counts whole days between the dates, ignoring times. A To 150 days after From gives 150,
        // which is over the limit, while exactly 100 passes.
        if ((To.Date - From.Date).Days > 100)
        {
            res.Error = true;
            res.Message = ExcelAddin.Instance.TranslateWithCurrentCulture("INTRADAY_AGGREGATED_MAX_DAYS");
        }

        return res;
    }
}
