/*
 * Drop-down editor for an array of DataValue entries. It shows the array as a comma-separated list
 * of translated names and compares arrays element by element.
 */
using System;
using System.Text;
using System.Windows.Forms;

using Raldator.Common.Data;

using MarketManager.Core;

namespace MarketManager.Ui.Style.Configuration
{
  /// <summary>
  /// Dient zur Eingabe eines Zeichenattributs.
  /// </summary>
  public class DataValueArrayEditor : DropDownEditorBase<DataValue[]>
  {
    protected override string GetDisplayText(DataValue[] value)
    {
      StringBuilder builder = new StringBuilder();
      string key = string.Empty;
      Series series = null;
      if (PropertyData != null)
      {
        series = (PropertyData.Instance as SeriesSubStyle).Series;
      }
      for (int i = 0; i < value.Length; i++)
      {
        if (builder.Length > 0)
        {
          builder.Append(", ");
        }
        // The key is the type name and the value joined by an underscore, then upper-cased. If the
        // series' indicator maps the value to an IndicatorDataValue, that value's key is used
        // instead. The separator is added only before the second and later entries, so two entries
        // give "first, second".
        key = (value[i].GetType().Name + "_" + value[i].ToString()).ToUpper();
        if (series != null && series.Indicator != null)
        {
          IndicatorDataValue indicatorValue;
          if (series.Indicator.GetOutputDataValueMapping().TryGetValue(value[i], out indicatorValue))
          {
            key = (indicatorValue.GetType().Name + "_" + indicatorValue.ToString()).ToUpper();
          }
        }
        builder.Append(AppUtils.Translations[key]);
      }
      return builder.ToString();
    }

    protected override bool ValuesEqual(DataValue[] lhs, DataValue[] rhs)
    {
      // Two nulls are equal and one null is not. Otherwise both arrays need the same length and
      // equal entries at every index.
      if (lhs == null || rhs == null)
      {
        if (lhs == null && rhs == null)
        {
          return true;
        }
        return false;
      }
      if (lhs.Length == rhs.Length)
      {
        for (int i = 0; i < lhs.Length; i++)
        {
          if (lhs[i] != rhs[i])
          {
            return false;
          }
        }
        return true;
      }
      return false;
    }

    /// <summary>
    /// Setzt bzw. gibt die PropertyData.
    /// </summary>
    public override PropertyData PropertyData
    {
      set
      {
        base.PropertyData = value;
        // Reassigning Values to itself runs the base setter again once the new PropertyData is in
        // place, whose Series GetDisplayText reads.
        Values = Values;
      }

      get
      {
        return base.PropertyData;
      }
    }
  }
}
