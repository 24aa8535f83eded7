/*
 * Turns a ReportGrid of columns, rows and cells into a DevExpress XRTable that the base
 * ReportObject places in a report. The constructor stores the placement options and calls
 * ProcessReportObject. That method disposes any earlier tables, decides whether column captions
 * appear, and sizes the table with CalculateTableHeightOldDevExpress. It then builds one
 * XRTableRow per grid row through SetXRTableCells and pads with filler rows so the row heights add
 * up to the computed height. The grid's header row goes either into the main table as its first
 * row or into the separate HeaderTable, and static CreateHeader and CreateSingleCell build
 * one-column grids and wrap them.
 */
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using MarketManager.Ui.Look;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Linq;
using System.Text;

namespace MarketManager.Ui.Reporting
{
	public class ReportTable : ReportObject, IDisposable
	{
		/// <summary>
		/// Setting this only swaps the source grid; the table is rebuilt only by the full
		/// constructor or by a change to RepeatTableHeader.
		/// </summary>
		public ReportGrid ReportingGrid  {
			get { return reportingGrid; }
			set { reportingGrid = value; }
		}

		/// <summary>
		/// The table built by the latest ProcessReportObject run; it is disposed and replaced on
		/// each rebuild and handed to the base class through ReportingObject.
		/// </summary>
		protected XRTable reportControl;

		internal override XRControl ReportingObject {
			get { return reportControl; }
		}

		/// <summary>
		/// Source grid; ProcessReportObject also writes its ColumnHeadersVisible flag, so building
		/// changes the grid's state as a side effect.
		/// </summary>
		protected ReportGrid reportingGrid;

		#region Optional Parameters
		/// <summary>
		/// Read only while building, for the main and header tables, so a new value shows up after
		/// the next rebuild; the full constructor defaults it to transparent.
		/// </summary>
		protected Color borderColor;
		public Color BorderColor {
			get { return borderColor; }
			set { borderColor = value; }
		}

		protected bool repeatTableHeader;
		public bool RepeatTableHeader {
			get { return repeatTableHeader; }
			set {
                // Rebuilds only on an actual change, since every rebuild disposes and recreates
                // both tables.
                if (repeatTableHeader != value) {
                    repeatTableHeader = value;
                    ProcessReportObject();
                }
			}
		}
		#endregion

		/// <summary>
		/// Holds the header row as a separate one-row table whenever the grid has a header row that
		/// is not placed inside the main table, for instance when RepeatTableHeader is on; null
		/// otherwise.
		/// </summary>
		protected XRTable headerTable;
		public XRTable HeaderTable {
			get { return headerTable; }
		}

		/// <summary>
		/// Set to true by CreateHeader; the full constructor leaves it false.
		/// </summary>
		public bool ItIsAHeader { get; set; }

		#region Constructors

		/// <summary>
		/// A table below the last position (026's analog instruments).
		/// </summary>
		public ReportTable(ReportGrid grid) : this(grid, ReportControlInsertType.ToBottom, false) {
		}

		/// <summary>
		/// These overloads fill in zero offsets and no repeated header, all ending in the full
		/// constructor.
		/// </summary>
		public ReportTable(ReportGrid grid, ReportControlInsertType insertBehavior, bool pageBreak) : this(grid, insertBehavior, pageBreak, 0, 0) {
		}

		public ReportTable(ReportGrid grid, ReportControlInsertType insertBehavior, bool pageBreak, int offsetX, int offsetY)
			: this(grid, insertBehavior, pageBreak, offsetX, offsetY, false) {
		}

		public ReportTable(ReportGrid grid, ReportControlInsertType insertBehavior, bool pageBreak, int offsetX, int offsetY, bool repeatTableHeader)
		{
			this.reportingGrid = grid;
			InsertBehavior = insertBehavior;
			PageBreak = pageBreak;
			OffsetX = offsetX;
			OffsetY = offsetY;
			this.repeatTableHeader = repeatTableHeader;
			borderColor = Color.Transparent;
			// Runs after the fields above are set because it reads the grid, repeatTableHeader and
			// borderColor.
			ProcessReportObject();
			ItIsAHeader = false;
        }

