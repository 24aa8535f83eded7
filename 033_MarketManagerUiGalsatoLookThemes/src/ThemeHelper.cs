/*
 * Each read of Themes constructs nineteen new theme instances, running every constructor,
 * including MMF3Theme's image-set setup. It returns them as a ThemeManager.Themes list headed by
 * MMF3Theme.
 */
using MarketManager.Ui.Look;

namespace MarketManager.Ui.Galsato.Look.Themes {
	/// <summary>
	/// Provides a wrapper for the theme control.
	/// </summary>
	public static class ThemeHelper {
		/// <summary>
		/// Gets the pre-defined themes.
		/// </summary>
		public static ThemeManager.Themes Themes {
			get {
				// Kept in locals so that the same instances in the array are also passed as the
				// second and third arguments.
				var defaultTheme = new GALSATO();
				var checkedListTheme = new BlackAndWhite();

				var themes = new ThemeManager.Themes(new Theme[] {
					new MMF3Theme(),
					defaultTheme,
					new Sunrise(),
					new OceanBlue(),
					new Sky(),
					new Pastel(),
					new Espresso(),
					checkedListTheme,
					new EmptyTheme(),
					new GALSATOTraditional(),
					new Peach(),
					new Panda(),
					new GALSATO_Dark(),
					new Whale(),
					new Crocodile(),
					new Flamingo(),
					new Coral(),
					new Canary(),
					new Tiger(),
				}, defaultTheme, checkedListTheme);

				return themes;
			}
		}
	}
}
