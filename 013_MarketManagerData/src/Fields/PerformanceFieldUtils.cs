namespace MarketManager.Data.Fields
{
	using System;
	using System.Text.RegularExpressions;
	using MarketManager.Data.Common;

	/// <summary>
	/// Performance field related helper.
	/// </summary>
	public class PerformanceFieldUtils
	{
		/// <summary>
		/// Performance field type string.
		/// </summary>
		public static string CurrentString = "NOW";
		
		/// <summary>
		/// The prefix for dynamic Performance field IDs
		/// </summary>
		public static string DynamicFieldIdPrefix = "101999";

		/// <summary>
		/// The "{1}" quantifier applies only to the final 9, so it adds nothing; the group matches
		/// the literal "101999", anywhere in the ID since the pattern is not anchored.
		/// </summary>
		private const string fieldIdString = @"(?<prefix>(101999{1}))";
		private const string parameterRegexString = @"(?<parameter>([0-9a-zA-Z_\- .]*))";

		internal static bool TryParseParameterFromFieldId(string fieldId, out string parameterString)
		{
			// A single space must separate the prefix from the parameter part, and the parameter
			// may be empty, so "101999 " still succeeds with an empty result.
			Regex r = new Regex(fieldIdString + " "  + parameterRegexString);

			Match m = r.Match(fieldId);
			parameterString = "";
			if(m.Success)
			{
				// Trimming drops trailing spaces that the character class lets the parameter group
				// take in.
				parameterString = m.Groups["parameter"].Value.Trim();
				return true;
			}

			return false;
		}
	}
}
