using MarketManager.Ui.Addin.Helpers;
using Galsato.DataAnalyticsXL.Logging;
using INTERFACEINFO = MarketManager.Ui.Addin.ComAdvanced.INTERFACEINFO;

namespace MarketManager.Ui.Addin.VBA
{
	#region Using Directives
	using System;
	using System.Runtime.InteropServices;

	using MarketManager.Data.Contribution;
	using MarketManager.Ui.Addin.Data;
	using Microsoft.Office.Interop.Excel;
	using M = MarketManager.Ui.Addin.VBA.Data;
	using global::Galsato.DataAnalyticsXL.Data.Web.Data;
	using global::Galsato.DataAnalyticsXL.Logging;
	using global::Galsato.DataAnalyticsXL.Data;
	using global::Galsato.DataAnalyticsXL.UI;
	using MarketManager.Ui.Addin.Properties;
	using global::Galsato.DataAnalyticsXL.UI.Data;
	#endregion Using Directives

	/// <summary>
	/// Delegate to complete a history data request through VBA-classes
	/// </summary>
	/// <param name="data"></param>
	[System.Runtime.InteropServices.ComVisible(false)]
	public delegate void HistoryDataCompletedEventHandler(M.HistoryData data);

	/// <summary>
	/// Delegate to complete a index composition data request through VBA-classes
	/// </summary>
	/// <param name="data"></param>
	[System.Runtime.InteropServices.ComVisible(false)]
	public delegate void IndexCompositionCompletedEventHandler(M.IndexCompositionData data);

    /// <summary>
    /// Interface of event delegate
    /// </summary>
    /// <param name="data"></param>
    /// <remarks></remarks>
    [System.Runtime.InteropServices.ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IAddInEvents
	{
		#region Methods (10)

		/// <summary>
		/// Types of data for history data requests
		/// </summary>
		/// <param name="data"></param>
		/// <remarks></remarks>
		[DispId(1)]
		void HistoryDataCompleted(M.HistoryData data);

		/// <summary>
		/// Types of data for intraday data requests
		/// </summary>
		/// <param name="data"></param>
		/// <remarks></remarks>
		[DispId(2)]
		void IntradayDataCompleted(M.IntradayData data);

		/// <summary>
		/// Types of data for index composition requests
		/// </summary>
		/// <param name="data"></param>
		/// <remarks></remarks>
		[DispId(3)]
		void IndexCompositionCompleted(M.IndexCompositionData data);

		/// <summary>
		/// Yield structure data through VBA
		/// </summary>
		/// <param name="data"></param>
		[DispId(4)]
		void YieldStructureCompleted(M.YieldStructureData data);

		#endregion Methods
	}

	/// <summary>
	/// Interface galsatoAbo2VbaInterop
	/// </summary>
	/// <remarks>
	/// VBA Interface
	/// </remarks>
	[System.Runtime.InteropServices.ComVisible(true)]	
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]	
	public interface IAddInUtilities
	{
		#region Methods (10) 

		/// <summary>
		/// Data reads for history data
		/// </summary>
		/// <param name="galsatoInstrument"></param>
		/// <param name="From"></param>
		/// <param name="To"></param>
		/// <param name="dayAggregation"></param>
		/// <param name="weekAggreagtion"></param>
		/// <param name="monthAggregation"></param>
		/// <param name="yearAggregation"></param>
		/// <param name="FillData"></param>
		/// <param name="SortDescending"></param>
		/// <param name="withDividens"></param>
		/// <param name="withCorporateActions"></param>
		/// <param name="advancedOptions"></param>
		/// <remarks></remarks>
		[DispId(1)]
		void GetHistoryData(string galsatoInstrument, DateTime From, DateTime To, int dayAggregation, int weekAggreagtion, int monthAggregation, int yearAggregation, bool FillData, bool SortDescending, bool withDividens, bool withCorporateActions, string advancedOptions);

		/// <summary>
		/// Data reads for intraday data
		/// </summary>
		/// <param name="galsatoInstrument"></param>
		/// <param name="From"></param>
		/// <param name="To"></param>
		/// <param name="minuteAggregation"></param>
		/// <param name="withTrade"></param>
		/// <param name="withBid"></param>
		/// <param name="WithAsk"></param>
		/// <remarks></remarks>
		[DispId(2)]
		void GetIntradayData(string galsatoInstrument, DateTime From, DateTime To, int minuteAggregation, bool withTrade, bool withBid, bool WithAsk);

		/// <summary>
		/// Return the contribution store of the Excel Add-In
		/// </summary>
		/// <returns></returns>
		/// <remarks></remarks>
		[DispId(5)]
		ContributionStore GetContributionStore();


		/// <summary>
		/// Processes the queued commands in a sequentiell manner
		/// </summary>
		/// <remarks></remarks>
		[DispId(7)]
		void CheckCommandQueue();

		/// <summary>
		/// Update of the passed cell
		/// </summary>
		/// <param name="targetCell"></param>
		/// <remarks></remarks>
		[DispId(10)]
		void RefreshFunction(string targetCell);

		/// <summary>
		/// Recival of the index composition
		/// </summary>
		/// <param name="galsatoInstrument"></param>
		/// <remarks> </remarks>
		[DispId(11)]
		void GetIndexComposition(string galsatoInstrument);

		/// <summary>
		/// Yield structure data through VBA
		/// </summary>
		/// <param name="countryIso"></param>
		/// <param name="date"></param>
		[DispId(12)]
		void GetYieldStructure(string countryIso, DateTime date);

		/// <summary>
		/// Request of arbitrage data
		/// </summary>
		/// <param name="instrument"></param>
		/// <param name="currency"></param>
		/// <param name="symbolStrategy"></param>
		/// <returns></returns>
		[DispId(13)]
		ArbitrageData RequestArbitrage(string instrument, string currency, string symbolStrategy, bool withEmptyCurrency = false);

		/// <summary>
		/// Request of historical data
		/// </summary>
		/// <param name="instrument"></param>
		/// <param name="dateFrom"></param>
		/// <param name="dateTo"></param>
		/// <param name="fields"></param>
		/// <returns></returns>
		[DispId(14)]
		HistoricData RequestHistory(string instrument, DateTime dateFrom, DateTime dateTo, string fields);

		/// <summary>
		/// Request of intraday data
		/// </summary>
		/// <param name="instrument"></param>
		/// <param name="dateFrom"></param>
		/// <param name="dateTo"></param>
		/// <param name="field"></param>
		/// <returns></returns>
		[DispId(15)]
		IntradayAggregatedData RequestIntradayAggregated(string instrument, DateTime dateFrom, DateTime dateTo, string field);

		#endregion Methods 
	}
}
