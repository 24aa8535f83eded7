/*
 * Parses the compact query syntax into a tree of SimpleTerm and ComplexTerm objects:
 * space-separated values, '+' and '-' prefixes for And and Not, and brackets for nesting. Parse
 * reads the whole input as an implicit Or group through recursive ReadComplexTerm calls that
 * consume one character at a time from a StringReader, then collapses single-child Or groups.
 * index counts consumed characters and is the position reported in exceptions. IsValid runs the
 * same parse but returns the ParsingException instead of throwing it.
 */
using System;
using System.IO;
using System.Text;

namespace MarketManager.Data.News.Terms.Parser
{
	public class TermParser
	{
		private enum CharType
		{
			None,
			Text,
			Separator,
			OpeningBracket,
			ClosingBracket,
			Operator
		}

		private const char separator = ' ';
		private const char openingBracket = '(';
		private const char closingBracket = ')';
		private const char andOperator = '+';
		private const char notOperator = '-';

		private StringReader reader;
		private int index;
		private char[] buffer = new char[1];

		private TermParser(string input)
		{
			reader = new StringReader(input);
		}

		/// <summary>
		/// Classifies the next character without consuming it; a Peek result of -1 means end of
		/// input.
		/// </summary>
		private CharType NextCharType
		{
			get
			{
				switch (reader.Peek())
				{
					case separator:
						return CharType.Separator;
					case openingBracket:
						return CharType.OpeningBracket;
					case closingBracket:
						return CharType.ClosingBracket;
					case andOperator:
					case notOperator:
						return CharType.Operator;
					case -1:
						return CharType.None;
					default:
						return CharType.Text;
				}
			}
		}

		private bool HasCharacter
		{
			get { return NextCharType != CharType.None; }
		}

		/// <summary>
		/// Reads exactly one character. Every caller checks NextCharType first, so the read never
		/// runs past the end.
		/// </summary>
		private char ReadChar()
		{
			int count = buffer.Length;
			reader.Read(buffer, 0, count);
			index += count;
			return buffer[0];
		}

		private int ReadSeparators()
		{
			int count = 0;

			while (NextCharType == CharType.Separator)
			{
				ReadChar();
				count++;
			}

			return count;
		}

		private bool TryReadOpeningBracket()
		{
			if (NextCharType == CharType.OpeningBracket)
			{
				ReadChar();
				return true;
			}

			return false;
		}

		private bool TryReadClosingBracket()
		{
			if (NextCharType == CharType.ClosingBracket)
			{
				ReadChar();
				return true;
			}

			return false;
		}

		/// <summary>
		/// Or stands for "no operator", so it doubles as the failure result.
		/// </summary>
		private static bool TryParse(char token, out Operator @operator)
		{
			@operator = Operator.Or;

			switch (token)
			{
				case andOperator:
					@operator = Operator.And;
					break;
				case notOperator:
					@operator = Operator.Not;
					break;
			}

			return @operator != Operator.Or;
		}

		private bool TryReadOperator(ref Operator @operator)
		{
			if (NextCharType == CharType.Operator)
			{
				if (!TryParse(ReadChar(), out @operator))
				{
					throw new ParsingException("Invalid operator.");
				}

				return true;
			}

			return false;
		}

		private bool TryReadValue(out string value)
		{
			value = null;

			ReadSeparators();

			var chars = new StringBuilder();

			while (NextCharType == CharType.Text)
			{
				chars.Append(ReadChar());
			}

			if (chars.Length > 0)
			{
				value = chars.ToString();
			}

			return value != null;
		}

		private SimpleTerm ReadSimpleTerm(Operator @operator)
		{
			ReadSeparators();

			string value;

			if (!TryReadValue(out value))
			{
				throw new ValueMissingException(index);
			}

			return new SimpleTerm(value, @operator);
		}

		/// <summary>
		/// With hasBrackets true (inside '('), the loop ends only at ')' and end of input throws
		/// BracketException. At top level it ends at end of input, and a ')' throws instead. An
		/// operator must be followed directly by '(' to open a group; with a space in between, the
		/// '(' is not read as text and ValueMissingException follows.
		/// </summary>
		private void ReadComplexTerm(ComplexTerm term, bool hasBrackets)
		{
			ReadSeparators();
			bool hasMoreTerms;

			do
			{
				if (hasBrackets && !HasCharacter)
				{
					throw new BracketException(index);
				}

				if (!hasBrackets && TryReadClosingBracket())
				{
					throw new BracketException(index);
				}

				Operator @operator = Operator.Or;
				TryReadOperator(ref @operator);

				if (TryReadOpeningBracket())
				{
					var subTerm = new ComplexTerm(@operator);
					ReadComplexTerm(subTerm, true);
					term.Add(subTerm);
				}
				else
				{
					term.Add(ReadSimpleTerm(@operator));
				}

				ReadSeparators();

				hasMoreTerms = hasBrackets ? !TryReadClosingBracket() : HasCharacter;
			}
			while (hasMoreTerms);
		}

		/// <summary>
		/// Bottom up, replaces every Or group holding exactly one sub-term with that sub-term; And
		/// and Not groups are kept so their operator is not lost. Example: "(a)" parses to
		/// Or[Or[a]] and simplifies to the simple term a.
		/// </summary>
		private static bool TrySimplifyTerm(ref ITerm term)
		{
			var complexTerm = term as ComplexTerm;

			if (complexTerm != null)
			{
				for (int i = 0; i < complexTerm.Count; i++)
				{
					var subTerm = complexTerm[i];

					if (subTerm is ComplexTerm && TrySimplifyTerm(ref subTerm))
					{
						complexTerm.Replace(i, subTerm);
					}
				}

				if (complexTerm.Operator == Operator.Or && complexTerm.Count == 1)
				{
					term = complexTerm[0];
					return true;
				}
			}

			return false;
		}

		private void Dispose()
		{
			if (reader != null)
			{
				reader.Dispose();
				reader = null;
			}
		}

		/// <summary>
		/// Example: "a +(b -c)" yields Or[a, And[b, Not c]]. An empty string or "()" throws
		/// ValueMissingException, the former at index 0.
		/// </summary>
		internal static ITerm Parse(string input)
		{
			var parser = new TermParser(input);
			var rootTerm = new ComplexTerm(Operator.Or);
			parser.ReadComplexTerm(rootTerm, false);
			parser.Dispose();
			ITerm term = rootTerm;
			TrySimplifyTerm(ref term);
			return term;
		}

		/// <summary>
		/// Only ParsingException is caught, so other exceptions still propagate, such as the
		/// ArgumentNullException that StringReader throws for null input.
		/// </summary>
		public static bool IsValid(string input, out ParsingException exception)
		{
			exception = null;

			try
			{
				Parse(input);
			}
			catch (ParsingException e)
			{
				exception = e;
			}

			return exception == null;
		}
	}

	/// <summary>
	/// index is the number of characters consumed at the point where a value was expected.
	/// </summary>
	public class ValueMissingException : ParsingException
	{
		internal ValueMissingException(int index) : base("Value missing.", null, index) { }
	}
}
