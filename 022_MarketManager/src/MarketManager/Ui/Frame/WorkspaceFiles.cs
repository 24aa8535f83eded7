/*
 * Builds a typed DataSet with two tables, Versions and Files, and registers both in the
 * constructor. Rows are added through AddVersionsRow and AddFilesRow, which fill the row's
 * ItemArray by position, so their argument order must match the order the columns are declared in.
 * The row classes read and write their columns by name through the Get, Set and Null helpers of
 * SchemeRow. Only a few columns can be written after a row is added, and only some can be tested
 * for null.
 */
using System.Data;

using MarketManager.Data.Xml.Schemes;

namespace MarketManager.Ui.Frame
{
    /// <summary>
    /// Typed DataSet of a workspace (workspace.txt inside the .wss archive): the version of the
    /// workspace format (Versions) and one Files row a worksheet, row 0 the unlinked windows: its
    /// bookmark id and instrument key, the names of its files, and its style, windows, dock
    /// layout and maximized pane as XML text.
    /// </summary>
    public class WorkspaceFiles : SchemeDataSet
    {
        public WorkspaceFiles()
            : base("WorkspaceFiles")
        {
            // Auto-property initializers run before the base constructor, so Versions and Files
            // are already non-null when they are added here.
            Add(Versions);
            Add(Files);
        }

        public VersionsDataTable Versions { get; } = new VersionsDataTable();

        public FilesDataTable Files { get; } = new FilesDataTable();

        public class VersionsDataTable : SchemeTable<VersionsRow>
        {
            public VersionsDataTable()
                : base("Versions")
            {
                // This is the only column, so AddVersionsRow passes a one-element ItemArray.
                Column("Version", typeof(string), MappingType.Element);
            }

            public VersionsRow AddVersionsRow(string version)
            {
                VersionsRow row = (VersionsRow)NewRow();
                row.ItemArray = new object[] { version };
                Rows.Add(row);
                return row;
            }
        }

        public class VersionsRow : SchemeRow
        {
            internal VersionsRow(DataRowBuilder builder) : base(builder) { }

            public string Version { get { return Get<string>("Version"); } }
        }

        public class FilesDataTable : SchemeTable<FilesRow>
        {
            public FilesDataTable()
                : base("Files")
            {
                // AddFilesRow fills ItemArray in exactly this order. Adding, removing or
                // reordering a name here must be mirrored there, or the values land in the wrong
                // columns.
                foreach (string column in new[] { "BankordnerId", "CompositeKey", "FileName", "StyleFileName", "AbsolutFileName", "AbsolutStyleFileName", "ControlFileName", "StyleStream", "ControlStream", "UDMStream", "MaximizationStream" })
                {
                    Column(column, typeof(string), MappingType.Element);
                }
            }

            public FilesRow AddFilesRow(string bankordnerId, string compositeKey, string fileName, string styleFileName, string absolutFileName, string absolutStyleFileName, string controlFileName, string styleStream, string controlStream, string udmStream, string maximizationStream)
            {
                FilesRow row = (FilesRow)NewRow();
                // The eleven values follow the column order declared in the constructor, one for
                // one.
                row.ItemArray = new object[] { bankordnerId, compositeKey, fileName, styleFileName, absolutFileName, absolutStyleFileName, controlFileName, styleStream, controlStream, udmStream, maximizationStream };
                Rows.Add(row);
                return row;
            }
        }

        public class FilesRow : SchemeRow
        {
            internal FilesRow(DataRowBuilder builder) : base(builder) { }

            public string BankordnerId { get { return Get<string>("BankordnerId"); } }
            public string CompositeKey { get { return Get<string>("CompositeKey"); } }
            public string FileName { get { return Get<string>("FileName"); } }
            public string StyleFileName { get { return Get<string>("StyleFileName"); } }
            /// <summary>
            /// Only the three absolute or control file names and StyleStream have setters; every
            /// other column is fixed once the row is added.
            /// </summary>
            public string AbsolutFileName { get { return Get<string>("AbsolutFileName"); } set { Set("AbsolutFileName", value); } }
            public string AbsolutStyleFileName { get { return Get<string>("AbsolutStyleFileName"); } set { Set("AbsolutStyleFileName", value); } }
            public string ControlFileName { get { return Get<string>("ControlFileName"); } set { Set("ControlFileName", value); } }
            /// <summary>
            /// The stream getters test Null first and return null for a missing value rather than
            /// calling Get&lt;string&gt; on it.
            /// </summary>
            public string StyleStream { get { return Null("StyleStream") ? null : Get<string>("StyleStream"); } set { Set("StyleStream", value); } }
            public string ControlStream { get { return Null("ControlStream") ? null : Get<string>("ControlStream"); } }
            public string UDMStream { get { return Null("UDMStream") ? null : Get<string>("UDMStream"); } }
            public string MaximizationStream { get { return Null("MaximizationStream") ? null : Get<string>("MaximizationStream"); } }

            /// <summary>
            /// Only these six columns have null tests. FileName, StyleFileName,
            /// AbsolutStyleFileName, ControlStream and MaximizationStream have none.
            /// </summary>
            public bool IsBankordnerIdNull() { return Null("BankordnerId"); }
            public bool IsCompositeKeyNull() { return Null("CompositeKey"); }
            public bool IsAbsolutFileNameNull() { return Null("AbsolutFileName"); }
            public bool IsControlFileNameNull() { return Null("ControlFileName"); }
            public bool IsStyleStreamNull() { return Null("StyleStream"); }
            public bool IsUDMStreamNull() { return Null("UDMStream"); }
        }
    }
}
