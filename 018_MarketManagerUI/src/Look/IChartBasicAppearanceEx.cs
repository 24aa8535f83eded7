/*
 * Exposes an appearance's ten chart series colors as an ordered list and picks one of them by
 * index, wrapping around.
 */
using System.Collections.Generic;

namespace MarketManager.Ui.Look
{
    public static class IChartBasicAppearanceEx
    {
        /// <summary>
        /// Returns series colors from given appearance in order.
        /// </summary>
        public static List<System.Drawing.Color> GetSeriesColors(this IChartBasicAppearance appearance)
        {
            // A new list is built on every call, so callers may change it without touching the
            // appearance.
            var seriesColors = new List<System.Drawing.Color>();
            seriesColors.Add(appearance.ChartSeriesColor_0);
            seriesColors.Add(appearance.ChartSeriesColor_1);
            seriesColors.Add(appearance.ChartSeriesColor_2);
            seriesColors.Add(appearance.ChartSeriesColor_3);
            seriesColors.Add(appearance.ChartSeriesColor_4);
            seriesColors.Add(appearance.ChartSeriesColor_5);
            seriesColors.Add(appearance.ChartSeriesColor_6);
            seriesColors.Add(appearance.ChartSeriesColor_7);
            seriesColors.Add(appearance.ChartSeriesColor_8);
            seriesColors.Add(appearance.ChartSeriesColor_9);
            return seriesColors;
        }

        /// <returns>
        /// Returns one series color from given appearance by given index.
        /// </returns>
        public static System.Drawing.Color GetSeriesColor(this IChartBasicAppearance appearance, int index)
        {
            var seriesColors = GetSeriesColors(appearance);
            // The index wraps modulo 10, so index 12 returns color 2. A negative index keeps its
            // sign under %, so -1 stays -1 and the list indexer throws.
            return seriesColors[index % seriesColors.Count];
        }
    }
}
