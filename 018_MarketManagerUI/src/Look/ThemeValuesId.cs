using System;

namespace MarketManager.Ui.Look
{
	/// <summary>
	/// Bit flags, so a value may name several themes at once; None (zero) names no theme.
	/// </summary>
	[Flags]
	public enum ThemeValuesId
	{
		None,
		Mmf_2015 = 1 << 0,
		Gis_2015 = 1 << 1,
		// The application's and the base value sets, named by 029's non-editable search properties.
		Application = 1 << 2,
		Base = 1 << 3,
		/// <summary>
		/// Covers every theme bit; a new theme needs its own next power of two and must be added
		/// here.
		/// </summary>
		All      = Mmf_2015|Gis_2015|Application|Base,
		// A theme that sets its elements itself, without a value set.
		Default  = None,
	}
}