        /// <summary>
        /// Builds nothing and leaves the grid null; setting ReportingGrid afterwards does not build
        /// the table either.
        /// </summary>
        public ReportTable() { }

		#endregion

		#region Internal methods

		/// <summary>
		/// Rebuilds the tables from the grid. RowCount is the number of slots the table must fill:
		/// data rows plus one when captions are shown. cellCounter tracks the index of the last row
		/// added, and the closing loop appends filler rows up to RowCount with heights from the
		/// height calculation, so the rows add up to tableHeight.
		/// </summary>
		protected override void ProcessReportObject()
		{
            // Old tables are disposed first so that a rebuild triggered by RepeatTableHeader does
            // not keep the previous controls.
            if (reportControl != null && reportControl != null) {
                reportControl.Dispose();
                reportControl = null;
            }

			if(headerTable != null)
			{
				headerTable.Dispose();
				headerTable = null;
			}
			XRTable rControl;

			//by default the grid shows the headers, if all captions are empty we don't show them 
			reportingGrid.ColumnHeadersVisible = true;
			double RowHeight = 0.0;
			bool captionEmpty = true;
			int ColumnCount = reportingGrid.Columns.Count;
			int RowCount = reportingGrid.Rows.Count;
			// bandera para saber si se muestran los captions de las columnas
			foreach (ReportGridColumn column in reportingGrid.Columns)
			{
				if (!column.Caption.Equals(""))
				{
					captionEmpty = false;
					break;
				}
			}
			// Headers are hidden when every caption is empty or when the header is to be repeated;
			// in the repeat case the header row is built into headerTable below instead of into
			// the main table.
			if (captionEmpty)
			{
				reportingGrid.ColumnHeadersVisible = false;
			} else {
                //here comes the new logic of repeating table header
                if (repeatTableHeader) {
                    reportingGrid.ColumnHeadersVisible = false;
                }
            }
			// The caption row takes a slot in the table, so 3 data rows with visible captions give
			// RowCount 4.
			if (reportingGrid.ColumnHeadersVisible)
				RowCount += 1;
			int tableHeight = reportingGrid.GridHeight;
			int beforeLastCalc = 0;
			int latestCalc = 0;
			//Nuevo calculo del tamaño de la tabla haciendo la compensación de pixeles
			if (RowCount > 0 && reportingGrid.Rows.Count > 0)
			{
                // The count passed is RowCount+1 so that the trailing filler slot is included. For
                // a grid without data rows this is skipped, which leaves tableHeight at GridHeight
                // and both filler heights at 0.
                tableHeight = CalculateTableHeightOldDevExpress(reportingGrid.GridHeight, RowCount+1, reportingGrid.Rows[0].RowHeight, out beforeLastCalc, out latestCalc);
            }
            
            rControl = null;
			// An empty grid with zero height gets a one-row table from CreateTable, and with
			// RowCount 0 no rows are added later, so that row is all it holds; otherwise the table
			// starts empty.
			if(reportingGrid.GridHeight == 0 && RowCount == 0)
				rControl = XRTable.CreateTable(new Rectangle(0, 0, reportingGrid.GridWidth, reportingGrid.GridHeight), RowCount + 1, ColumnCount);
			else
			{
				rControl = new XRTable();
				rControl.BoundsF = new RectangleF(0f, 0f, reportingGrid.GridWidth, tableHeight);
			}
			rControl.CanGrow = true;
			rControl.CanShrink = true;
			rControl.BorderWidth = 1f;
			rControl.Borders = BorderSide.All;
			rControl.KeepTogether = reportingGrid.KeepTogether;
			rControl.BorderColor = borderColor;

			// Starts at -1 so that after k rows have been added it equals k-1, the index of the
			// last row.
			int cellCounter = -1;

			// Padding for data rows in units of 254 per inch, with 5 on the left only.
			PaddingInfo pp = new PaddingInfo()
			{
				Bottom = 0,
				Left = 5,
				Top = 0,
				Right = 0,
				Dpi = 254f
			};
            
			var _table = rControl;
            var _rows = new List<XRTableRow>();
			// BeginInit and EndInit bracket all the row additions so the table is initialized
			// once, after the rows are in.
			_table.BeginInit();

			if (reportingGrid.HeaderRow != null)
			{
				// The header row goes inside the main table only when captions are shown and there
				// are data rows; otherwise it becomes the separate headerTable, which is the path
				// taken when RepeatTableHeader is on or the grid has no data rows.
				if (reportingGrid.ColumnHeadersVisible && reportingGrid.Rows.Count > 0)
				{
                    XRTableRow hRow = new XRTableRow();
                    hRow.HeightF = reportingGrid.HeaderRow.RowHeight;
                    SetXRTableCells(reportingGrid.HeaderRow, hRow);
                    _rows.Add(hRow);
					cellCounter++;
				}
				else
				{
					// CreateTable makes a row of ColumnCount cells; those cells are cleared so
					// that SetXRTableCells can add cells that match the header row.
					headerTable = XRTable.CreateTable(new Rectangle(0, 0, reportingGrid.GridWidth, 14), 1, ColumnCount);
					headerTable.BeginInit();
					headerTable.CanGrow = true;
					headerTable.CanShrink = true;
					headerTable.BorderWidth = 1f;
					headerTable.Borders = BorderSide.All;
					headerTable.KeepTogether = reportingGrid.KeepTogether;
					headerTable.BorderColor = borderColor;
					headerTable.Rows.FirstRow.Cells.Clear();
					headerTable.Rows.FirstRow.Height = reportingGrid.HeaderRow.RowHeight;
					SetXRTableCells(reportingGrid.HeaderRow, headerTable.Rows.FirstRow);

					headerTable.AdjustSize();
					headerTable.EndInit();
				}
			}

			foreach (ReportGridRow row in reportingGrid.Rows)
			{
                cellCounter++;
                RowHeight = PrinterUnitConvert.Convert((float)row.RowHeight, PrinterUnit.Display,
                                                                            PrinterUnit.ThousandthsOfAnInch) / 10;
                XRTableRow hRow = new XRTableRow();
                // Rows are at least 2 units high, so a grid row of height 0 still gets height 2.
                hRow.HeightF = Math.Max(row.RowHeight, 2);
                hRow.Padding = pp;
                SetXRTableCells(row, hRow);
                _rows.Add(hRow);
            }


            if (RowCount > 0)
            {
                // Trace: with the header row in the table and 3 data rows, cellCounter is 3 and
                // RowCount is 4, so one filler of latestCalc is added. With captions visible but
                // HeaderRow null, cellCounter is 2, so one filler of beforeLastCalc and then one
                // of latestCalc are added, matching the slots summed by
                // CalculateTableHeightOldDevExpress.
                while (++cellCounter <= RowCount)
                {
                    XRTableRow row = new XRTableRow();
                    if(cellCounter == RowCount)
                        row.HeightF = latestCalc;
                    else
                        row.HeightF = beforeLastCalc;

                    _rows.Add(row);
                }
            }

            // Rows go in with one call, in order: header, data rows, fillers.
            _table.Rows.AddRange(_rows.ToArray());
            _table.EndInit();
            reportControl = _table;
        }
		#endregion

