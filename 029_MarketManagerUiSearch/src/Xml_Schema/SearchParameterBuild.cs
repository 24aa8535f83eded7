/*
 * Loads the embedded XML that configures the detail search into a typed DataSet and exposes its
 * rows as typed objects. The constructor creates six tables and then chains SecType,
 * TopDisplayGroup, DisplayGroup and ParameterId with nested relations, so nested XML elements
 * become parent and child rows linked by hidden integer keys. Load builds that empty schema and
 * fills it from the manifest resource. Callers then walk down from SecType rows through
 * GetTopDisplayGroupRows, GetDisplayGroupRows and GetParameterIdRows, while Parameter and InnerTab
 * rows stand on their own. Every attribute is read as a string, and an absent one comes back as
 * null.
 */
using System;
using System.Data;
using System.IO;

namespace MarketManager.Ui.Search.Xml_Schema
{
    /// <summary>
    /// The build file of the detail search as a typed DataSet: the search parameters
    /// (Parameter), and per security type (SecType) its top display groups, their display groups
    /// and the ids of the parameters these show (ParameterId). InnerTab lists the result tabs per
    /// control type. The file itself, SearchParameterBuild.xml, ships in this assembly.
    /// </summary>
    internal class SearchParameterBuild : DataSet
    {
        /// <summary>
        /// This must equal the manifest name of the embedded XML exactly, or
        /// GetManifestResourceStream returns no stream.
        /// </summary>
        public const string ResourceName = "MarketManager.Ui.Search.Xml_Schema.SearchParameterBuild.xml";

        private readonly ParameterDataTable tableParameter = new ParameterDataTable();
        private readonly SecTypeDataTable tableSecType = new SecTypeDataTable();
        private readonly TopDisplayGroupDataTable tableTopDisplayGroup = new TopDisplayGroupDataTable();
        private readonly DisplayGroupDataTable tableDisplayGroup = new DisplayGroupDataTable();
        private readonly ParameterIdDataTable tableParameterId = new ParameterIdDataTable();
        private readonly InnerTabDataTable tableInnerTab = new InnerTabDataTable();

        public SearchParameterBuild()
        {
            DataSetName = "SearchParameterBuild";
            Tables.Add(tableParameter);
            Tables.Add(tableSecType);
            Tables.Add(tableTopDisplayGroup);
            Tables.Add(tableDisplayGroup);
            Tables.Add(tableParameterId);
            Tables.Add(tableInnerTab);
            // A DataRelation can only join tables of one DataSet, so Nest runs after every table
            // has been added. Each of these tables becomes parent in exactly one relation, and the
            // Get...Rows methods rely on that when they take ChildRelations[0].
            Nest(tableSecType, tableTopDisplayGroup);
            Nest(tableTopDisplayGroup, tableDisplayGroup);
            Nest(tableDisplayGroup, tableParameterId);
        }

        /// <summary>
        /// Reads the build file shipped in this assembly.
        /// </summary>
        public static SearchParameterBuild Load()
        {
            // The fresh instance supplies the schema first. IgnoreSchema then reads only data into
            // it and discards any inline schema and any data that matches no existing table or
            // column.
            SearchParameterBuild build = new SearchParameterBuild();
            using (Stream stream = typeof(SearchParameterBuild).Assembly.GetManifestResourceStream(ResourceName))
            {
                build.ReadXml(stream, XmlReadMode.IgnoreSchema);
            }
            return build;
        }

