/*
 * Rewrites every DDE(app, topic, item) call in a formula into RTD(server, "", topic, item),
 * keeping the text around each call. Parse asks DDEFormulaExtractor for the call positions.
 * ReplaceDDEFormulas then rebuilds the formula piece by piece, and ParseDDEElement splits one call
 * into its top-level arguments using per-call state in a DaxlParserParameter. The fields _formula
 * and _newFormula carry the text between these steps, so one instance handles one formula at a
 * time.
 */
using System.Collections.Generic;
using System.Linq;

namespace MarketManager.Ui.Addin.Helpers.ExtendedDde2RtdParser
{
    internal class DaxlParser
    {
        private DaxlParserParameter _parameter;
        private const string RTD_FUNCTION_NAME = "\"marketmanager.rtd\"";
        private readonly DDEFormulaExtractor _extractor = new DDEFormulaExtractor();
        private string _formula = string.Empty;
        private string _newFormula = string.Empty;

        /// <summary>
        /// Works only on text that starts with '='. Once a pass has replaced every call found, the
        /// new text is scanned again, and the loop stops when no DDE remains. DDE text carried into
        /// the new RTD arguments is therefore handled in a later pass. Returns false with an empty
        /// result when the first scan finds nothing.
        /// </summary>
        public bool Parse(string forumla, out string rtdFormula)
        {
            _formula = forumla;
            rtdFormula = string.Empty;
            if (!IsExcelFunction(_formula))
                return false;

            _newFormula = _formula;
            var ddeFormulas = _extractor.Extract(_newFormula);

            if (ddeFormulas.Count() > 0)
            {
                do
                {
                    ReplaceDDEFormulas(ddeFormulas.ToArray());
                    _formula = _newFormula;
                    ddeFormulas = _extractor.Extract(_newFormula).ToList();
                } while (ddeFormulas.Count() > 0);
            }
            else
            {
                return false;
            }

            rtdFormula = _newFormula;
            return true;
        }

        /// <summary>
        /// Expects positions in ascending order from one Extract run over _formula. For example,
        /// =DDE("a","b","c")*2 gives the prefix "=" and the quoted arguments "a", "b" and "c". The
        /// output is =RTD(RTD_FUNCTION_NAME, "", "b", "c")*2, so the first argument is dropped.
        /// </summary>
        private void ReplaceDDEFormulas(DDEFormula[] ddeformulas)
        {
            if (ddeformulas.Length < 1)
                throw new System.ArgumentException("ReplaceDDEFormulas -> Empty list...");

            _newFormula = _formula.Substring(0, ddeformulas[0].StartIndex);
            for (int i = 0; i < ddeformulas.Length; i++)
            {
                ResetParameter();
                ParseDDEElement(_formula.Substring(ddeformulas[i].StartIndex, ddeformulas[i].Length));
                string[] substrings = _parameter.Result.ToArray();

                // A call with fewer than three arguments makes this index throw, and
                // Dde2RtdConverter catches it.
                string rtdComponents = string.Format("{0}, {1}", substrings[1], substrings[2]);

                _newFormula += string.Format("RTD({0}, \"\", {1})", RTD_FUNCTION_NAME, rtdComponents); 

                // Copies the text between this call and the next one, or the rest of the formula
                // after the last call, so nothing outside the calls is lost.
                if (ddeformulas.Length > (i + 1))
                {
                    var newStartIndex = ddeformulas[i].StartIndex + ddeformulas[i].Length;
                    var newLength = ddeformulas[i + 1].StartIndex - newStartIndex;

                    _newFormula += _formula.Substring(newStartIndex, newLength);
                }
                else
                {
                    var newStartIndex = ddeformulas[i].StartIndex + ddeformulas[i].Length;
                    _newFormula += _formula.Substring(newStartIndex, _formula.Length - newStartIndex);
                }
            }
        }

        private bool IsExcelFunction(string formula)
        {
            return formula.StartsWith("=");
        }

        private string GetFormula(string formula, int index)
        {
            return "rerutn";
        }

        private void ResetParameter()
        {
            _parameter = new DaxlParserParameter();
        }

