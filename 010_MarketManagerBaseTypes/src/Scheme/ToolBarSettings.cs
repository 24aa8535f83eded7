/*
 * Typed dataset of toolbar dock positions: ToolBarSettings owns one SettingsDataTable, whose rows
 * AddSettingsRow fills and SettingsRow reads back through typed getters.
 */
namespace MarketManager.BaseTypes.Scheme
{
	using System.Data;
	using MarketManager.Data.Xml.Schemes;

	/// <summary>
	/// Typed DataSet of the toolbar positions file (MainBar.xml): one Settings row per toolbar
	/// with its key (Name), docked row, docked column and, optionally, docked position.
	/// </summary>
	public class ToolBarSettings : SchemeDataSet
	{
		public ToolBarSettings()
			: base("ToolBarSettings")
		{
			// The property initializer creates Settings before this body runs, so the table added
			// here is never null.
			Add(Settings);
		}

		public SettingsDataTable Settings { get; } = new SettingsDataTable();

		public class SettingsDataTable : SchemeTable<SettingsRow>
		{
			public SettingsDataTable()
				: base("Settings", "Name")
			{
				Column("DockedRow", typeof(int));
				Column("DockedColumn", typeof(int));
				Column("DockedPosition", typeof(int));
			}

			public SettingsRow AddSettingsRow(int dockedRow, int dockedColumn, string name, int dockedPosition)
			{
				SettingsRow row = (SettingsRow)NewRow();
				// Values follow column order: Name from the base constructor, then DockedRow,
				// DockedColumn and DockedPosition as added above, so reordering the Column calls
				// would misplace them.
				row.ItemArray = new object[] { name, dockedRow, dockedColumn, dockedPosition };
				Rows.Add(row);
				return row;
			}
		}

		public class SettingsRow : SchemeRow
		{
			internal SettingsRow(DataRowBuilder builder) : base(builder) { }

			public string Name { get { return Get<string>("Name"); } }
			public int DockedRow { get { return Get<int>("DockedRow"); } }
			public int DockedColumn { get { return Get<int>("DockedColumn"); } }
			public int DockedPosition { get { return Get<int>("DockedPosition"); } }

			public bool IsDockedPositionNull() { return Null("DockedPosition"); }
		}
	}
}