        private void Nest(DataTable parent, DataTable child)
        {
            // For Nest(SecType, TopDisplayGroup) the key column is SecType_Id, added to both
            // tables, and the relation is named SecType_TopDisplayGroup.
            string key = parent.TableName + "_Id";
            // MappingType.Hidden keeps the key out of the XML. AutoIncrement numbers each parent
            // row as it is read, and Unique with no nulls lets the column serve as the relation's
            // parent key.
            DataColumn parentKey = new DataColumn(key, typeof(int), null, MappingType.Hidden);
            parentKey.AutoIncrement = true;
            parentKey.AllowDBNull = false;
            parentKey.Unique = true;
            parent.Columns.Add(parentKey);
            // The relation puts a foreign key constraint on this column, and ReadXml fills it with
            // the key of the enclosing parent element.
            DataColumn childKey = new DataColumn(key, typeof(int), null, MappingType.Hidden);
            child.Columns.Add(childKey);
            DataRelation relation = new DataRelation(parent.TableName + "_" + child.TableName, parentKey, childKey);
            // Nested tells ReadXml that child elements sit inside their parent's element, which is
            // how each child row gets its parent key.
            relation.Nested = true;
            Relations.Add(relation);
        }

        public ParameterDataTable Parameter { get { return tableParameter; } }
        public SecTypeDataTable SecType { get { return tableSecType; } }
        public InnerTabDataTable InnerTab { get { return tableInnerTab; } }

        /// <summary>
        /// Every column made here is a nullable string read from the attribute of the same name,
        /// even where the value holds a number or a flag.
        /// </summary>
        private static DataColumn Attribute(DataTable table, string name)
        {
            DataColumn column = new DataColumn(name, typeof(string), null, MappingType.Attribute);
            table.Columns.Add(column);
            return column;
        }

        private static string Text(DataRow row, string column)
        {
            // A missing attribute leaves DBNull in the row, and casting that to string would
            // throw, so it is returned as null.
            return row.IsNull(column) ? null : (string)row[column];
        }

        #region tables
        public class ParameterDataTable : TypedTableBase<ParameterRow>
        {
            public ParameterDataTable()
            {
                TableName = "Parameter";
                // Parameter takes part in no relation; linking one of its rows to a ParameterId
                // row means matching the Id strings.
                foreach (string name in new string[] { "Id", "Name", "Type", "Field", "SecType", "LowerValueName", "HigherValueName", "Unit", "InternalSearchField" })
                    Attribute(this, name);
            }
            /// <summary>
            /// Both row hooks make this table create ParameterRow objects, so the typed getters
            /// work on rows read from XML.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new ParameterRow(builder); }
            protected override Type GetRowType() { return typeof(ParameterRow); }
        }

        public class SecTypeDataTable : TypedTableBase<SecTypeRow>
        {
            public SecTypeDataTable()
            {
                TableName = "SecType";
                Attribute(this, "Name");
            }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new SecTypeRow(builder); }
            protected override Type GetRowType() { return typeof(SecTypeRow); }
        }

