using System;

using MarketManager.Ui.Look;
using MarketManager.Ui.Style;
using MarketManager.Ui.ColumnAndRowAppearance;

namespace MarketManager.Ui.HeadingsManager
{
	/// <summary>
	/// Enthält zusätzliche Appearanceeinstellungen für Spalten
	/// Da die Clone -Methode nicht überschrieben werden kann, muss das Clonen manuell geschehen (-> Clone() )
	/// </summary>
	public class ColumnStyle : ColumnAndRowAppearanceSettings
	{
		#region private fields
		// die folgenden Eigenschaften liegen im public, werden aber nicht direkt verwendet (aus Kompatibilitätsgründen, da diese Klasse immer noch in HeadingsManager.XML verwendet wird)
		// bisher geht das, wenn ColumnStyle von zentraler Stelle und nicht direkt im Header gesetzt wurde

		private int? fontHeightDifference;
		#endregion

		/// <summary>
		/// When the exclusive mode is on, setting an explicit font clears the height difference.
		/// </summary>
		public override FontInfo? FontInfo
		{
			get { return base.FontInfo; }
			set 
			{
				base.FontInfo = value;

				if (value.HasValue && fontInfoOrFontHeightDifference)
				{
					this.fontHeightDifference = null;
				}
			}
		}

		public int? FontHeightDifference
		{
			get { return this.fontHeightDifference; }
			set
			{
				this.fontHeightDifference = value;

				// sämtliche Settings, die die gleiche Wirkung wie FontHeightDifference haben und in derselben Collection liegen wie FontHeightDifference,
				// müssen auf null gesetzt werden, da FontHeightDifference "Vorrang" hat!
				if ((this.fontHeightDifference > 0) && fontInfoOrFontHeightDifference)
				{
					this.FontInfo = null;
				}
			}
		}

		/// <summary>
		/// Konstruktor der Klasse ColumnStyle
		/// </summary>
		public ColumnStyle()
			: this(false)
		{ }

		bool fontInfoOrFontHeightDifference = true;
		/// <summary>
		/// The flag is set after ResetStyle, so the reset runs with the field's default of true.
		/// </summary>
		public ColumnStyle(bool fontInfoOrFontHeightDifference)
		{
			this.ResetStyle();

			this.fontInfoOrFontHeightDifference = fontInfoOrFontHeightDifference;
		}

		/// <summary>
		/// In dieser Methode können die Styles als Übergabeparameter eingegeben werden
		/// </summary>
		/// <param name="s_backColor">Übergabe BackColor</param>
		/// <param name="s_foreColor">Übergabe ForeColor</param>
		/// <param name="s_font">Übergabe Font</param>
		public ColumnStyle(String s_backColor, String s_foreColor, String s_font, int fontHeightDifference)
		{
			this.S_BACK_COLOR = s_backColor;
			this.S_FORE_COLOR = s_foreColor;
			if (!String.IsNullOrEmpty(s_font))
			{
				XmlFont xf = new XmlFont();
				xf.S_Font = s_font;
				this.FontInfo = Look.FontInfo.FromFont(xf.Font);
				xf.Font.Dispose();
				xf = null;
			}
			this.fontHeightDifference = fontHeightDifference;
		}

		/// <summary>
		/// Only positive differences are written to XML.
		/// </summary>
		public bool ShouldSerializeFontHeightDifference()
		{
			return (this.fontHeightDifference > 0);
		}

		/// <summary>
		/// Resetten aller Werte auf Standardwerte
		/// </summary>
		public void ResetStyle()
		{
			this.ResetSettings();
			this.fontHeightDifference = 0;
		}

		/// <summary>
		/// Prüft, ob die Klasse ColumnStyle Werte beinhaltet
		/// </summary>
		/// <returns>true wenn kein Wert vorhanden ist, False wenn mind. ein
		/// Wert vorhanden ist</returns>
		public bool IsEmpty()
		{
			return base.IsEmpty() && this.fontHeightDifference == 0;
		}

		/// <summary>
		/// fontHeightDifference must not be null, or Value throws; for example size 10 with
		/// difference 2 gives 12.
		/// </summary>
		public FontInfo GetFontWithDifference(FontInfo font)
		{
			return new FontInfo(font.Name, font.Size + fontHeightDifference.Value, font.Style);
		}

		public System.Drawing.Font GetFontWithDifference(System.Drawing.Font font)
		{
			return new System.Drawing.Font(font.FontFamily, Math.Abs(font.SizeInPoints) + fontHeightDifference.Value, font.Style);
		}


		public void Dispose()
		{
		}

		#region ICloneable-Methoden
		/// <summary>
		/// Copies the height difference, which the base clone does not handle.
		/// </summary>
		public override object Clone()
		{
			ColumnStyle ns = (ColumnStyle) base.Clone();
			ns.fontHeightDifference = fontHeightDifference;

			return ns;
		}
		#endregion


		/// <summary>
		/// only for update existing column-styles
		/// note: user has to call "ResetStyle()" has to reset styles
		/// </summary>
		public void EnableFontInfoOrFontHeightDifference()
		{
			this.fontInfoOrFontHeightDifference = true;

			if (this.fontHeightDifference > 0)
			{
				this.FontInfo = null;
			}
		}
	}
}
