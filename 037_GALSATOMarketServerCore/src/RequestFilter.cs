/*
 * Decides whether a request string may be published by checking it against deny patterns and then
 * allow patterns. Patterns are compiled as they are added, and any that fail to compile are logged
 * and left out. Before matching, the request is rewritten so letters, digits and the characters .
 * \ / _ stay as they are and every other character becomes "x". A match on any deny pattern
 * refuses the request; otherwise the first allow pattern that matches accepts it, and a request
 * that matches nothing is refused.
 */
using System;
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;
using GALSATO.MarketServer.Core.Logging;

namespace GALSATO.MarketServer.Core
{
    public class RequestFilter
    {
        private ILog log = LoggerFactory.GetLogger("RequestFilter");

		/// <summary>
		/// Compiled Regex objects, each list in the order its patterns were added; each list has
		/// its own lock object below.
		/// </summary>
		private ArrayList	m_listPositiveFilters = new ArrayList();
		private ArrayList	m_listNegativeFilters = new ArrayList();

		private object		m_lockPositive = new object();
		private object		m_lockNegative = new object();
        private string      m_strName = "RequestFilter";

        public RequestFilter(string strName)
        {
            m_strName = strName;
        }

        /// <summary>
        /// Returns false and logs the pattern when it does not compile; only valid patterns are
        /// added.
        /// </summary>
        public bool AddPositiveFilter(string strRegEx)
        {
            Regex reFilter;

            // Try and convert to regex...

            try { reFilter = new Regex(strRegEx); }
            catch (Exception e)
            {
                log.Error("Invalid regex specified [" + strRegEx + "] : " + e.Message, null, Logging.Component.Core);
                return false;
            }

			m_listPositiveFilters.Add( reFilter );
            return true;
        }

        /// <summary>
        /// Same as AddPositiveFilter but for deny patterns, which CanPublish checks first.
        /// </summary>
        public bool AddNegativeFilter(string strRegEx)
        {
            Regex reFilter;

            // Try and convert to regex...

            try { reFilter = new Regex(strRegEx); }
            catch (Exception e)
            {
                log.Error("Invalid regex specified [" + strRegEx + "] : " + e.Message, null, Logging.Component.None);
                return false;
            }

			m_listNegativeFilters.Add( reFilter );
            return true;
        }

        /// <summary>
        /// An empty request produces an empty string, which is still tested against both lists, so
        /// a pattern that can match an empty string decides the result.
        /// </summary>
        public bool CanPublish(string strRequest)
        {
            // Check that the source string is alphanumeric.

            StringBuilder    sb = new StringBuilder();

            // For example, "EUR+USD.FX" becomes "EURxUSD.FX": the '+' is replaced and the '.' is
            // kept. A pattern that matches 'x' therefore also matches every replaced character.
            for (int x = 0; x < strRequest.Length; x++)
            {
                char c = strRequest[x];

                if (! (char.IsLetterOrDigit(c)))
                {
                    switch (c)
                    {
                        case '.':
                        case '\\':
                        case '/':
                        case '_':
                            sb.Append(c);
                            break;
                        default:
                            sb.Append("x");
                            break;
                    }
                }
                else
                {
                    sb.Append(c);
                }
            }

            // Patterns are matched against this rewritten string, never against the raw request.
            string strAlphaNumRequest = sb.ToString();

            // Check Negative first...

            lock (m_lockNegative)
            {
                // Deny patterns are checked before allow patterns, so a request that matches both
                // is refused.
                foreach (Regex reNeg in m_listNegativeFilters)
                {
                    // matches negative filter... Drop!
                    if (reNeg.IsMatch(strAlphaNumRequest))
                    {
                        return false;
                    }
                }
            }


            // The first matching allow pattern accepts the request; with no allow patterns every
            // request is refused.
            lock (m_lockPositive)
            {
                foreach (Regex rePos in m_listPositiveFilters)
                {
                    // matches positive filter. Send!
                    if (rePos.IsMatch(strAlphaNumRequest))
                    {
                        return true;
                    }
                }
            }

            // No match.

            return false;
        }

        /// <summary>
        /// Gives the name on its own line, then each allow pattern prefixed with "+" and each deny
        /// pattern prefixed with "-", one per line.
        /// </summary>
        public override string ToString()
        {
            StringBuilder    sb = new StringBuilder();

            sb.AppendLine(m_strName);

            lock (m_lockPositive)
            {
                foreach (Regex r in m_listPositiveFilters)
                {
                    sb.Append("     + " + r.ToString() + "\n");
                }
            }

            lock (m_lockNegative)
            {
                foreach (Regex r in m_listNegativeFilters)
                {
                    sb.Append("     - " + r.ToString() + "\n");
                }
            }

            return sb.ToString();
        }

        public string Name
        {
            get { return m_strName; }
        }



    }
}
