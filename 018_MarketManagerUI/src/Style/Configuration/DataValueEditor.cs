/*
 * Drop-down editor for a single DataValue. It labels the value with the translation of its
 * upper-cased type-and-value key, or of the key of the IndicatorDataValue that the series'
 * indicator maps it to.
 */
using System;
using System.Windows.Forms;

using Raldator.Common.Data;

using MarketManager.Core;

namespace MarketManager.Ui.Style.Configuration
{
  /// <summary>
  /// Dient zur Eingabe eines Werts aus einem Enumerationstyp vom Type DataValue.
  /// </summary>
  public class DataValueEditor : DropDownEditorBase<DataValue>
  {
    protected override string GetDisplayText(DataValue value)
    {
      string key = (value.GetType().Name + "_" + value.ToString()).ToUpper();
      Series series = null;
      if (this.PropertyData != null)
      {
        series = series = ((this.PropertyData.Instance as SeriesSubStyle).Series);
      }
      if (series != null && series.Indicator != null)
      {
        IndicatorDataValue indicatorValue;
        if (series.Indicator.GetOutputDataValueMapping().TryGetValue(value, out indicatorValue))
        {
          key = (indicatorValue.GetType().Name + "_" + indicatorValue.ToString()).ToUpper();
        }
      }
      return AppUtils.Translations[key];
    }

    public override PropertyData PropertyData
    {
      set
      {
        base.PropertyData = value;
        // The self-assignment runs the base Values setter again once the new PropertyData, and
        // with it the series used for labels, is in place.
        Values = Values;
      }
      get
      {
        return base.PropertyData;
      }
    }
  }
}
