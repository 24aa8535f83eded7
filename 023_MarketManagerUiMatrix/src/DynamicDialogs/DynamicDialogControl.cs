/*
 * Turns an array of DynamicElement values into a compact settings form. Each bool or integer
 * element becomes a row in a TableLayoutGrid inside a themed group box, and a real check box or
 * numeric editor is laid over that row. The editors write every change into the row's grid cell
 * through event handlers, and GetElements(true) copies those cell values back into the element
 * objects. AddElements does all the building and measuring, and it must run before
 * GetMinGroupBoxHeight or GetElements, because the grid exists only after it. The DynamicElement
 * class at the end carries the id and display name that key both the rows and the editors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MarketManager.Ui.Look.Controls;
using MarketManager.Ui.Matrix.BaseComponents;
using MarketManager.Ui.Matrix.CellViewers;
using System.Drawing;
using MarketManager.Ui.Matrix.CorrelationMatrix;
using Raldator.Gdi;
using Infragistics.Win.UltraWinEditors;
using MarketManager.Ui.Look;
using Infragistics.Win;
using MarketManager.Core;

namespace MarketManager.Ui.Matrix.DynamicDialogs
{
	public class DynamicDialogControl : UserControl, IConfigDialogControl
	{

		#region variables

		/// <summary>
		/// A new instance is created on each AddElements call, and it stays null until the first
		/// call; the Grid property reads through it.
		/// </summary>
		private MatrixControl<TableLayoutGrid> matrixControl;
		/// <summary>
		/// Maps each element id to its editor, so ids must be unique because Dictionary.Add throws
		/// on a duplicate key.
		/// </summary>
		private Dictionary<string, Control> editorDict;
		private DynamicElement[] elements;
		private ThemeGroupBox groupBox;
		private System.ComponentModel.IContainer components = null;

		#endregion

		private TableLayoutGrid Grid
		{
			get { return matrixControl.Grid; }
		}

		/// <summary>
		/// Serves as a floor for both the table width (230) and the table height (45) in the size
		/// calculations.
		/// </summary>
		private readonly Size minTableSize = new Size(230, 45); // minimal table size

		private const int inputBoxWidth = 50;
		private const int checkBoxWidth = 20;
		private const int controlSplit = 5;

		#region constructors

		public DynamicDialogControl()
		{
			InitializeComponent();

			groupBox = new ThemeGroupBox();
			groupBox.Border = GroupBoxBorder.None;
			groupBox.Location = new Point(4, 4);
			// Leaves a 4-pixel inset between the group box and this control on every side.
			groupBox.Size = new Size(this.Width - groupBox.Left * 2, this.Height - groupBox.Top * 2);
			this.Controls.Add(groupBox);
		}

		public DynamicDialogControl(DynamicElement[] elements)
			: this()
		{
			AddElements(elements, "UNIVERSAL.Allgemein", false, false);
		}
		#endregion

		/// <summary>
		/// AddElements sets this flag; while it is true, OnSizeChanged keeps the group box filling
		/// this control minus the inset.
		/// </summary>
		bool groupBoxSizeFix = true; //if 'true' then the controls width is wider then the table width

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			if (groupBoxSizeFix && groupBox != null)
			{
				groupBox.Size = new Size(this.Width - groupBox.Left * 2, this.Height - groupBox.Top * 2);
			}
		}

		#region methods

		/// <summary>
		/// this method is called from the outside or from within the constructor
		/// </summary>
		/// <param name="elements">a collection of DynamicElement objects</param>
		/// <param name="groupBoxText">the value of the groupbox's title</param>
		/// <param name="groupBoxSizeFix">'true': the groupbox will be as wide (horizontally) as this control. Otherwise the size of the groupbox will be defined by the contained elements.</param>
		/// <param name="rowHeightsOptimized">'true': the rows will be extended so that the necessary table height will become as heigh as the groupbox's height</param>
		public void AddElements(DynamicElement[] elements, string groupBoxText, bool groupBoxSizeFix, bool rowHeightsOptimized)
		{
			this.SuspendLayout();

			this.groupBoxSizeFix = groupBoxSizeFix;

			groupBox.Text = AppUtils.Translations[groupBoxText];

			// Starts a fresh dictionary, so the editors are rebuilt from scratch on every call.
			editorDict = new Dictionary<string, Control>();

			this.elements = elements;
			matrixControl = new MatrixControl<TableLayoutGrid>();
			matrixControl.OnlyOnePaintControl = true;
			// The matrix control and the painters share the same appearance object.
			IAppearance appearance = (IAppearance)MainUi.Instance.ThemeManager.AppearanceManager.GetAppearance<DialogConfigAppearance>();
			matrixControl.Appearance = appearance;
			Grid.PainterCollection = new Painters(appearance);
			Grid.CanMoveRows = false;
			Grid.CanMarkSelectedElement = false;
			matrixControl.Dock = DockStyle.Fill;
			Grid.TitleCellViewer = new CellViewer(Grid.PainterCollection, new TextOptions(StringAlignment.Far, StringAlignment.Center, true, false));
			Grid.ValueCellViewer = new DummyCellViewer(Grid.PainterCollection);
			Grid.BorderType = BorderType.None;

			// The minimum row height equals the check box width of 20, so a check editor always
			// fits in a row.
			Grid.Rows.MinRowHeight = checkBoxWidth;
			Grid.Rows.AlternateRowsColored = false;

			Grid.Columns.BeginAbsolutePosition = 5;
			Grid.Rows.BeginAbsolutePosition = 0;

			if (rowHeightsOptimized && elements.Length > 0)
			{
				// Spreads the spare group box height evenly across the rows; for example, a
				// display height of 200 with 4 rows of 20 gives (200 - 80) / 4 = 30, and Max keeps
				// the result at zero when the rows do not fit.
				int rowHeightOptimized = Math.Max(0, (groupBox.DisplayRectangle.Height - (elements.Length * Grid.Rows.MinRowHeight)) / elements.Length);
				Grid.SetSplits(5, 0, rowHeightOptimized);
			}
			else
			{
				Grid.SetSplits(5, 0, 5);
			}

			// add the boolean editors first, their default title width position should be with no margins on the left
			foreach (DynamicElement element in elements)
			{
				if (element is DynamicBoolElement)
				{
					// The row's value cell holds a bool, which GetElements later casts back; the
					// editor's Name is set to the element id so the handlers can find this row.
					Grid.Elements.Add(new RowElement(element.Id, element.DisplayName + "  ", ((DynamicBoolElement)element).Value, Grid));
					UltraCheckEditor editor = new UltraCheckEditor();
					editor.Checked = ((DynamicBoolElement)element).Value;
					editor.CheckedValueChanged += new EventHandler(editor_CheckedValueChanged);
					editor.Name = element.Id;
					editor.Text = element.DisplayName;
					editorDict.Add(element.Id, editor);
				}
			}

			// then it's the integer's turn
			foreach (DynamicElement element in elements)
			{
				if (element is DynamicIntegerElement)
				{
					// The value cell holds an int, which GetElements casts back, and the editor's
					// range comes from the element's MinValue and MaxValue.
					Grid.Elements.Add(new RowElement(element.Id, element.DisplayName, ((DynamicIntegerElement)element).Value, Grid));
					ThemeNumericEditor editor = new ThemeNumericEditor();
					editor.SpinButtonDisplayStyle = ButtonDisplayStyle.Always;
					editor.Value = ((DynamicIntegerElement)element).Value;
					editor.MinValue = ((DynamicIntegerElement)element).MinValue;
					editor.MaxValue = ((DynamicIntegerElement)element).MaxValue;
					editor.PromptChar = ' ';
					editor.MaskInput = "{LOC}n,nnn";
					editor.Width = inputBoxWidth;
					editor.ValueChanged += new EventHandler(editor_ValueChanged);
					editor.Name = element.Id;
					editorDict.Add(element.Id, editor);
				}
			}

			Grid.SetColumnSpan(1);
			Grid.Columns[0].CellViewer.HorizontalMargin = 0;
			Grid.Columns[1].CellViewer.HorizontalMargin = 0;

			int maxTitleWidthForBooleanValues = 0;
			int maxTitleWidthForIntegerValues = 0;
			Size tableSize;

			// Measures the widest title separately for each kind of element, because integer
			// titles sit beside a separate input box while bool titles sit beside the check box.
			foreach (DynamicElement element in elements) // substitutions, fittings
			{
				RowElement rowElement = Grid.Elements[element.Id];

				if (element is DynamicIntegerElement)
				{
					maxTitleWidthForIntegerValues = Math.Max(maxTitleWidthForIntegerValues, rowElement.TitleCell.CellViewer.GetFittedWidth(matrixControl.GdiGraphics, rowElement.TitleCell));
				}
				else if (element is DynamicBoolElement)
				{
					maxTitleWidthForBooleanValues = Math.Max(maxTitleWidthForBooleanValues, rowElement.TitleCell.CellViewer.GetFittedWidth(matrixControl.GdiGraphics, rowElement.TitleCell));
				}
			}

			// For example, bool titles up to 180 need 200, integer titles up to 120 need 120 + 5 +
			// 50 = 175, and the 230 floor wins; column 0 then gets 120 (or 100 if there are no
			// integer elements) and column 1 gets the rest minus its split.
			int controlsWidthNeededWithoutScrollbar = Math.Max(minTableSize.Width, Math.Max(maxTitleWidthForBooleanValues + checkBoxWidth, maxTitleWidthForIntegerValues + controlSplit + inputBoxWidth));
			Grid.Columns[0].Width = maxTitleWidthForIntegerValues > 0 ? maxTitleWidthForIntegerValues : 100;
			Grid.Columns[1].Width = controlsWidthNeededWithoutScrollbar - Grid.Columns[0].Width - Grid.Columns[1].Split;
			tableSize = Grid.GetTableSize();

			// The editors are placed only after the column widths are fixed, because their
			// positions come from the cell rectangles, and the table size is measured again
			// afterward.
			InitCellEditorControls();
			tableSize = Grid.GetTableSize();

			groupBox.Location = new Point(4, 4);
			// Without a fixed width, the group box shrinks to the table (at least 230 wide), and
			// this control grows around it to keep the 4-pixel inset.
			if (!this.groupBoxSizeFix)
			{
				groupBox.Size = new Size(groupBox.DisplayRectangle.Left * 2 + Math.Max(minTableSize.Width, tableSize.Width) + controlSplit,
					GetMinGroupBoxHeight());
				this.Size = new Size(groupBox.Width + groupBox.Left * 2, groupBox.Height + groupBox.Top * 2);
			}

			groupBox.Controls.Add(matrixControl);
			matrixControl.Grid.PaintWholeControl();
			this.ResumeLayout();
		}

		/// <summary>
		/// Adds this control's margin around the group box, the group box's own border and caption
		/// height, the table height (at least 45) and 5 pixels; for example, 8 + 22 + 60 + 5 gives
		/// 95.
		/// </summary>
		public int GetMinGroupBoxHeight()
		{
			int horzParentToGroupBox = this.Height - groupBox.Height;
			int horzGroupBoxBorders = groupBox.Height - groupBox.DisplayRectangle.Height;

			return horzParentToGroupBox + horzGroupBoxBorders + Math.Max(minTableSize.Height, Grid.GetTableSize().Height) + controlSplit;
		}

		/// <summary>
		/// Just returns the values array and updates the elements
		/// </summary>
		public DynamicElement[] GetElements(bool afterUpdate)
		{
			// With false, the elements are returned as last stored; with true, each bool or
			// integer value is first copied from its cell, and elements of any other type are left
			// unchanged.
			if (afterUpdate)
			{
				foreach (DynamicElement element in elements)
				{
					if (element is DynamicBoolElement)
						((DynamicBoolElement)element).Value = (bool)Grid.Elements[element.Id].ValueCell.Value;
					else if (element is DynamicIntegerElement)
						((DynamicIntegerElement)element).Value = (int)Grid.Elements[element.Id].ValueCell.Value;
				}
			}

			return elements;
		}

		#endregion

		#region private methods
		/// <summary>
		/// Unsubscribes the editor handlers and empties the dictionary without disposing the
		/// editors, which remain children of matrixControl.
		/// </summary>
		private void DeleteEditors()
		{
			if (editorDict == null)
				return;

			foreach (Control control in editorDict.Values)
			{
				if (control is UltraNumericEditor)
					((UltraNumericEditor)control).ValueChanged -= new EventHandler(editor_ValueChanged);
				else if (control is UltraCheckEditor)
					((UltraCheckEditor)control).CheckedValueChanged -= new EventHandler(editor_CheckedValueChanged);
			}

			editorDict.Clear();
		}

		/// <summary>
		/// A check editor spans from the title cell's left edge to the value cell's right edge
		/// because it draws its own text, while a numeric editor fills only the first 50 pixels of
		/// the value cell.
		/// </summary>
		private void InitCellEditorControls()
		{
			foreach (string key in editorDict.Keys)
			{
				ValueCell cell = Grid.Elements[key].ValueCell;
				Size size = cell.RelativeRectangle.Size;

				if (editorDict[key] is UltraCheckEditor)
				{
					cell = Grid.Elements[key].TitleCell;
					size.Width = Grid.Elements[key].ValueCell.Right - Grid.Elements[key].TitleCell.Left;
				}
				else
				{
					size.Width = inputBoxWidth;
				}

				editorDict[key].Location = cell.RelativeLocation;
				editorDict[key].Size = size;
				matrixControl.Controls.Add(editorDict[key]);
			}
		}
		#endregion // private methods

		#region event handler
		/// <summary>
		/// Both handlers find the row by the sender's Name, which AddElements set to the element
		/// id.
		/// </summary>
		private void editor_ValueChanged(object sender, EventArgs e)
		{
			if (sender is ThemeNumericEditor)
				Grid.Elements[((ThemeNumericEditor)sender).Name].ValueCell.Value = ((ThemeNumericEditor)sender).Value;
		}

		private void editor_CheckedValueChanged(object sender, EventArgs e)
		{
			if (sender is UltraCheckEditor)
				Grid.Elements[((UltraCheckEditor)sender).Name].ValueCell.Value = ((UltraCheckEditor)sender).Checked;
		}
		#endregion // event handler

		#region IConfigDialogControl

		public void ButtonClicked(string buttonId)
		{
		}

		public ICollection<CustomButtonDefinition> ButtonCollection
		{
			get { return CustomButtonDefinition.Sets.OkCancel; }
		}

		public void CheckChanged(bool isChecked)
		{
		}
		#endregion // IConfigDialogControl

		protected override void Dispose(bool disposing)
		{
			DeleteEditors();

			// This is null when AddElements never ran; if the grid is already gone, the method
			// logs a message instead of disposing the viewers and painters.
			if (matrixControl != null)
			{
				if (matrixControl.Grid == null)
					AppUtils.Logger.Info("Interne Fehlermeldung für Entwickler: in irgendeiner Komponente wurde ein DynamicDialogControl erzeugt und nach dem Gebrauch nicht disposed. Bitte prüfen und den Fehler korrigieren.");
				else
				{
					Grid.TitleCellViewer.Dispose();
					Grid.ValueCellViewer.Dispose();
					Grid.PainterCollection.Dispose();
					Grid.PainterCollection = null;

				}
				matrixControl.Dispose();
				matrixControl = null;
			}

			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Name = "DynamicDialogControl";
			this.ResumeLayout(false);
		}
	}

	/// <summary>
	/// Holds the id and display name shared by the element kinds that AddElements casts to
	/// DynamicBoolElement or DynamicIntegerElement; the id keys both the grid rows and the editor
	/// dictionary.
	/// </summary>
	public class DynamicElement
	{
		private string displayName;
		private string id;

		public string DisplayName { get { return displayName; } }

		/// <summary>
		/// Returns the ID
		/// </summary>
		public string Id { get { return id; } }


		public DynamicElement(string id, string displayName)
		{
			this.id = id;
			this.displayName = displayName;
		}
	}

}
