using System;
using System.CodeDom;
using System.Collections.Generic;
using Raldator.Common.Data;
using MarketManager.Core;
using MarketManager.Data.Fields;
using MarketManager.Data.Web.XmlInterface;
using MarketManager.Data;

namespace MarketManager.Data.Web.CrossRates
{
	/// <summary>
	/// Implements CrossRate specific functionality for <see cref="AdditionalParametersHelper"/>.
	/// </summary>
	internal abstract class CrossRateHelperBase : AdditionalParametersHelper
	{
		/// <summary>
		/// Copies a complete DataSeries.
		/// </summary>
		/// <param name="dataSeriesSource">Source.</param>
		/// <param name="dataSeriesTarget">Target.</param>
		private delegate void CopyDataSeriesDelegate(IDataSeries dataSeriesSource, IDataSeries dataSeriesTarget);

		/// <summary>
		/// Handles one currency on the UI Thread.
		/// </summary>
		private delegate void HandleOneCurrencyDelegate();

		/// <summary>
		/// Merges two DataSeries.
		/// </summary>
		/// <param name="fromDataSeries">From DataSeries.</param>
		/// <param name="toDataSeries">To DataSeries.</param>
		/// <param name="dataSeries">Merged DataSeries.</param>
		private delegate void MergeDataSeriesDelegate(IDataSeries fromDataSeries, IDataSeries toDataSeries, IDataSeries dataSeries);

		/// <summary>
		/// The delegates are created once so that the same instances can be passed to BeginInvoke
		/// or called directly.
		/// </summary>
		private HandleOneCurrencyDelegate handleOneCurrencyDelegate;
		private CopyDataSeriesDelegate copyDataSeriesDelegate;
		private MergeDataSeriesDelegate mergeDataSeriesDelegate;

		/// <summary>
		/// FromCurrency (first currency of an instrument).
		/// May be null.
		/// </summary>
		protected ICurrency fromCurrency;
		
		/// <summary>
		/// ToCurrency (second currency of an instrument)
		/// May be null.
		/// </summary>
		protected ICurrency toCurrency;

		/// <summary>
		/// Intermediate currency, necessary for computing IntraCross rates.
		/// May be null.
		/// </summary>
		protected ICurrency intermediateCurrency;

		/// <summary>
		/// Currency conversion factor (one currency cross rates only changes the market unit but not the value).
		/// </summary>
		protected double oneCurrencyFactor;
		
		/// <summary>
		/// Calculation mode to use.
		/// </summary>
		protected CrossRateUtils.CrossRateCalculationMode calculationMode;

		/// <summary>
		/// Id for from DataSeries.
		/// </summary>
		protected string fromId;

		/// <summary>
		/// Id for to DataSeries.
		/// </summary>
		protected string toId;

		/// <summary>
		/// Indicates if the from DataSeries was filled.
		/// </summary>
		protected bool fromSeriesFilled;
		
		/// <summary>
		/// Indicates if the to DataSeries was filled.
		/// </summary>
		protected bool toSeriesFilled;
		
		/// <summary>
		/// The number of additional requests to perform.
		/// </summary>
		private int requestCount;