		/// <summary>
		/// Splits tableHeightDelivered evenly over totalRowsCount slots, rounds the share to an
		/// integer with halves going to the even neighbour, and gives the remainder to the last
		/// slot. It then returns the height the built table will actually have: the in-table header
		/// row's height, each data row's own height, and the computed shares for the remaining
		/// filler slots.
		/// </summary>
		protected int CalculateTableHeightOldDevExpress(int tableHeightDelivered, int totalRowsCount, int rowHeight,  out int beforeLastRowHeight, out int lastRowHeight)
		{
			float rowHeightFCalculated = (float)tableHeightDelivered / (float)totalRowsCount;
			// For shares of 1 or more this is the fractional part, e.g. 33.33 % 33 = 0.33.
			float noDecimalPart = rowHeightFCalculated % (int)rowHeightFCalculated;

			beforeLastRowHeight = (int)rowHeightFCalculated;

			// Example: 100 over 3 slots gives 33.33, so beforeLastRowHeight is 33 and
			// lastRowHeight is 100 - 66 = 34. For 7 over 2, 3.5 rounds to the even 4 and the last
			// slot gets 3; for 5 over 2, 2.5 stays 2 and the last slot gets 3.
			if (noDecimalPart > 0.5)
			{
				beforeLastRowHeight = beforeLastRowHeight + 1;
			}
			else if (noDecimalPart == 0.5)
			{
				if ((beforeLastRowHeight % 2) != 0)
					beforeLastRowHeight = beforeLastRowHeight + 1;
			}

			lastRowHeight = tableHeightDelivered - (beforeLastRowHeight * (totalRowsCount - 1));

			int tableHeightOld = 0;
            // When the header row sits inside the main table, its own height fills one slot, so
            // one fewer slot is left for the loop.
            if (reportingGrid.HeaderRow != null && reportingGrid.ColumnHeadersVisible && reportingGrid.Rows.Count > 0) {
                tableHeightOld += reportingGrid.HeaderRow.RowHeight;
                totalRowsCount--;
            }
			// Example: GridHeight 100, header in the table and 3 data rows are passed as 5 slots
			// with a share of 20, giving the header height plus the three row heights plus 20.
			for (int j = 0; j < totalRowsCount; j++)
			{
				if (j < reportingGrid.Rows.Count)
				{
					tableHeightOld += reportingGrid.Rows[j].RowHeight;
				}
				else if (j == totalRowsCount - 1)
				{
					tableHeightOld += lastRowHeight;
				}
				else
				{
					tableHeightOld += beforeLastRowHeight;
				}
			}

			return tableHeightOld;
		}

