using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Drawing;
using Raldator.Gdi;
using MarketManager.Ui.Matrix.BaseComponents;
using MarketManager.Ui.ColumnConfiguration;
using MarketManager.Ui.HeadingsManager;
using MarketManager.Ui.Style;

namespace MarketManager.Ui.Matrix
{
	/// <summary>
	/// Represents the common properties of a grid column and converts them to and from a QuotelistColumnProperty.
	/// </summary>
	[Serializable]
	public class ColumnProperty : System.IDisposable, IColumnVisibleProperty
	{
		/// <summary>
		/// Handlers receive a ColumnPropertyEvent naming what changed. Most setters raise it only
		/// when the new value differs from the stored one.
		/// </summary>
		public delegate void ColumnPropertyChangedHandlerIntern(ColumnPropertyEvent eventsArgs);
		public event ColumnPropertyChangedHandlerIntern OnColumnPropertyChangedIntern;

		public static string EmptyCellViewerName = "emptyCellViewer";

		private string columnName = "";
		private System.Drawing.Color backColor = System.Drawing.Color.Empty;
		private string fieldID = "";
		private string cellViewerName = "";
		private string cellViewerParameter = "";
		private string cellEditorName = "";
		private SortDirection sortDirection = SortDirection.None;
		private string permissionableFunction = string.Empty;
		private string format = "";
		private bool isExplicitWidth = false;
		private int explicitWidth = 0;
		private bool visible = true;
		private bool allowSorting = true;
		private QuotelistColumnLocked isLocked = QuotelistColumnLocked.undefined;
		private HeadingsManager.ColumnStyle columnStyle = null;
		private string fieldName = "";

		private TextOptions textOptions;

		/// <summary>
		/// hält welche Daten diese Spalte enthalten soll (Skalar oder Vektor)
		/// </summary>
		private ValueFieldType valueType;
		public ValueFieldType ValueType
		{
			get { return this.valueType; }
			set { this.valueType = value; }
		}

		/// <summary>
		/// Defines how the content should be formated in the column
		/// </summary>
		public string Format
		{
			get { return format; }
			set
			{
				if (format != value)
				{
					format = value;
					if (OnColumnPropertyChangedIntern != null)
					{
						OnColumnPropertyChangedIntern(ColumnPropertyEvent.FormatChanged);
					}
				}
			}
		}
		/// <summary>
		/// Kept out of XML serialization. The horizontal alignment is written through
		/// HorizontalAlignment instead.
		/// </summary>
		[XmlIgnore]
		public TextOptions TextOptions
		{
			get { return textOptions; }
			set
			{
				if (value != textOptions)
				{
					textOptions = value;					
					if (OnColumnPropertyChangedIntern != null)
					{
						OnColumnPropertyChangedIntern(ColumnPropertyEvent.TextOptionsChanged);
					}					
				}
			}
		}

		public StringAlignment HorizontalAlignment
		{
			get { return textOptions.Alignment.HAlignment; }
			set
			{
				// Changes the alignment inside the current text options instead of replacing them,
				// so only TextAlignmentChanged is raised, not TextOptionsChanged.
				if (value != HorizontalAlignment)
				{
					textOptions.Alignment.HAlignment = value;
					if (OnColumnPropertyChangedIntern != null)
					{
						OnColumnPropertyChangedIntern(ColumnPropertyEvent.TextAlignmentChanged);
					}
				}
			}
		}

		/// <summary>
		/// Defines which infomartion should be displayed in this column. (idc-startdate, ido-income, ...)
		/// </summary>
		public string FieldID
		{
			get { return fieldID; }
			set
			{
				if (fieldID != value)
				{
					// BeforeFieldIdChanged is raised while fieldID still holds the old id, so
					// handlers can read it before the new value is stored.
					if (OnColumnPropertyChangedIntern != null)
					{
						OnColumnPropertyChangedIntern(ColumnPropertyEvent.BeforeFieldIdChanged);
					}

					fieldID = value;

					if (OnColumnPropertyChangedIntern != null)
					{
						OnColumnPropertyChangedIntern(ColumnPropertyEvent.AfterFieldIdChanged);
					}
				}

			}
		}
		/// <summary>
		/// if true the user can't change the width of the column. The user can only set the width between the minColumnWidth and maxColumnWidth
		/// of the configuration.
		/// </summary>
		public bool IsExcplicitWidth
		{
			get { return isExplicitWidth; }
			set
			{
				if (isExplicitWidth != value)
				{
					isExplicitWidth = value;
					if (OnColumnPropertyChangedIntern != null)
					{
						OnColumnPropertyChangedIntern(ColumnPropertyEvent.IsExplicitWidthChanged);
					}
				}
			}
		}
		/// <summary>
		/// The width of the columns in pixels when IsExplicitWidth is true
		/// </summary>
		public int ExplicitWidth
		{
			get { return explicitWidth; }
			set
			{
				if (explicitWidth != value)
				{
					explicitWidth = value;
					// Raised only while IsExcplicitWidth is true. Otherwise the width is stored
					// without notice.
					if (OnColumnPropertyChangedIntern != null && this.isExplicitWidth)
					{
						OnColumnPropertyChangedIntern(ColumnPropertyEvent.ExplicitWidthChanged);
					}
				}
			}
		}

