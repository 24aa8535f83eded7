/*
 * Rewrites a cell formula that pulls data through a DDE link into an equivalent worksheet RTD
 * call. Convert2RTD first tries MsOfficeDde2RTD, which only knows the single-link pattern,
 * optionally followed by one arithmetic operator and more text. If that yields nothing, DaxlParser
 * handles formulas that use the DDE function. Success is judged only by a non-empty result. Any
 * exception ends with an empty result and a log entry.
 */
using MarketManager.Ui.Addin.Helpers.ExtendedDde2RtdParser;
using System;
using System.Text.RegularExpressions;
using Galsato.DataAnalyticsXL.Logging;

namespace MarketManager.Ui.Addin.Helpers.Dde2RtdConverter
{
    public class Dde2RtdConverter
    {
        private readonly MsOfficeDde2RTD _msOfficeDde2RtdConverter = new MsOfficeDde2RTD();
        private readonly DaxlParser _openOfficeDde2RtdConverter = new DaxlParser();

        public Dde2RtdConverter()
        {

        }

        /// <summary>
        /// DaxlParser's bool result is ignored. Its out value is empty whenever it returns false,
        /// so the final emptiness test covers both converters.
        /// </summary>
        public bool Convert2RTD(string dde, out string rtd)
        {
            rtd = string.Empty;
            try
            {
                if (!_msOfficeDde2RtdConverter.Convert2Rtd(dde, out rtd))
                {
                    _openOfficeDde2RtdConverter.Parse(dde, out rtd);
                }
            }
            catch (Exception e)
            {
                rtd = string.Empty;
                Logger.Instance.Info(string.Format("Following cell is not possible to parse '{0}'", dde));
                Logger.Instance.Info(e.ToString());
            }

            return !string.IsNullOrEmpty(rtd);
        }
    }

    public class MsOfficeDde2RTD
    {
        /// <summary>
        /// Groups: 2 is the instrument after "GALSATO-", 3 is the field after ";", and 4 is the
        /// quoted digit field. Group 3 is not used in the output.
        /// </summary>
        private readonly Regex _regExMsOffice = new Regex("(^=ARENA\\|'GALSATO-([\\w\\-\\.]+[\\-\\.][\\w\\-\\.]+);([\\w\\-\\:\\.]+)'\\!'(\\d+)'$)", RegexOptions.IgnoreCase | RegexOptions.Singleline);

        /// <summary>
        /// Same as the plain pattern but without the end anchor, and it requires one or more '+'
        /// right after the closing quote of the code. Here group 1 takes in the '+' run as well.
        /// </summary>
        private readonly Regex _regExMsOfficePlus = new Regex("(^=ARENA\\|'GALSATO-([\\w\\-\\.]+[\\-\\.][\\w\\-\\.]+);([\\w\\-\\:\\.]+)'\\!'(\\d+)'[+]+)", RegexOptions.IgnoreCase | RegexOptions.Singleline);

        /// <summary>
        /// The minus, multiply and divide patterns put the operator outside group 1, so group 1
        /// ends right after the link; ParseToRtdMinus relies on that end position.
        /// </summary>
        private readonly Regex _regExMsOfficeMinus = new Regex("(^=ARENA\\|'GALSATO-([\\w\\-\\.]+[\\-\\.][\\w\\-\\.]+);([\\w\\-\\:\\.]+)'\\!'(\\d+)')[-]+", RegexOptions.IgnoreCase | RegexOptions.Singleline);

        private readonly Regex _regExMsOfficeMulti = new Regex("(^=ARENA\\|'GALSATO-([\\w\\-\\.]+[\\-\\.][\\w\\-\\.]+);([\\w\\-\\:\\.]+)'\\!'(\\d+)')[*]+", RegexOptions.IgnoreCase | RegexOptions.Singleline);

        private readonly Regex _regExMsOfficeDiv = new Regex("(^=ARENA\\|'GALSATO-([\\w\\-\\.]+[\\-\\.][\\w\\-\\.]+);([\\w\\-\\:\\.]+)'\\!'(\\d+)')[/]+", RegexOptions.IgnoreCase | RegexOptions.Singleline);

