using System;
using System.Collections.Generic;

namespace GALSATO.MarketServer.Core.Session
{
    /// <summary>Provides help parsing the session data block</summary>
    public class ParseUtils
    {
        /// <summary>
        /// Parses exchange=AMS;dataleveL=10000;format=10004
        /// </summary>
        /// <param name="strParameters">The session string data containing value pairs</param>
        /// <returns>A dictionary mapping keywords to values.</returns>
        public static Dictionary<string, string> ParseSessionParameters(string strParameters)
        {
            if (string.IsNullOrEmpty(strParameters))
            {
                // Callers get null, not an empty dictionary, for null or empty input.
                return null;
            }

            Dictionary<string, string> dict = new Dictionary<string, string>();
    
            char[] csDelimiters={';',','};

            // Both ';' and ',' separate pairs, so a value can contain neither.
            string[] strItems=strParameters.Split(csDelimiters); // assume semicolon and comma delimited.

            foreach(string strItem in strItems)
            {
                int iEqualPos = strItem.IndexOf('=');
                if (iEqualPos == -1)
                {
                    continue;                    
                }

                // The split is at the first '=', so "a=b=c" gives key "a" and value "b=c". Keys
                // keep their case and an empty key is allowed.
                string strKey = strItem.Substring(0,iEqualPos);
                string strValue = strItem.Substring(iEqualPos+1);
                // A repeated key keeps its last value.
                dict[strKey] = strValue;
            }

            return dict;
        }
    }
}
