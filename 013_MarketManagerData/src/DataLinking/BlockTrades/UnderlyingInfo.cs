/*
 * Collects the type, maturity, strike and class of one underlying instrument from pushed fields,
 * together with a security type supplied by the caller. Update stores the readable values, raises
 * Changed once if anything was written or the security type changed, and reports whether the
 * values needed for that security type are present.
 */
using System;
using MarketManager.Data.Common;
using MarketManager.Data.Fields;
using MarketManager.Core;

namespace MarketManager.Data.DataLinking.BlockTrades
{
	public class UnderlyingInfo
	{
		private const string traceClassId = "UnderlyingInfo";

		/// <summary>
		/// Field ids requested for the underlying and matched in Update; FieldIds exposes them to
		/// subscribers.
		/// </summary>
		private const string fieldIdType = "386";
		private const string fieldIdMaturity = "149";
		private const string fieldIdStrike = "95";
		private const string fieldIdClass = "96";

		private static string[] fieldIds;

		static UnderlyingInfo()
		{
			fieldIds = new string[] {
				fieldIdType,
				fieldIdStrike,
				fieldIdMaturity,
				fieldIdClass};
		}

		public readonly string Instrument;

		public UnderlyingInfo(string instrument)
		{
			// Null or empty instruments are rejected, so Instrument is always non-empty.
			if (string.IsNullOrEmpty(instrument))
				throw new ArgumentNullException("instrument");
			this.Instrument = instrument;
		}

		public event EventHandler Changed;
		private void OnChanged()
		{
			if (Changed != null)
			{
				try
				{
					Changed(this, EventArgs.Empty);
				}
				catch (Exception ex)
				{
					AppUtils.Logger.Error(ex);
				}
			}
		}

		internal static string[] FieldIds
		{
			get
			{
				return fieldIds;
			}
		}

		private string TraceInstanceId
		{
			get
			{
				return this.Instrument;
			}
		}


		private SecType secType = SecType.None;
		public SecType SecType
		{
			get
			{
				return secType;
			}
		}

		private string @class;
		public string Class
		{
			get
			{
				return @class;
			}
		}

		private string type;
		public string Type
		{
			get
			{
				return type;
			}
		}

		private DateTime? maturity;
		public DateTime? Maturity
		{
			get
			{
				return maturity;
			}
		}

		private double? strike;
		public double? Strike
		{
			get
			{
				return strike;
			}
		}

		/// <summary>
		/// Options need type, maturity and strike, and futures only a maturity. Class is not
		/// checked, and every other security type, including None, counts as incomplete.
		/// </summary>
		public bool HasAllValues
		{
			get
			{
				switch (secType)
				{
					case SecType.Option: return ((type != null) && (maturity.HasValue) && (strike.HasValue));
					case SecType.Future: return maturity.HasValue;
					default: return false;
				}
			}
		}

		public bool Update(SecType secType, FieldList fieldList)
		{
			bool changed = false;
			// The security type is always overwritten, and a change to it alone is enough to raise
			// Changed.
			changed = secType != this.secType;
			this.secType = secType;

			foreach (Field field in fieldList)
			{
				// Fields with other ids are skipped. Because FieldHelper returns true whenever it
				// writes a value, changed also becomes true when the new value equals the stored
				// one.
				switch (field.MetaData.Id)
				{
					case fieldIdClass:
						{
							changed |= FieldHelper.SetValue(field, ref this.@class);
							break;
						}
					case fieldIdType:
						{
							changed |= FieldHelper.SetValue(field, ref this.type);
							break;
						}
					case fieldIdMaturity:
						{
							changed |= FieldHelper.SetValue(field, ref this.maturity);
							break;
						}
					case fieldIdStrike:
						{
							changed |= FieldHelper.SetValue(field, ref this.strike);
							break;
						}
				}
			}

			if (changed)
			{
				this.OnChanged();
			}

			// The return value reports completeness, not change; UnderlyingDictionary uses it to
			// decide when to unsubscribe.
			return HasAllValues;
		}
	}
}
