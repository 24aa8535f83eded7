/*
 * Defines, in code, a two-table DataSet for reading and writing the command XML. AppCommand rows
 * hold each command's attributes and CommandArg rows hold its argument texts. A hidden,
 * auto-numbered AppCommand_Id ties each argument to its command, and the nested relation makes
 * ReadXml and WriteXml put the arguments inside their command element. Typed row classes give
 * getters that return null for missing values.
 */
using System;
using System.Collections;
using System.Data;

namespace MarketManager.Core.Xml.Schemes
{
    /// <summary>
    /// Typed DataSet of the commands the server sends to the program, e.g.
    /// &lt;AppCommands&gt;&lt;AppCommand CommandType="CreateControl" ControlType="..."&gt;&lt;CommandArg&gt;text&lt;/CommandArg&gt;&lt;/AppCommand&gt;&lt;/AppCommands&gt;.
    /// </summary>
    public class AppCommands : DataSet
    {
        private AppCommandDataTable tableAppCommand = new AppCommandDataTable();
        private CommandArgDataTable tableCommandArg = new CommandArgDataTable();

        public AppCommands()
        {
            DataSetName = "AppCommands";
            Tables.Add(tableAppCommand);
            Tables.Add(tableCommandArg);
            // Nested places each CommandArg element inside its AppCommand element on both read and
            // write.
            Relations.Add("AppCommand_CommandArg", tableAppCommand.Columns["AppCommand_Id"], tableCommandArg.Columns["AppCommand_Id"]).Nested = true;
        }

        public AppCommandDataTable AppCommand { get { return tableAppCommand; } }

        public CommandArgDataTable CommandArg { get { return tableCommandArg; } }

        public class AppCommandDataTable : DataTable, IEnumerable
        {
            internal AppCommandDataTable()
            {
                TableName = "AppCommand";
                Columns.Add("CommandType", typeof(string)).ColumnMapping = MappingType.Attribute;
                Columns.Add("ControlType", typeof(string)).ColumnMapping = MappingType.Attribute;
                // The key is Hidden, so it never appears in the XML. ReadXml fills it and copies
                // it into the command's arguments through the nested relation.
                DataColumn key = Columns.Add("AppCommand_Id", typeof(int));
                key.ColumnMapping = MappingType.Hidden;
                key.AutoIncrement = true;
                PrimaryKey = new DataColumn[] { key };
            }

            public IEnumerator GetEnumerator() { return Rows.GetEnumerator(); }
            /// <summary>
            /// These overrides make NewRow and ReadXml create AppCommandRow objects instead of
            /// plain DataRows.
            /// </summary>
            protected override Type GetRowType() { return typeof(AppCommandRow); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new AppCommandRow(builder); }
        }

        public class AppCommandRow : DataRow
        {
            internal AppCommandRow(DataRowBuilder builder) : base(builder) { }

            /// <summary>
            /// A missing attribute reads as DBNull and comes back here as null.
            /// </summary>
            public string CommandType { get { return IsNull("CommandType") ? null : (string)this["CommandType"]; } }
            public string ControlType { get { return IsNull("ControlType") ? null : (string)this["ControlType"]; } }

            /// <summary>
            /// The array cast holds because the CommandArg table's GetRowType makes GetChildRows
            /// build a CommandArgRow array.
            /// </summary>
            public CommandArgRow[] GetCommandArgRows() { return (CommandArgRow[])GetChildRows("AppCommand_CommandArg"); }
        }

        public class CommandArgDataTable : DataTable
        {
            internal CommandArgDataTable() : base("CommandArg")
            {
                Columns.Add(new DataColumn("AppCommand_Id", typeof(int), null, MappingType.Hidden));
                // SimpleContent maps this column to the element's own text rather than to an
                // attribute or a child element.
                Columns.Add(new DataColumn("CommandArg_Column", typeof(string), null, MappingType.SimpleContent));
            }

            protected override Type GetRowType() { return typeof(CommandArgRow); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new CommandArgRow(builder); }
        }

        public class CommandArgRow : DataRow
        {
            internal CommandArgRow(DataRowBuilder builder) : base(builder) { }

            public string CommandArg_Column { get { return IsNull("CommandArg_Column") ? null : (string)this["CommandArg_Column"]; } }
        }
    }
}
