/*
 * Parses an intraday formula into an instrument, a date range, a minute aggregation, trade, bid
 * and ask switches, a target cell, and optional output formats, advanced options and function
 * text. Parse converts every argument by position with UDFParameterParser and only afterwards
 * checks how many were read, so a short formula is rejected after its leading arguments have
 * already been stored. Parse is not virtual, and IntradayAggregatedParameters declares its own
 * Parse that hides this one, so the version that runs depends on the static type of the reference.
 */
namespace MarketManager.Ui.Addin.Data.UDF;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using MarketManager.Ui.Addin.Udf;
using Microsoft.Office.Interop.Excel;

[ComVisible(false)]
public class Intraday2Parameters : Parameter
{
    public string Instrument { get; set; }
    public DateTime From { get; set; }
    public DateTime To { get; set; }
    public long MinuteAggregation { get; set; }
    public bool WithTrade { get; set; }
    public bool WithBid { get; set; }
    public bool WithAsk { get; set; }
    public string OutputFormatTrade { get; set; }
    public string OutputFormatBid { get; set; }
    public string OutputFormatAsk { get; set; }
    public string AdvancedOptions { get; set; }
    public string FunctionText { get; set; }

    public UDFParseResult Parse(string formula, Microsoft.Office.Interop.Excel.Application excelApp)
    {
        UDFParseResult res = new UDFParseResult();
        List<string> paramList = UDFParameterParser<string>.ParseFormulaParameters(formula);
        res.Error = false;
        // A formula with fewer than eight arguments lacks the target cell and is rejected;
        // optional later properties keep their defaults.
        if (excelApp != null)
        {
            // argNum counts the arguments converted without an exception, and the count check
            // after the loop relies on it.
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
                            break;
                        case 2:
                            To = UDFParameterParser<DateTime>.Parse(stringParam, excelApp);
                            if (To > DateTime.Now)
                            {
                                // Only the end date is clamped to the current time; a future From
                                // passes through.
                                To = DateTime.Now;
                            }
                            break;
                        case 3:
                            MinuteAggregation = UDFParameterParser<long>.Parse(stringParam, excelApp);
                            break;
                        case 4:
                            WithTrade = UDFParameterParser<bool>.Parse(stringParam, excelApp);
                            break;
                        case 5:
                            WithBid = UDFParameterParser<bool>.Parse(stringParam, excelApp);
                            break;
                        case 6:
                            WithAsk = UDFParameterParser<bool>.Parse(stringParam, excelApp);
                            break;
                        case 7:
                            targetCell = UDFParameterParser<Range>.Parse(stringParam, excelApp);
                            CheckTargetCell(ref res);
                            break;
                        case 8:
                            // The output formats and the later strings are stored as returned by
                            // the parser, without upper-casing.
                            OutputFormatTrade = UDFParameterParser<string>.Parse(stringParam, excelApp);
                            break;
                        case 9:
                            OutputFormatBid = UDFParameterParser<string>.Parse(stringParam, excelApp);
                            break;
                        case 10:
                            OutputFormatAsk = UDFParameterParser<string>.Parse(stringParam, excelApp);
                            break;
                        case 11:
                            AdvancedOptions = UDFParameterParser<string>.Parse(stringParam, excelApp);
                            break;
                        case 12:
                            FunctionText = UDFParameterParser<string>.Parse(stringParam, excelApp);
                            break;
                    }
                }
                catch (Exception e)
                {
                    System.Diagnostics.Trace.WriteLine(e);
                    res.Error = true;
                    res.Message = "Invalid format";
                    // Leaving here skips the argNum increment. Error is already true, so the count
                    // check below does not overwrite this message.
                    break;
                }

                argNum++;
            }

            // argNum equals the number of arguments read, so a seven-argument formula ends at 7
            // and fails even though each argument converted.
            if (!res.Error && argNum < 8)
            {
                res.Error = true;
                res.Message = "Invalid format";
            }
        }
        else
        {
            // Without an Excel application nothing is read and Message stays null.
            res.Error = true;
        }

        return res;
    }
}
