namespace MarketManager.Ui.Addin
{
	#region Using Directives

	using System;

	#endregion Using Directives

	/// <summary>
	/// Type (kind) of a UDF-Function
	///
	/// Historie
	///
	/// Historie2
	///		- galsatoHistoryDataCollection an Stelle von IHistorie galsatoReturnCollection
	/// </summary>
	/// <remarks></remarks>
	[System.Runtime.InteropServices.ComVisible(false)]
	public enum UDFType
	{
		/// <summary>
		/// Values are matched by name where UDF kinds are resolved, so renaming them changes
		/// behaviour.
		/// </summary>
		galsatoHistorie,
		galsatoHistorie2,
		galsatoIntraday2Historie
	}
}
