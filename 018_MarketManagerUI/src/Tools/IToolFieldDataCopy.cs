/*
 * Adds to the toolbar event handler a method that returns a Field.
 */
#region Using Directives

using MarketManager.Data.Fields;

#endregion

namespace MarketManager.Ui.Tools
{
	public interface IToolFieldDataCopy : IToolEventHandler
	{
		Field GetFieldData();
	}
}
