/*
 * Renders a term tree as a Lucene query string in which each simple value is searched in every
 * given field. GetString first wraps an And or Not root in an Or group, so a prefixed root always
 * sits inside brackets. It then walks the tree recursively into one StringBuilder. At least one
 * field name is required.
 */
using System;
using System.Text;

namespace MarketManager.Data.News.Terms.Generators
{
	internal class LuceneGenerator
	{
		private const char separator = ' ';
		private const char fieldValueSeparator = ':';
		private const char openingBracket = '(';
		private const char closingBracket = ')';
		private const char andOperator = '+';
		private const char notOperator = '-';
		private const string wildcard = "*:*";

		private string[] fields;
		private StringBuilder text = new StringBuilder();

		private LuceneGenerator(params string[] fields)
		{
			if (fields == null)
			{
				throw new ArgumentNullException("fields");
			}

			if (fields.Length < 1)
			{
				throw new ArgumentException("At least one field is required.");
			}

			this.fields = fields;
		}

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

		private void Append(Operator @operator, string field, string value)
		{
			Append(@operator);
			text.Append(field);
			text.Append(fieldValueSeparator);
			text.Append(value);
		}

		/// <summary>
		/// One field yields field:value. Several fields yield an Or group with the term's own
		/// operator in front: value a with fields title and body gives "(title:a body:a)", or
		/// "-(title:a body:a)" for Not.
		/// </summary>
		private void Append(SimpleTerm term)
		{
			if (fields.Length == 1)
			{
				Append(term.Operator, fields[0], term.Value);
			}
			else
			{
				Append(term.Operator);
				text.Append(openingBracket);

				for (int i = 0; i < fields.Length; i++)
				{
					if (i > 0)
					{
						text.Append(separator);
					}

					Append(Operator.Or, fields[i], term.Value);
				}

				text.Append(closingBracket);
			}
		}

		private static bool HasNotSubTermsOnly(ComplexTerm term)
		{
			foreach (var subTerm in term)
			{
				if (subTerm.Operator != Operator.Not)
				{
					return false;
				}
			}

			return true;
		}

		private void Append(ComplexTerm term)
		{
			// An empty complex term emits nothing at all, neither its operator nor its brackets.
			if (term.Count > 0)
			{
				Append(term.Operator);
				text.Append(openingBracket);

				// A clause list made only of negations matches no documents in Lucene, so the
				// match-all clause goes first. For example, a root Not a with field title renders
				// as "(*:* -title:a)".
				if (HasNotSubTermsOnly(term))
				{
					text.Append(wildcard);
					text.Append(separator);
				}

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

		private static void PrepareTerm(ref ITerm term)
		{
			if (term.Operator == Operator.Not || term.Operator == Operator.And)
			{
				var rootTerm = new ComplexTerm(Operator.Or);
				rootTerm.Add(term);
				term = rootTerm;
			}
		}

		public static string GetString(ITerm term, params string[] fields)
		{
			PrepareTerm(ref term);
			var generator = new LuceneGenerator(fields);
			generator.Append(term);
			return generator.ToString();
		}
	}
}
