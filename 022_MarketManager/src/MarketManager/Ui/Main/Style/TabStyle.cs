/*
 * Tab style base class whose element list round-trips through formatter serialization under the
 * name "TabStyleList".
 */
using System;

using System.Xml.Serialization;
using System.Runtime.Serialization;

using MarketManager.Ui.Style;
using MarketManager.BaseTypes;


namespace MarketManager.Ui.Main.Style
{
	/// <summary>
	/// Serializable Base Class for Tab Styles
	/// </summary>
	[Serializable()]
	[XmlInclude(typeof(SingleTabStyle))]
	public class TabStyle : StyleBase, ISerializable
	{
		/// <summary>
		/// Remains null after the default constructor.
		/// </summary>
		private ElementList tabStyleList;


		public TabStyle()
			: base()
		{
		}

		#region Public Designer Props

		#region ISerializable Member

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("TabStyleList", tabStyleList);
		}

		public TabStyle(SerializationInfo info,
			StreamingContext context)
		{
			// The `as` cast leaves the list null if the stored value is not an ElementList.
			this.tabStyleList = info.GetValue("TabStyleList", typeof(ElementList)) as ElementList;
		}
		#endregion
		#endregion
	}
}
