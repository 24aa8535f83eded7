/*
 * Recognises instrument names of the form "FROMTO.date.EXCHANGE.FO.INTERNAL" and splits them into
 * two currency codes, an exchange and a valuta object. TryParseInstrument and IsOutrightInstrument
 * share the regEx pattern, and each accepts a name only when RequestValutaInfo.CreateValutaInfo
 * also accepts the date part.
 */
using MarketManager.Core;
using System.Text.RegularExpressions;

namespace MarketManager.Data.Fields
{
    public class OutrightInternalUtils
    {
        /// <summary>
        /// The pattern has no anchors, so Match finds the first fitting substring, and text before
        /// or after a valid name is ignored; the date is six digits, a one- or two-digit count with
        /// a unit letter, or ON, TN or SN.
        /// </summary>
        internal static Regex regEx = new Regex("(?<from>[A-Z]{3})(?<to>[A-Z]{3})\\.(?<date>([0-9]{6})|([0-9]{1,2}[Y,M,W]{1})|ON{1}|TN{1}|SN{1})\\.(?<exchange>[A-Z]{2,10})\\.FO\\.INTERNAL");

        internal const string OutrightSuffix = "\\.FO\\.INTERNAL";
        internal const string defaultExchange = "DEF";

        internal static bool TryParseInstrument(string instrument, out string fromCurrencyName, out string toCurrencyName,
                                                out RequestValutaInfo valutaInfo, out string exchange)
        {
            fromCurrencyName = null;
            toCurrencyName = null;
            valutaInfo = null;
            exchange = null;

            Match match = regEx.Match(instrument);

            if (match.Success)
            {
                fromCurrencyName = match.Groups["from"].Value;
                toCurrencyName = match.Groups["to"].Value;
                exchange = match.Groups["exchange"].Value;
                // The date is checked last, so on a rejected date the currency and exchange outs
                // are already filled even though false is returned.
                valutaInfo = RequestValutaInfo.CreateValutaInfo(match.Groups["date"].Value);
                
                if (valutaInfo == null)
                {
                    return false;
                }

                return true;
            }

            return false;

        }

        internal static bool IsOutrightInstrument(string instrument)
        {
            if (instrument != null)
            {
                Match match = regEx.Match(instrument);

                // A null instrument gives false before Match is called.
                if (match.Success && RequestValutaInfo.CreateValutaInfo(match.Groups["date"].Value) != null)
                {
                    
                    return true;

                }
                return false;
            }
            return false;
           
        }
    }
}
