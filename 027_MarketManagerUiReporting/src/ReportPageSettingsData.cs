/*
 * Defines a typed DataSet in code. The constructor adds the single ControlPageSettings table,
 * whose column list is fixed in its own constructor, and the row type gives typed properties over
 * those columns. The GetRowType and NewRowFromBuilder overrides make every row the table creates a
 * ControlPageSettingsRow.
 */
using System;
using System.Data;

namespace MarketManager.Ui.Reporting
{
	/// <summary>
	/// Typed DataSet of ReportPageSettings.xml: one ControlPageSettings row per report kind with its
	/// orientation, margins, paper, scale and fit.
	/// </summary>
	public class ReportPageSettingsData : DataSet
	{
		private ControlPageSettingsDataTable tableControlPageSettings;

		public ReportPageSettingsData()
		{
			DataSetName = "ReportPageSettingsData";
			tableControlPageSettings = new ControlPageSettingsDataTable();
			// Added here, so ControlPageSettings is never null.
			Tables.Add(tableControlPageSettings);
		}

		public ControlPageSettingsDataTable ControlPageSettings
		{
			get { return tableControlPageSettings; }
		}

		public class ControlPageSettingsDataTable : DataTable
		{
			internal ControlPageSettingsDataTable() : base("ControlPageSettings")
			{
				// The column names are the keys the row properties index by; renaming one here
				// breaks its property.
				Columns.Add("ControlType", typeof(string));
				Columns.Add("AutoFitToPagesWidth", typeof(int));
				Columns.Add("Landscape", typeof(bool));
				Columns.Add("MarginBottom", typeof(int));
				Columns.Add("MarginTop", typeof(int));
				Columns.Add("MarginLeft", typeof(int));
				Columns.Add("MarginRight", typeof(int));
				Columns.Add("PaperKind", typeof(string));
				Columns.Add("ScaleFactor", typeof(double));
				Columns.Add("LogicalFitX", typeof(bool));
			}

			public ControlPageSettingsRow NewControlPageSettingsRow()
			{
				// The cast holds because NewRowFromBuilder builds a ControlPageSettingsRow. The
				// new row is not in the table until AddControlPageSettingsRow adds it.
				return (ControlPageSettingsRow)NewRow();
			}

			public void AddControlPageSettingsRow(ControlPageSettingsRow row)
			{
				Rows.Add(row);
			}

			protected override Type GetRowType()
			{
				return typeof(ControlPageSettingsRow);
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				// Used both by NewRow and when rows are loaded, so no plain DataRow enters this
				// table.
				return new ControlPageSettingsRow(builder);
			}
		}

		public class ControlPageSettingsRow : DataRow
		{
			internal ControlPageSettingsRow(DataRowBuilder builder) : base(builder)
			{
			}

			/// <summary>
			/// The getters cast the cell directly. A cell holding DBNull throws
			/// InvalidCastException, so every column must be set before its property is read.
			/// </summary>
			public string ControlType
			{
				get { return (string)this["ControlType"]; }
				set { this["ControlType"] = value; }
			}

			public int AutoFitToPagesWidth
			{
				get { return (int)this["AutoFitToPagesWidth"]; }
				set { this["AutoFitToPagesWidth"] = value; }
			}

			public bool Landscape
			{
				get { return (bool)this["Landscape"]; }
				set { this["Landscape"] = value; }
			}

			public int MarginBottom
			{
				get { return (int)this["MarginBottom"]; }
				set { this["MarginBottom"] = value; }
			}

			public int MarginTop
			{
				get { return (int)this["MarginTop"]; }
				set { this["MarginTop"] = value; }
			}

			public int MarginLeft
			{
				get { return (int)this["MarginLeft"]; }
				set { this["MarginLeft"] = value; }
			}

			public int MarginRight
			{
				get { return (int)this["MarginRight"]; }
				set { this["MarginRight"] = value; }
			}

			public string PaperKind
			{
				get { return (string)this["PaperKind"]; }
				set { this["PaperKind"] = value; }
			}

			public double ScaleFactor
			{
				get { return (double)this["ScaleFactor"]; }
				set { this["ScaleFactor"] = value; }
			}

			public bool LogicalFitX
			{
				get { return (bool)this["LogicalFitX"]; }
				set { this["LogicalFitX"] = value; }
			}
		}
	}
}
