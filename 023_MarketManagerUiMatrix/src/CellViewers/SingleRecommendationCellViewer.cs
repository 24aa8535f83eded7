/*
 * Turns a recommendation text into a trend score for TrendCellViewer to draw as an arrow. NaN
 * makes the base viewer paint the cell as text instead.
 */
using System;
using Raldator.Gdi;
using MarketManager.Ui.Look;
using MarketManager.Ui.Matrix.BaseComponents;
using MarketManager.Data.Fields;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;

namespace MarketManager.Ui.Matrix.CellViewers
{
    public class SingleRecommendationCellViewer : TrendCellViewer
    {
        public SingleRecommendationCellViewer(Painters painter)
            : base(painter)
        {
        }

        protected override double GetTrendValue(MatrixCell cell)
        {
            Field field = cell.Value as Field;
            // A missing or invalid field gives NaN before any lookup.
            if (field == null || !field.HasValidValue)
                return double.NaN;

            // A lookup that throws yields NaN, so unreadable text falls back to text painting.
            RSC_Finder.Recommendation rec = RSC_Finder.Recommendation.Unknown;
            try
            {
                rec = RSC_Finder.GetRecommendation(field.ToString());
            }
            catch (Exception)
            {
                return double.NaN;
            }

            int recommValue = 0;

            // Scores are: strong buy 10, buy 2, hold 0, sell -2, strong sell -10. Unknown and any
            // other value keep 0, the same as Hold.
            switch (rec)
            {
                case RSC_Finder.Recommendation.Hold:
                    recommValue = 0;
                    break;
                case RSC_Finder.Recommendation.Buy:
                    recommValue = 2;
                    break;
                case RSC_Finder.Recommendation.StrongBuy:
                    recommValue = 10;
                    break;
                case RSC_Finder.Recommendation.StrongSell:
                    recommValue = -10;
                    break;
                case RSC_Finder.Recommendation.Sell:
                    recommValue = -2;
                    break;
            }

            return recommValue;
        }
    }
}