		/// <summary>
		/// The title of the column the user sees on the screen.
		/// </summary>
		public string ColumnName
		{
			get { return columnName; }
			set
			{
				// The two characters backslash and n become a line break, so "Bid\nAsk" is shown
				// on two lines. The comparison uses the converted text, so setting the same
				// caption again raises nothing. A null caption throws at Contains.
				if (value.Contains(@"\n")) //replace the \n with a new row char
				{
					value = value.Replace(@"\n", Environment.NewLine);
				}
				if (columnName != value)
				{
					columnName = value;
					if (OnColumnPropertyChangedIntern != null)
					{
						OnColumnPropertyChangedIntern(ColumnPropertyEvent.ColumnNameChanged);
					}
				}
			}
		}

		/// <summary>
		/// Defines if the column is visible or not
		/// </summary>
		public bool Visible
		{
			get { return visible; }
			set
			{
				if (visible != value)
				{
					visible = value;
					if (OnColumnPropertyChangedIntern != null)
					{						
						OnColumnPropertyChangedIntern(ColumnPropertyEvent.VisibleChanged);
					}
				}

			}
		}
		/// <summary>
		/// The width of the column in pixels. This can be changed when the user draggs the col-header.
		/// </summary>
		public int Width
		{
			get { return width; }
			set
			{
				// No comparison and no event; dragging a header can set this often.
				width = value;
			}
		}

		/// <summary>
		/// This gets/sets the name of the ICellViewer that provides visualization of the column.
		/// </summary>
		public string CellViewer
		{
			get { return cellViewerName; }
			set
			{
				cellViewerName = value;
			}
		}

		/// <summary>
		/// This gets/sets the parameter passed to the ICellViewer of the column.
		/// </summary>
		public string CellViewerParameter
		{
			get { return cellViewerParameter; }
			set
			{
				cellViewerParameter = value;
			}
		}

		/// <summary>
		/// Der Name des CellEditor, der beim Editieren des Inhalts der Column verwendet werden soll.
		/// Die Annahme ist, daß alle Columns eines Grids Werte des gleichen Types ($date or $int or ...) haben.
		/// </summary>
		public string CellEditor
		{
			get
			{
				return this.cellEditorName;
			}
			set
			{
				this.cellEditorName = value;
			}
		}


		/// <summary>
		/// Defines what sort direction the column currently has
		/// </summary>
		public SortDirection SortDirection
		{
			get { return sortDirection; }
			set
			{
				if (value != sortDirection)
				{
					// Before is raised only for a real change, and the old value is kept in temp
					// so After is raised only for one too.
					if (OnColumnPropertyChangedIntern != null)
					{
						OnColumnPropertyChangedIntern(ColumnPropertyEvent.BeforeSortDirectionChanged);
					}
				}

				SortDirection temp = sortDirection;
				sortDirection = value;

				if (temp != value)
				{
					if (OnColumnPropertyChangedIntern != null)
					{
						OnColumnPropertyChangedIntern(ColumnPropertyEvent.SortDirectionChanged);
					}
				}
			}
		}
		/// <summary>
		/// Defines if the user is allowed to sort the grid by this column
		/// </summary>
		public bool AllowSorting
		{
			get { return allowSorting; }
			set
			{
				allowSorting = value;
				// Turning sorting off clears a current sort through the property, which raises
				// both sort events. Turning it back on does not restore the previous direction.
				if (allowSorting == false && sortDirection != SortDirection.None)
				{
					SortDirection = SortDirection.None;
				}
			}
		}
		/// <summary>
		/// Defines the locking flags: programm - column - datasource
		/// Programm - may not be reordered or changed by administrator
		/// Column - may not be reordered or changed by end user
		/// Datasource - may not be changed by the users
		/// </summary>
		public QuotelistColumnLocked IsLocked
		{
			get { return isLocked; }
			set
			{
				isLocked = value;
			}
		}

