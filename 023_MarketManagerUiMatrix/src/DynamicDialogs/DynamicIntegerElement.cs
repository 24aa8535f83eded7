/*
 * Holds an integer for a dynamic dialog element, with minimum and maximum bounds that are fixed at
 * construction. Value can be changed later, but MinValue and MaxValue are read-only.
 */
using MarketManager.Core;

namespace MarketManager.Ui.Matrix.DynamicDialogs
{
    public class DynamicIntegerElement : DynamicElement
    {
        private int value = 0;

        private int maxValue;

        private int minValue;

        public int Value
        {
            get { return value; }
            // Any integer is stored here, and it is not checked against MinValue or MaxValue.
            set { this.value = value; }
        }

        public int MinValue
        {
            get { return minValue; }
        }

        public int MaxValue
        {
            get { return maxValue; }
        }

        /// <summary>
        /// Constructors without a display name look it up in the translations by id, and those
        /// without bounds allow the full int range.
        /// </summary>
        public DynamicIntegerElement(string id, int value)
            : this(id, AppUtils.Translations[id], value, int.MinValue, int.MaxValue)
        {
        }

        public DynamicIntegerElement(string id, string displayName, int value)
            : this(id, displayName, value, int.MinValue, int.MaxValue)
        {
        }

        public DynamicIntegerElement(string id, int value, int minValue, int maxValue)
            : this(id, AppUtils.Translations[id], value, minValue, maxValue)
        { 
        }

        /// <summary>
        /// Every other constructor chains to this one, which stores the value and bounds as given
        /// without comparing them.
        /// </summary>
        public DynamicIntegerElement(string id, string displayName, int value, int minValue, int maxValue)
            : base(id, displayName)
        {
            this.value = value;
            this.minValue = minValue;
            this.maxValue = maxValue;
        }
    }
}