        public class TopDisplayGroupDataTable : TypedTableBase<TopDisplayGroupRow>
        {
            public TopDisplayGroupDataTable()
            {
                TableName = "TopDisplayGroup";
                Attribute(this, "Id");
                Attribute(this, "Name");
                Attribute(this, "PermissionableFunction");
            }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new TopDisplayGroupRow(builder); }
            protected override Type GetRowType() { return typeof(TopDisplayGroupRow); }
        }

        public class DisplayGroupDataTable : TypedTableBase<DisplayGroupRow>
        {
            public DisplayGroupDataTable()
            {
                TableName = "DisplayGroup";
                // Apart from its Id, a DisplayGroup row is placed by its hidden TopDisplayGroup_Id
                // column and parents ParameterId rows through DisplayGroup_Id.
                Attribute(this, "Id");
            }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new DisplayGroupRow(builder); }
            protected override Type GetRowType() { return typeof(DisplayGroupRow); }
        }

        public class ParameterIdDataTable : TypedTableBase<ParameterIdRow>
        {
            public ParameterIdDataTable()
            {
                TableName = "ParameterId";
                Attribute(this, "Id");
                Attribute(this, "Default");
            }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new ParameterIdRow(builder); }
            protected override Type GetRowType() { return typeof(ParameterIdRow); }
        }

        public class InnerTabDataTable : TypedTableBase<InnerTabRow>
        {
            public InnerTabDataTable()
            {
                TableName = "InnerTab";
                // InnerTab stands outside the nested chain, and each row carries its ControlType
                // as a plain attribute.
                Attribute(this, "ControlType");
                Attribute(this, "Id");
                Attribute(this, "Name");
            }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new InnerTabRow(builder); }
            protected override Type GetRowType() { return typeof(InnerTabRow); }
        }
        #endregion

        #region rows
        /// <summary>
        /// One search parameter: Type names its SearchParameterInputType, SecType its
        /// MetadataConsumer; Field is the search field (for a select: also its metadata key).
        /// </summary>
        public class ParameterRow : DataRow
        {
            internal ParameterRow(DataRowBuilder builder) : base(builder) { }
            public string Id { get { return Text(this, "Id"); } }
            public string Name { get { return Text(this, "Name"); } }
            public string Type { get { return Text(this, "Type"); } }
            public string Field { get { return Text(this, "Field"); } }
            public string SecType { get { return Text(this, "SecType"); } }
            public string LowerValueName { get { return Text(this, "LowerValueName"); } }
            public string HigherValueName { get { return Text(this, "HigherValueName"); } }
            public string Unit { get { return Text(this, "Unit"); } }
            public string InternalSearchField { get { return Text(this, "InternalSearchField"); } }
        }

        public class SecTypeRow : DataRow
        {
            internal SecTypeRow(DataRowBuilder builder) : base(builder) { }
            public string Name { get { return Text(this, "Name"); } }
            public TopDisplayGroupRow[] GetTopDisplayGroupRows()
            {
                // Index 0 is SecType_TopDisplayGroup, the only child relation of SecType. The cast
                // holds because the child table creates TopDisplayGroupRow objects.
                return Array.ConvertAll(GetChildRows(Table.ChildRelations[0]), row => (TopDisplayGroupRow)row);
            }
        }

        public class TopDisplayGroupRow : DataRow
        {
            internal TopDisplayGroupRow(DataRowBuilder builder) : base(builder) { }
            public string Id { get { return Text(this, "Id"); } }
            public string Name { get { return Text(this, "Name"); } }
            public string PermissionableFunction { get { return Text(this, "PermissionableFunction"); } }
            /// <summary>
            /// Returns true when the attribute is absent, a case the getter cannot show because it
            /// returns null there too.
            /// </summary>
            public bool IsPermissionableFunctionNull() { return IsNull("PermissionableFunction"); }
            public DisplayGroupRow[] GetDisplayGroupRows()
            {
                // ChildRelations[0] here is TopDisplayGroup_DisplayGroup, the only relation in
                // which TopDisplayGroup is the parent.
                return Array.ConvertAll(GetChildRows(Table.ChildRelations[0]), row => (DisplayGroupRow)row);
            }
        }

        public class DisplayGroupRow : DataRow
        {
            internal DisplayGroupRow(DataRowBuilder builder) : base(builder) { }
            public ParameterIdRow[] GetParameterIdRows()
            {
                // ChildRelations[0] is DisplayGroup_ParameterId. ParameterId parents no table, so
                // the chain ends here.
                return Array.ConvertAll(GetChildRows(Table.ChildRelations[0]), row => (ParameterIdRow)row);
            }
        }

        /// <summary>
        /// Default marks the parameters that the display configuration shows unless the user
        /// chose otherwise.
        /// </summary>
        public class ParameterIdRow : DataRow
        {
            internal ParameterIdRow(DataRowBuilder builder) : base(builder) { }
            public string Id { get { return Text(this, "Id"); } }
            /// <summary>
            /// The comparison ignores case, so "true" and "TRUE" give true, while a missing
            /// attribute, an empty one or text such as "1" gives false.
            /// </summary>
            public bool Default { get { return "true".Equals(Text(this, "Default"), StringComparison.OrdinalIgnoreCase); } }
        }

        public class InnerTabRow : DataRow
        {
            internal InnerTabRow(DataRowBuilder builder) : base(builder) { }
            public string ControlType { get { return Text(this, "ControlType"); } }
            public string Id { get { return Text(this, "Id"); } }
            public string Name { get { return Text(this, "Name"); } }
        }
        #endregion
    }
}
