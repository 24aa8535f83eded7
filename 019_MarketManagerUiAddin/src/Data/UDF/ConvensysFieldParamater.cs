/*
 * Parses a formula that takes a single field argument. Parse keeps the raw formula and splits it
 * with its own GetFormulaParams rather than the shared parser. It accepts exactly one argument,
 * reads it through UDFParameterParser<int> and stores it as upper-cased text in fieldId. Nothing
 * here catches a conversion exception.
 */
namespace MarketManager.Ui.Addin.Data.UDF;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using MarketManager.Ui.Addin.Udf;

[ComVisible(false)]
public class ConvensysFieldParamater : Parameter
{
    protected internal string formula;
    protected internal string fieldId;

    public string Formula
    {
        get { return formula; }
        set { formula = value; }
    }

    public string FieldId
    {
        get { return fieldId; }
        set { fieldId = value; }
    }

    public virtual UDFParseResult Parse(string formula, Microsoft.Office.Interop.Excel.Application excelApp)
    {
        this.formula = formula;
        UDFParseResult res = new UDFParseResult();
        List<string> paramList = GetFormulaParams(formula);
        res.Error = false;
        if (paramList.Count == 1 && excelApp != null)
        {
            this.fieldId = UDFParameterParser<int>.Parse(paramList[0], excelApp).ToString().ToUpper();
        }
        else
        {
            res.Error = true;
        }

        return res;
    }

    /// <summary>
    /// Splits on commas at the outermost parenthesis level only. For "F(1,G(2,3),4)" the inner
    /// comma is skipped while depth is 2, giving "1", "G(2,3)" and "4"; for "F(7)" it gives "7".
    /// </summary>
    public List<string> GetFormulaParams(string formula)
    {
        var list = new List<string>();
        var temp = string.Empty;
        var skip = false;
        int countParentheses = 0;
        int indexFirstParenthesis = 0;
        // Start of the next argument, one past the last top-level comma; 0 means no such comma has
        // been seen yet.
        int indexLastOccurrenceOfCommaWhichIsNotOnASecondOrLowerLevel = 0;
        var firstParameterCheck = true;
        for (int i = 0; i < formula.Length; i++)
        {
            if (formula[i] == '(')
            {
                temp = formula.Substring(0, i);
                countParentheses += 1;
                // Depth above 1 means the scan is inside a nested call, whose commas must not
                // split.
                if (countParentheses > 1)
                {
                    skip = true;
                }
                if (countParentheses == 1)
                {
                    indexFirstParenthesis = i + 1;
                }
            }
            if (formula[i] == ')')
            {
                // temp always ends just before the most recent bracket or comma, so for a formula
                // ending in ")" the final ")" is left out of the last argument.
                temp = formula.Substring(0, i);
                countParentheses -= 1;
                if (countParentheses == 1)
                {
                    skip = false;
                }
            }
            if (formula[i] == ',')
            {

                firstParameterCheck = false;
                temp = formula.Substring(0, i);
                if (skip == false)
                {
                    if (indexLastOccurrenceOfCommaWhichIsNotOnASecondOrLowerLevel == 0)
                    {
                        var firstElementOfList = temp.Substring(indexFirstParenthesis);
                        list.Add(firstElementOfList);
                    }
                    else
                    {
                        var element = temp.Substring(indexLastOccurrenceOfCommaWhichIsNotOnASecondOrLowerLevel);
                        list.Add(element);
                    }
                    indexLastOccurrenceOfCommaWhichIsNotOnASecondOrLowerLevel = i + 1;
                }
            }
        }
        var lastElementOfList = "";
        // With no top-level comma the single argument runs from just after the first "(" to the
        // end of temp.
        if (!firstParameterCheck)
        {
            lastElementOfList = temp.Substring(indexLastOccurrenceOfCommaWhichIsNotOnASecondOrLowerLevel);
        }
        else
        {
            lastElementOfList = temp.Substring(indexFirstParenthesis);
        }
        list.Add(lastElementOfList);

        return list;
    }
}
