/*
 * Renders a term tree back into the compact syntax that TermParser reads: '+' for And, '-' for
 * Not, nothing for Or, and complex terms in brackets with sub-terms separated by single spaces.
 * GetString makes a fresh generator for each call and walks the tree recursively into one
 * StringBuilder.
 */
using System.Text;

namespace MarketManager.Data.News.Terms.Generators
{
	internal class DefaultGenerator
	{
		private const char separator = ' ';
		private const char openingBracket = '(';
		private const char closingBracket = ')';
		private const char andOperator = '+';
		private const char notOperator = '-';

		private StringBuilder text = new StringBuilder();

		private DefaultGenerator() { }

		private void Append(Operator @operator)
		{
			switch (@operator)
			{
				case Operator.And:
					text.Append(andOperator);
					break;
				case Operator.Not:
					text.Append(notOperator);
					break;
			}
		}

		private void Append(SimpleTerm term)
		{
			Append(term.Operator);
			text.Append(term.Value);
		}

		/// <summary>
		/// Example: Or[a, And[b, Not c]] becomes "(a +(b -c))", and an empty complex term becomes
		/// "()".
		/// </summary>
		private void Append(ComplexTerm term)
		{
			Append(term.Operator);
			text.Append(openingBracket);

			int count = 0;

			foreach (var subTerm in term)
			{
				if (count++ > 0)
				{
					text.Append(separator);
				}

				Append(subTerm);
			}

			text.Append(closingBracket);
		}

		private void Append(ITerm term)
		{
			var simpleTerm = term as SimpleTerm;

			if (simpleTerm != null)
			{
				Append(simpleTerm);
			}
			else
			{
				var complexTerm = term as ComplexTerm;

				if (complexTerm != null)
				{
					Append(complexTerm);
				}
			}
		}

		public override string ToString()
		{
			return text.ToString();
		}

		public static string GetString(ITerm term)
		{
			var generator = new DefaultGenerator();
			generator.Append(term);
			return generator.ToString();
		}
	}
}
