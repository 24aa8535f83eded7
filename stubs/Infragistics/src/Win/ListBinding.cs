// Part of the stand-in for Infragistics.Win: finds the list and the item properties of a data
// source (DataTable, DataView, DataSet with a member name, BindingSource, IListSource or IList)
// for the grids and combos that bind to one. Written here because Mono's ListBindingHelper does
// not implement it.
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Reflection;

namespace Infragistics.Win
{
    internal static class ListBinding
    {
        /// <summary>The list a data source and member name stand for, or null.</summary>
        public static IList GetList(object dataSource, string dataMember)
        {
            DataSet dataSet = dataSource as DataSet;
            if (dataSet != null)
            {
                if (!string.IsNullOrEmpty(dataMember) && dataSet.Tables.Contains(dataMember))
                {
                    return dataSet.Tables[dataMember].DefaultView;
                }
                return dataSet.Tables.Count > 0 ? dataSet.Tables[0].DefaultView : null;
            }
            DataTable table = dataSource as DataTable;
            if (table != null)
            {
                return table.DefaultView;
            }
            IListSource listSource = dataSource as IListSource;
            if (listSource != null)
            {
                return listSource.GetList();
            }
            return dataSource as IList;
        }

        /// <summary>The properties of the items of a list.</summary>
        public static PropertyDescriptorCollection GetItemProperties(IList list)
        {
            if (list == null)
            {
                return null;
            }
            ITypedList typed = list as ITypedList;
            if (typed != null)
            {
                return typed.GetItemProperties(null);
            }
            PropertyInfo indexer = list.GetType().GetProperty("Item", new[] { typeof(int) });
            if (indexer != null && indexer.PropertyType != typeof(object))
            {
                return TypeDescriptor.GetProperties(indexer.PropertyType);
            }
            return list.Count > 0 && list[0] != null ? TypeDescriptor.GetProperties(list[0]) : new PropertyDescriptorCollection(new PropertyDescriptor[0]);
        }
    }
}
