namespace MarketManager.Ui.Reporting
{
	/// <summary>
	/// Bildgrössen der Report-PictureBox.
	/// </summary>
	public enum ReportPictureBoxSizing
	{
		/// <summary>
		/// Zoom - setzt Seitenverhältnis des Bildes bei
		/// Größenänderung nach - die in den Draufsichten kreierte Originalgröße wird dabei ignoriert
		/// </summary>
		Zoom = 0,
		/// <summary>
		/// Strecken - Bild wird in Draufsicht auf neue Grösse gestreckt
		/// Größenänderung nach - die in den Draufsichten kreierte Originalgröße wird dabei ignoriert
		/// </summary>
		Stretch = 1,
		/// <summary>
		/// In Originalgrösse - Bild hat seine skalierte Grösse in den Draufsichten, kann vom Benutzer nicht geändert werden,
		/// ist abhängig des Installierten Druckers (Unterschiedliche Auflösung) 
		/// </summary>
		None = 2
	}
}
