/*
 * Four public static strings that are not readonly: a field name, a field prefix, a default
 * heading name and a number format that renders 1234.5 as 1,234.50.
 */
namespace MarketManager.Ui.Quotelist.Options
{
    public class Constants
    {
        public Constants()
        {
        }

        public static string BASISPREIS_FIELD_NAME = "MMF.OPTION.BASISPREIS";
        public static string CURRENCY_OPTION_BASISPREIS_FIELD_PREFIX = "101998 7";
        public static string OPTION_DEFAULT_HEADING_NAME = "OptionCallPut";
        public static string DefaultFormatSpecifier = "###,###,###,##0.00";
    }
}
