/*
 * Keeps a table of valuta keys mapped to IHandleValutaRequest entries, fills in their valuta dates
 * from field updates and raises events when those dates change. The table is built on first use,
 * either through the HandleValutaRequests getter or when CheckInInterpolationRequest takes the
 * counter from 0 to 1. It is torn down when CheckOutInterpolationRequest brings the counter back
 * to 0. Building it subscribes field "141" of each configured valuta instrument through the base
 * FieldsConsumer and adds generated entries for 30M and for 6Y through 99Y, dated from today.
 * OnFieldCacheChanged copies incoming "141" dates into the matching entries; ValutaValueChanged
 * fires only once OnRecapReceived has set recapReceived.
 */
using System;
using System.Data;
using MarketManager.Data.Common;
using System.Collections.Generic;

namespace MarketManager.Data.Fields
{
	internal class PrognosisHandleValuta : FieldsConsumer
	{
		//Fieldconsumer for all valuta instruments in interpolation
		private Dictionary<string, IHandleValutaRequest> handleValutaRequests;
		/// <summary>
		/// Lazy getter: a null table triggers InitHandleValutaRequests, so reading this property
		/// after ReleaseValutaRequests rebuilds and resubscribes the table without changing
		/// interpolationRequestCounter.
		/// </summary>
		internal Dictionary<string, IHandleValutaRequest> HandleValutaRequests
		{
			get
			{
				if (handleValutaRequests == null)
					InitHandleValutaRequests();
				return handleValutaRequests;
			}
		}

		/// <summary>
		/// Instruments subscribed during InitHandleValutaRequests, kept without duplicates;
		/// OnFieldCacheChanged uses it as a filter before scanning the whole table.
		/// </summary>
		private List<string> reqestedValutaInstruments;

		private ValutaToValutaInstrumentsDict valutaInstrumentsDict;

		private ValutaInterpolationFieldProvider provider;

		public event EventHandler ValutaValueChanged;
		public event EventHandler ValutaRequestCompleted;

		/// <summary>
		/// Number of interpolation requests currently checked in; the table is built while this is
		/// above zero.
		/// </summary>
		private int interpolationRequestCounter;

		#region IHandleValutaRequest methods

		/// <summary>
		/// Reads the backing field directly rather than the lazy property, so it relies on the
		/// table having been built; an unknown key gives null.
		/// </summary>
		public IHandleValutaRequest GetValutaInfoAtKey(string valutaKey)
		{
			IHandleValutaRequest valutaRequest;
			handleValutaRequests.TryGetValue(valutaKey, out valutaRequest);
			return valutaRequest;
		}

		/// <summary>
		/// Walks the dictionary to the entry at that position in enumeration order; negative or
		/// too-large indexes give null. For example, index 2 stops on the third pair enumerated.
		/// </summary>
		public IHandleValutaRequest GetValutaInfoAtIndex(int index)
		{
			if (index <= -1 || index >= handleValutaRequests.Count)
				return null;

			IHandleValutaRequest valutaRequest = null;
			int i = -1;
			foreach (KeyValuePair<string, IHandleValutaRequest> valutaRequestPair in handleValutaRequests)
			{
				i++;
				if (i == index)
				{
					valutaRequest = valutaRequestPair.Value;
					break;
				}
			}

			return valutaRequest;
		}

		/// <summary>
		/// Linear scan that returns the first entry whose ValutaInstrument equals the argument, or
		/// null when none does.
		/// </summary>
		public IHandleValutaRequest GetValutaInfoAtValutaInstrument(string valutaInstrument)
		{
			IHandleValutaRequest valutaRequest = null;
			foreach (KeyValuePair<string, IHandleValutaRequest> valutaRequestPair in handleValutaRequests)
			{
				if (valutaRequestPair.Value.ValutaInstrument.Equals(valutaInstrument))
				{
					valutaRequest = valutaRequestPair.Value;
					break;
				}
			}
			return valutaRequest;
		}