		/// <summary>
		/// Creates a new CrossRateHelperBase.
		/// </summary>
		/// <param name="parameters">Parameters.</param>
		protected CrossRateHelperBase(TimeSeriesParameters parameters) : base(parameters)
		{
			handleOneCurrencyDelegate = HandleOneCurrencyInternal;
			copyDataSeriesDelegate = CopyDataSeriesInternal;
			mergeDataSeriesDelegate = MergeDataSeriesInternal;

			string symbol, currency1, currency2;
			bool reversed;
			if(!CrossRateUtils.TryParseInstrument(parameters.Instrument, out symbol, out currency1, out currency2, out reversed))
			{
				// This should not happen.
				throw new ApplicationException("Invalid Instrument (not a crossrate).");
			}

			// This call fills fromCurrency, toCurrency, intermediateCurrency and oneCurrencyFactor
			// through their ref arguments.
			calculationMode = CrossRateUtils.GetCalculationMode(symbol, currency1, currency2, null, AppUtils.Currencies, ref fromCurrency, ref toCurrency, ref intermediateCurrency, ref oneCurrencyFactor);
			
			switch(calculationMode)
			{
				// There is nothing to request; the series is generated locally from
				// oneCurrencyFactor.
				case CrossRateUtils.CrossRateCalculationMode.OneCurrency:
					requestCount = 0;	// Handled later on the UI thread.
					break;

				case CrossRateUtils.CrossRateCalculationMode.OneCurrencyFromCurrencyAsIt:
				case CrossRateUtils.CrossRateCalculationMode.OneCurrencyFromCurrencyInverted:
				case CrossRateUtils.CrossRateCalculationMode.OneCurrencyToCurrencyAsIt:
				case CrossRateUtils.CrossRateCalculationMode.OneCurrencyToCurrencyInverted:
					requestCount = 1;
					break;

				// One request is made for each currency; both are merged once both are filled.
				case CrossRateUtils.CrossRateCalculationMode.TwoCurrencies:
					requestCount = 2;
					break;

				case CrossRateUtils.CrossRateCalculationMode.ThreeCurrencies:
					requestCount = 0;
					break;
				}
		}

		/// <summary>
		/// Gets a value indicating whether the request is a complete additional request and should not be automatically propagated
		/// to the input parameters series.
		/// </summary>
		public override bool IsCompleteAdditionalRequest => true;

		/// <summary>
		/// Gets the type of the helper.
		/// </summary>
		public override AdditionalParametersHelperType HelperType => AdditionalParametersHelperType.CrossRate;

		/// <summary>
		/// Gets the number of additional requests to perform.
		/// </summary>
		public override int RequestCount => this.requestCount;

		/// <summary>
		/// Compares two DataPoints by TimeStamp.
		/// </summary>
		/// <param name="fromDataPoint">First DataPoint.</param>
		/// <param name="toDataPoint">Second DataPoint.</param>
		/// <returns>0 if both DataPoints have the same TimeStamp, -1 if the first DataPoint is earlier than the second DataPoint, 1 if the second DataPoint is earlier than the first DataPoint.</returns>
		protected abstract int CompareDataPointTimeStamps(IDataPoint fromDataPoint, IDataPoint toDataPoint);

		/// <summary>
		/// Handles one currency.
		/// </summary>
		protected void HandleOneCurrencyInternal()
		{
			parameters.DataSeries.InnerValueMapping.Add(DataValue.Open, DataValue.High, DataValue.Low, DataValue.Close);
			// All four values carry the same constant factor, and volume is 0.
			double[] values = new double[]{oneCurrencyFactor, oneCurrencyFactor, oneCurrencyFactor, oneCurrencyFactor};

			// Both ends are cut to midnight before counting, so the count is a whole number of
			// days. A start and end three days apart give three points, at start, start+1 and
			// start+2; the end date itself gets none. If the end is not after the start, no points
			// are added.
			int days = (int)Math.Round((this.parameters.EndDateTime.Date - this.parameters.StartDateTime.Date).TotalDays);
			for(int i = 0; i < days; i++)
			{
				this.parameters.DataSeries.Add(this.parameters.DataSeries.CreateDataPoint(this.parameters.StartDateTime.AddDays(i), values, 0));
			}
		}

		/// <summary>
		/// Handles one currency on the UI thread.
		/// </summary>
		protected void HandleOneCurrency()
		{
			// BeginInvoke only queues the work on the UI thread, so this method can return before
			// the series is filled. Without a UI thread helper, or when FillDataSeriesSync is
			// false, the work runs on the calling thread.
			if(this.FillDataSeriesSync && UiThreadHelper.HasInstance)
			{
				UiThreadHelper.Instance.BeginInvoke(this.handleOneCurrencyDelegate, Array.Empty<object>());
			}
			else
			{
				this.handleOneCurrencyDelegate();
			}
		}

