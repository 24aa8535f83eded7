/*
 * Parses an index composition formula into an instrument, a target cell and an optional function
 * text. Parse needs at least two arguments and an Excel application, and converts each argument by
 * position with UDFParameterParser. It stops at the first argument that throws and marks the
 * result "Invalid format".
 */
namespace MarketManager.Ui.Addin.Data.UDF;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Excel;
using Udf;

[ComVisible(false)]
public class IndexCompositionParameter : Parameter
{
    protected internal string instrument;
    private string functionText;

    public string Instrument
    {
        get { return instrument; }
        set { instrument = value; }
    }

    public string FunctionText
    {
        get { return functionText; }
        set { functionText = value; }
    }

    public virtual UDFParseResult Parse(string formula, Microsoft.Office.Interop.Excel.Application excelApp)
    {
        UDFParseResult res = new UDFParseResult();
        List<string> paramList = UDFParameterParser<string>.ParseFormulaParameters(formula);

        if (paramList.Count >= 2 && excelApp != null)
        {
            int argNum = 0;
            foreach (string stringParam in paramList)
            {
                try
                {
                    switch (argNum)
                    {
                        case 0:
                            // The instrument is upper-cased; the function text is kept as the
                            // parser returns it.
                            instrument = UDFParameterParser<string>.Parse(stringParam, excelApp).ToString().ToUpper();
                            break;
                        case 1:
                            targetCell = UDFParameterParser<Range>.Parse(stringParam, excelApp);
                            CheckTargetCell(ref res);
                            break;
                        case 2:
                            functionText = UDFParameterParser<string>.Parse(stringParam, excelApp).ToString();
                            // The target cell check runs again after the function text, so a null
                            // range from the second argument is flagged a second time with the
                            // same message.
                            CheckTargetCell(ref res);
                            break;
                    }
                }
                catch (Exception e)
                {
                    System.Diagnostics.Trace.WriteLine(e);
                    res.Error = true;
                    res.Message = "Invalid format";
                    // argNum is not advanced and the remaining arguments are skipped.
                    break;
                }

                argNum++;
            }
        }
        else
        {
            // Too few arguments produce an error with no Message, only a trace.
            res.Error = true;
            System.Diagnostics.Trace.WriteLine("Not enough parameters for galsatoIndexComposition function. Formula: " + formula);
            System.Diagnostics.Trace.WriteLine("Formula syntax maybe really invalid, but excel interop transforms it to a pseudo-valid formula(i.e. fomula starts with a ')");
        }

        return res;
    }
}
