/*
 * Describes performance fields computed from a PerformanceParameter and exposes its mode, relative
 * start and date range. The id comes from the parameter: historic parameters use
 * HistFieldProvider.HistoricFieldMetaData's id, others the dynamic prefix plus the parameter's own
 * id. PerfFieldMetaData adds a display title and looks up or registers instances in a
 * FieldMetaDataDict, so callers reuse whatever is stored under an id.
 */
using MarketManager.Core;
using System;

namespace MarketManager.Data.Fields
{
	public class PerfBaseFieldMetaData : FieldMetaData
	{
		private PerformanceParameter perfParameter;

		public PerformanceParameter PerfParameter => perfParameter;

		public bool CurrentDay => perfParameter.IsCurrentDay;

		public PerfMode Mode => perfParameter.Mode;

		public string RelativStart => perfParameter.RelativeStartKey;

		public PerfBaseFieldMetaData(PerformanceParameter perfParameter, string title, string providerId, FieldDataType fieldDataType)
			: base(GetId(perfParameter), providerId, title, "", "", fieldDataType, false, false)
		{
			this.perfParameter = perfParameter;
		}

		public static string GetId(PerformanceParameter perfParameter)
		{
            if (!perfParameter.IsHistoricField)
				return PerformanceFieldUtils.DynamicFieldIdPrefix + " " + perfParameter.GetId();
            else
				return HistFieldProvider.HistoricFieldMetaData.GetId(perfParameter, false);
		}

		public DateTime GetFromDate()
		{
			return perfParameter.GetStartDate();
		}

		public DateTime GetToDate()
		{
			return perfParameter.GetEndDate();
		}

		public override bool IsDynamic => true;
	}

	public class PerfFieldMetaData : PerfBaseFieldMetaData
	{
		public override string IdPrefix => PerformanceFieldUtils.DynamicFieldIdPrefix;

		private PerfFieldMetaData(PerformanceParameter perfParameter)
			: base(perfParameter, GetTitle(perfParameter), "performanceProvider", FieldDataType.Double)
		{
		}

		/// <summary>
		/// The dates are cut to their Date part, so the time of day never reaches the id.
		/// </summary>
		private static string GetId(DateTime timeStampFrom, DateTime timeStampTo, PerfMode mode)
		{
			return string.Join(" ", PerformanceFieldUtils.DynamicFieldIdPrefix, timeStampFrom.Date.ToString("yyyyMMdd"), timeStampTo.Date.ToString("yyyyMMdd"), ((int)mode).ToString());
		}

		public static string GetTitle(PerformanceParameter perfParameter)
		{
			// A title takes one of three forms. For an end offset on the current day, it is the
			// translated Performance label, then the offset, then one short label for each set
			// mode flag. For absolute start and end dates, it is the two date titles joined by a
			// hyphen. Otherwise it is the raw parameter id. Each short label is followed by a
			// space, so with Dividends and Percentage set the title ends in both labels and a
			// trailing space.
			if (perfParameter.IsOffsetedEnd && perfParameter.IsCurrentDay)
			{
				string text = AppUtils.Translations["PerfFieldMetaData.Performance"] + " " + perfParameter.EndOffset;
				if (perfParameter.Mode != 0)
				{
					text += " ";
				}
				if ((perfParameter.Mode & PerfMode.Dividends) == PerfMode.Dividends)
				{
					text = text + AppUtils.Translations["PerfFieldMetaData.Dividens short"] + " ";
				}
				if ((perfParameter.Mode & PerfMode.Percentage) == PerfMode.Percentage)
				{
					text = text + AppUtils.Translations["PerfFieldMetaData.Percentage short"] + " ";
				}
				if ((perfParameter.Mode & PerfMode.Factors) == PerfMode.Factors)
				{
					text = text + AppUtils.Translations["PerfFieldMetaData.CorporateActions short"] + " ";
				}
				return text;
			}
			if (perfParameter.IsEndDateAbsolute && perfParameter.IsStartDateAbsolute)
			{
				return perfParameter.GetStartTitle() + "-" + perfParameter.GetEndTitle();
			}
			return perfParameter.GetId();
		}

		internal static bool IsDynamicFieldId(string fieldId)
		{
			// A pure prefix test; a null id throws NullReferenceException.
			return fieldId.StartsWith(PerformanceFieldUtils.DynamicFieldIdPrefix);
		}

		public static PerfFieldMetaData GetFieldMetaData(FieldMetaDataDict metaData, PerformanceParameter perfParameter)
		{
            // The instance is built first only so its Id can be used for the lookup.
            PerfFieldMetaData perfFieldMetaData = new PerfFieldMetaData(perfParameter);
			FieldMetaData value;
			if (metaData.TryGetValue(perfFieldMetaData.Id, out value, false))
			{
				// If a different metadata type was stored under the same id, the new instance is
				// returned without being registered.
				return value as PerfFieldMetaData ?? perfFieldMetaData;
			}
			metaData.Add(perfFieldMetaData);
			return perfFieldMetaData;
		}

		public static PerfFieldMetaData GetFieldMetaData(FieldMetaDataDict metaData, string fieldId)
		{
			FieldMetaData value;
			if (metaData.TryGetValue(fieldId, out value, false))
			{
				// Unlike the overload above, another metadata type stored under this id makes this
				// cast throw InvalidCastException.
				return (PerfFieldMetaData)value;
			}
			// On a miss, the field id itself goes to the PerformanceParameter constructor, and the
			// new instance is registered.
			PerfFieldMetaData perfFieldMetaData = new PerfFieldMetaData(new PerformanceParameter(fieldId));
			metaData.Add(perfFieldMetaData);
			return perfFieldMetaData;
		}
	}
}