		/// <summary>
		/// Inverts a DataSeries.
		/// </summary>
		/// <param name="dataSeries">DataSeries.</param>
		protected void InvertDataSeries(IDataSeries dataSeries)
		{
			for(int i = 0; i < dataSeries.Count; i++)
			{
				IDataPoint dataPoint = dataSeries[i];
				double[] values = dataPoint.Values;
				for(int j = 0; j < values.Length; j++)
				{
					// This is double division, so a zero value yields Infinity instead of
					// throwing.
					values[j] = 1.0 / values[j];
				}
				dataSeries.Update(dataSeries.CreateDataPoint(dataPoint.TimeStamp, values, dataPoint.Volume));
			}
		}

		/// <summary>
		/// Applies a factor of a DataSeries.
		/// </summary>
		/// <param name="dataSeries">DataSeries.</param>
		/// <param name="factor">Factor.</param>
		protected void ApplyCurrencyFactor(IDataSeries dataSeries, double factor)
		{
			for(int i = 0; i < dataSeries.Count; i++)
			{
				IDataPoint dataPoint = dataSeries[i];
				// Only points stamped strictly before EndDateTime are scaled; later points keep
				// their values.
				if(dataPoint.TimeStamp < this.parameters.EndDateTime)
				{
					double[] values = dataPoint.Values;
					for(int j = 0; j < values.Length; j++)
					{
						values[j] = values[j] * factor;
					}

					dataSeries.Update(dataSeries.CreateDataPoint(dataPoint.TimeStamp, values, dataPoint.Volume));
				}
			}
		}

		/// <summary>
		/// Merges two DataSeries.
		/// </summary>
		/// <param name="fromDataSeries">From DataSeries.</param>
		/// <param name="toDataSeries">To DataSeries.</param>
		/// <param name="dataSeries">Merged DataSeries.</param>
		protected void MergeDataSeriesInternal(IDataSeries fromDataSeries, IDataSeries toDataSeries, IDataSeries dataSeries)
		{
			// The factor is applied before any inversion, and the order matters. With a value of 2
			// and a factor of 100, scaling then inverting gives 1/200 = 0.005, while inverting
			// then scaling would give 50. Both source series are changed in place, so each must
			// pass through here only once.
			if(this.fromCurrency.Factor != 1.0)
			{
				ApplyCurrencyFactor(fromDataSeries, fromCurrency.Factor);
			}

			if(this.toCurrency.Factor != 1.0)
			{
				ApplyCurrencyFactor(toDataSeries, toCurrency.Factor);
			}

			if(!this.fromCurrency.Direct)
			{
				InvertDataSeries(fromDataSeries);
			}

			if(!this.toCurrency.Direct)
			{
				InvertDataSeries(toDataSeries);
			}

			// The merged series takes its value layout from the from series only.
			foreach(KeyValuePair<DataValue, int> pair in fromDataSeries.InnerValueMapping)
			{
				dataSeries.InnerValueMapping.Add(pair.Key);
			}
			
			// Both series are walked from their last point backwards, so the merged series
			// receives points newest first.
			int fromIndex = fromDataSeries.Count - 1;
			int toIndex = toDataSeries.Count - 1;
			int count = 0;
			dataSeries.BeginUpdate();
			// The loop stops as soon as either series runs out, so older points left in the other
			// series produce no output.
			while(fromIndex > -1 && toIndex > -1)
			{
				IDataPoint fromDataPoint = fromDataSeries[fromIndex];
				IDataPoint toDataPoint = toDataSeries[toIndex];

				switch(this.CompareDataPointTimeStamps(fromDataPoint, toDataPoint))
				{
					case 0:
						AddDataPoint(dataSeries, fromDataPoint, toDataPoint, fromDataPoint.TimeStamp);
						fromIndex--;
						toIndex--;
						count++;
						break;
					// The from point is earlier, so the to point is the later one. It is emitted
					// at its own timestamp and paired with the newest from point not yet consumed;
					// only the to index moves back.
					case -1:
						AddDataPoint(dataSeries, fromDataPoint, toDataPoint, toDataPoint.TimeStamp);
						toIndex--;
						count++;
						break;
					case 1:
						AddDataPoint(dataSeries, fromDataPoint, toDataPoint, fromDataPoint.TimeStamp);
						fromIndex--;
						count++;
						break;
				}
			}
			SetInsertedAndReceivedCount(count);
			dataSeries.EndUpdate();
		}
		
