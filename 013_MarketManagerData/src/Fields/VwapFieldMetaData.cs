using System;
using System.Linq;

namespace MarketManager.Data.Fields
{
	public class VwapFieldMetaData : FieldMetaData
	{
		const string dynamicFieldIdPrefix = "101997";
	
		VwapMode mode;
		string parameters = "";

		/// <summary>
		/// Only dynamic ids fill mode and parameters; any other id leaves mode at the enum's zero
		/// value and parameters empty.
		/// </summary>
		public VwapFieldMetaData(string fieldId, string providerId, string name, string description, FieldDataType fieldDataType)
			: base(fieldId, providerId, name, "", description, fieldDataType)
		{
			if (IsDynamicFieldId(fieldId))
			{
				this.mode = GetVwapMode(fieldId);
				this.parameters = GetParameterSet(fieldId);
			}
		}

		public VwapMode Mode
		{
			get { return this.mode; }
		}

		public string Parameters
		{
			get { return this.parameters; }
		}

		public override bool IsDynamic
		{
			get { return IsDynamicFieldId(this.Id); }
		}

		public static string GetTitle(string fieldId)
		{
			return GetVwapMode(fieldId).ToString();
		}

		/// <summary>
		/// Returns everything after the second space-separated token, rejoined with single spaces,
		/// so empty tokens from repeated spaces restore the original spacing: "101997 4 A B" gives
		/// "A B". Non-dynamic ids, or ids with only two tokens, give "".
		/// </summary>
		public static string GetParameterSet(string fieldId)
		{
			if (IsDynamicFieldId(fieldId))
			{
				string[] strIds = fieldId.Split(' ');
				if (strIds.Length > 2)
				{
					string parameterSet = "";
					for (int i = 2; i < strIds.Length; i++)
					{
						parameterSet += strIds[i];
						if (i + 1 < strIds.Length)
							parameterSet += " ";
					}

					return parameterSet;
				}
			}

			return "";
		}

		/// <summary>
		/// Checks the prefix without the trailing space that IsDynamicFieldId requires; a
		/// non-numeric second token makes int.Parse throw.
		/// </summary>
		public static VwapMode GetVwapMode(string fieldId)
		{
			string[] strIds = fieldId.Split(' ');
			if (strIds.Length > 1 && fieldId.StartsWith(dynamicFieldIdPrefix))
				return (VwapMode)int.Parse(strIds[1]);

			return VwapMode.Default;
		}

		public string GetParameterSet()
		{
			return VwapFieldMetaData.GetParameterSet(this.Id);
		}

		public static bool IsDynamicFieldId(string fieldId)
		{
			return fieldId.StartsWith(dynamicFieldIdPrefix + " ");
		}

		public bool IsDynamicFieldId()
		{
			return IsDynamicFieldId(this.Id);
		}

		public static string GetId(VwapMode mode, string parameters)
		{
			return string.Join(" ", new string[] { dynamicFieldIdPrefix, ((int)mode).ToString(), parameters });
		}

		/// <summary>
		/// Unknown ids are registered with a type taken from the mode: counts, volumes and status
		/// as Int, times as Time, and every other mode as Double.
		/// </summary>
		public static VwapFieldMetaData GetFieldMetaData(FieldMetaDataDict metaData, string fieldId)
		{
			FieldMetaData result;
			if(metaData.TryGetValue(fieldId, out result, false))
				return (VwapFieldMetaData)result;

			FieldDataType dataType;
			
			switch (GetVwapMode(fieldId))
			{
				case VwapMode.Transactions:
				case VwapMode.Volume:
				case VwapMode.VolumeFrom:
				case VwapMode.VolumeTo:
					dataType = FieldDataType.Int;
					break;
				case VwapMode.TimeFrom:
				case VwapMode.TimeTo:
					dataType = FieldDataType.Time;
					break;
				case VwapMode.Status:
					dataType = FieldDataType.Int;
					break;
				default:
					dataType = FieldDataType.Double;
					break;
			}

			VwapFieldMetaData fieldMetaData = new VwapFieldMetaData(fieldId, "VWAP", GetTitle(fieldId), "", dataType);
			metaData.Add(fieldMetaData);
			return fieldMetaData;
		}
	}
}
