using System;
using System.Collections;
using System.Text.RegularExpressions;

namespace MarketManager.Ui.Pages.Util
{
	/// <summary>
	/// Reads a page in the page description language (PDL) as the page server delivers it:
	/// &lt;PDL V=..&gt;&lt;PH&gt;&lt;PN&gt;number&lt;/PN&gt;&lt;PT&gt;title&lt;/PT&gt;&lt;/PH&gt;&lt;PB W=.. H=..&gt; and one
	/// &lt;OB O=type X=.. Y=.. W=.. H=.. DW=.. DH=.. A=.. [K=instrument F=field N=decimals] &gt;value&lt;/OB&gt;
	/// per object, then &lt;/PB&gt;&lt;/PDL&gt;.
	/// </summary>
	public class PDLPARSER
	{
		private static readonly Regex titleRegex = new Regex(@"<PT>(.*?)</PT>", RegexOptions.Singleline);
		private static readonly Regex objectRegex = new Regex(@"<OB\s+([^>]*)>(.*?)</OB>", RegexOptions.Singleline);
		private static readonly Regex attributeRegex = new Regex(@"(\w+)=(""[^""]*""|[^\s>]*)");

		private string pageTitle = "";

		/// <summary>
		/// The title of the page read last, empty when it has none.
		/// </summary>
		public string PageTitle
		{
			get { return this.pageTitle; }
		}

		/// <summary>
		/// Reads the page and returns its objects (PDLObjectItem) in the order they stand.
		/// </summary>
		public ArrayList SetPDL(string pageNumber, string pageText)
		{
			ArrayList items = new ArrayList();
			this.pageTitle = "";
			if (pageText == null)
			{
				return items;
			}
			Match title = titleRegex.Match(pageText);
			if (title.Success)
			{
				this.pageTitle = title.Groups[1].Value.Trim();
			}
			foreach (Match ob in objectRegex.Matches(pageText))
			{
				PDLObjectItem item = new PDLObjectItem();
				item.pageTitle = this.pageTitle;
				item.wert = ob.Groups[2].Value;
				foreach (Match attribute in attributeRegex.Matches(ob.Groups[1].Value))
				{
					string value = attribute.Groups[2].Value.Trim('"');
					switch (attribute.Groups[1].Value.ToUpperInvariant())
					{
						case "O": item.objectType = value; break;
						case "X": item.x = value; break;
						case "Y": item.y = value; break;
						case "DW": item.displayWidth = value; break;
						case "DH": item.displayHeight = value; break;
						case "A": item.attribute = value; break;
						case "K": item.key = value; break;
						case "F": item.fieldNumber = value; break;
						case "N": item.nachkomma = value; break;
					}
				}
				items.Add(item);
			}
			return items;
		}
	}
}
