/*
 * Extends a serializable control to create an ITemplate and to get or set its DataObject.
 */
namespace MarketManager.Ui.Template
{
	public interface ITemplate : ISerializableControl
	{
		ITemplate CreateTemplate();

		DataObject GetDataObject();
		void SetDataObject(DataObject dataObject);
	}
}
