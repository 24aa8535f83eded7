/*
 * Shared currency option settings held as mutable public statics: scaling factors, a date title
 * format and field ids.
 */
namespace MarketManager.Data.Fields
{
    public class CurrencyOptionConstants
    {
        /// <summary>
        /// Each factor starts at 1, so scaling leaves values unchanged unless reassigned.
        /// </summary>
        public static double FactorDepositRate = 1;
        public static double FactorVolatility = 1;
        public static double FactorStrike = 1;
        public static double FactorSpotPrice = 1;

        public static string DateTimeTitleFormat = "ddMMyy";

        public static string ValutaFieldId = "105007";
        public static string DaysFieldId = "105011";
        public static string CalculationDateFieldId = "105012";
        public static string MaturityDateFieldId = "141";       

    }
}
