/*
 * Extends the history parameters with day, week, month and year aggregation counts and an advanced
 * options string. Its Parse replaces the base one and reads up to sixteen positional arguments,
 * converting each with UDFParameterParser. The first argument that throws ends parsing with
 * "Invalid format". At least eight arguments plus an Excel application are required.
 */
namespace MarketManager.Ui.Addin.Data.UDF;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using MarketManager.Ui.Addin.Udf;
using Microsoft.Office.Interop.Excel;

[ComVisible(false)]
public class History2Parameters: HistoryParameters
{
    public long DayAggreagtion { get; set; }
    public long WeekAggreagtion { get; set; }
    public long MonthAggreagtion { get; set; }
    public long YearAggreagtion { get; set; }

    public string AdvancedOptions { get; set; }

	public override UDFParseResult Parse(string formula, Microsoft.Office.Interop.Excel.Application excelApp)
    {
        UDFParseResult res = new UDFParseResult();
        List<string> paramList = UDFParameterParser<string>.ParseFormulaParameters(formula);
        // Eight is the minimum, so every argument from the ninth on, including the fill flag and
        // the target cell, may be left off and keeps its current value.
        if (paramList.Count >= 8 && excelApp != null)
        {
            int argNum = 0;
            foreach (string stringParam in paramList)
            {
                try
                {
                    switch (argNum)
                    {
                        case 0:
                            // Only the instrument is upper-cased; the later string arguments are
                            // stored as the parser returns them.
                            instrument = UDFParameterParser<string>.Parse(stringParam, excelApp).ToString().ToUpper();
                            break;
                        case 1:
                            this.From = UDFParameterParser<DateTime>.Parse(stringParam, excelApp);
                            break;
                        case 2:
                            To = UDFParameterParser<DateTime>.Parse(stringParam, excelApp);
                            // A future end date is pulled back to the current time, while From is
                            // not adjusted.
                            if (To > DateTime.Now)
                            {
                                To = DateTime.Now;
                            }
                            break;
                        case 3:
                            // The four aggregation counts are read as long, in day, week, month,
                            // year order at indexes 3 to 6.
                            DayAggreagtion = UDFParameterParser<long>.Parse(stringParam, excelApp);
                            break;
                        case 4:
                            WeekAggreagtion = UDFParameterParser<long>.Parse(stringParam, excelApp);
                            break;
                        case 5:
                            MonthAggreagtion = UDFParameterParser<long>.Parse(stringParam, excelApp);
                            break;
                        case 6:
                            YearAggreagtion = UDFParameterParser<long>.Parse(stringParam, excelApp);
                            break;
                        case 7:
                            // Sort order and fill flag follow the aggregation counts, at indexes 7
                            // and 8.
                            sortDescending = UDFParameterParser<bool>.Parse(stringParam, excelApp);
                            break;
                        case 8:
                            fillData = UDFParameterParser<bool>.Parse(stringParam, excelApp);
                            break;
                        case 9:
                            // The target cell is the tenth argument; a null range flags the result
                            // but parsing goes on.
                            targetCell = UDFParameterParser<Range>.Parse(stringParam, excelApp);
                            CheckTargetCell(ref res);
                            break;
                        case 10:
                            OutputFormatNonFonds = UDFParameterParser<string>.Parse(stringParam, excelApp);
                            break;
                        case 11:
                            OutputFormatFonds = UDFParameterParser<string>.Parse(stringParam, excelApp);
                            break;
                        case 12:
                            WithDividens = UDFParameterParser<bool>.Parse(stringParam, excelApp);
                            break;
                        case 13:
                            WithCorporateActions = UDFParameterParser<bool>.Parse(stringParam, excelApp);
                            break;
                        case 14:
                            AdvancedOptions = UDFParameterParser<string>.Parse(stringParam, excelApp);
                            break;
                        case 15:
                            FunctionText = UDFParameterParser<string>.Parse(stringParam, excelApp);
                            break;
                    }
                }
                catch (Exception e)
                {
                    System.Diagnostics.Trace.WriteLine(e);
                    res.Error = true;
                    res.Message = "Invalid format";
                    // argNum is not advanced, so later arguments are not read.
                    break;
                }

                argNum++;
            }
        }
        else
        {
            // Too few arguments or no Excel application yields an error with a null Message, only
            // traced.
            res.Error = true;
            System.Diagnostics.Trace.WriteLine("Not enough parameters for galsatoHistory2 function. Formula: " + formula);
            System.Diagnostics.Trace.WriteLine("Formula syntax maybe really invalid, but excel interop transforms it to a pseudo-valid formula(i.e. fomula starts with a ')");
        }

        return res;
    }
}