		/// <summary>
		/// Merges two DataSeries.
		/// </summary>
		/// <param name="fromDataSeries">From DataSeries.</param>
		/// <param name="toDataSeries">To DataSeries.</param>
		/// <param name="dataSeries">Merged DataSeries.</param>
		protected void MergeDataSeries(IDataSeries fromDataSeries, IDataSeries toDataSeries, IDataSeries dataSeries)
		{
			if(this.FillDataSeriesSync && UiThreadHelper.HasInstance)
			{
				UiThreadHelper.Instance.BeginInvoke(this.mergeDataSeriesDelegate, new object[]{fromDataSeries, toDataSeries, dataSeries});
			}
			else
			{
				this.mergeDataSeriesDelegate(fromDataSeries, toDataSeries, dataSeries);
			}
		}

		/// <summary>
		/// Copies the Content of a DataSeries to another DataSeries.
		/// </summary>
		/// <param name="sourceDataSeries">Source DataSeries.</param>
		/// <param name="targetDataSeries">Target DataSeries.</param>
		private void CopyDataValues(IDataSeries sourceDataSeries, IDataSeries targetDataSeries)
		{
			List<DataValue> dataValues = new List<DataValue>();

			foreach(KeyValuePair<DataValue, int> pair in sourceDataSeries.InnerValueMapping)
			{
				dataValues.Add(pair.Key);
			}

			targetDataSeries.InnerValueMapping.Add(dataValues.ToArray());
		}
		
		/// <summary>
		/// Provides the internal implementation for CopyDataSeries.
		/// </summary>
		/// <param name="dataSeriesSource">Source.</param>
		/// <param name="dataSeriesTarget">Target.</param>
		private void CopyDataSeriesInternal(IDataSeries dataSeriesSource, IDataSeries dataSeriesTarget)
		{
			CopyDataValues(dataSeriesSource, dataSeriesTarget);
			dataSeriesTarget.BeginUpdate();

			foreach(IDataPoint dataPoint in dataSeriesSource)
			{
				try
				{
					// A point that fails to insert is logged and skipped, and the copy continues.
					dataSeriesTarget.Add(dataPoint.TimeStamp, dataPoint.Values, dataPoint.Volume);
				}
				catch(Exception ex)
				{
					AppUtils.Logger.Info("CrossRateHelperBase: Einfügen eines Datenpunktes fehlgeschlagen: " + dataPoint.TimeStamp.ToString() + " (" + ex.Message + ").");
				}
			}

			// The reported count is the source count, which includes points skipped above.
			this.SetInsertedAndReceivedCount(dataSeriesSource.Count);
			dataSeriesTarget.EndUpdate();
		}

		/// <summary>
		/// Copies a complete DataSeries.
		/// </summary>
		/// <param name="dataSeriesSource">Source.</param>
		/// <param name="dataSeriesTarget">Target.</param>
		protected void CopyDataSeries(IDataSeries dataSeriesSource, IDataSeries dataSeriesTarget)
		{
			if(this.FillDataSeriesSync && UiThreadHelper.HasInstance)
			{
				UiThreadHelper.Instance.BeginInvoke(this.copyDataSeriesDelegate, new object[]{dataSeriesSource, dataSeriesTarget});
			}
			else
			{
				this.copyDataSeriesDelegate(dataSeriesSource, dataSeriesTarget);
			}
		}

