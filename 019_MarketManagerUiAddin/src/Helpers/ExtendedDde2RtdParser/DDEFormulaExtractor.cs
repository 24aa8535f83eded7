/*
 * Finds each DDE(...) call in a formula and reports where it starts and how long it is, without
 * changing the text. Extract walks the string one character at a time and keeps shared scan state
 * in a DDEFormulaExtractorParameter. Quoted text is skipped, so "DDE" inside a string literal is
 * not found. A DDE seen outside quotes makes the next step walk forward, counting brackets to the
 * matching ')'. Each call to Extract starts with fresh state.
 */
using System.Collections.Generic;

namespace MarketManager.Ui.Addin.Helpers.ExtendedDde2RtdParser
{
    internal class DDEFormulaExtractor
    {
        private DDEFormulaExtractorParameter _parameter;
        private string _formula;

        public IEnumerable<DDEFormula> Extract(string formula)
        {
            _parameter = new DDEFormulaExtractorParameter();
            _formula = formula;
            var ddeFormulas = new List<DDEFormula>();

            // CurrentIndex is also advanced inside GetDDEFormula and in the quote handling, so
            // this loop's own increment is not the only step.
            while (_parameter.CurrentIndex < formula.Length)
            {
                char currentCharacter = _formula[_parameter.CurrentIndex];
                CharacterEvaluation(currentCharacter, ddeFormulas);
                _parameter.CurrentIndex++;
            }

            return ddeFormulas;
        }

        private void CharacterEvaluation(char character, List<DDEFormula> ddeFormulas)
        {
            if (_parameter.FoundDDE)
            {
                // Runs on the character after the 'D' that set FoundDDE, which is why
                // GetDDEFormula starts one position back.
                ddeFormulas.Add(GetDDEFormula());
            }

            if (_parameter.AppendNextCharacter)
                return;

            if (_parameter.IsInQuotationMarks)
            {
                ProcessIsInQuotationMarks();
                return;
            }

            switch (character)
            {
                case '\"':
                    ProcessCurrentCharacterIsQuotationMark();
                    break;
                case 'D':
                    ProcessCurrentCharacterIsD();
                    break;
                default:
                    break;
            }
        }

        private void ProcessIsInQuotationMarks()
        {
            char currentCharacter = _formula[_parameter.CurrentIndex];
            int nextIndex = _parameter.CurrentIndex + 1;

            // A doubled quote inside a string is an escaped quote. The extra increment plus the
            // loop's own increment skip both characters, and the string stays open.
            if (currentCharacter == '\"')
            {
                if (_formula.Length > nextIndex && _formula[nextIndex] == '\"')
                {
                    _parameter.CurrentIndex++;
                    return;
                }

                _parameter.IsInQuotationMarks = false;
            }
        }

        private void ProcessCurrentCharacterIsQuotationMark()
        {
            _parameter.IsInQuotationMarks = true;
        }

        private void ProcessCurrentCharacterIsD()
        {
            // Case-insensitive, so "dde(" counts too; at least three characters must remain from
            // the 'D'.
            if (_formula.Length > (_parameter.CurrentIndex + 2) && _formula.Substring(_parameter.CurrentIndex, 3).ToUpper() == "DDE")
            {
                _parameter.FoundDDE = true;
            }
        }

        /// <summary>
        /// Trace for "=DDE(x)": the 'D' at index 1 sets FoundDDE, and at index 2 the walk starts.
        /// The '(' at index 4 raises the count to 1 and the ')' at index 6 brings it back to 0.
        /// This gives StartIndex 1 and Length 6 and leaves CurrentIndex at 7. Brackets are counted
        /// even inside quotes. A call whose brackets never close runs past the end of the string
        /// and throws.
        /// </summary>
        private DDEFormula GetDDEFormula()
        {
            var ddeFormula = new DDEFormula() { StartIndex = _parameter.CurrentIndex - 1 };

            bool foundBracket = false;
            while (_parameter.FoundDDE)
            {
                if (_formula[_parameter.CurrentIndex] == '(')
                {
                    foundBracket = true;
                    _parameter.BracketCount++;
                }
                    
                else if (_formula[_parameter.CurrentIndex] == ')')
                    _parameter.BracketCount--;

                if (_parameter.BracketCount == 0)
                {
                    if (foundBracket)
                    {
                        ddeFormula.Length = _parameter.CurrentIndex - ddeFormula.StartIndex + 1;
                        _parameter.FoundDDE = false;
                    }
                }
                _parameter.CurrentIndex++;
            }
            return ddeFormula;
        }
    }

    /// <summary>
    /// Scan state shared by the extractor's methods for one Extract run.
    /// </summary>
    internal class DDEFormulaExtractorParameter
    {
        public bool IsInQuotationMarks { get; set; }

        public int CurrentIndex { get; set; } = 0;

        public bool AppendNextCharacter { get; set; }

        public bool FoundDDE { get; set; }

        public int BracketCount { get; set; } = 0;
    }
}
