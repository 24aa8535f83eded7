using System;

namespace Raldator.Analytics.Indicators
{
    /// <summary>
    /// Volume-weighted average price kept forward as trades are added and removed: after
    /// Calculate, Vwap, the average volume per trade, the volume-weighted standard deviation of the
    /// price, the total volume and the number of trades.
    /// </summary>
    public class VwapForward
    {
        private double sumPriceVolume;
        private double sumPrice2Volume;

        public double Vwap { get; private set; }

        public double AvgVolume { get; private set; }

        public double StandardDeviation { get; private set; }

        public ulong Volume { get; private set; }

        public int Transactions { get; private set; }

        public void AddPoint(double price, ulong volume)
        {
            if (double.IsNaN(price))
                return;
            sumPriceVolume += price * volume;
            sumPrice2Volume += price * price * volume;
            Volume += volume;
            Transactions++;
        }

        public void RemovePoint(double price, ulong volume)
        {
            if (double.IsNaN(price) || Transactions == 0)
                return;
            sumPriceVolume -= price * volume;
            sumPrice2Volume -= price * price * volume;
            Volume -= Math.Min(Volume, volume);
            Transactions--;
        }

        public void Calculate()
        {
            if (Volume == 0)
            {
                Vwap = AvgVolume = StandardDeviation = double.NaN;
                return;
            }
            Vwap = sumPriceVolume / Volume;
            AvgVolume = (double)Volume / Transactions;
            StandardDeviation = Math.Sqrt(Math.Max(0, sumPrice2Volume / Volume - Vwap * Vwap));
        }
    }
}