        /// <summary>
        /// All five patterns are tried in turn, and a later match overwrites an earlier one. Only
        /// one can match, because the plain pattern needs the text to end after the code and each
        /// operator pattern needs its own symbol right after it. For example, a link with
        /// instrument AB.CD and code 30 becomes =RTD(server,"","AB.CD","30"), where server is the
        /// fixed RTD name. The time group is dropped.
        /// </summary>
        public bool Convert2Rtd(string dde, out string rtd)
        {
            rtd = string.Empty;

            //test for =ARENA|'GALSATO-DR0006585070.EUROBASED;2011-07-04-17:07:00.000000000'!'30'
            Match match = _regExMsOffice.Match(dde);
            if (match.Success)
            {
                rtd = string.Format(@"=RTD(""marketmanager.rtd"",""""," + @"""{0}"","
                                    + @"""{1}"")", match.Groups[2], match.Groups[4]);
            }

            match = _regExMsOfficePlus.Match(dde);
            if (match.Success)
            {
                // test for =ARENA|'GALSATO-DR0006585070.EUROBASED;2011-07-04-17:07:00.000000000'!'30'+777
                rtd = ParseToRtd(match, dde, '+');
            }

            match = _regExMsOfficeMinus.Match(dde);
            if (match.Success)
            {
                // test for =ARENA|'GALSATO-DR0006585070.EUROBASED;2011-07-04-17:07:00.000000000'!'30'-777
                rtd = ParseToRtd(match, dde, '-');
            }

            match = _regExMsOfficeMulti.Match(dde);
            if (match.Success)
            {
                // test for =ARENA|'GALSATO-DR0006585070.EUROBASED;2011-07-04-17:07:00.000000000'!'30'*777
                rtd = ParseToRtd(match, dde, '*');
            }

            match = _regExMsOfficeDiv.Match(dde);
            if (match.Success)
            {
                // test for =ARENA|'GALSATO-DR0006585070.EUROBASED;2011-07-04-17:07:00.000000000'!'30'/777
                rtd = ParseToRtd(match, dde, '/');
            }

            return !string.IsNullOrEmpty(rtd);
        }

        /// <summary>
        /// Splits the whole formula on the operator and appends every piece after the first with
        /// the operator put back. "LINK+5+2" thus gives the RTD call followed by "+5+2". The link
        /// cannot hold '+', '*' or '/', so it is always the first piece. Other operators later in
        /// the text stay inside their piece.
        /// </summary>
        private string ParseToRtd(Match match, string dde, char parsingSymbol)
        {
            if (parsingSymbol == '-')
                return ParseToRtdMinus(match, dde, parsingSymbol);

            string result = string.Empty;
            string[] parts = dde.Split(parsingSymbol);
            result = String.Format(
                        @"=RTD(""marketmanager.rtd"",""""," + @"""{0}"","
                        + @"""{1}"")", match.Groups[2], match.Groups[4]);

            for (int i = 1; i < parts.Length; i++)
                result += parsingSymbol.ToString() + parts[i];
            

            return result;
        }

        /// <summary>
        /// Splits only the text after the matched link, because the link itself may hold '-'
        /// characters before the operator.
        /// </summary>
        private string ParseToRtdMinus(Match match, string dde, char parsingSymbol)
        {
            string result = string.Empty;
            // Group 1's index plus its length is the position of the first character after the
            // link.
            string[] parts = dde.Substring(match.Groups[1].Index + match.Groups[1].Length).Split(parsingSymbol);
            result = String.Format(
                        @"=RTD(""marketmanager.rtd"",""""," + @"""{0}"","
                        + @"""{1}"")", match.Groups[2], match.Groups[4]);

            // Example: "...GALSATO-X.Y;T'!'30'-777" leaves "-777", which splits into ["",
            // "777"], and "-777" is appended. Dashes inside the instrument or the time are not
            // part of this text.
            for (int i = 1; i < parts.Length; i++)
                result += parsingSymbol.ToString() + parts[i];
            

            return result;
        }
    }
}