		/// <summary>
		/// This function creates a DataPoint to add to the DataSeries by dividing the Data values of the two other DataSeries.
		/// </summary>
		/// <param name="timeStamp">TimeStamp.</param>
		/// <param name="dataSeries">Target DataSeries.</param>
		/// <param name="fromDataPoint">From DataPoint.</param>
		/// <param name="toDataPoint">To DataPoint.</param>
		protected void AddDataPoint(IDataSeries dataSeries, IDataPoint fromDataPoint, IDataPoint toDataPoint, DateTime timeStamp)
		{
			// The from values are cloned so the source point is not modified. Each result is to /
			// from: a from of 1.25 and a to of 1.50 give 1.2. The to point must carry at least as
			// many values as the from point.
			double[] newValues = (double[])fromDataPoint.Values.Clone();
			for(int i = 0; i < newValues.Length; i++)
			{
				newValues[i] = toDataPoint.Values[i] / newValues[i];
			}

			try
			{
				// An insert failure is logged, not rethrown, so one bad point does not stop the
				// merge.
				dataSeries.Add(dataSeries.CreateDataPoint(timeStamp, newValues, 0));
			}
			catch(Exception ex)
			{
				AppUtils.Logger.Info("CrossRateHelperBase: Einfügen eines Datenpunktes fehlgeschlagen: " + timeStamp.ToString() + " (" + ex.Message + ").");
			}
		}

		/// <summary>
		/// The DataSeries are filled asynchronously. This event is invoked if one (or all) of the DataSeries is complete.
		/// </summary>
		/// <param name="sender">Sender (the DataSeries that was filled).</param>
		/// <param name="e">This parameter isn't used.</param>
		protected void parameters_DataSeriesFilled(object sender, EventArgs e)
		{
			// The sender must be a RequestParametersBase. If fromId and toId were equal, only
			// fromSeriesFilled would ever be set.
			string id = ((RequestParametersBase)sender).Id;

			if(id == fromId)
			{
				fromSeriesFilled = true;
			}
			else if(id == toId)
			{
				toSeriesFilled = true;
			}

			// The event can fire once per series, so each mode acts only when the series it needs
			// is complete. TwoCurrencies waits for both series.
			switch(calculationMode)
			{
				case CrossRateUtils.CrossRateCalculationMode.OneCurrencyFromCurrencyInverted:
					if(fromSeriesFilled)
					{
						// The requested series is scaled and inverted in place before it is copied
						// into the target.
						IDataSeries dataSeries = ((TimeSeriesParameters)request[fromId]).DataSeries;

						if(fromCurrency.Factor != 1.0)
						{
							ApplyCurrencyFactor(dataSeries, fromCurrency.Factor);
						}

						InvertDataSeries(dataSeries);
						CopyDataSeries(dataSeries, parameters.DataSeries);
					}
					break;
				case CrossRateUtils.CrossRateCalculationMode.OneCurrencyToCurrencyInverted:
					if(toSeriesFilled)
					{
						IDataSeries dataSeries = ((TimeSeriesParameters)request[toId]).DataSeries;

						if(toCurrency.Factor != 1.0)
						{
							ApplyCurrencyFactor(dataSeries, toCurrency.Factor);
						}

						InvertDataSeries(dataSeries);
						CopyDataSeries(dataSeries, parameters.DataSeries);
					}
					break;
				case CrossRateUtils.CrossRateCalculationMode.TwoCurrencies:
					if(fromSeriesFilled && toSeriesFilled)
					{
						MergeDataSeries(((TimeSeriesParameters)request[fromId]).DataSeries, ((TimeSeriesParameters)request[toId]).DataSeries, parameters.DataSeries);
					}
					break;
				case CrossRateUtils.CrossRateCalculationMode.OneCurrencyFromCurrencyAsIt:
					if(fromSeriesFilled)
					{
						IDataSeries dataSeries = ((TimeSeriesParameters)request[fromId]).DataSeries;

						if(fromCurrency.Factor != 1.0)
						{
							ApplyCurrencyFactor(dataSeries, fromCurrency.Factor);
						}

						CopyDataSeries(dataSeries, parameters.DataSeries);
					}
					break;
				case CrossRateUtils.CrossRateCalculationMode.OneCurrencyToCurrencyAsIt:
					if(toSeriesFilled)
					{
						IDataSeries dataSeries = ((TimeSeriesParameters)request[toId]).DataSeries;

						if(toCurrency.Factor != 1.0)
						{
							ApplyCurrencyFactor(dataSeries, toCurrency.Factor);
						}

						CopyDataSeries(dataSeries, parameters.DataSeries);
					}
					break;
			}
		}
	}
}
