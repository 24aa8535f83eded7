/*
 * Parses a yield structure formula into an upper-cased country ISO code, a date, a target cell and
 * an optional function text. Parse needs at least three arguments and an Excel application, and
 * converts each argument by position. It stops at the first conversion that throws, marking the
 * result "Invalid format". The date is not adjusted against the current time.
 */
namespace MarketManager.Ui.Addin.Data.UDF;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using MarketManager.Ui.Addin.Udf;
using Microsoft.Office.Interop.Excel;

[ComVisible(false)]
public class YieldStructureParameter : Parameter
{
	private string m_countryIso;
	private DateTime m_date;
	private string functionText;

	public string CountryIso
	{
		get { return m_countryIso; }
		set { m_countryIso = value; }
	}


	public DateTime Date
	{
		get { return m_date; }
		set { m_date = value; }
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

		if (paramList.Count >= 3 && excelApp != null)
		{
			int argNum = 0;
			foreach (string stringParam in paramList)
			{
				try
				{
					switch (argNum)
					{
						case 0:
							m_countryIso = UDFParameterParser<string>.Parse(stringParam, excelApp).ToString().ToUpper();
							break;
						case 1:
							m_date = UDFParameterParser<DateTime>.Parse(stringParam, excelApp);
							break;
						case 2:
							targetCell = UDFParameterParser<Range>.Parse(stringParam, excelApp);
							// A null range flags the result, but the optional function text is
							// still read.
							CheckTargetCell(ref res);
							break;
						case 3:
							functionText = UDFParameterParser<string>.Parse(stringParam, excelApp).ToString();
							break;
					}
				}
				catch (Exception e)
				{
					System.Diagnostics.Trace.WriteLine(e);
					res.Error = true;
					res.Message = "Invalid format";
					// argNum stays put and the remaining arguments are skipped.
					break;
				}

				argNum++;
			}
		}
		else
		{
			// Too few arguments give an error without a Message, only traced.
			res.Error = true;
			System.Diagnostics.Trace.WriteLine("Not enough parameters for galsatoYieldStructure function. Formula: " + formula);
			System.Diagnostics.Trace.WriteLine("Formula syntax maybe really invalid, but excel interop transforms it to a pseudo-valid formula(i.e. fomula starts with a ')");
		}

		return res;
	}
}
