/*
 * Holds one formula argument as evaluated by Excel, together with the kind of result it produced,
 * and turns it back into text on request. FormulaInfo fills it while parsing, and GetStringValue
 * reads it later. The stored type decides whether GetStringValue uses a plain ToString or reads
 * the single cell of a range.
 */
using System;
using System.Data;
using System.Runtime.CompilerServices;
using MarketManager.Ui.Addin.Helpers;
using Microsoft.Office.Interop.Excel;

namespace MarketManager.Ui.Addin.Data
{
    public class ParsedFormulaParameter
    {
        private object m_evaluateResult;
        public object EvaluateResult
        {
            get
            {
                return m_evaluateResult;
            }
            set
            {
                m_evaluateResult = value;
            }
        }

        private ParsedFormulaParameterType m_paramterType;
        /// <summary>
        /// Explicit numbers, with 99 for Unknown, which is the state of a parameter built with the
        /// default constructor.
        /// </summary>
        public enum ParsedFormulaParameterType
        {
            String = 1,
            Int = 2,
            Double = 3,
            Range = 4,
            Unknown = 99
        }

        public ParsedFormulaParameterType ParamterType
        {
            get
            {
                return m_paramterType;
            }
            set
            {
                m_paramterType = value;
            }
        }

        /// <summary>
        /// Starts as Unknown with no result, which GetStringValue reports as false.
        /// </summary>
        public ParsedFormulaParameter()
            : this(ParsedFormulaParameterType.Unknown, null)
        {
        }

        public ParsedFormulaParameter(ParsedFormulaParameterType parameterType, object evaluateResult)
        {
            m_paramterType = parameterType;
            m_evaluateResult = evaluateResult;
        }

        /// <summary>
        /// Trys to retreive the evaluate result as string value.
        /// </summary>
        /// <param name="stringValue">Reference of the result</param>
        /// <returns>True if success, false if not</returns>
        public bool GetStringValue(out string stringValue)
        {
            stringValue = String.Empty;

            bool valueContains = false;

            if (EvaluateResult != null)
            {
                // Scalar kinds convert directly, while a Range needs its cell value read. Unknown
                // with a non-null result also returns false with an empty string.
                if (ParamterType == ParsedFormulaParameterType.String
                    || ParamterType == ParsedFormulaParameterType.Int
                    || ParamterType == ParsedFormulaParameterType.Double)
                {
                    stringValue = EvaluateResult.ToString();
                    valueContains = true;
                }
                else if (ParamterType == ParsedFormulaParameterType.Range)
                {
                    GetStringValueFromRange(ref stringValue, ref valueContains);
                }
            }
            else
            {
                valueContains = false;
            }
            return valueContains;
        }

        /// <summary>
        /// Succeeds only when the helper's Value2 array has a first dimension of length 1 and its
        /// element at index 0,0 is non-null. Otherwise stringValue keeps the empty text it was
        /// given. An array whose first dimension is longer fails even when its first element holds
        /// a value.
        /// </summary>
        private void GetStringValueFromRange(ref String stringValue, ref bool success)
        {
            Value2FormulaArray v2fa = MarketManager.Ui.Addin.Helpers.HelperFunctions.GetValue2FormulaArrayFromRange(EvaluateResult as Range);
            if (v2fa.Value2 != null && v2fa.Value2.GetLength(0) == 1)
            {
                if (v2fa.Value2.GetValue(0, 0) != null)
                {
                    stringValue = v2fa.Value2.GetValue(0, 0).ToString();
                    success = true;
                }
                else
                {
                    success = false;
                }
            }
            else
            {
                success = false;
            }
        }
    }
}