        /// <summary>
        /// Only a call starting with upper-case "DDE" has its "DDE(" prefix and final ')' stripped.
        /// Commas split arguments only outside quotes and outside nested brackets. Quotes and
        /// spaces are kept. For example, DDE("a",F(1,2),"b") yields the quoted "a", then F(1,2),
        /// then the quoted "b".
        /// </summary>
        public void ParseDDEElement(string ddeFormula)
        {
            if (ddeFormula.StartsWith("DDE"))
            {
                ddeFormula = ddeFormula.Remove(0, 4);
                ddeFormula = ddeFormula.Remove(ddeFormula.Length - 1);
            }

            foreach (var currentCharacter in ddeFormula)
            {
                // Set after an escaped "" pair, whose second quote was already consumed and
                // counted.
                if (_parameter.IgnoreCurrentCharacter)
                {
                    _parameter.IgnoreCurrentCharacter = false;
                }
                else
                {
                    if (_parameter.IsInQuotationMarks)
                    {
                        ProcessIsInQuotationMarks(ddeFormula);
                    }
                    else
                    {
                        ProcessDefaultBehaviour(ddeFormula, currentCharacter);
                        // CurrentIndex follows the foreach position so the quote handler can look
                        // one character ahead.
                        _parameter.CurrentIndex++;
                    }
                }
            }
            AppendLastPartOfformula(ddeFormula);
        }

        private void ProcessDefaultBehaviour(string ddeFormula, char currentCharacter)
        {
            switch (currentCharacter)
            {
                case '\"':
                    ProcessCurrentCharacterIsQuotationMark();
                    _parameter.Tempstring = _parameter.Tempstring + currentCharacter;
                    break;
                case '(':
                    ProcessCurrentCharacterIsOpeningBracket();
                    _parameter.Tempstring = _parameter.Tempstring + currentCharacter;
                    break;
                case ')':
                    ProcessCurrentCharacterIsClosingBracket();
                    _parameter.Tempstring = _parameter.Tempstring + currentCharacter;
                    break;
                case ',':
                    // Only a top-level comma ends an argument; a comma inside F(1,2) stays in the
                    // text.
                    if (_parameter.BracketCount == 0)
                    {
                        ProcessCurrentCharacterIsSemicolon();
                        break;
                    }

                    _parameter.Tempstring = _parameter.Tempstring + currentCharacter;
                    break;
                default:
                    _parameter.Tempstring = _parameter.Tempstring + currentCharacter;
                    break;
            }
        }

        private void ProcessIsInQuotationMarks(string ddeFormula)
        {
            char currentCharacter = ddeFormula[_parameter.CurrentIndex];
            int nextIndex = _parameter.CurrentIndex + 1;

            _parameter.Tempstring += currentCharacter;
            if (currentCharacter == '\"')
            {
                // A doubled quote keeps both characters and leaves the string open. CurrentIndex
                // jumps by 2, and the next foreach character is skipped to stay in step.
                if (ddeFormula.Length > nextIndex && ddeFormula[nextIndex] == '\"')
                {
                    _parameter.Tempstring += '\"';
                    _parameter.CurrentIndex += 2;
                    _parameter.IgnoreCurrentCharacter = true;
                    return;
                }

                _parameter.IsInQuotationMarks = false;
            }
            _parameter.CurrentIndex++;
        }

        private void ProcessCurrentCharacterIsQuotationMark()
        {
            _parameter.IsInQuotationMarks = true;
        }

        private void ProcessCurrentCharacterIsOpeningBracket()
        {
            _parameter.BracketCount++;
        }

        private void ProcessCurrentCharacterIsClosingBracket()
        {
            _parameter.BracketCount--;
        }

        private void ProcessCurrentCharacterIsSemicolon()
        {
            _parameter.Result.Add(_parameter.Tempstring);
            _parameter.Tempstring = string.Empty;
        }

        /// <summary>
        /// Adds the text after the last top-level comma; CurrentIndex equals the length once every
        /// character has been consumed.
        /// </summary>
        private void AppendLastPartOfformula(string ddeFormula)
        {
            if (_parameter.CurrentIndex == ddeFormula.Length)
            {
                _parameter.Result.Add(_parameter.Tempstring);
            }
        }
    }

    /// <summary>
    /// Per-call state for ParseDDEElement, replaced by ResetParameter before each call. Tempstring
    /// starts as null, and adding a character to it gives a one-character string.
    /// </summary>
    internal class DaxlParserParameter
    {
        public string Tempstring { get; set; }

        public bool IsInQuotationMarks { get; set; }

        public bool IgnoreCurrentCharacter { get; set; }

        public int CurrentIndex { get; set; } = 0;

        public int BracketCount { get; set; } = 0;

        public List<string> Result { get; set; } = new List<string>();
    }

    /// <summary>
    /// Position and length of one DDE call within the formula scanned by DDEFormulaExtractor.
    /// </summary>
    internal class DDEFormula
    {
        public int StartIndex { get; set; }

        public int Length { get; set; }
    }

}
