namespace MarketManager.Ui.Pages.Util
{
	/// <summary>
	/// One object of a PDL page, as PDLPARSER reads it from an &lt;OB&gt; tag: its type ("T" text,
	/// "D" data field, "P" pointer to another page), its place and display size in characters,
	/// its attribute bits and its value. The values stay strings; PDLPanel converts them.
	/// </summary>
	public class PDLObjectItem
	{
		/// <summary>O: "T", "D" or "P".</summary>
		public string objectType = "";
		/// <summary>The text between the tags: the text, or the page a pointer leads to.</summary>
		public string wert = "";
		/// <summary>The title of the page the object stands on.</summary>
		public string pageTitle = "";
		/// <summary>K: the instrument of a data field.</summary>
		public string key = "";
		/// <summary>F: the field number of a data field.</summary>
		public string fieldNumber = "";
		/// <summary>N: the decimal places of a data field.</summary>
		public string nachkomma = "";
		/// <summary>A: attribute bits (1 center, 2 right, 4 inverse, 8 box).</summary>
		public string attribute = "";
		public string x = "";
		public string y = "";
		public string displayWidth = "";
		public string displayHeight = "";
	}
}
