/*
 * Reads and replaces column visibility properties and returns recorded changes grouped by an
 * object key.
 */
using System.Collections.Generic;

namespace MarketManager.Ui.ColumnConfiguration
{
    public interface IColumnConfiguration
    {
        List<IColumnVisibleProperty> GetColumnProperties();

        void SetColumnProperties(IColumnVisibleProperty[] list);

        Dictionary<object, List<ColumnPropertyChange>> GetChanges();
    }
}
