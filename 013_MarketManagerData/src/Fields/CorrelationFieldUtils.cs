/*
 * Parses space-separated correlation requests that name two instruments followed by either a
 * free-form performance parameter or a date range with a mode digit, and builds the lookup keys
 * for them. Both TryParseRequestedInstrument overloads reset every out value first, so a false
 * return leaves empty strings, a two-slot array of nulls and, where present, MinValue dates. On
 * success each overload builds a twin key with the instruments swapped and one long-term signature
 * per instrument, each carrying the same trailing tokens. IsCorrelationInstrument tests only the
 * date-range pattern. GetFromDateWithOffset turns relative start tokens into dates for the
 * date-range overload.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Globalization;
using Raldator.Common.Data;

namespace MarketManager.Data.Fields
{
    public class CorrelationFieldUtils
    {
        internal static bool TryParseRequestedInstrument(string requestedInstrument, 
            out string instrument1, out string instrument2, out PerformanceParameter parameter, out string twinInstrument, out string[] longtermSignatures)
        {
            instrument1 = "";
            instrument2 = "";
            twinInstrument = "";
            longtermSignatures = new string[2];
            parameter = new PerformanceParameter();

            // regExParameter has no end anchor, so text after the parameter is ignored. Each
            // instrument group captures its trailing space, which is why the values are trimmed.
            Match m = regExParameter.Match(requestedInstrument);

            if (m.Success)
            {
                instrument1 = m.Groups["instrument1"].Value.Trim();
                instrument2 = m.Groups["instrument2"].Value.Trim();
                string p = m.Groups["parameter"].Value;

                // A match counts only if SetParameterFromString accepts the parameter. The raw
                // string p goes into the keys: 'AAA BBB X' gives twin 'BBB AAA X' and signatures
                // 'AAA X' and 'BBB X'.
                if (parameter.SetParameterFromString(p))
                {
                    DateTime dateFrom = parameter.GetStartDate();
                    DateTime dateTo = parameter.GetEndDate();

                    twinInstrument = instrument2 + " " + instrument1 + " " + p;
                    longtermSignatures[0] = instrument1 + " " + p;
                    longtermSignatures[1] = instrument2 + " " + p;

                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        internal static bool TryParseRequestedInstrument(string requestedInstrument, 
            out string instrument1, out string instrument2, out DateTime dateFrom, out DateTime dateTo, out bool isRealTimeRequest, out string twinInstrument, out CorrelationRequestMode requestMode, out string[] longtermSignatures)
        {
            instrument1 = "";
            instrument2 = "";
            dateFrom = DateTime.MinValue;
            dateTo = DateTime.MinValue;
            twinInstrument = "";
            requestMode = CorrelationRequestMode.Default;
            longtermSignatures = new string[2];

            isRealTimeRequest = false;
            
            DateTimeFormatInfo info = new DateTimeFormatInfo();
            
            // For example, 'EUR USD 3M NOW 2' yields instrument1 'EUR', instrument2 'USD',
            // dateOffset '3M', current 'NOW' and mode 2. The pattern has no end anchor, so any
            // text after the mode digit is ignored.
            Match m = regEx.Match(requestedInstrument);
            dateFrom = DateTime.MinValue;

            if (m.Success)
            {
                bool fromValid = false;
                bool toValid = false;
                bool isOffsetRequest = false;
                instrument1 = m.Groups["instrument1"].Value.Trim();
                instrument2 = m.Groups["instrument2"].Value.Trim();
                string sDateFrom = m.Groups["dateFrom"].Value;
                string sDateOffset = m.Groups["dateOffset"].Value;
                string sDateTo = m.Groups["dateTo"].Value;
                string sCurrent = m.Groups["current"].Value;

                int mode = 0;
                // The pattern admits only a single digit from 0 to 7, so this parse succeeds
                // whenever the match does.
                Int32.TryParse(m.Groups["mode"].Value, out mode);

                // NOW sets the end to the current local time and flags the request as real-time.
                // Otherwise the end must be an eight-digit yyyyMMdd string.
                if (!String.IsNullOrEmpty(sCurrent))
                {
                    isRealTimeRequest = true;
                    dateTo = DateTime.Now;
                    toValid = true;
                }
                else if(DateTime.TryParseExact(sDateTo, "yyyyMMdd", info, DateTimeStyles.None, out dateTo))
                {
                    toValid = true;
                }

                // The end is resolved before the start because an offset start is counted back
                // from it.
                if(!toValid)
                {
                    return false;
                }

                if (!String.IsNullOrEmpty(sDateFrom))
                {
                    if (DateTime.TryParseExact(sDateFrom, "yyyyMMdd", info, DateTimeStyles.None, out dateFrom))
                    {
                        fromValid = true;
                    }
                }
                else if (!String.IsNullOrEmpty(sDateOffset))
                {
                    isOffsetRequest = true;
                    // In the example, '3M' with NOW gives a start three calendar months before the
                    // current time.
                    dateFrom = GetFromDateWithOffset(dateTo, sDateOffset);
                    
                    // Offsets only subtract or jump to January 1 of the end year, so this check
                    // mainly rejects a suffix that GetFromDateWithOffset does not recognise and
                    // answers with MinValue.
                    if (dateFrom != DateTime.MinValue && dateFrom <= dateTo)
                    {
                        fromValid = true;
                    }
                }

                if (!fromValid)
                {
                    return false;
                }

                // Enum.ToObject does not check that the number is a defined CorrelationRequestMode
                // member.
                requestMode = (CorrelationRequestMode)Enum.ToObject(typeof(CorrelationRequestMode), mode);

                // Keys keep the raw start and end tokens, not the resolved dates, so a NOW request
                // keeps the same key over time. The example gives twin 'USD EUR 3M NOW 2' and
                // signatures 'EUR 3M NOW 2' and 'USD 3M NOW 2'.
                if (isRealTimeRequest)
                {
                    if (isOffsetRequest)
                    {
                        twinInstrument = instrument2 + " " + instrument1 + " " + sDateOffset + " " + sCurrent + " " + mode;
                        longtermSignatures[0] = instrument1 + " " + sDateOffset + " " + sCurrent + " " + mode;
                        longtermSignatures[1] = instrument2 + " " + sDateOffset + " " + sCurrent + " " + mode;
                    }
                    else
                    {
                        twinInstrument = instrument2 + " " + instrument1 + " " + sDateFrom + " " + sCurrent + " " + mode;
                        longtermSignatures[0] = instrument1 + " " + sDateFrom + " " + sCurrent + " " + mode;
                        longtermSignatures[1] = instrument2 + " " + sDateFrom + " " + sCurrent + " " + mode;
                    }
                }
                else
                {
                    if (isOffsetRequest)
                    {
                        twinInstrument = instrument2 + " " + instrument1 + " " + sDateOffset + " " + sDateTo + " " + mode;
                        longtermSignatures[0] = instrument1 + " " + sDateOffset + " " + sDateTo + " " + mode;
                        longtermSignatures[1] = instrument2 + " " + sDateOffset + " " + sDateTo + " " + mode;
                    }
                    else
                    {
                        twinInstrument = instrument2 + " " + instrument1 + " " + sDateFrom + " " + sDateTo + " " + mode;
                        longtermSignatures[0] = instrument1 + " " + sDateFrom + " " + sDateTo + " " + mode;
                        longtermSignatures[1] = instrument2 + " " + sDateFrom + " " + sDateTo + " " + mode;
                    }
                }

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Only the date-range pattern is tested, so a string that matches only regExParameter
        /// returns false here.
        /// </summary>
        internal static bool IsCorrelationInstrument(string requestedInstrument)
        {
            Match m = regEx.Match(requestedInstrument);
            return m.Success;
        }

        /// <summary>
        /// Counts an offset back from dateTo: '2W' subtracts 14 days, '1Y' one year, and 'YTD'
        /// gives January 1 of dateTo's year. An unrecognised form returns DateTime.MinValue. An
        /// offset reaching before year 1 makes the Add call throw ArgumentOutOfRangeException.
        /// </summary>
        static DateTime GetFromDateWithOffset(DateTime dateTo, string offset)
        {
            if (offset.EndsWith("M"))
            {
                int monthOffset = Int32.Parse(offset.Substring(0, offset.Length - 1));
                return dateTo.AddMonths(-monthOffset);
            }
            else if (offset.EndsWith("Y"))
            {
                int yearOffset = Int32.Parse(offset.Substring(0, offset.Length - 1));
                return dateTo.AddYears(-yearOffset);
            }
            else if (offset.EndsWith("D") && !offset.Equals(ytdString))
            {
                int dayOffset = Int32.Parse(offset.Substring(0, offset.Length - 1));
                return dateTo.AddDays(-dayOffset);
            }
            else if (offset.EndsWith("W"))
            {
                int weekOffset = Int32.Parse(offset.Substring(0, offset.Length - 1)) * 7;
                return dateTo.AddDays(-weekOffset);
            }
            else if(offset.Equals(ytdString))
            {
                return new DateTime(dateTo.Year, 1, 1);
            }

            return DateTime.MinValue;
        }

        /// <summary>
        /// Date-range form: two instrument tokens each ending in a space, then a start that is
        /// eight digits or one to four digits with a unit letter or YTD, a space, an end of eight
        /// digits or NOW, a space and a mode digit from 0 to 7.
        /// </summary>
        static Regex regEx = new Regex(@"^(?<instrument1>([0-9a-zA-Z_\.\-]* ))(?<instrument2>([0-9a-zA-Z_\.\-]* ))(?<from>((?<dateFrom>[0-9]{8})|(?<dateOffset>([0-9]{1,4}[Y,M,W,D]{1}|YTD{1})))) (?<to>((?<dateTo>[0-9]{8})|(?<current>NOW{1}))) (?<mode>[0-7]{1})");
        static string ytdString = "YTD";
        static Regex regExParameter = new Regex(@"^(?<instrument1>([0-9a-zA-Z_\.\-]* ))(?<instrument2>([0-9a-zA-Z_\.\-]* ))(?<parameter>([0-9a-zA-Z_\ -.]*))");
    }
}
