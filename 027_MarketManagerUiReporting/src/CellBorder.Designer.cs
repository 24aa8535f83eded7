using System;

namespace MarketManager.Ui.Reporting
{
	/// <summary>
	/// Enumeration aller Borderseiten der Report-Zellen
	/// </summary>
	[Flags]
	public enum CellBorder
	{
		/// <summary>
		/// Kein Border
		/// </summary>
		None = 0,
		/// <summary>
		/// Oberes Border
		/// </summary>
		Top = 1,
		/// <summary>
		/// Unteres Border
		/// </summary>
		Bottom = 2,
		/// <summary>
		/// Linkes Border
		/// </summary>
		Left = 4,
		/// <summary>
		/// Rechtes Border
		/// </summary>
		Right = 8,
		/// <summary>
		/// alle Borders
		/// </summary>
		All = Top | Bottom | Left | Right
	}
}
