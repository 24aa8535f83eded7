namespace MarketManager.BaseTypes
{
    public partial class Interpolation
    {
        /// <summary>
        /// The kinds of interpolation, in the order of interArray ("none", "linear"), so a kind's
        /// value is the index that setInterpolation selects.
        /// </summary>
        public enum InterpolationsArt
        {
            None,
            Linear
        }
    }
}