		/// <summary>
		/// Builds one XRTableCell per grid cell and appends them to tableRow in order. In a
		/// multi-cell row each width comes from the column at the same index, so a row needs no
		/// more cells than the grid has columns; a lone cell takes the row's full size instead.
		/// Content is chosen by value type, a paint manager then adds a drawn picture, and colors,
		/// font and alignment are applied last.
		/// </summary>
		protected void SetXRTableCells(ReportGridRow row, XRTableRow tableRow)
		{
			int colCounter = 0;
			var _cells = new List<XRTableCell>();
            var _padding = new PaddingInfo();

			foreach (ReportGridCell cell in row.Cells)
			{
				XRTableCell newXRCell = new XRTableCell();
                // Vertical margin fills top and bottom and horizontal margin fills left and right,
                // in units of 254 per inch.
                _padding.Bottom = cell.VerticalMargin;
                _padding.Left = cell.HorizontalMargin;
                _padding.Top = cell.VerticalMargin;
                _padding.Right = cell.HorizontalMargin;
                _padding.Dpi = 254f;
                newXRCell.Padding = _padding;
                newXRCell.Borders = GetBorderSide(cell.CellBorders);
				newXRCell.BorderColor = cell.Appearance.BorderColor;
				newXRCell.WordWrap = cell.Appearance.CellTextWrap;
				((XRLabel)newXRCell).Multiline = true;

				if (row.Cells.Count == 1) // If there's one cell then it stretches through the row size
				{
					newXRCell.CanGrow = cell.CanGrow;
					newXRCell.CanShrink = cell.CanShrink;
					newXRCell.KeepTogether = false;
					tableRow.KeepTogether = false;
					newXRCell.Size = tableRow.Size;
				}
				else
				{
					newXRCell.Width = reportingGrid.Columns[colCounter].ColumnWidth;
				}
				if (cell.CellValue == null)
				{
					newXRCell.Text = "";
				}
				else if (cell.CellValue is Image)
				{
					SetImage(newXRCell, cell, row.RowHeight);
				}
                else if (cell.CellValue is double)
				{
					// Without a format string, the value's default ToString is used.
					if (string.IsNullOrEmpty(cell.Appearance.CellFormat)){
						newXRCell.Text = cell.CellValue.ToString();
					}
					else{
						newXRCell.Text = Convert.ToDouble(cell.CellValue).ToString(cell.Appearance.CellFormat);
					}
				}
				else if (cell.CellValue is float)
				{
					if (string.IsNullOrEmpty(cell.Appearance.CellFormat)){
						newXRCell.Text = cell.CellValue.ToString();
					}
					else if (float.IsNaN((float)cell.CellValue) || float.IsInfinity((float)cell.CellValue)){
						newXRCell.Text = ((float)cell.CellValue).ToString(cell.Appearance.CellFormat);
					}
					else{
						newXRCell.Text = Convert.ToDecimal(cell.CellValue).ToString(cell.Appearance.CellFormat);
					}
				}
				else if (cell.CellValue is decimal)
				{
					if (string.IsNullOrEmpty(cell.Appearance.CellFormat)){
						newXRCell.Text = cell.CellValue.ToString();
					}
					else{
						newXRCell.Text = Convert.ToDecimal(cell.CellValue).ToString(cell.Appearance.CellFormat);
					}
				}
				else if (cell.CellValue is DateTime)
				{
                    // Dates are shown through a data binding to the DateTimeValue of a
                    // ReportDateTime wrapper; a format such as dd/MM/yyyy becomes the pattern
                    // {0:dd/MM/yyyy}.
                    ReportDateTime reportDateTime = new ReportDateTime((DateTime)cell.CellValue);

					if (!string.IsNullOrEmpty(cell.Appearance.CellFormat)){
						newXRCell.DataBindings.Add(new XRBinding("Text", reportDateTime, "DateTimeValue", "{0:" + cell.Appearance.CellFormat + "}"));
					}
					else{
						newXRCell.DataBindings.Add(new XRBinding("Text", reportDateTime, "DateTimeValue"));
					}
				}
				else
				{
					string cellValue = cell.CellValue.ToString();
					// Turns the two-character sequence backslash-n into a real line break, which
					// the cell shows because Multiline is on.
					cellValue = cellValue.Replace("\\n", "\n");

					newXRCell.BackColor = cell.Appearance.CellBackColor;
					newXRCell.ForeColor = cell.Appearance.CellForeColor;
					newXRCell.Text = cellValue;
				}
				

				// A paint manager draws the cell's content into a Metafile, which a picture box
				// shows over the cell.
				if (cell.CellPaintManager != null)
				{
					newXRCell.BorderWidth = cell.Appearance.BorderWidth;
					XRPictureBox newXRPicture = new XRPictureBox();
					// Width and height times 10 are read as thousandths of an inch and converted
					// to Display units of hundredths, so a 200-wide cell gives 2000 thousandths
					// and 200 Display units; the height gets 3 more.
					int graphWidth = (int)PrinterUnitConvert.Convert(newXRCell.Width * 10f, PrinterUnit.ThousandthsOfAnInch, PrinterUnit.Display);
					int graphHeight = (int)PrinterUnitConvert.Convert(row.RowHeight * 10f, PrinterUnit.ThousandthsOfAnInch, PrinterUnit.Display) + 3;
					Metafile rowGraphImage = cell.CellPaintManager.PaintCell(new Rectangle(0, 0, graphWidth, graphHeight));
					newXRPicture.Image = rowGraphImage;
					newXRPicture.Padding = new PaddingInfo(cell.CellPaintManager.PaddingLeft, cell.CellPaintManager.PaddingRight,
										cell.CellPaintManager.PaddingTop, cell.CellPaintManager.PaddingBottom, 254f);
					newXRPicture.AnchorVertical = VerticalAnchorStyles.None;
					newXRPicture.Borders = BorderSide.All;
					newXRPicture.BorderWidth = 0;
					newXRPicture.BorderColor = System.Drawing.Color.Transparent;
					newXRPicture.Size = new System.Drawing.Size(graphWidth, graphHeight);
					newXRPicture.Location = new System.Drawing.Point(0, 0);

					// None is handled like Stretch; any value not listed keeps the picture box's
					// default sizing.
					switch (cell.CellPaintManager.PictureBoxSizing)
					{
						case ReportPictureBoxSizing.Zoom:
							newXRPicture.Sizing = ImageSizeMode.ZoomImage;
							break;
						case ReportPictureBoxSizing.Stretch:
							newXRPicture.Sizing = ImageSizeMode.StretchImage;
							break;
						case ReportPictureBoxSizing.None:
							newXRPicture.Sizing = ImageSizeMode.StretchImage;
							break;
					}

					// The manager is kept on the picture box's Tag, and the handler is removed
					// before it is added so that it is attached once per cell.
					newXRPicture.Tag = cell.CellPaintManager;
					newXRCell.Controls.Add(newXRPicture);

					newXRCell.SizeChanged -= ReportHelper.TableImageCellPaintManager_SizeChanged;
					newXRCell.SizeChanged += ReportHelper.TableImageCellPaintManager_SizeChanged;

                    if (cell.CellPaintManager is TableCellPaintManager)
                    {
                        newXRCell.BorderWidth = cell.Appearance.BorderWidth;
                        newXRCell.BorderColor = cell.Appearance.BorderColor;
                    }
				}

				// Colors, font and alignment from the appearance are applied to every cell,
				// whatever its content type.
				newXRCell.BackColor = cell.Appearance.CellBackColor;
				newXRCell.ForeColor = cell.Appearance.CellForeColor;
				newXRCell.Font = cell.Appearance.CellFont;

				TextAlignment align = ReportHelper.GetDevExpressTextAlignment(cell.Appearance.TextHAlign, cell.Appearance.TextVAlign);
				newXRCell.TextAlignment = align;

				_cells.Add(newXRCell);
				colCounter++;
			}

			tableRow.Cells.AddRange(_cells.ToArray());
		}

