using Raldator.Common.Data;

namespace Raldator.Analytics.Indicators
{
    /// <summary>
    /// An indicator computed from an input series into an output series, reading the given data
    /// values of the input's points.
    /// </summary>
    public interface IIndicator
    {
        IDataSeries InputSeries { get; }

        IDataSeries OutputSeries { get; }

        DataValue[] DataValues { get; set; }
    }

    /// <summary>
    /// Called when the input series maps none of the indicator's data values; the handler may set
    /// other DataValues.
    /// </summary>
    public delegate void MissingDataValuesDelegate(IIndicator indicator, DataValue[] dataValues);
}
