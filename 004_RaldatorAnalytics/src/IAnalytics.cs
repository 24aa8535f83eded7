namespace Raldator.Analytics
{
    /// <summary>
    /// Marker of the analytics calculators (bonds, options).
    /// </summary>
    public interface IAnalytics
    {
    }
}