		#endregion

		//this class mimic the behavior of the hidden handelvaluta from the excel sheet, this is a
		//basic interpolation input
		public PrognosisHandleValuta(DataContext context, ValutaInterpolationFieldProvider interpolationProvider)
			: base(context, interpolationProvider.FieldServer, false)
		{
			provider = interpolationProvider;
			reqestedValutaInstruments = new List<string>();
			valutaInstrumentsDict = new ValutaToValutaInstrumentsDict();
		}

		/// <summary>
		/// Each configuration row becomes a HandleValutaRequest keyed by its ValutaId and tied to
		/// its parent valuta key, and field "141" of its instrument is collected. Clear and
		/// SuspendAddRemove run before any field is added, and ResumeAddRemove runs only after the
		/// generated entries. Dictionary.Add throws on a repeated key, so a ValutaId that appears
		/// twice, or one equal to a generated key such as "6Y", stops the build.
		/// </summary>
		private void InitHandleValutaRequests()
		{
			handleValutaRequests = new Dictionary<string, IHandleValutaRequest>();

			Clear();
			SuspendAddRemove();

			List<Field> fieldList = new List<Field>();
			foreach (KeyValuePair<string, List<DataRow>> valutaPair in valutaInstrumentsDict.ValutaToValutaInstrumentsTable)
			{
				foreach (DataRow valutaInstrument in valutaPair.Value)
				{
					string valutaId = valutaInstrument["ValutaId"].ToString();
					string instrument = valutaInstrument["Instrument"].ToString();
					HandleValutaRequest handleValuta = new HandleValutaRequest(valutaPair.Key, instrument);
					handleValutaRequests.Add(valutaId, handleValuta);
					fieldList.Add(provider.FieldCache[instrument, "141"]);
					if (!reqestedValutaInstruments.Contains(instrument))
						reqestedValutaInstruments.Add(instrument);

				}
			}
			Add(fieldList);
			//Init next time related valutas, but not all are actually used, expanded like the json call "6Y..99Y"

			handleValutaRequests.Add("30M", new HandleValutaRequestGen("30M", "", DateTime.Today.AddMonths(30)));
			// Generated dates are computed from DateTime.Today when the table is built and stay
			// fixed until the next rebuild.
			handleValutaRequests.Add("6Y", new HandleValutaRequestGen("6Y", "", DateTime.Today.AddYears(6)));
			handleValutaRequests.Add("7Y", new HandleValutaRequestGen("7Y", "", DateTime.Today.AddYears(7)));
			handleValutaRequests.Add("8Y", new HandleValutaRequestGen("8Y", "", DateTime.Today.AddYears(8)));
			handleValutaRequests.Add("9Y", new HandleValutaRequestGen("9Y", "", DateTime.Today.AddYears(9)));
			handleValutaRequests.Add("10Y", new HandleValutaRequestGen("10Y", "", DateTime.Today.AddYears(10)));
			handleValutaRequests.Add("12Y", new HandleValutaRequestGen("12Y", "", DateTime.Today.AddYears(12)));
			handleValutaRequests.Add("15Y", new HandleValutaRequestGen("15Y", "", DateTime.Today.AddYears(15)));
			handleValutaRequests.Add("20Y", new HandleValutaRequestGen("20Y", "", DateTime.Today.AddYears(20)));
			handleValutaRequests.Add("25Y", new HandleValutaRequestGen("25Y", "", DateTime.Today.AddYears(25)));
			handleValutaRequests.Add("30Y", new HandleValutaRequestGen("30Y", "", DateTime.Today.AddYears(30)));
			handleValutaRequests.Add("40Y", new HandleValutaRequestGen("40Y", "", DateTime.Today.AddYears(40)));
			handleValutaRequests.Add("50Y", new HandleValutaRequestGen("50Y", "", DateTime.Today.AddYears(50)));
			// Adds the 49 keys 51Y through 99Y; together with the twelve fixed year keys above and
			// 30M, that gives 62 generated entries.
			for (int i = 51; i <= 99; i++)
			{
				handleValutaRequests.Add(i.ToString() + "Y", new HandleValutaRequestGen(i.ToString() + "Y", "", DateTime.Today.AddYears(i)));
			}

			ResumeAddRemove();
		}

