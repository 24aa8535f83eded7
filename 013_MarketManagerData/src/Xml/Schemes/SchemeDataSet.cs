using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Reflection;

namespace MarketManager.Data.Xml.Schemes
{
    /// <summary>
    /// Base of the typed DataSets of MarketManager.Data.Xml.Schemes (their schemas are lost; each
    /// is written with the tables, rows and columns its callers use). A nested table gets hidden
    /// key columns "Parent_Id", as the schema tool generates them, so that XML files nest.
    /// </summary>
    public abstract class SchemeDataSet : DataSet
    {
        protected SchemeDataSet(string name)
        {
            DataSetName = name;
        }

        protected T Add<T>(T table) where T : DataTable
        {
            Tables.Add(table);
            return table;
        }

        /// <summary>Nests child under parent through the relation "Parent_Child".</summary>
        protected void Nest(DataTable parent, DataTable child)
        {
            string key = parent.TableName + "_Id";
            // The key columns are hidden before they join their tables: a table that holds its
            // text (SimpleContent) takes no element column.
            if (!parent.Columns.Contains(key))
            {
                DataColumn parentKey = new DataColumn(key, typeof(int), null, MappingType.Hidden);
                parent.Columns.Add(parentKey);
                parentKey.AutoIncrement = true;
                parentKey.AllowDBNull = false;
                parentKey.Unique = true;
            }
            DataColumn childKey = new DataColumn(key, typeof(int), null, MappingType.Hidden);
            child.Columns.Add(childKey);
            Relations.Add(parent.TableName + "_" + child.TableName, parent.Columns[key], childKey).Nested = true;
        }
    }

    /// <summary>A table of typed rows; its columns are XML attributes unless said otherwise.</summary>
    public class SchemeTable<TRow> : DataTable, IEnumerable<TRow> where TRow : DataRow
    {
        public SchemeTable(string name, params string[] stringAttributes)
            : base(name)
        {
            foreach (string column in stringAttributes)
                Column(column, typeof(string));
        }

        public SchemeTable<TRow> Column(string name, Type type, MappingType mapping = MappingType.Attribute)
        {
            Columns.Add(name, type).ColumnMapping = mapping;
            return this;
        }

        public int Count { get { return Rows.Count; } }

        public TRow this[int index] { get { return (TRow)Rows[index]; } }

        public IEnumerator<TRow> GetEnumerator()
        {
            foreach (TRow row in Rows)
                yield return row;
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        protected override Type GetRowType() { return typeof(TRow); }

        protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
        {
            return (TRow)Activator.CreateInstance(typeof(TRow), BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, new object[] { builder }, null);
        }
    }

    /// <summary>A typed row: typed column values, child rows of a nested table, null checks.</summary>
    public abstract class SchemeRow : DataRow
    {
        protected SchemeRow(DataRowBuilder builder) : base(builder) { }

        protected T Get<T>(string column)
        {
            object value = this[column];
            if (value == DBNull.Value)
                throw new StrongTypingException("The value for column '" + column + "' in table '" + Table.TableName + "' is DBNull.", null);
            return (T)value;
        }

        protected void Set(string column, object value) { this[column] = value ?? DBNull.Value; }

        protected bool Null(string column) { return !Table.Columns.Contains(column) || IsNull(column); }

        protected T[] Children<T>(string childTable) where T : DataRow
        {
            return (T[])GetChildRows(Table.TableName + "_" + childTable);
        }

        protected T Parent<T>(string parentTable) where T : DataRow
        {
            return (T)GetParentRow(parentTable + "_" + Table.TableName);
        }
    }
}
