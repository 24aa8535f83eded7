using System.Collections.Generic;
using System.Xml.Serialization;

using MarketManager.Ui.Look;

namespace MarketManager.Ui.Tools {
	#region ToolbarItemList

	/// <summary>
	/// Liste aller ToolbarItem in der Tools.xml
	/// </summary>
	public class ToolbarItemList : List<ToolbarItem> {

		/// <summary>
		/// Needed so XML deserialization can create the list.
		/// </summary>
		public ToolbarItemList() {
		}
	}
	#endregion
}
