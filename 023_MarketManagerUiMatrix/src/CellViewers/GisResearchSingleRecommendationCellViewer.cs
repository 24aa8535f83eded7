/*
 * Turns a research recommendation into a trend value for TrendCellViewer. GIS_ResearchFinder
 * parses the field text, and then buy maps to 2, sell to -2 and indifferent to 0.
 */
using System;
using Raldator.Gdi;
using MarketManager.Data.Fields;
using MarketManager.Ui.Look;
using MarketManager.Ui.Matrix.BaseComponents;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;

namespace MarketManager.Ui.Matrix.CellViewers
{
	/// <summary>
	/// Summary description for ResearchSingleRecommendationCellViewer.
	/// </summary>
	public class GisResearchSingleRecommendationCellViewer : TrendCellViewer
	{
		public GisResearchSingleRecommendationCellViewer(Painters painter):base(painter)
		{
		}

		protected override double GetTrendValue(MatrixCell cell)
		{
			Field field = cell.Value as Field;
			// NaN signals no trend. It is returned for a missing or invalid field, for an unmapped
			// recommendation, and when parsing throws.
			if (field == null || !field.HasValidValue) return double.NaN;

			GIS_ResearchFinder.Recommendation recommendation = GIS_ResearchFinder.Recommendation.indifferent;
			// Any exception from the lookup is caught and turned into NaN, so a malformed value
			// does not throw out of the trend calculation.
			try
            {
				recommendation = GIS_ResearchFinder.GetRecommendation(field.ToString());
				
				switch (recommendation)
				{
					case GIS_ResearchFinder.Recommendation.indifferent:
						return 0;
					case GIS_ResearchFinder.Recommendation.buy:
						return 2;
					case GIS_ResearchFinder.Recommendation.sell:
						return -2;
					default:
						return double.NaN;
				}
			}
			catch(Exception)
			{
				return double.NaN;	
			}
		}
	}
}