		/// <summary>
		/// Defines the column type
		/// Not NUll can only be set by the application and may not changed
		/// </summary>
		public QuotelistColumnType ColumnType
		{
			get { return columnType; }
			set { columnType = value; }
		}

		/// <summary>
		/// Column wide format settings like color
		/// </summary>
		public HeadingsManager.ColumnStyle ColumnStyle
		{
			get { return columnStyle; }
			set { columnStyle = value; }
		}

		/// <summary>
		/// Ich möchte die Daten in einer anderen Reihenfolge ausgeben (ohne dafür wieder ein neues DataSet holen zu müssen).
		/// Vor allem dann, wenn im Dataset überhaupt kein Feld mit der gewünschten FieldID vorhanden ist (kann z.B. bei nur zu erwartenden
		/// Ergebnissen der Fall sei, das in jedem Dataset gleich zu sein hat, da sie evtl. im Nachhinein definiert werden
		/// Dann soll der Inhalt nicht aufs das Feld des Datasets gemappt werden, sondern der resultColumn-Collection.
		/// </summary>
		public string FieldName
		{
			get
			{
				return fieldName;
			}
			set
			{
				fieldName = value;
			}
		}

		private int width;
		private QuotelistColumnType columnType;

		public ColumnProperty()
		{
			// Default is far horizontal alignment (right in left-to-right text) and vertical
			// centering.
			textOptions = new TextOptions(StringAlignment.Far, StringAlignment.Center, true, false);
		}

		/// <summary>
		/// IDisposable.Dispose - nothing to release
		/// </summary>
		public void Dispose()
		{
			
		}

		/// <summary>
		/// Builds the stored layout form. The sort direction goes over as an int, and AllowSorting
		/// as bool.ToString(), giving "True" or "False" for GetColumnProperty to parse back.
		/// </summary>
		public static QuotelistColumnProperty GetQuotelistColumnProperty(ColumnProperty colProperty)
		{
			QuotelistColumnProperty qListColProperty = new QuotelistColumnProperty();
			qListColProperty.ColumnName = colProperty.ColumnName;
			qListColProperty.FieldID = colProperty.FieldID;
			qListColProperty.Format = colProperty.Format;
			// Only the horizontal alignment is stored; the other text options are rebuilt with
			// defaults when read back.
			qListColProperty.SetHorizontalAlignment(colProperty.HorizontalAlignment);
			qListColProperty.IsExcplicitWidth = colProperty.IsExcplicitWidth;
			qListColProperty.ExplicitWidth = colProperty.ExplicitWidth;
			qListColProperty.Visible = colProperty.Visible;
			qListColProperty.ColumnWidth = colProperty.Width;
			qListColProperty.CellViewerName = colProperty.CellViewer;
			qListColProperty.CellViewerParameter = colProperty.CellViewerParameter;
			qListColProperty.SetSortDirectionFromInt((int)colProperty.SortDirection);
			qListColProperty.AllowSorting = colProperty.AllowSorting.ToString();
			qListColProperty.IsLocked = colProperty.IsLocked;
			qListColProperty.CellEditorName = colProperty.CellEditor;
			qListColProperty.ColumnType = colProperty.columnType;
			qListColProperty.ColumnStyle = colProperty.columnStyle;
			qListColProperty.FieldName = colProperty.FieldName;
			return qListColProperty;
		}

