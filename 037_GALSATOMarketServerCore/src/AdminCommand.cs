/*
 * Turns one admin console line into a component, a command and a list of arguments. Parse splits
 * the line on spaces, uppercases the first two non-empty tokens, and keeps the remaining tokens as
 * arguments, joining a double-quoted run into a single argument. AdminManager builds a new
 * instance for each request, calls Parse, and then looks up the handler by the uppercased
 * component and command.
 */
using System;
using System.Collections;

namespace GALSATO.MarketServer.Core
{
	/// <summary>
	/// This object represents an admin command. Used both internally to pass command arguments around from
	/// place to place, and passed as a parameter to command handlers registered with the Admin Manager object.
	/// </summary>
	public class AdminCommand
	{
		#region Private Members

		/// <summary>
		/// Holds the uppercased first token. For a one-word line such as HELP this is the whole
		/// command, and m_strCommand stays null.
		/// </summary>
		private string m_strComponent;
		private string m_strCommand;
		private string[] m_astrArgs;

		#endregion

		#region Public Methods.

		/// <summary>
		/// Returns false and sets strError for an empty line or an unclosed quote. A null line
		/// returns false and leaves strError unchanged. Example: admin  show "a b" c gives ADMIN,
		/// SHOW and the arguments a b and c.
		/// </summary>
		public bool Parse(string strCommand, ref string strError)
		{
			if (strCommand == null) return false;
			strCommand = strCommand.TrimEnd(Array.Empty<char>()).TrimStart(Array.Empty<char>());
			string[] astrTokens = strCommand.Split(' ');
			bool inString = false;
			bool fComponent = true;
			bool fCommand = false;
			string stringArg = "";

			ArrayList argList = new ArrayList();

			if (strCommand == "")
			{
				strError = "Command string empty.";
				return false;
			}

			int i = 0;

			while (i < astrTokens.Length)
			{
				string thisString = astrTokens[i];
				string thisTrimmedUpper = thisString.TrimEnd(Array.Empty<char>()).TrimStart(Array.Empty<char>()).ToUpper();

				// Repeated spaces produce empty tokens. Outside quotes they are skipped; inside
				// quotes they are kept, so the extra spaces survive the rejoin.
				if (thisTrimmedUpper.Length == 0 && !inString)
				{
					i++;
					continue;
				}

				// Take the 1st two tokens to be the component and command:

				if (fComponent)
				{
					m_strComponent = thisTrimmedUpper;
					fComponent = false;
					fCommand = true;
					i++;
					continue;
				}

				if (fCommand)
				{
					m_strCommand = thisTrimmedUpper;
					fComponent = false;
					fCommand = false;
					i++;
					continue;
				}

				// OK, we're parsing arguments. The following will take a quoted
				// string with internal spaces as one argument.

				if (!inString && thisString.StartsWith("\""))
				{
					inString = true;
					stringArg = null;
					thisString = thisString.Substring(1);
				}

				if (inString)
				{
					bool fEnd = thisString.EndsWith("\"");
					if (fEnd) thisString = thisString.Substring(0, thisString.Length - 1);
					// Rejoining with single spaces puts back the spaces that Split removed inside
					// the quoted run.
					stringArg = (stringArg == null) ? thisString : stringArg + " " + thisString;
					if (fEnd)
					{
						argList.Add(stringArg);
						inString = false;
					}
				}
				else
				{
					// Unquoted arguments keep their original case, unlike the component and the
					// command.
					if (astrTokens[i].TrimEnd(Array.Empty<char>()).TrimStart(Array.Empty<char>()).Length > 0)
						argList.Add(astrTokens[i]);
				}
				i++;
			}

			if (inString)
			{
				strError = "invalid command : syntax error";
				return false;
			}

			// Now we've got to build a string array of arguments.

			m_astrArgs = new String[argList.Count];

			// With no arguments this leaves an empty array, not null.
			int j = 0;
			foreach (string s in argList)
			{
				m_astrArgs[j++] = s;
			}

			return true;
		}

		/// <summary>
		/// Uppercases both names, so a null component or command throws. The args array reference
		/// is stored as given.
		/// </summary>
		public AdminCommand(string strComponent, string strCommand, string[] astrArgs)
		{
			m_strComponent = strComponent.ToUpper();
			m_strCommand = strCommand.ToUpper();
			m_astrArgs = astrArgs;
		}

		public AdminCommand()
		{
			// Do nothing.
		}

		#endregion

		#region Public properties


		public string Component
		{
			get
			{
				return m_strComponent;
			}
			set
			{
				m_strComponent = value;
			}
		}

		public string Command
		{
			get
			{
				return m_strCommand;
			}
			set
			{
				m_strCommand = value;
			}
		}
		#endregion

		public string[] Args
		{
			get
			{
				return m_astrArgs;
			}
			set
			{
				m_astrArgs = value;
			}
		}
	}

}