		/// <summary>
		/// All and None map directly; other combinations are translated flag by flag, so Top|Left
		/// yields BorderSide.Top|BorderSide.Left.
		/// </summary>
		private BorderSide GetBorderSide(CellBorder cellBorder)
		{
			if (cellBorder == CellBorder.All)
			{
				return BorderSide.All;
			}
			else if (cellBorder == CellBorder.None)
			{
				return BorderSide.None;
			}

			BorderSide borderSide = BorderSide.None;
			if ((cellBorder & CellBorder.Top) == CellBorder.Top)
				borderSide = borderSide | BorderSide.Top;
			if ((cellBorder & CellBorder.Bottom) == CellBorder.Bottom)
				borderSide = borderSide | BorderSide.Bottom;
			if ((cellBorder & CellBorder.Left) == CellBorder.Left)
				borderSide = borderSide | BorderSide.Left;
			if ((cellBorder & CellBorder.Right) == CellBorder.Right)
				borderSide = borderSide | BorderSide.Right;

			return borderSide;
		}

		/// <summary>
		/// Places an image value in a picture box scaled by ReportHelper.GetZoomScalingFactor
		/// against the cell size, taken from the cell width and the row height. The cell width must
		/// already be set, as SetXRTableCells does before calling this.
		/// </summary>
		private void SetImage(XRTableCell newXRCell, ReportGridCell cell, int rowHeight)
		{
			XRPictureBox newXRPicture = new XRPictureBox();
			Size cellSize = new Size((int)newXRCell.WidthF, rowHeight);
			newXRPicture.Image = cell.CellValue as Image;
			newXRPicture.Padding = new PaddingInfo(0, 0, 0, 0, 254f);
			newXRPicture.AnchorVertical = VerticalAnchorStyles.None;
			newXRPicture.Borders = BorderSide.All;
			newXRPicture.BorderWidth = 0;
			newXRPicture.BorderColor = System.Drawing.Color.Transparent;

			Size imageSize = new Size((int)newXRPicture.Image.Width, (int)newXRPicture.Image.Height);
			int graphWidth = (int)(PrinterUnitConvert.Convert(imageSize.Width, PrinterUnit.Display, PrinterUnit.ThousandthsOfAnInch) / 10);
			int graphHeight = (int)(PrinterUnitConvert.Convert(imageSize.Height, PrinterUnit.Display, PrinterUnit.ThousandthsOfAnInch) / 10);

			// With auto-height rows the picture sits at the cell origin and the auto-height resize
			// handler is hooked; otherwise the picture is positioned from the cell's text
			// alignment.
			if (reportingGrid.RowAutoHeight)
			{
				float zoomScalingFactor = ReportHelper.GetZoomScalingFactor(imageSize, cellSize);
				newXRPicture.Size = new Size((int)(newXRPicture.Image.Size.Width * zoomScalingFactor), (int)(newXRPicture.Image.Height * zoomScalingFactor));
				newXRPicture.Sizing = ImageSizeMode.ZoomImage;
				newXRPicture.StylePriority.UsePadding = false;
				newXRPicture.Location = new Point(0, 0);
				newXRCell.SizeChanged += ReportHelper.TableImageCell_SizeChanged_RowAutoHeight;
			}
			else
			{
				float zoomScalingFactor = ReportHelper.GetZoomScalingFactor(imageSize, cellSize);
				newXRPicture.Size = new Size((int)(newXRPicture.Image.Size.Width * zoomScalingFactor), (int)(newXRPicture.Image.Height * zoomScalingFactor));
				newXRPicture.Sizing = ImageSizeMode.ZoomImage;
				newXRPicture.StylePriority.UsePadding = false;

				int x = 0, y = 0;
				// Example: a 100-wide cell and a 40-wide picture give x = 50 - 20 = 30 when
				// centered and 60 when far-aligned; y follows the same rule with heights.
				if (cell.Appearance.TextHAlign == StringAlignment.Center)
				{
					x = cellSize.Width / 2 - newXRPicture.Width / 2;
				}
				else if (cell.Appearance.TextHAlign == StringAlignment.Near)
				{
					x = 0;
				}
				else if (cell.Appearance.TextHAlign == StringAlignment.Far)
				{
					x = cellSize.Width - newXRPicture.Width;
				}

				if (cell.Appearance.TextVAlign == StringAlignment.Center)
				{
					y = cellSize.Height / 2 - newXRPicture.Height / 2;
				}
				else if (cell.Appearance.TextVAlign == StringAlignment.Near)
				{
					y = 0;
				}
				else if (cell.Appearance.TextVAlign == StringAlignment.Far)
				{
					y = cellSize.Height - newXRPicture.Height;
				}

				newXRPicture.Location = new Point(x, y);
				newXRCell.SizeChanged += ReportHelper.TableImageCell_SizeChanged;
			}

			newXRCell.Controls.Add(newXRPicture);
		}