		/// <summary>
		/// Starts from a new instance with no handlers, so the setters raise no events here.
		/// </summary>
		public static ColumnProperty GetColumnProperty(QuotelistColumnProperty qListColProperty)
		{
			ColumnProperty colProperty = new ColumnProperty();
			colProperty.ColumnName = qListColProperty.ColumnName;
			colProperty.FieldID = qListColProperty.FieldID;
			colProperty.Format = qListColProperty.Format;
			// Replaces the whole text options; vertical alignment is always Center after loading.
			colProperty.TextOptions = GetTextOptions(qListColProperty.GetHorizontalAlignment());
			colProperty.IsExcplicitWidth = qListColProperty.IsExcplicitWidth;
			colProperty.ExplicitWidth = qListColProperty.ExplicitWidth;
			colProperty.Visible = qListColProperty.Visible;
			colProperty.Width = qListColProperty.ColumnWidth;
			colProperty.CellViewer = qListColProperty.CellViewerName;
			colProperty.CellViewerParameter = qListColProperty.CellViewerParameter;
			// An enum cast does not check range, so an unknown stored int passes through as an
			// undefined SortDirection.
			colProperty.SortDirection = (SortDirection)qListColProperty.GetSortDirectionAsInt();
			// Boolean.Parse accepts "True" or "False" in any case and throws for null or any other
			// text.
			colProperty.AllowSorting = Boolean.Parse(qListColProperty.AllowSorting);
			colProperty.CellEditor = qListColProperty.CellEditorName;
			colProperty.IsLocked = qListColProperty.IsLocked;
			colProperty.ColumnStyle = qListColProperty.ColumnStyle;
			colProperty.ColumnType = qListColProperty.ColumnType;
			colProperty.FieldName = qListColProperty.FieldName;
			return colProperty;
		}

		private static TextOptions GetTextOptions(StringAlignment horizontalAlignment)
		{
			return new TextOptions(horizontalAlignment, StringAlignment.Center, true, false);
		}

		/// <summary>
		/// Converts a List\<QuotelistColumnProperty\> into a List\<ColumnProperty\>
		/// </summary>
		/// <param name="qlColumnProperties">The data to convert</param>
		/// <returns>The converted data</returns>
		public static List<ColumnProperty> GetColumnProperties(List<QuotelistColumnProperty> qlColumnProperties)
		{
			List<ColumnProperty> columnProperies = new List<ColumnProperty>();
			// Sorts the caller's list in place by VisibleIndex, so the input order changes.
			// List.Sort is not stable, so columns with equal VisibleIndex can come out in any
			// order.
			qlColumnProperties.Sort(
						delegate(
							QuotelistColumnProperty left, QuotelistColumnProperty right)
						{
                          return left.VisibleIndex.CompareTo(right.VisibleIndex);
						}
					);
			foreach (QuotelistColumnProperty colProperty in qlColumnProperties)
				columnProperies.Add(GetColumnProperty(colProperty));

			return columnProperies;
		}

		/// <summary>
		/// Converts an array\<Column\> into a List\<ColumnProperty\>
		/// </summary>
		/// <param name="columns">The data to convert</param>
		/// <returns>The converted data</returns>
		public static List<ColumnProperty> GetColumnProperties(Column[] columns)
		{
			List<ColumnProperty> columnProperies = new List<ColumnProperty>();
			// Returns the columns' existing ColumnProperty instances, not copies; edits reach the
			// columns.
			foreach (Column column in columns)
				columnProperies.Add(column.ColumnProperty);

			return columnProperies;
		}

		/// <summary>
		/// Copies through the public setters onto a new instance. Handlers of the original are not
		/// carried over, so no subscriber sees events from the copy.
		/// </summary>
		public ColumnProperty Clone()
		{
			ColumnProperty newProp = new ColumnProperty();
			newProp.AllowSorting = AllowSorting;
			newProp.backColor = this.backColor;
			newProp.CellEditor = CellEditor;
			newProp.cellEditorName = this.cellEditorName;
			newProp.CellViewer = CellViewer;
			newProp.ColumnName = ColumnName;
			newProp.ExplicitWidth = this.ExplicitWidth;
			newProp.FieldID = FieldID;
			newProp.Format = Format;
			newProp.HorizontalAlignment = HorizontalAlignment;
			newProp.IsExcplicitWidth = IsExcplicitWidth;
			newProp.permissionableFunction = this.permissionableFunction;
			newProp.SortDirection = SortDirection;
			newProp.ValueType = ValueType;
			newProp.Visible = Visible;
			newProp.Width = Width;
			newProp.CellViewerParameter = CellViewerParameter;
			newProp.IsLocked = IsLocked;
			newProp.ColumnType = ColumnType;
			newProp.ColumnStyle = ColumnStyle;
			newProp.FieldName = FieldName;

			return newProp;
		}

		public IColumnVisibleProperty CloneVisibleProperty()
		{
			// Snapshot of caption and visibility only; later changes to this column do not reach
			// it.
			return new ColumnVisibleProperty(ColumnName, Visible);
		}
	}
}
