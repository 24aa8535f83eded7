/*
 * Holds one column's tracked minimum and maximum values and the rows they came from. MinMaxHelper
 * fills these in.
 */
namespace MarketManager.Ui.Matrix.BaseComponents.Helper
{
    public class ColumnMinMax
    {
        private double minValue = 0;
        private double maxValue = 0;
        /// <summary>
        /// This is a public field, and nothing in this class sets it.
        /// </summary>
        public bool changed = false;

        public double MinValue
        {
            get { return minValue; }
            set { minValue = value; }
        }

        public double MaxValue
        {
            get { return maxValue; }
            set { maxValue = value; }
        }

        private Row minRow = null;
        private Row maxRow = null;

        public Row MaxRow
        {
            get { return maxRow; }
            set { maxRow = value; }
        }

        public Row MinRow
        {
            get { return minRow; }
            set { minRow = value; }
        }

        public ColumnMinMax()
        {
        }

        /// <summary>
        /// The parameters come maximum first, then minimum. MinMaxHelper passes 0 and null for the
        /// side it is not setting.
        /// </summary>
        public ColumnMinMax(double maxValue, Row maxRow, double minValue, Row minRow)
        {
            this.minRow = minRow;
            this.minValue = minValue;

            this.maxRow = maxRow;
            this.maxValue = maxValue;
        }
    }
}
