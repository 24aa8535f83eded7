// Part of the in-memory Excel (stand-in for Excel): calculates one formula. It knows numbers, text in
// quotes, TRUE/FALSE, references (A1, $A$1:B2, Sheet2!A1), + - * / & and parentheses, RTD(progId,
// server, topic...) and the worksheet functions the host registered; any other name gives #NAME?.
// Arguments are separated by "," or ";"; a reference reaches a function as a Range.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Microsoft.Office.Interop.Excel;

namespace InMemoryExcel
{
    internal sealed class FormulaEvaluator
    {
        private static readonly Regex ReferenceToken = new Regex(
            @"\G(?:(?:'(?:[^']|'')+'|(?:\[[^\]]+\])?[A-Za-z_][\w.]*)!)?\$?[A-Za-z]{1,3}\$?\d+(?::\$?[A-Za-z]{1,3}\$?\d+)?(?![\w(])");

        private static readonly Regex NumberToken = new Regex(@"\G\d+(?:\.\d*)?(?:[eE][+-]?\d+)?|\G\.\d+");

        private static readonly Regex NameToken = new Regex(@"\G[A-Za-z_][\w.]*");

        private readonly ExcelWorksheet sheet;
        private readonly ExcelRange caller;
        private readonly List<RtdTopic> topics = new List<RtdTopic>();
        private string text;
        private int position;

        internal FormulaEvaluator(ExcelWorksheet sheet, ExcelRange caller)
        {
            this.sheet = sheet;
            this.caller = caller;
        }

        /// <summary>The RTD topics the formula showed.</summary>
        internal List<RtdTopic> Topics
        {
            get { return this.topics; }
        }

        /// <summary>The formula's result: a value, an error code, or an ExcelRange for a bare reference.</summary>
        internal object Evaluate(string formula)
        {
            this.text = formula;
            this.position = 0;
            try
            {
                object result = this.Concatenation();
                this.SkipSpaces();
                // Where the parser stops early, for example at a comparison (=, <>, <, >), ^ or %,
                // the whole result is #NAME? here, though Excel evaluates those operators.
                return this.position == this.text.Length ? result : ExcelErrors.Name;
            }
            catch (FormatException)
            {
                return ExcelErrors.Name;
            }
        }

        /// <summary>
        /// What a cell shows for a result: numbers as double, dates as serial numbers, errors as codes
        /// (an Int32 in Excel's error range, or an ErrorWrapper).
        /// </summary>
        internal static object ValueOf(object value)
        {
            ExcelRange range = value as ExcelRange;
            if (range != null)
            {
                // A multi-cell range gives #VALUE! wherever one value is needed, without the
                // implicit intersection with the calling cell's row or column that Excel applies.
                if (range.Top != range.Bottom || range.Left != range.Right)
                {
                    return ExcelErrors.Value;
                }
                Cell cell = range.CellAt(range.Top, range.Left);
                return cell == null || cell.Value == null ? 0.0 : cell.Value;
            }
            if (value is ErrorWrapper)
            {
                return ((ErrorWrapper)value).ErrorCode;
            }
            if (value is DateTime)
            {
                return ((DateTime)value).ToOADate();
            }
            if (value is int && (int)value <= ExcelErrors.NA)
            {
                return value;
            }
            if (value is int || value is long || value is short || value is byte || value is sbyte || value is uint || value is ulong || value is ushort || value is float || value is decimal)
            {
                return Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }
            return value;
        }

        private object Concatenation()
        {
            object left = this.Sum();
            while (this.Accept('&'))
            {
                object right = this.Sum();
                // An empty referenced cell reads as 0.0, so ="a"&A1 with A1 empty gives "a0" here,
                // where Excel gives "a".
                left = Error(left, right) ?? (object)(TextOf(left) + TextOf(right));
            }
            return left;
        }

        private object Sum()
        {
            object left = this.Product();
            while (true)
            {
                if (this.Accept('+'))
                {
                    left = Arithmetic(left, this.Product(), (a, b) => a + b);
                }
                else if (this.Accept('-'))
                {
                    left = Arithmetic(left, this.Product(), (a, b) => a - b);
                }
                else
                {
                    return left;
                }
            }
        }

        private object Product()
        {
            object left = this.Unary();
            while (true)
            {
                if (this.Accept('*'))
                {
                    left = Arithmetic(left, this.Unary(), (a, b) => a * b);
                }
                else if (this.Accept('/'))
                {
                    left = Arithmetic(left, this.Unary(), (a, b) => b == 0 ? double.NaN : a / b);
                }
                else
                {
                    return left;
                }
            }
        }

        private object Unary()
        {
            if (this.Accept('-'))
            {
                return Arithmetic(0.0, this.Unary(), (a, b) => a - b);
            }
            this.Accept('+');
            return this.Primary();
        }

