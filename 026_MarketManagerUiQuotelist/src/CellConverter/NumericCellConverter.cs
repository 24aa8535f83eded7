/*
 * Turns a number into a short display string scaled by powers of 1000, with a translated unit
 * suffix for thousands, millions or billions.
 */
using MarketManager.Core;
namespace MarketManager.Ui.Quotelist.CellConverter
{
    public class NumericCellConverter
    {
        public NumericCellConverter()
        {
        }
        public NumericCellConverter(double input)
        {
            this.input = input;
        }
        private double input;
        public double Input
        {
            get
            {
                return input;
            }
            set
            {
                input = value;
            }
        }

        /// <summary>
        /// Values below 1000, negatives included, use the plain ToString. Otherwise the value is
        /// divided by 1000 until it drops below 1000, at most three times. For example, 1234567
        /// becomes 1234.567, then 1.234567, giving "1.23" plus the Mio suffix. Values of 10^12 or
        /// more keep the plain ToString.
        /// </summary>
        public string StringValue
        {
            get
            {
                var result = input.ToString();
                if (input < 1000.0) return result;
                
                double current = input / 1000.0;

                if (current < 1000.0)
                {
                    result = current.ToString("###0.00") + " " + AppUtils.Translations["GRID.Tsd"];
                }
                else
                {
                    current = current / 1000.0;

                    if (current < 1000.0)
                    {
                        result = current.ToString("###0.00") + " " + AppUtils.Translations["GRID.Mio"];
                    }
                    else
                    {
                        current = current / 1000.0;

                        if (current < 1000.0)
                        {
                            result = current.ToString("###0.00") + " " + AppUtils.Translations["GRID.Mrd"];
                        }
                    }
                }
                return result;

            }
        }
    }
}
