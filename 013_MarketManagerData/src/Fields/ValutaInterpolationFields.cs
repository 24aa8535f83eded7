/*
 * Reads the valuta interpolation configuration from
 * ValutaInterpolationFieldProvider.ValutaInterpolationData. ValutaDict lists the valuta keys, and
 * ValutaToValutaInstrumentsDict maps each key to its instrument rows through a data relation.
 * HandleValutaRequest holds one key, its instrument and the last valuta date received. Any failure
 * while reading is rethrown as CorruptedConfigFileException, with the original exception as inner.
 */
using System.Collections.Generic;
using System.Data;
using MarketManager.Data.Xml.Schemes;
using System;
using MarketManager.Data.Common;
using MarketManager.Core;

namespace MarketManager.Data.Fields
{
	#region Valuta
	public class ValutaDict
	{
		public List<string> ValutasList { get { return valutasList; } }
		/// <summary>
		/// Keys in the table's row order; duplicate keys are kept.
		/// </summary>
		private List<string> valutasList = new List<string>();

		public ValutaDict()
		{
			ValutaInterpolation valutaInterpolationSchema = ValutaInterpolationFieldProvider.ValutaInterpolationData;
			try
			{
				foreach (ValutaInterpolation.ValutaRow valutaRow in valutaInterpolationSchema.Valuta.Rows)
				{
					valutasList.Add(valutaRow.Key);
				}
			}
			catch (Exception e)
			{
				throw new CorruptedConfigFileException("ValutaInterpolation.xml", "Failed to interpret broken date file.", e);
			}
		}
	}
	#endregion

	#region ValutaToValutaIntrumentsDict
	public class ValutaToValutaInstrumentsDict
	{
		public Dictionary<string, List<DataRow>> ValutaToValutaInstrumentsTable { get { return valutaToValutaInstrumentsTable; } }
		private Dictionary<string, List<DataRow>> valutaToValutaInstrumentsTable = new Dictionary<string, List<DataRow>>();


		public ValutaToValutaInstrumentsDict()
		{
			ValutaInterpolation valutaInterpolationSchema = ValutaInterpolationFieldProvider.ValutaInterpolationData;
			try
			{
				// Bind relation 
				DataRelation valutaToValutaInstrumentsRelation;
				// The relation is added to the shared dataset once and reused by later instances,
				// because adding a relation under a name that already exists would throw.
				if (!valutaInterpolationSchema.Relations.Contains("VALUTA_TO_VALUTAINSTRUMENT"))
					valutaToValutaInstrumentsRelation = valutaInterpolationSchema.Relations.Add("VALUTA_TO_VALUTAINSTRUMENT",
						valutaInterpolationSchema.Valuta.KeyColumn, valutaInterpolationSchema.ValutaInstrument.ValutaIdColumn);
				else
					valutaToValutaInstrumentsRelation = valutaInterpolationSchema.Relations["VALUTA_TO_VALUTAINSTRUMENT"];

				valutaToValutaInstrumentsTable.Clear();

				foreach (ValutaInterpolation.ValutaRow valutaRow in valutaInterpolationSchema.Valuta.Rows)
				{
					// A valuta row without instruments still gets an entry with an empty list. A
					// repeated valuta key makes Dictionary.Add throw, which surfaces as
					// CorruptedConfigFileException.
					DataRow[] valutaInstrumentRows = valutaRow.GetChildRows(valutaToValutaInstrumentsRelation);
					if (valutaInstrumentRows != null)
					{
						List<DataRow> valutaInstrumentList = new List<DataRow>();
						valutaInstrumentList.AddRange(valutaInstrumentRows);
						valutaToValutaInstrumentsTable.Add(valutaRow.Key, valutaInstrumentList);
					}
				}
			}
			catch (Exception e)
			{
				throw new CorruptedConfigFileException("ValutaInterpolation.xml", "Failed to interpret broken date file.", e);
			}
		}
	}
	#endregion

	#region HandleValutaRequest
	internal class HandleValutaRequest : IHandleValutaRequest
	{
		private string valutaKey;
		public string ValutaKey { get { return valutaKey; } }

		private string valutaInstrument;
		public string ValutaInstrument { get { return valutaInstrument; } }

		private DateTime cachedValuta;
		public DateTime Valuta
		{
			get { return cachedValuta; }
			set
			{
				if (cachedValuta != value)
				{
					cachedValuta = value;
				}
			}
		}

		internal HandleValutaRequest(string valutaKey, string valutaInstrument)
		{
			DateTime defaultValuta = DateTime.MinValue;
			// Starts at DateTime.MinValue, so the first real date from a field update counts as a
			// change.
			cachedValuta = defaultValuta.Date;
			this.valutaKey = valutaKey;
			this.valutaInstrument = valutaInstrument;
		}
	}
	#endregion
}
