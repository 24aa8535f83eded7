/*
 * Holds an instrument's analyst recommendation counts for five levels from strong sell to strong
 * buy and derives totals, shares and a weighted score from them. Assigning Value replaces the raw
 * dictionary and recomputes every derived field in one pass, so all getters read cached numbers.
 * Any value that is not a Dictionary<Recommendation, int> clears the counts and marks the field
 * invalid, and ToString then yields an empty string.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using static MarketManager.Data.Web.XmlInterface.GeneratedByXsd.RSC_Finder;

namespace MarketManager.Data.Fields
{
  /// <summary>
  /// Verwaltet aggregierte Empfehlungen (Anzahl je Empfehlungsstufe).
  /// </summary>
  public class AggregatedRecommendationsField : Field
  {
    #region Internals

    /// <summary>
    /// The dictionary last assigned through Value, returned as is by the getter; null after a
    /// non-dictionary assignment.
    /// </summary>
    Dictionary<Recommendation, int> rawData;

    int strongSellAbsolute;
    int sellAbsolute;
    int holdAbsolute;
    int buyAbsolute;
    int strongBuyAbsolute;
    int count;
    double average;

    #endregion

    #region Construction

    internal AggregatedRecommendationsField(FieldMetaData metaData, string instrument)
      : base(metaData, instrument)
    {
      // Only metadata typed as Object is accepted, because the value is a dictionary rather than a
      // scalar.
      if (MetaData.DataType != FieldDataType.Object)
        throw new ArgumentNullException("metaData", "Wrong DataType.");
    }

    #endregion

    #region Data fields

    public int StrongSellAbsolute { get { return strongSellAbsolute; } }
    public int SellAbsolute { get { return sellAbsolute; } }
    public int HoldAbsolute { get { return holdAbsolute; } }
    public int BuyAbsolute { get { return buyAbsolute; } }
    public int StrongBuyAbsolute { get { return strongBuyAbsolute; } }

    public int Count { get { return count; } }

    /// <summary>
    /// Share of all counted recommendations for each level, e.g. 3 buys out of 6 gives 0.5; 0 when
    /// nothing was counted, which avoids a division by zero.
    /// </summary>
    public float StrongSellRelative { get { return count > 0 ? strongSellAbsolute / (float)count : 0; } }
    public float SellRelative { get { return count > 0 ? sellAbsolute / (float)count : 0; } }
    public float HoldRelative { get { return count > 0 ? holdAbsolute / (float)count : 0; } }
    public float BuyRelative { get { return count > 0 ? buyAbsolute / (float)count : 0; } }
    public float StrongBuyRelative { get { return count > 0 ? strongBuyAbsolute / (float)count : 0; } }

    public double Average { get { return average; } }

    #endregion

    #region Field implementation

    [XmlIgnore]
    public override object Value
    {
      get { return rawData; }
      set 
      { 
        // Reset ...
        rawData = null;
        strongSellAbsolute = 0;
        sellAbsolute = 0;
        holdAbsolute = 0;
        buyAbsolute = 0;
        strongBuyAbsolute = 0;
        count = 0;
        average = 0;

        // Levels missing from the dictionary keep their count of 0; only these five keys are read,
        // so count is their sum.
        if (value is Dictionary<Recommendation, int>)
        {
          rawData = value as Dictionary<Recommendation, int>;

          int i;
          if (rawData.TryGetValue(Recommendation.StrongSell, out i))
            strongSellAbsolute = i;
          if (rawData.TryGetValue(Recommendation.Sell, out i))
            sellAbsolute = i;
          if (rawData.TryGetValue(Recommendation.Hold, out i))
            holdAbsolute = i;
          if (rawData.TryGetValue(Recommendation.Buy, out i))
            buyAbsolute = i;
          if (rawData.TryGetValue(Recommendation.StrongBuy, out i))
            strongBuyAbsolute = i;

          count = strongSellAbsolute + sellAbsolute + holdAbsolute + buyAbsolute + strongBuyAbsolute;

          if (count > 0)
          {
            // The levels map onto -1, -0.5, 0, 0.5 and 1: with 2 strong sells, 1 hold and 3 buys,
            // sum = -2 + 1.5 = -0.5 and average = -0.5 / 6 ≈ -0.083. With count 0 the average
            // stays 0.
            double sum = -1.0d * strongSellAbsolute + -0.5 * sellAbsolute + 0.0 * holdAbsolute + 
              0.5 * buyAbsolute + 1.0 * strongBuyAbsolute;
            average = sum / count;
          }

          hasValidValue = true;
        }
        else
          hasValidValue = false;
      }
    }

    /// <summary>
    /// Joins the five counts and the average with '/', e.g. "2/0/1/3/0/-0.08"; the average has two
    /// decimals in the current culture's number format.
    /// </summary>
    public override string ToString()
    {
      if (HasValidValue)
      {
        char c = '/';
        StringBuilder result = new StringBuilder();

        result.Append(strongSellAbsolute.ToString());
        result.Append(c);
        result.Append(sellAbsolute.ToString());
        result.Append(c);
        result.Append(holdAbsolute.ToString());
        result.Append(c);
        result.Append(buyAbsolute.ToString());
        result.Append(c);
        result.Append(strongBuyAbsolute.ToString());
        result.Append(c);
        result.Append(average.ToString("0.00"));

        return result.ToString();
      }
      else
        return string.Empty;
    }

    #endregion
  }
}
