/*
 * Captures one worksheet formula cell for later use: its function name, its address, the sheet it
 * lives on and each argument as evaluated by Excel. ParseFormula fills all of this from a Range
 * and must run before the getters return data; until then the lists and texts are null and IsValid
 * is false. Each argument is evaluated on the sheet and sorted into a ParsedFormulaParameter by
 * result type. It is also stored in Parameters as a plain value, so both lists grow in step, one
 * entry per argument. Key and FormulaRange later use the stored sheet hash and address to name or
 * find the cell again.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using MarketManager.Ui.Addin.Helpers;
using System.Runtime.CompilerServices;
using Microsoft.Office.Interop.Excel;
using Galsato.DataAnalyticsXL.UI.Interfaces;
using Galsato.DataAnalyticsXL.UI.Xls;

namespace MarketManager.Ui.Addin.Data
{
    [ComVisible(false)]
    public class FormulaInfo
    {
        private string m_formulaRangeText;
        private int m_worksheetHash;
        private List<object> m_parameters;
        private List<ParsedFormulaParameter> m_formulaParameters;
        private string m_formulaName;
        protected bool m_isValid;
        private string m_functionReferenz;
        private Worksheet m_worksheet;

        /// <summary>
        /// Every Excel call in ParseFormula and FormulaRange goes through the GetProperty1033,
        /// InvokeMethod1033 and InvokeMethodInfo1033 helpers of this instance rather than through
        /// the Range object directly.
        /// </summary>
        private static IExcelAddin Addin
        {
            get
            {
                return (IExcelAddin)ExcelContributionAddin.ContributionAddinInstance;
            }
        }

        public string FormulaRangeText
        {
            get
            {
                return m_formulaRangeText;
            }
        }

        public int WorksheetHash
        {
          get
          {
            return m_worksheetHash;
          }
        }

        public List<object> Parameters
        {
          get
          {
            return m_parameters;
          }
        }

        public List<ParsedFormulaParameter> FormulaParameters
        {
          get
          {
            return m_formulaParameters;
          }
        }

        public string FormulaName
        {
          get
          {
            return m_formulaName;
          }
        }

        /// <summary>
        /// Virtual, so a derived type can add its own checks; the base value is set only by
        /// ParseFormula.
        /// </summary>
        public virtual bool IsValid
        {
            get
            {
                return m_isValid;
            }
        }

        public string FunctionReferenz
        {
            get
            {
                return m_functionReferenz;
            }
        }

        public Worksheet Worksheet
        {
            get
            {
                return m_worksheet;
            }
        }

        public FormulaInfo()
        { }

        /// <summary>
        /// Joins the sheet hash and the address text with a dash, so hash 42 and address text T
        /// give "42-T". Two cells share a key only if both parts agree. Before ParseFormula finds a
        /// worksheet, the hash is 0 and the null text concatenates as empty, giving "0-".
        /// </summary>
        public string Key
        {
            get
            {
                return String.Concat(m_worksheetHash, "-", m_formulaRangeText);
            }
        }

        /// <summary>
        /// Resets both lists on every call, so a reused instance drops the arguments of an earlier
        /// cell. Any exception in the outer block is logged and leaves IsValid false; one example
        /// is a formula with no '(', where Substring gets -1. A cell whose Formula is empty keeps
        /// IsValid at its earlier value and leaves both lists empty.
        /// </summary>
        public virtual void ParseFormula(Range cell)
        {
            m_parameters = new List<object>();
            m_formulaParameters = new List<ParsedFormulaParameter>();

            try
            {
                m_functionReferenz = HelperFunctions.GetRangeAsA1String(cell);
                // Formula holds the cell's text as entered, for example "=FOO(A1,2)", not its
                // displayed value.
                object formulaResult = Addin.GetProperty1033(cell, "Formula", new object[0]);
                string formula = formulaResult.ToString();

                if (!String.IsNullOrEmpty(formula))
                {
                    // The name is the text before the first '(' with '=' removed, so "=FOO(A1,2)"
                    // gives "FOO".
                    int openParenIndex = formula.IndexOf('(');
                    m_formulaName = formula.Substring(0, openParenIndex).Replace("=", "");
                    ExcelHelper.GetColumnLetter(cell.Column);

                    Worksheet worksheet = Addin.GetProperty1033(cell, "Worksheet", new object[0]) as Worksheet;
                    if (worksheet != null)
                    {
                        m_worksheetHash = worksheet.GetHashCode();
                        m_worksheet = worksheet;
                        // AddressLocal with both absolute flags, A1 style and External set to true
                        // returns the external form, which also names the workbook and the sheet.
                        m_formulaRangeText = Addin.InvokeMethodInfo1033(cell, typeof(Range), "get_AddressLocal",
                                                new object[] { true, true, XlReferenceStyle.xlA1, true, null }) as string;
                    }

                    // Splits the formula into its argument texts; each one is evaluated on its own
                    // below.
                    var parameters = ExcelHelper.GetFormulaParams(formula);

                    foreach (string param in parameters)
                    {
                        ParsedFormulaParameter parsedParameter = new ParsedFormulaParameter();

                        // Prefixing '=' turns the argument text into a formula for
                        // Worksheet.Evaluate.
                        string formulaToEvaluate = "=" + param;
                        object evaluateResult = null;
                        try
                        {
                            evaluateResult = Addin.InvokeMethod1033(worksheet, "Evaluate",
                                                                new object[] { formulaToEvaluate });
                        }
                        catch (Exception eval)
                        {
                            // A failed evaluation is only logged. evaluateResult stays null, so
                            // this argument ends up as Unknown, with a null entry in Parameters.
                            Trace.WriteLine(eval);
                        }

                        object result = null;
                        // An int result is stored only in parsedParameter; result stays null, so
                        // Parameters gets null for it. An int equal to the error code sets nothing
                        // and stays Unknown.
                        if (evaluateResult is int && ((int)evaluateResult) != -2146826265) // #NAME?-Error. ( eg Arena("W:ISIN"), since Arena isn't registered UDF)
                        {
                            parsedParameter.EvaluateResult = evaluateResult;
                            parsedParameter.ParamterType = ParsedFormulaParameter.ParsedFormulaParameterType.Int;
                        }
                        // This starts a new if chain rather than an else-if, but the type checks
                        // exclude each other, so at most one branch sets the parameter type.
                        if (evaluateResult is string)
                        {
                            result = (string)evaluateResult;
                            parsedParameter.EvaluateResult = evaluateResult;
                            parsedParameter.ParamterType = ParsedFormulaParameter.ParsedFormulaParameterType.String;
                        }
                        else if (evaluateResult is double)
                        {
                            // A double is kept as its ToString text in Parameters but stays a
                            // boxed double in the parsed parameter.
                            result = evaluateResult.ToString();
                            parsedParameter.EvaluateResult = evaluateResult;
                            parsedParameter.ParamterType = ParsedFormulaParameter.ParsedFormulaParameterType.Double;
                        }
                        else if (evaluateResult is Range)
                        {
                            Range evaluateRange = null;
                            string evaluateRangeAddress = HelperFunctions.GetRangeAsA1String(evaluateResult as Range);
                            // The range is looked up again through Application.get_Range by the A1
                            // text from the helper, and that new object is what the parsed
                            // parameter stores.
                            evaluateRange = Addin.InvokeMethodInfo1033(Addin.ExcelApp, typeof(Microsoft.Office.Interop.Excel._Application), "get_Range", new object[] { evaluateRangeAddress, System.Type.Missing }) as Range;

                            parsedParameter.EvaluateResult = evaluateRange;
                            parsedParameter.ParamterType = ParsedFormulaParameter.ParsedFormulaParameterType.Range;

                            // test if formula or value
                            Value2FormulaArray v2f = new Value2FormulaArray();
                            object valueResult = Addin.GetProperty1033(evaluateRange, "Value2", new object[0]);
                            object formularesult = Addin.GetProperty1033(evaluateRange, "Formula", new object[0]);

                            // Value2 of a multi-cell range is an array and is wrapped in a
                            // Value2FormulaArray. A single cell returns a scalar, which is read
                            // again and stored as it is.
                            if (valueResult is Array)
                            {
                                v2f.Value2 = valueResult as Array;
                                result = v2f;
                            }
                            else
                            {
                                result = Addin.GetProperty1033(evaluateRange, "Value2", new object[0]);
                            }

                            if (formularesult is Array)
                            {
                                v2f.Formula = formularesult as Array;
                            }
                        }

                        // Each pass adds one entry to both lists, which keeps their indexes
                        // aligned.
                        m_parameters.Add(result);
                        m_formulaParameters.Add(parsedParameter);
                    }
                    // Reached only after every argument was handled without an exception.
                    m_isValid = true;
                }

            }
            catch (Exception e)
            {
                Trace.WriteLine(e);
                m_isValid = false;
            }
        }

        /// <summary>
        /// Scans every sheet of every open workbook for one whose GetHashCode equals the stored
        /// hash. It then asks that sheet for the stored address. Returns null when no sheet
        /// matches.
        /// </summary>
        public Range FormulaRange
        {
            get
            {
                Range formulaRange = null;
                foreach (Workbook wb in Addin.ExcelApp.Workbooks)
                {
                    foreach (Worksheet w in wb.Worksheets)
                    {
                        int shashcode = w.GetHashCode();
                        if (shashcode.Equals(m_worksheetHash))
                        {
                            formulaRange = Addin.InvokeMethodInfo1033(w, typeof(Microsoft.Office.Interop.Excel._Worksheet), "get_Range", new object[] { m_formulaRangeText, Type.Missing }) as Range;
                            break;
                        }
                    }
                }
                return formulaRange;
            }
        }
    }
}
