namespace MarketManager.Ui.Reporting
{
	/// <summary>
	/// Alle Dateitypen in die ein Report konvertiert werden kann.
	/// </summary>
	public enum PrintInFileType
	{
		/// <summary>
		/// CSV
		/// </summary>
		CSV = 0,
		/// <summary>
		/// HTML
		/// </summary>
		HTML = 1,
		/// <summary>
		/// MHT
		/// </summary>
		MHT = 2,
		/// <summary>
		/// PDF
		/// </summary>
		PDF = 3,
		/// <summary>
		/// RTF
		/// </summary>
		RTF = 4,
		/// <summary>
		/// Text
		/// </summary>
		TEXT = 5,
		/// <summary>
		/// XLS
		/// </summary>
		XLS = 6,
		/// <summary>
		/// Image
		/// </summary>
		IMAGE = 7
	}
}
