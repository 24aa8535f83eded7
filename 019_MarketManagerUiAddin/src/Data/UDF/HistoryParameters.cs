/*
 * Holds the settings shared by history formulas: instrument, date range, sort and fill flags,
 * output formats for fund and non-fund instruments, dividend and corporate action flags, and
 * function text. Fields are protected internal so subclasses assign them directly. Parse is
 * virtual so subclasses can replace it; the base version reads six positional arguments.
 */
namespace MarketManager.Ui.Addin.Data.UDF;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using MarketManager.Ui.Addin.Udf;
using Microsoft.Office.Interop.Excel;

[ComVisible(false)]
public class HistoryParameters : Parameter
{
    protected internal string instrument;
    protected internal DateTime from;
    protected internal DateTime to;
    protected internal bool sortDescending;
    protected internal bool fillData;

    public string FunctionText { get; set; }

    public string Instrument
    {
        get { return instrument; }
        set { instrument = value; }
    }

    public DateTime From
    {
        get { return from; }
        set { from = value; }
    }

    public DateTime To
    {
        get { return to; }
        set { to = value; }
    }

    public bool SortDescending
    {
        get { return sortDescending; }
        set { sortDescending = value; }
    }

    public bool FillData
    {
        get { return fillData; }
        set { fillData = value; }
    }

    public string OutputFormatNonFonds { get; set; }
    public string OutputFormatFonds { get; set; }
    public bool WithDividens { get; set; }

    public bool WithCorporateActions { get; set; }


	/// <summary>
	/// Unlike the subclasses, no try/catch wraps the conversions here, so an argument that fails to
	/// convert throws out of Parse instead of producing an error result.
	/// </summary>
	public virtual UDFParseResult Parse(string formula, Microsoft.Office.Interop.Excel.Application excelApp)
    {
        UDFParseResult res = new UDFParseResult();
        List<string> paramList = UDFParameterParser<string>.ParseFormulaParameters(formula);

        res.Error = false;

        // Six arguments are needed; any beyond the sixth are walked but ignored.
        if (paramList.Count >= 6 && excelApp != null)
        {
            int argNum = 0;
            foreach (string stringParam in paramList)
            {
                switch (argNum)
                {
                    case 0:
                        instrument = UDFParameterParser<string>.Parse(stringParam, excelApp).ToString().ToUpper();
                        break;
                    case 1:
                        this.From = UDFParameterParser<DateTime>.Parse(stringParam, excelApp);
                        break;
                    case 2:
                        To = UDFParameterParser<DateTime>.Parse(stringParam, excelApp);
                        // A future end date is clamped to the current time; From is left as given.
                        if (To > DateTime.Now)
                        {
                            To = DateTime.Now;
                        }
                        break;
                    case 3:
                        sortDescending = UDFParameterParser<bool>.Parse(stringParam, excelApp);
                        break;
                    case 4:
                        fillData = UDFParameterParser<bool>.Parse(stringParam, excelApp);
                        break;
                    case 5:
                        targetCell = UDFParameterParser<Range>.Parse(stringParam, excelApp);
                        // The target cell is last here, and a null range only sets the error flag
                        // and message.
                        CheckTargetCell(ref res);
                        break;
                }

                argNum++;
            }
        }
        else
        {
            res.Error = true;
        }

        return res;
    }
}