		/// <summary>
		/// Overloads without offsets pass 0, 0, and a single subtitle is wrapped in an array.
		/// </summary>
		public static ReportTable CreateHeader(string title, string subTitle, int width, ReportControlInsertType insertBehavior, bool pageBreak)
		{
			return CreateHeader(title, subTitle, width, insertBehavior, pageBreak, 0, 0);
		}

		public static ReportTable CreateHeader(string title, string subTitle, int width, ReportControlInsertType insertBehavior, bool pageBreak, int offsetX, int offsetY)
		{
			return CreateHeader(title, new string[] { subTitle }, width, insertBehavior, pageBreak, offsetX, offsetY);
		}

		public static ReportTable CreateHeader(string title, string[] subTitles, int width, ReportControlInsertType insertBehavior, bool pageBreak)
		{
			return CreateHeader(title, subTitles, width, insertBehavior, pageBreak, 0, 0);
		}

		/// <summary>
		/// Builds a one-column grid of the given width: a title row in 10-point bold using the
		/// family of ReportManager.HeaderFont, then one row per subtitle in HeaderFont itself, all
		/// black on white. Every subtitle string becomes a row, even an empty one, so the
		/// title-only overloads, which pass an empty subtitle, produce a second, empty row.
		/// </summary>
		public static ReportTable CreateHeader(string title, string[] subTitles, int width, ReportControlInsertType insertBehavior, bool pageBreak, int offsetX, int offsetY)
		{
			ReportGrid header = new ReportGrid();
			ReportGridColumn column = new ReportGridColumn();
			column.ColumnWidth = width;
			header.AddColumn(column);

			CellAppearance titleAppearance = new CellAppearance();
			titleAppearance.CellFont = new System.Drawing.Font(ReportManager.HeaderFont.Name, 10, FontStyle.Bold);
			titleAppearance.CellBackColor = Color.White;
			titleAppearance.CellForeColor = Color.Black;

			ReportGridRow row = new ReportGridRow();
			row.AddCell(title, titleAppearance);
			header.Rows.Add(row);

			if (subTitles.Length > 0)
			{
				CellAppearance subTitlesAppearance = new CellAppearance();
				subTitlesAppearance.CellFont = ReportManager.HeaderFont;
				subTitlesAppearance.CellBackColor = Color.White;
				subTitlesAppearance.CellForeColor = Color.Black;

				foreach (string subTitle in subTitles)
				{
					row = new ReportGridRow();
					row.AddCell(subTitle, subTitlesAppearance);
					header.Rows.Add(row);
				}
			}

			ReportTable returnValue = new ReportTable(header, insertBehavior, pageBreak, offsetX, offsetY);
			// The constructor has already built the table with the transparent default, and this
			// keeps the field transparent for later rebuilds.
			returnValue.BorderColor = System.Drawing.Color.Transparent;
			returnValue.ItIsAHeader = true;

			return returnValue;
		}