		private bool IsHandleValutaConsistent()
		{
			return true;
		}

		#region fieldconsumer
		protected virtual void OnValutaValueChanged()
		{
			if (ValutaValueChanged != null)
				ValutaValueChanged(this, EventArgs.Empty);
		}

		// RecapReceived 
		protected override void OnRecapReceived()
		{
			// recapReceived is set after the base handler runs, so date changes from then on raise
			// ValutaValueChanged; dates that arrive before the recap are stored without an event.
			base.OnRecapReceived();
			recapReceived = true;
			//ValutaRequest has completed
			if (ValutaRequestCompleted != null)
				ValutaRequestCompleted(this, EventArgs.Empty);
		}


		private bool recapReceived = false;

		// react on field updates
		protected override void OnFieldCacheChanged(object sender, FieldCache.FieldCacheChangedEventArgs e)
		{
			base.OnFieldCacheChanged(sender, e);

			// Updates that arrive while the table is released are ignored once the base has
			// handled them.
			if (handleValutaRequests == null)
				return;

			// all: updates and initial
			foreach (KeyValuePair<string, FieldList> instrument in e.Fields)
			{
				// case 1) Instrument is a valuta instrument
				if (reqestedValutaInstruments.Contains(instrument.Key))
				{
					// Every entry that shares the instrument is updated, because several valuta
					// keys can map to one instrument.
					foreach (IHandleValutaRequest handleValutaRequest in handleValutaRequests.Values)
					if (handleValutaRequest.ValutaInstrument.Equals(instrument.Key))
					{
						foreach (Field field in (List<Field>)instrument.Value)
						{
							// id for valuta date
							if (field.MetaData.Id == "141" && field.HasValidValue && field.IsDateTimeValue)
							{
								// now set date value
								DateTime currValutaDate = field.DateTimeValue;
								// Only a date that differs is stored and reported, so repeated
								// identical updates raise no event.
								if (!handleValutaRequest.Valuta.Equals(currValutaDate))
								{
									handleValutaRequest.Valuta = currValutaDate;
									if (recapReceived)
										OnValutaValueChanged();
								}
							}
						}
					}
				}
			}
		}

		#endregion

		/// <summary>
		/// Only the first check-in builds the table; later check-ins only count.
		/// </summary>
		internal void CheckInInterpolationRequest()
		{
			interpolationRequestCounter++;
			if (interpolationRequestCounter == 1)
				InitHandleValutaRequests();
		}

		/// <summary>
		/// The check-out that brings the count to zero releases the table.
		/// </summary>
		internal void CheckOutInterpolationRequest()
		{
			interpolationRequestCounter--;
			if (interpolationRequestCounter == 0)
				ReleaseValutaRequests();
		}


		/// <summary>
		/// Only HandleValutaRequest entries were subscribed, so only those are released from the
		/// field server; generated entries are skipped. Nulling the table makes the next property
		/// read or check-in rebuild it.
		/// </summary>
		private void ReleaseValutaRequests()
		{
			if (handleValutaRequests != null)
			{
				foreach (KeyValuePair<string, IHandleValutaRequest> request in handleValutaRequests)
				{
					// case 1) Instrument is a valuta instrument
					if (request.Value is HandleValutaRequest)
						provider.FieldServer.Release(this, request.Value.ValutaInstrument);
				}
				reqestedValutaInstruments.Clear();
				handleValutaRequests.Clear();
				handleValutaRequests = null;
			}
		}
	}

}
