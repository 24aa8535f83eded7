/*
 * Holds a list of quote table elements and exposes it to the property serialization interfaces.
 * Elements yields each item as ISerializableProperties, Types names the appearance and style types
 * involved, and ActiveElement marks one element without being written to XML.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using MarketManager.Ui.Look;
using MarketManager.Ui.Quotelist.Look;
using MarketManager.Ui.Quotelist.Style;

namespace MarketManager.Ui.Quotelist.Serialize
{
	[XmlInclude(typeof(ControlProperties))]
	public class QuoteTableElementList : System.Collections.Generic.List<QuoteTableElement>, IMultipleSerializableProperties, ISerializablePropertiesTypes
	{
		ISerializableProperties activeElement;

		#region Constructor

		public QuoteTableElementList()
		{
		}

		#endregion

		#region Methods

		public void OnDeserializationCompleted()
		{
		}

		#endregion

		#region Serializableproperties 

		[XmlIgnore]
		public ISerializableProperties ActiveElement
		{
			get { return this.activeElement; }
			set { this.activeElement = value; }
		}

		System.Collections.Generic.IEnumerable<ISerializableProperties> IMultipleSerializableProperties.Elements
		{
			// Cast throws InvalidCastException for an item that does not implement
			// ISerializableProperties, and ToArray returns a snapshot, so later list changes do
			// not alter what a caller already holds.
			get { return this.Cast<ISerializableProperties>().ToArray(); }
		}

		Type[] ISerializablePropertiesTypes.Types
		{
			get { return new[] { typeof(QuoteListContentAppearance), typeof(EmptyConfigAppearance), typeof(QuoteWindowStyle) }; }
		}

		#endregion
	}
}
