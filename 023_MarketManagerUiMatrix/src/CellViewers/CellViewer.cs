/*
 * CellViewer turns a matrix cell into display text, data quality, text options, font and colors,
 * and hands them to the painter it gets for itself from a shared Painters collection. The
 * constructor registers the viewer with that collection and Dispose removes it again. Painting,
 * measuring and applying to IPainterApplicable objects all go through GetCellText, GetTextOptions,
 * GetOptions and GetDataQuality, so a subclass that overrides these changes every path at once.
 * Style values are looked up on the cell first, then its row, then its column. The subclasses show
 * a dash for empty clusters, paint composite cells through their inner cells' own viewers, or host
 * a WinForms control, such as a numeric editor, over a cell.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;

using Raldator.Gdi;

using MarketManager.Data.Fields;
using MarketManager.Ui.Look;
using MarketManager.Ui.Matrix.BaseComponents;
using MarketManager.Ui.Matrix.BaseComponents.Base;
using Base = MarketManager.Ui.Matrix.BaseComponents.Base;

namespace MarketManager.Ui.Matrix.CellViewers
{
	/// <summary>
	/// Summary for CellViewer.
	/// </summary>
	public class CellViewer : ICloneable, IDisposable, IToolTipSupported, IPainterConsumer
	{
		/// <summary>
		/// Passed to ToString only when a format string is in effect; null makes .NET use the
		/// current culture.
		/// </summary>
		private IFormatProvider formatProvider = null;
		/// <summary>
		/// Used only for cells with neither Value nor Text; while null, such cells fall back to
		/// textOptions.
		/// </summary>
		private TextOptions nonValueTextOptions = null;
		/// <summary>
		/// Shown for cells with neither Value nor Text; an empty string turns this off, so
		/// cell.Text is returned instead.
		/// </summary>
		private string nonValueText = "";
		/// <summary>
		/// Viewer-level format, checked after the cell's Format style property and before the
		/// column's format.
		/// </summary>
		private string format = "";
		private string suffix = "";
		private Raldator.Gdi.TextOptions textOptions = null;
		/// <summary>
		/// Pixels on each side; GetFittedSize adds 2 * margin + 1, so the default of 2 widens a
		/// fitted cell by 5.
		/// </summary>
		private int horizontalMargin = 2;
		private int verticalMargin = 0;
		/// <summary>
		/// Used by GetFieldChange only when the cell's own FieldChange is Undefined.
		/// </summary>
		private FieldChange predefinedFieldChange = FieldChange.Undefined;
		private Painters painterCollection;
		public CellViewer(Painters painters)
			: this(painters, new TextOptions(TextAlignment.NearCenter, true, false)) { }
		/// <summary>
		/// The painters argument must be non-null, since the viewer registers itself as a consumer
		/// right away.
		/// </summary>
		public CellViewer(Painters painters, TextOptions textOptions)
		{
			this.painterCollection = painters;
			this.textOptions = textOptions;
			this.painterCollection.AddPainterConsumer(this);

		}

		#region prperties

		public IFormatProvider FormatProvider
		{
			get { return formatProvider; }
			set { formatProvider = value; }
		}

		public TextOptions TextOptions
		{
			get { return textOptions; }
			set { textOptions = value; }
		}

		public FieldChange PredefinedFieldChange
		{
			get { return predefinedFieldChange; }
			set { predefinedFieldChange = value; }
		}

		public int HorizontalMargin
		{
			get{return horizontalMargin;}
			set{horizontalMargin=value;}
		}

		public int VerticalMargin
		{
			get { return verticalMargin; }
			set { verticalMargin = value; }
		}

		public string NonValueText
		{
			get { return nonValueText; }
			set { nonValueText = value; }
		}

		public TextOptions NonValueTextOptions
		{
			get { return nonValueTextOptions; }
			set {nonValueTextOptions = value;}
		}

		public string Format
		{
			get { return format; }
			set { format = value; }
		}

		public string Suffix
		{
			get { return suffix; }
			set { suffix = value; }
		}

		#endregion

		#region paint

		protected internal virtual void Paint(MatrixCell cell, GdiGraphics graphics)
		{
			GdiRectangle rect = cell.RelativeRectangle;

			PainterBase painter = this.painterCollection.GetPainter(this);
			this.Paint(cell, graphics, painter, rect);
		}

		/// <summary>
		/// Text, quality, text options and colors are all recomputed per call, so overrides of the
		/// Get methods take effect here.
		/// </summary>
		protected internal virtual void Paint(MatrixCell cell, GdiGraphics graphics, PainterBase painter, GdiRectangle rect)
		{
			string s = GetCellText(cell);

			painter.PaintDefault(
				graphics,
				s,
				GetDataQuality(cell),
				rect,
				horizontalMargin,
				verticalMargin,
				GetTextOptions(cell),
				GetOptions(cell));
		}

		public void Paint(MatrixCell cell, GdiGraphics graphics, GdiRectangle rect)
		{
			PainterBase painter = this.painterCollection.GetPainter(this);
			this.Paint(cell, graphics, painter, rect);
		}

		/// <summary>
		/// Draws the table-grid rectangle only when IsGridVisible allows it.
		/// </summary>
		public virtual void PainterBorder(MatrixCell cell, GdiGraphics graphics, PainterBase painter, GdiRectangle rect)
		{
			if (IsGridVisible(cell))
				painter.DrawRectangle(graphics, rect, PainterColors.TableGrid);
		}

		/// <summary>
		/// A Field value's own Quality wins; otherwise a true Delayed style property gives Delayed,
		/// and anything else gives Unknown.
		/// </summary>
		protected Field.DataQuality GetDataQuality(MatrixCell cell)
		{
			bool delayed = false;
			if (cell.Value is Field)
				return ((Field)cell.Value).Quality;
			else if (cell.StyleProperties.TryGetDelayedValue(StylePropertyName.Delayed, out delayed) && delayed)
				return Field.DataQuality.Delayed;

			return Field.DataQuality.Unknown;
		}

		/// <summary>
		/// Two routes: with a grid appearance, the cell's own PaintBorder must be true; or the cell
		/// has no PaintBorder bool, is a ValueCell, and its column's PaintBorder is true. An
		/// explicit false on the cell therefore hides a column's border. IsGridAppearance is
		/// evaluated first, so a painter without an appearance makes this throw.
		/// </summary>
		protected virtual bool IsGridVisible(MatrixCell cell)
		{
			bool isGridVisible = false;
			return
				((this.IsGridAppearance() &&
				cell.StyleProperties.IsPropertySet(StylePropertyName.PaintBorder) &&
				cell.StyleProperties.TryGetBoolValue(StylePropertyName.PaintBorder, out isGridVisible) && isGridVisible)
				||
				(!cell.StyleProperties.TryGetBoolValue(StylePropertyName.PaintBorder, out isGridVisible) &&
				cell is ValueCell &&
				((ValueCell)cell).Column.StyleProperties.TryGetBoolValue(StylePropertyName.PaintBorder, out isGridVisible) && isGridVisible));
		}

		/// <summary>
		/// Precedence: the cell's FieldChange, then PredefinedFieldChange, then the Field value's
		/// Change, else Undefined.
		/// </summary>
		protected virtual FieldChange GetFieldChange(MatrixCell cell)
		{
			if (cell.FieldChange != FieldChange.Undefined)
			{
				return cell.FieldChange;
			}
			else
			{
				if (this.predefinedFieldChange == FieldChange.Undefined)
				{
					if (cell.Value is Field)
					{
						return (cell.Value as Field).Change;
					}
					else
					{
						return FieldChange.Undefined;
					}
				}
				else
					return this.predefinedFieldChange;
			}
		}

		protected internal virtual PainterOptions GetOptions(MatrixCell cell)
		{
			PainterOptions options = new PainterOptions(GetPainterFont(cell), GetPainterColors(cell));

			return options;
		}

		/// <summary>
		/// An explicit PainterFont style property (cell, row, column) wins; otherwise text rows and
		/// header cells get their table fonts.
		/// </summary>
		protected internal virtual PainterFont GetPainterFont(MatrixCell cell)
		{
			object o;
			if (TryGetProperty(cell, Base.StylePropertyName.PainterFont, out o))
				return (PainterFont)o;

			if (cell is ValueCell && ((ValueCell)cell).Row.RowType == RowType.TextRow)
				return PainterFont.TableTextRow;

			if (cell is HeaderManagerCell && ((((ValueCell)cell).Row.RowType == RowType.HeaderRow) || (((ValueCell)cell).Column.ColumnType == ColumnType.HeaderColumn)))
				return PainterFont.TableHeader;

			return PainterFont.Default;
		}

		/// <summary>
		/// Order matters: header cells are always TableHeader, and selection beats highlight. Both
		/// beat any explicit PainterColors property. Text-row colors come next, and alternate-row
		/// colors apply only when the appearance is an IAlternateColorsAppearance.
		/// </summary>
		internal virtual PainterColors GetPainterColors(MatrixCell cell)
		{
			if (cell is HeaderManagerCell)
				return PainterColors.TableHeader;

			bool isSelected = false;
			if (cell.StyleProperties.TryGetBoolValue(Base.StylePropertyName.IsSelected, out isSelected) && isSelected)
				return PainterColors.Selection;

			if (cell is ValueCell)
			{
				ValueCell valueCell = (ValueCell)cell;
				if (valueCell.Row.IsSelected)
					return PainterColors.Selection;
				if (valueCell.Row.IsHightlighted)
					return PainterColors.Highlight;

				object o;
				if (this.TryGetProperty(cell, Base.StylePropertyName.PainterColors, out o))
					return (PainterColors)o;

				if (valueCell.Row.RowType == RowType.TextRow)
					return PainterColors.TableTextRow;

				if ((valueCell.Row.IsAlternate && this.IsAppearanceAlternating()))
					return PainterColors.Alternate;
			}

			return PainterColors.Default;
		}

		/// <summary>
		/// Returns a clone, so callers such as the two-argument overload can change EndEllipsis
		/// without altering the viewer's shared options.
		/// </summary>
		public virtual TextOptions GetTextOptions(MatrixCell cell)
		{
			if (cell.Value == null && String.IsNullOrEmpty(cell.Text) && this.nonValueTextOptions != null)
				return nonValueTextOptions.Clone() as TextOptions;
			return textOptions.Clone() as TextOptions;
		}

		/// <summary>
		/// Precedence: the cell's Format style property, then this viewer's format, then the column
		/// property's format; a null cell gives an empty string.
		/// </summary>
		protected string GetCellFormat(MatrixCell cell)
		{
			if (cell == null)
				return String.Empty;

			string f;
			if (cell.StyleProperties.TryGetStringValue(StylePropertyName.Format, out f))
				return f;

			if (!String.IsNullOrEmpty(this.format))
				return this.format;

			if (cell is ValueCell)
				return (cell as ValueCell).Column.ColumnProperty.Format;

			return String.Empty;
		}

		/// <summary>
		/// The mouse location is ignored here and left for overriding viewers.
		/// </summary>
		public virtual string GetCellText(MatrixCell cell, Point mouseLocation)
		{
			return GetCellText(cell);
		}

		/// <summary>
		/// A non-empty cell.Text always wins over Value. With a Value and a format, numbers and
		/// dates are formatted with the provider and the suffix appended. For example, 3.14159 with
		/// format "F2", an invariant-culture provider and suffix " %" gives "3.14 %". A Field
		/// without a valid value falls through to Value.ToString(). The suffix is never added to
		/// cell.Text or nonValueText.
		/// </summary>
		public virtual string GetCellText(MatrixCell cell, string format)
		{
			if (cell.Value != null && String.IsNullOrEmpty(cell.Text))
			{
				if (!String.IsNullOrEmpty(format))
				{
					if (cell.Value is double)
						return ((double)cell.Value).ToString(format, this.formatProvider) + this.suffix;
					if (cell.Value is int)
						return ((int)cell.Value).ToString(format, this.formatProvider) + this.suffix;
					if (cell.Value is DateTime)
						return ((DateTime)cell.Value).ToString(format, this.formatProvider) + this.suffix;

					if (cell.Value is Field && ((Field)cell.Value).HasValidValue)
					{
						Field f = (Field)cell.Value;
						if (f.IsDoubleValue)
							return f.DoubleValue.ToString(format, this.formatProvider) + this.suffix;

						if (f.IsIntegerValue)
							return f.IntegerValue.ToString(format, this.formatProvider) + this.suffix;

						if (f.IsDateTimeValue)
							return f.DateTimeValue.ToString(format, this.formatProvider) + this.suffix;

						return f.ToString() + this.suffix;
					}

					return (cell.Value.ToString() + this.suffix);
				}
				else
				{
					if (cell.Value is double)
						return ((double)cell.Value).ToString() + this.suffix;
					if (cell.Value is int)
						return IntegerField.GetString((int)cell.Value) + this.suffix;
					if (cell.Value is DateTime)
						return DateTimeField.GetString((DateTime)cell.Value, DateTimeField.DateTimeDisplayType.DateTime) + this.suffix;

					return (cell.Value.ToString() + this.suffix);
				}
			}
			else if (cell.Value == null && String.IsNullOrEmpty(cell.Text) && !String.IsNullOrEmpty(nonValueText))
				return nonValueText;

			return cell.Text;
		}

		/// <summary>
		/// Combines the format chosen by GetCellFormat with the formatting rules of the
		/// two-argument overload.
		/// </summary>
		public virtual string GetCellText(MatrixCell cell)
		{
			return GetCellText(cell, GetCellFormat(cell));
		}

		/// <summary>
		/// Hands out the raw value, unformatted and without suffix.
		/// </summary>
		public virtual object GetCellValueForDDE(MatrixCell cell)
		{
			return cell.Value;
		}

		public virtual ITooltipCell GetTooltipCell(MatrixCell cell, Point point)
		{
			return cell;
		}
		/// <summary>
		/// Passing false only clears EndEllipsis on the clone; passing true keeps whatever the
		/// options already say.
		/// </summary>
		public TextOptions GetTextOptions(MatrixCell cell, bool withEndEllipsis)
		{
			TextOptions opt = GetTextOptions(cell);
			if (!withEndEllipsis)
				opt.EndEllipsis = false;

			return opt;
		}
		protected bool IsAppearanceAlternating()
		{
			if (this.GetAppearance() is IAlternateColorsAppearance)
				return true;
			else return false;
		}
		/// <summary>
		/// Only ContentPainter and ConfigPainter carry an appearance. Any other painter, or any
		/// exception from GetPainter, surfaces as a NullReferenceException.
		/// </summary>
		public IAppearance GetAppearance()
		{
			try
			{
				var p = PainterCollection.GetPainter(this);
				if (p is ContentPainter)
					return ((ContentPainter)p).Appearance;

				if (p is ConfigPainter)
					return ((ConfigPainter)p).Appearance;

				throw new NullReferenceException("CellViewer hat keinen Painterist nicht gefüllt");
			}
			catch (Exception)
			{
				throw new NullReferenceException("CellViewer hat keinen Painterist nicht gefüllt");
			}
		}

		private bool IsGridAppearance()
		{
			return this.GetAppearance() is ITableGridColorAppearance;
		}


		#endregion

		#region measure

		/// <summary>
		/// Multi-line text options measure with a fixed width, so the text wraps downward;
		/// single-line options measure with a free width.
		/// </summary>
		internal virtual int GetFittedWidth(GdiGraphics graphics, MatrixCell cell)
		{
			return this.GetFittedSize(graphics, cell, !this.GetTextOptions(cell).SingleLine).Width;
		}

		internal virtual int GetFittedHeight(GdiGraphics graphics, MatrixCell cell)
		{
			return this.GetFittedSize(graphics, cell, !this.GetTextOptions(cell).SingleLine).Height;
		}

		internal virtual Size GetFittedSize(GdiGraphics graphics, MatrixCell cell)
		{
			return this.GetFittedSize(graphics, cell, !this.GetTextOptions(cell, false).SingleLine);
		}

		/// <summary>
		/// A ValueCell in an invisible row measures 0 x 0, without margins. With a fixed width, the
		/// rectangle keeps the cell's width (at least w) and extends 1000 pixels down. Otherwise it
		/// extends 1000 pixels right and keeps at least height h. In free-width mode the height is
		/// replaced by the font's text-metric height. With margins 2 and 0, a 40 x 14 measurement
		/// becomes 45 x 15.
		/// </summary>
		private Size GetFittedSize(GdiGraphics graphics, MatrixCell cell, bool isWidthFixed)
		{
			int w = 2 * this.horizontalMargin + 1;
			int h = 2 * this.verticalMargin + 1;

			Size measurement = new Size(0, 0);

			if ((cell is ValueCell)&&!(((ValueCell)cell).Row.Visible))
			{
				return measurement;
			}

			string text = GetCellText(cell);
			PainterBase painter = this.PainterCollection.GetPainter(this);
			if (!String.IsNullOrEmpty(text))
			{
				GdiRectangle rect = cell.RelativeRectangle;
				if (isWidthFixed)
					rect = new GdiRectangle(rect.Left, rect.Top, Math.Max(rect.Left + w, rect.Right), rect.Top + 1000);
				else
					rect = new GdiRectangle(rect.Left, rect.Top, rect.Left + 1000, Math.Max(rect.Top + h, rect.Bottom));

				measurement = painter.MeasureString(
					graphics,
					GetCellText(cell),
					rect,
					horizontalMargin,
					verticalMargin,
					this.GetFittedSizeTextOptions(cell),
					GetOptions(cell).Font);
			}

			if (!isWidthFixed)
				measurement.Height = GetTextMetricHeight(graphics, cell, painter, GetPainterFont(cell));

			return new Size(measurement.Width + w, measurement.Height + h);
		}

		/// <summary>
		/// The cell argument is not used; the height depends only on the painter and font.
		/// </summary>
		public static int GetTextMetricHeight(GdiGraphics graphics, MatrixCell cell, PainterBase painter, MarketManager.Ui.Look.PainterFont painterFont)
		{
			return painter.GetTextMetric(graphics, painterFont).Height;
		}

		/// <summary>
		/// Top alignment makes the measured text start at the rectangle's top, so vertical
		/// centering cannot shift the measured height.
		/// </summary>
		protected Raldator.Gdi.TextOptions GetFittedSizeTextOptions(MatrixCell cell)
		{
			TextOptions textOptions = this.GetTextOptions(cell, false).Clone() as TextOptions;
			textOptions.Alignment.VAlignment = StringAlignment.Near;

			return textOptions;
		}

		#endregion

		#region clone & dispose

		/// <summary>
		/// The first level that holds the property wins, even if its value is false; if none does,
		/// the result is false.
		/// </summary>
		protected bool TryGetBoolProperty(MatrixCell cell, Base.StylePropertyName propertyName, out bool property)
		{
			if (cell.StyleProperties.TryGetBoolValue(propertyName, out property))
				return true;

			if (cell is ValueCell && ((ValueCell)cell).Row.StyleProperties.TryGetBoolValue(propertyName, out property))
				return true;

			if (cell is ValueCell && ((ValueCell)cell).Column.StyleProperties.TryGetBoolValue(propertyName, out property))
				return true;

			property = false;
			return false;
		}

		/// <summary>
		/// Same cell, row, column lookup as TryGetBoolProperty, but for untyped values; null when
		/// no level has the property.
		/// </summary>
		protected bool TryGetProperty(MatrixCell cell, Base.StylePropertyName propertyName, out object property)
		{
			if (cell.StyleProperties.TryGetValue(propertyName, out property))
				return true;

			if (cell is ValueCell && ((ValueCell)cell).Row.StyleProperties.TryGetValue(propertyName, out property))
				return true;

			if (cell is ValueCell && ((ValueCell)cell).Column.StyleProperties.TryGetValue(propertyName, out property))
				return true;

			property = null;
			return false;
		}

		#region ICloneable Members

		object ICloneable.Clone()
		{
			return Clone();
		}

		/// <summary>
		/// Copies text options, format, non-value text and options, and the provider. Suffix,
		/// margins and PredefinedFieldChange are not copied, so the copy keeps its constructor
		/// defaults for those.
		/// </summary>
		protected void SetProperties(CellViewer cellViewer)
		{
			cellViewer.TextOptions = this.textOptions.Clone() as TextOptions;
			cellViewer.Format = (string)this.format.Clone();
			cellViewer.nonValueText = (string)this.nonValueText.Clone();
			cellViewer.nonValueTextOptions = this.nonValueTextOptions != null ? this.nonValueTextOptions.Clone() as TextOptions : null;
			cellViewer.FormatProvider = this.formatProvider;
		}

		/// <summary>
		/// Creates an instance of the runtime type through reflection, passing only the Painters
		/// collection. A subclass must therefore live in this assembly and be constructible from
		/// that one argument. The new instance registers itself with the same collection.
		/// </summary>
		public virtual object Clone()
		{
			object cellViewer =   Assembly.GetExecutingAssembly().CreateInstance(GetType().ToString(), false,
				BindingFlags.CreateInstance,
				null, new object[] { this.PainterCollection }, null, null) as CellViewer;

			this.SetProperties(cellViewer as CellViewer);

			return cellViewer;
		}

		#endregion

		#region IDisposable Members

		/// <summary>
		/// After this, painterCollection is null, so painting, measuring and GetAppearance can no
		/// longer get a painter.
		/// </summary>
		public virtual void Dispose()
		{
			this.painterCollection.RemovePainterConsumer(this);
			this.painterCollection = null;
		}
		#endregion
		#endregion

		public static Field GetCellField(MatrixCell cell)
		{
			return cell.Value as Field;
		}

		/// <summary>
		/// NaN unless the value is a double, or a Field holding a double or integer. A boxed int
		/// stays NaN, while an integer Field of 5 gives 5.0.
		/// </summary>
		public static double GetDoubleValue(MatrixCell cell)
		{
			double value = double.NaN;
			if (cell.Value is Field)
			{
				Field f = cell.Value as Field;
				if (f.IsDoubleValue)
					value = ((Field)cell.Value).DoubleValue;
				else if (f.IsIntegerValue)
					value = ((Field)cell.Value).IntegerValue;
			}
			else if (cell.Value is double)
				value = (double)cell.Value;

			return value;
		}

		#region IToolTipSupported

		public virtual bool IsToolTipSupported
		{
			get { return true; }
		}

		#endregion
		#region IPainterConsumer

		/// <summary>
		/// Uses GetOptions for this cell, then defers to the virtual overload so subclasses can
		/// swap the options.
		/// </summary>
		public void ApplyCell(IPainterApplicable obj, MatrixCell cell)
		{
			this.ApplyCell(obj, cell, this.GetOptions(cell));
		}

		public virtual void ApplyCell(IPainterApplicable obj, MatrixCell cell, PainterOptions options)
		{
			this.ApplyDefault(obj, cell, this.painterCollection.GetPainter(this), options);
		}

		/// <summary>
		/// A margin is kept only when the given size exceeds twice the margin; a column width of 4
		/// with margin 2 gives 0. It uses the viewer's own textOptions field directly, so
		/// NonValueTextOptions and GetTextOptions overrides are not consulted here. The text is
		/// formatted with the caller's format.
		/// </summary>
		internal void ApplyCellWithColumnProperties(IPainterApplicable obj, MatrixCell cell, PainterBase painter, PainterOptions options, string format, int columnWidth, int rowHeight)
		{
			int hMargin = 0;
			if (columnWidth > horizontalMargin * 2)
				hMargin = horizontalMargin;

			int vMargin = 0;
			if (rowHeight > verticalMargin * 2)
				vMargin = verticalMargin;

			painter.ApplyDefault(
			   obj,
			   GetCellText(cell, format),
			   GetDataQuality(cell),
			   hMargin,
			   vMargin,
			   textOptions,
			   options);
		}

		/// <summary>
		/// Same margin rule as above, but measured against the cell's own rectangle and using the
		/// overridable text options.
		/// </summary>
		protected void ApplyDefault(IPainterApplicable obj, MatrixCell cell, PainterBase painter, PainterOptions options)
		{
			int hMargin = 0;
			if (cell.RelativeRectangle.Width > horizontalMargin * 2)
				hMargin = horizontalMargin;

			int vMargin = 0;
			if (cell.RelativeRectangle.Height > verticalMargin * 2)
				vMargin = verticalMargin;

			painter.ApplyDefault(
			   obj,
				GetCellText(cell),
				GetDataQuality(cell),
			   hMargin,
			   vMargin,
			   GetTextOptions(cell),
			   options);
		}

		/// <summary>
		/// Even when lines are requested, the border is applied only under a grid appearance.
		/// </summary>
		public void ApplyBorder(IPainterApplicable obj, MatrixCell cell, BorderType borderType)
		{
			if (borderType == BorderType.AllLines || this.IsGridVisible(cell))
			{
				if (IsGridAppearance())
					this.painterCollection.GetPainter(this).ApplyBorder(obj, PainterColors.TableGrid);
			}
		}

		public virtual AppearanceConstraints ValidationConstraints
		{
			get
			{
				return
					AppearanceConstraints.DefaultColors |
					AppearanceConstraints.Basic |
					AppearanceConstraints.Basic |
					AppearanceConstraints.DefaultFont;
			}
		}

		public Painters PainterCollection
		{
			get{return this.painterCollection;}
		}

		#endregion
	}


	/// <summary>
	/// Ignores Value entirely: any cell without Text shows "-", centered, and text with Text shows
	/// it as is.
	/// </summary>
	public class ClusterCellViewer : CellViewer
	{
		private const string defText = "-";
		private TextOptions defTextOptions;
		public ClusterCellViewer(Painters painters)
			: base(painters)
		{
			// Returned as is by GetTextOptions, not cloned as the base class does.
			defTextOptions = new TextOptions(TextAlignment.CenterCenter, true, false);
		}

		public override string GetCellText(MatrixCell cell)
		{
			if (String.IsNullOrEmpty(cell.Text))
				return defText;
			return cell.Text;
		}

		public override TextOptions GetTextOptions(MatrixCell cell)
		{
			if (String.IsNullOrEmpty(cell.Text))
				return defTextOptions;
			return base.GetTextOptions(cell);
		}
	}

	/// <summary>
	/// Add fills both lists, but AddCellViewer fills the viewer list only, so the two lists line up
	/// by index only when Add alone is used.
	/// </summary>
	public class ComplexCellViewer : CellViewer
	{
        private System.Collections.Generic.List<CellViewer> cellViewers = new System.Collections.Generic.List<CellViewer>();
		private System.Collections.Generic.List<GdiRectangle> rects= new System.Collections.Generic.List<GdiRectangle>();

		public ComplexCellViewer(Painters painters)
			: base(painters)
		{}

		public void AddCellViewer(CellViewer cellViewer)
		{
			this.cellViewers.Add(cellViewer);
		}

		public CellViewer this[int indexer]
		{
			get
			{
				return cellViewers[indexer];
			}
		}

		public void Add(CellViewer cellViewer, GdiRectangle rect)
		{
			this.AddCellViewer(cellViewer);
			this.rects.Add(rect);
		}

		/// <summary>
		/// Each inner cell is painted by its own viewer at its own rectangle; a cell that is not a
		/// ComplexCell draws nothing.
		/// </summary>
		protected internal override void Paint(MatrixCell cell, GdiGraphics graphics, PainterBase painter, GdiRectangle rect)
		{
			if (cell is ComplexCell)
			{
				foreach (MatrixCell c in (cell as ComplexCell).Cells)
				{
					if (c.CellViewer != null)
						c.CellViewer.Paint(c, graphics);
				}
			}
		}
	}

	/// <summary>
	/// Places a WinForms control over the cell inside parentControl. It commits the control's
	/// content through SetCellValue when focus leaves or on Return or Tab, and subclasses override
	/// SetCellValue to write the value.
	/// </summary>
	public class ControlCellViewer : CellViewer
	{
		private System.Windows.Forms.Control parentControl;
		private MatrixCell cell;
		private System.Windows.Forms.Control control;

		public System.Windows.Forms.Control ParentControl
		{
			get { return this.parentControl; }
		}

		public MatrixCell Cell
		{
			get { return this.cell; }
		}

		public System.Windows.Forms.Control Control
		{
			get { return control; }
			// Unhooks and disposes the previous control before hooking the new one, adding it to
			// the parent and placing it on the cell. The value must be non-null.
			protected set
			{
				if (control != null)
				{
					control.KeyUp -= new System.Windows.Forms.KeyEventHandler(this.control_KeyUp);
					control.Leave -= new EventHandler(this.control_Leave);
					control.Dispose();
					control = null;
				}

				control = value;
				control.KeyUp += new System.Windows.Forms.KeyEventHandler(this.control_KeyUp);
				control.Leave += new System.EventHandler(this.control_Leave);

				parentControl.Controls.Add(control);

				control.Bounds = this.cell.RelativeRectangle;
				control.Location = this.cell.RelativeLocation;
				control.Visible = true;
			}
		}

		public ControlCellViewer(Painters painters, System.Windows.Forms.Control parentControl, MatrixCell cell)
			: base(painters)
		{
			this.parentControl = parentControl;
			this.cell = cell;
		}

		/// <summary>
		/// Draws nothing itself; it only keeps the control's bounds and visibility in step with the
		/// cell passed in.
		/// </summary>
		protected internal override void Paint(MatrixCell cell, GdiGraphics graphics)
		{
			control.Bounds = cell.RelativeRectangle;
			control.Location = cell.RelativeLocation;
			control.Visible = true;
		}

		protected virtual void control_Leave(object sender, EventArgs e)
		{
			this.SetCellValue();
		}

		protected virtual void control_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == System.Windows.Forms.Keys.Return || e.KeyCode == System.Windows.Forms.Keys.Tab)
				this.SetCellValue();
		}

		protected virtual void SetCellValue() { }

		/// <summary>
		/// Assumes Control was set, since it unhooks and disposes it without a check.
		/// </summary>
		public override void Dispose()
		{
			control.KeyUp -= new System.Windows.Forms.KeyEventHandler(this.control_KeyUp);
			control.Leave -= new EventHandler(this.control_Leave);
			control.Dispose();
			control = null;

			base.Dispose();
		}
	}

	public class NumericEditorCellViewer : ControlCellViewer
	{
		public Infragistics.Win.UltraWinEditors.UltraNumericEditor Editor
		{
			get { return this.numericEditor; }
		}

		private Infragistics.Win.UltraWinEditors.UltraNumericEditor numericEditor = null;

		public NumericEditorCellViewer(Painters painters, System.Windows.Forms.Control parentControl, MatrixCell cell)
			: base(painters, parentControl, cell)
		{
			// Control is assigned before ValueChanged is hooked, so the setter's placement runs on
			// the new editor first.
			numericEditor = new  Infragistics.Win.UltraWinEditors.UltraNumericEditor();
			numericEditor.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;

			this.Control = numericEditor;
			numericEditor.ValueChanged += new EventHandler(editor_ValueChanged);
		}

		private void editor_ValueChanged(object sender, EventArgs e)
		{
			this.SetCellValue();
		}

		/// <summary>
		/// An empty editor clears the cell's value and turns red; any other value is copied into
		/// the cell with a white background.
		/// </summary>
		protected override void SetCellValue()
		{
			if (numericEditor.Value == null || numericEditor.Value is DBNull)
			{
				Cell.Value = null;
				numericEditor.Appearance.BackColor = System.Drawing.Color.Red;
			}
			else
			{
				Cell.Value = numericEditor.Value;
				numericEditor.Appearance.BackColor = System.Drawing.Color.White;
			}
		}

		/// <summary>
		/// The cell value is unboxed as double or int according to the editor's NumericType, so the
		/// boxed type must match that setting.
		/// </summary>
		protected internal override void Paint(MatrixCell cell, GdiGraphics graphics)
		{
			if (cell.Value != null)
			{
				if (numericEditor.NumericType == Infragistics.Win.UltraWinEditors.NumericType.Double)
					numericEditor.Value = ((double)cell.Value);
				else if (numericEditor.NumericType == Infragistics.Win.UltraWinEditors.NumericType.Integer)
					numericEditor.Value = ((int)cell.Value);

				numericEditor.Appearance.BackColor = System.Drawing.Color.White;
			}
			else
			{
				numericEditor.Value = null;
				numericEditor.Appearance.BackColor = System.Drawing.Color.Red;
			}

			numericEditor.Bounds = cell.RelativeRectangle;
			numericEditor.Location = cell.RelativeLocation;
			numericEditor.Visible = true;
		}

		public override void Dispose()
		{
			numericEditor.ValueChanged -= new EventHandler(editor_ValueChanged);

			base.Dispose();
		}

		/// <summary>
		/// Built directly, because the base Clone passes only the Painters argument and this
		/// constructor also needs the parent control and the cell.
		/// </summary>
		public override object Clone()
		{
			NumericEditorCellViewer cellViewer = new NumericEditorCellViewer(this.PainterCollection, this.ParentControl, this.Cell);

			this.SetProperties(cellViewer);

			return cellViewer;
		}
	}
}