		/// <summary>
		/// Title-only overloads pass an empty subtitle.
		/// </summary>
		public static ReportTable CreateHeader(string title, int width, ReportControlInsertType insertBehavior, bool pageBreak)
		{
			return CreateHeader(title, "", width, insertBehavior, pageBreak, 0, 0);
		}

		public static ReportTable CreateHeader(string title, int width, ReportControlInsertType insertBehavior, bool pageBreak, int offsetX, int offsetY)
		{
			return CreateHeader(title, "", width, insertBehavior, pageBreak, offsetX, offsetY);
		}

		public static ReportTable CreateSingleCell(string text, CellAppearance cellAppearance, int width, MarketManager.Ui.Look.IAppearance appearance, 
			ReportControlInsertType insertBehavior, bool pageBreak)
		{
			return CreateSingleCell(text, cellAppearance, width, appearance, insertBehavior, pageBreak, 0, 0);
		}

		/// <summary>
		/// The cell appearance is cast to IReportCellAppearance and merged with the given
		/// appearance only if it has not been applied yet. Text wrapping is forced on for the
		/// single cell, which spans the full row width.
		/// </summary>
		public static ReportTable CreateSingleCell(string text, CellAppearance cellAppearance, int width, MarketManager.Ui.Look.IAppearance appearance, 
			ReportControlInsertType insertBehavior, bool pageBreak, int offsetX, int offsetY)
		{
			ReportGrid table = new ReportGrid();
			ReportGridColumn column = new ReportGridColumn();
			column.ColumnWidth = width;
			table.AddColumn(column);

			if (!((MarketManager.Ui.Look.IReportCellAppearance)cellAppearance).IsApplyed)
			{
				MarketManager.Ui.Look.AppearanceUtil.ApplyAppearance(cellAppearance, appearance);
			}

			ReportGridRow row = new ReportGridRow();
			row.AddCell(text, cellAppearance);
			row.Cells[0].Appearance.CellTextWrap = true;
			table.Rows.Add(row);

			ReportTable returnValue = new ReportTable(table, insertBehavior, pageBreak, offsetX, offsetY);
			returnValue.BorderColor = System.Drawing.Color.Transparent;
			return returnValue;
		}

		/// <summary>
		/// These overloads start from a new CellAppearance on each call.
		/// </summary>
		public static ReportTable CreateSingleCell(string text, int width, MarketManager.Ui.Look.IAppearance appearance, 
			ReportControlInsertType insertBehavior, bool pageBreak)
		{
			return CreateSingleCell(text, new CellAppearance(), width, appearance, insertBehavior, pageBreak, 0, 0);
		}

		public static ReportTable CreateSingleCell(string text, int width, MarketManager.Ui.Look.IAppearance appearance, 
			ReportControlInsertType insertBehavior, bool pageBreak, int offsetX, int offsetY)
		{
			return CreateSingleCell(text, new CellAppearance(), width, appearance, insertBehavior, pageBreak, offsetX, offsetY);
		}

        #region Dispose
        /// <summary>
        /// Disposes the source grid and the separate header table and nulls both fields, so a
        /// second call does nothing.
        /// </summary>
        public void Dispose() {
            if (reportingGrid != null) {
                reportingGrid.Dispose();
                reportingGrid = null;
            }

            if (headerTable != null) {
                headerTable.Dispose();
                headerTable = null;
            }
        }
        #endregion
    }
}
