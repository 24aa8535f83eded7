/*
 * Declares the "CanaryOnWhale" theme, whose constructor loads the default image set and assigns no
 * ThemeValues of its own.
 */
using System.Reflection;
using MarketManager.Ui.Look;

namespace MarketManager.Ui.Galsato.Look.Themes
{
	public class CanaryOnWhale : Theme
	{
		public CanaryOnWhale() : base("CanaryOnWhale", false)
		{
			this.InitializeImageSet(Assembly.GetExecutingAssembly(), "Look.ImageSets.Default.", true);
		}
	}
}
