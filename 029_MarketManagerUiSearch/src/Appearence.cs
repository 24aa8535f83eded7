using System.Drawing;
using Infragistics.Win;

namespace MarketManager.Ui.Search
{
	/// <summary>
	/// Basic Appearence Class for Design Objects.
	/// </summary>
	public class Appearence
	{
		/// <summary>
		/// Appearance with bold dark blue text for buttons.
		/// </summary>
		public static Appearance ButtonBoldAppearence
		{
			get {
				// Each read builds a new Appearance, so changes to one caller's copy do not reach
				// others.
				Appearance appearence = new Appearance();

				appearence.ForeColor = Color.DarkBlue;
				appearence.FontData.Bold = DefaultableBoolean.True;

				return appearence;
			}			
		}
	}
}
