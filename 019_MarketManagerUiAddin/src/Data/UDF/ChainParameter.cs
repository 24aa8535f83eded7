/*
 * Reads the arguments of a chain formula into the chain name, target cell, field ids, advanced
 * options and function text. Parse splits the formula with UDFParameterParser, then converts each
 * argument by its position. The first conversion that throws stops the loop and marks the result
 * "Invalid format", and later properties stay unchanged. Arguments after the fifth are walked but
 * ignored.
 */
namespace MarketManager.Ui.Addin.Data.UDF;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using MarketManager.Ui.Addin.Udf;
using Microsoft.Office.Interop.Excel;

[ComVisible(false)]
public class ChainParameter : Parameter
{
    private string chain;
    private string[] fieldIds = new string[0];
    private string advancedOptions;
    private string functionText;

    public string Chain
    {
        get { return chain; }
        set { chain = value; }
    }

    public string[] FieldIds
    {
        get { return fieldIds; }
        set { fieldIds = value; }
    }

    public string AdvancedOptions
    {
        get { return advancedOptions; }
        set { advancedOptions = value; }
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

        // The chain and the target cell are the two required arguments; without them, or without
        // an Excel application, the result is an error with a null Message.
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
                            // Upper-cased first, then prefixed: "abc" becomes "#ABC", and "#abc"
                            // becomes "#ABC" without a second "#".
                            chain = UDFParameterParser<string>.Parse(stringParam, excelApp).ToString().ToUpper();
                            if (!chain.StartsWith("#"))
                            {
                                chain = "#" + chain;
                            }
                            break;
                        case 1:
                            targetCell = UDFParameterParser<Range>.Parse(stringParam, excelApp);
                            // A null range only flags the result; the loop goes on to the
                            // remaining arguments.
                            CheckTargetCell(ref res);
                            break;
                        case 2:
                            string fieldIdStr = UDFParameterParser<string>.Parse(stringParam, excelApp).ToString();
                            // Field ids are semicolon separated, so "BID;ASK" gives two ids and an
                            // empty argument gives an empty array.
                            fieldIds = fieldIdStr != null
                                    && fieldIdStr.Length > 0 
                                ? fieldIdStr.Split(';') 
                                : new string[] {};
                            break;
                        case 3:
                            advancedOptions = UDFParameterParser<string>.Parse(stringParam, excelApp).ToString().ToUpper();
                            break;
                        case 4:
                            functionText = UDFParameterParser<string>.Parse(stringParam, excelApp).ToString();
                            break;
                    }
                }
                catch (Exception e)
                {
                    System.Diagnostics.Trace.WriteLine(e);
                    res.Error = true;
                    res.Message = "Invalid format";
                    // Leaves the foreach, so argNum is not advanced and no later argument is read.
                    break;
                }

                argNum++;
            }
        }
        else
        {
            res.Error = true;
            System.Diagnostics.Trace.WriteLine("Not enough parameters for galsatoChain function. Formula: " + formula);
            System.Diagnostics.Trace.WriteLine("Formula syntax maybe really invalid, but excel interop transforms it to a pseudo-valid formula(i.e. fomula starts with a ')");
        }
        return res;
    }
}