        private object Primary()
        {
            this.SkipSpaces();
            if (this.Accept('('))
            {
                object inner = this.Concatenation();
                this.Expect(')');
                return inner;
            }
            if (this.position < this.text.Length && this.text[this.position] == '"')
            {
                return this.StringLiteral();
            }
            Match match = NumberToken.Match(this.text, this.position);
            if (match.Success)
            {
                this.position += match.Length;
                return double.Parse(match.Value, CultureInfo.InvariantCulture);
            }
            match = ReferenceToken.Match(this.text, this.position);
            if (match.Success)
            {
                this.position += match.Length;
                return this.Reference(match.Value);
            }
            match = NameToken.Match(this.text, this.position);
            if (!match.Success)
            {
                throw new FormatException();
            }
            this.position += match.Length;
            if (!this.Accept('('))
            {
                string name = match.Value.ToUpperInvariant();
                return name == "TRUE" ? true : name == "FALSE" ? (object)false : ExcelErrors.Name;
            }
            return this.Call(match.Value, this.Arguments());
        }

        private object Reference(string reference)
        {
            string sheetName;
            int top, left, bottom, right;
            CellAddress.TryParse(reference, out sheetName, out top, out left, out bottom, out right);
            ExcelWorksheet target = sheetName == null ? this.sheet : this.sheet.Application.FindSheet(sheetName);
            return target == null ? (object)ExcelErrors.Ref : new ExcelRange(target, top, left, bottom, right);
        }

        private List<object> Arguments()
        {
            List<object> arguments = new List<object>();
            this.SkipSpaces();
            if (this.Accept(')'))
            {
                return arguments;
            }
            while (true)
            {
                this.SkipSpaces();
                char next = this.position < this.text.Length ? this.text[this.position] : ')';
                arguments.Add(next == ',' || next == ';' || next == ')' ? Type.Missing : this.Concatenation());
                if (this.Accept(')'))
                {
                    return arguments;
                }
                if (!this.Accept(',') && !this.Accept(';'))
                {
                    throw new FormatException();
                }
            }
        }

        private object Call(string name, List<object> arguments)
        {
            if (string.Equals(name, "RTD", StringComparison.OrdinalIgnoreCase))
            {
                List<string> strings = new List<string>();
                foreach (object argument in arguments)
                {
                    strings.Add(argument == Type.Missing ? "" : TextOf(ValueOf(argument)));
                }
                if (strings.Count < 3)
                {
                    return ExcelErrors.NA;
                }
                RtdTopic topic = this.sheet.Application.RtdTopics.Connect(strings[0], strings.GetRange(2, strings.Count - 2).ToArray());
                if (topic == null)
                {
                    return ExcelErrors.NA;
                }
                this.topics.Add(topic);
                return topic.Value;
            }
            Func<Range, object[], object> function;
            if (!this.sheet.Application.TryGetFunction(name, out function))
            {
                return ExcelErrors.Name;
            }
            return ValueOf(function(this.caller, arguments.ToArray()));
        }

        private string StringLiteral()
        {
            int end = this.position + 1;
            System.Text.StringBuilder value = new System.Text.StringBuilder();
            while (true)
            {
                if (end >= this.text.Length)
                {
                    throw new FormatException();
                }
                if (this.text[end] == '"')
                {
                    if (end + 1 < this.text.Length && this.text[end + 1] == '"')
                    {
                        value.Append('"');
                        end += 2;
                        continue;
                    }
                    break;
                }
                value.Append(this.text[end++]);
            }
            this.position = end + 1;
            return value.ToString();
        }

        private bool Accept(char c)
        {
            this.SkipSpaces();
            if (this.position < this.text.Length && this.text[this.position] == c)
            {
                this.position++;
                return true;
            }
            return false;
        }

        private void Expect(char c)
        {
            if (!this.Accept(c))
            {
                throw new FormatException();
            }
        }

        private void SkipSpaces()
        {
            while (this.position < this.text.Length && char.IsWhiteSpace(this.text[this.position]))
            {
                this.position++;
            }
        }

        private static object Error(object left, object right)
        {
            left = ValueOf(left);
            right = ValueOf(right);
            return left is int ? left : right is int ? right : null;
        }

        private static object Arithmetic(object left, object right, Func<double, double, double> operation)
        {
            object error = Error(left, right);
            if (error != null)
            {
                return error;
            }
            double a, b;
            if (!TryNumber(ValueOf(left), out a) || !TryNumber(ValueOf(right), out b))
            {
                return ExcelErrors.Value;
            }
            double result = operation(a, b);
            // Only NaN is turned into #DIV/0!, so a result beyond double range, such as 1E308*10,
            // stays infinity here, where Excel shows #NUM!.
            return double.IsNaN(result) ? (object)ExcelErrors.Div0 : result;
        }

        private static bool TryNumber(object value, out double number)
        {
            number = 0;
            if (value == null)
            {
                return true;
            }
            if (value is bool)
            {
                number = (bool)value ? 1 : 0;
                return true;
            }
            if (value is double)
            {
                number = (double)value;
                return true;
            }
            return double.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out number);
        }

        private static string TextOf(object value)
        {
            value = ValueOf(value);
            if (value is bool)
            {
                return (bool)value ? "TRUE" : "FALSE";
            }
            return value is int ? ExcelErrors.Text((int)value) : Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
