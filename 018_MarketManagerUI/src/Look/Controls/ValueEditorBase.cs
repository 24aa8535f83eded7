/*
 * Base control for the appearance value editors. It keeps an array of hit regions built by the
 * subclass, tracks which region is under the mouse, and turns a left double-click on that region
 * into an EditValue call. CreateRectangles runs on every resize after the selection is cleared.
 * Mouse enter, move and leave update SelectedRectangle, which raises SelectionChanged with the
 * subclass's SelectedProperties and repaints. Subclasses paint their preview, then PaintSelection
 * and PaintBorder, and call OnValueEdited after committing an edit.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Raldator.Gdi;
using Raldator.Util;

using MarketManager.Core;
using MarketManager.Data.Fields;

namespace MarketManager.Ui.Look.Controls
{
	internal abstract class ValueEditorBase : Control
	{
		#region Protected

		protected readonly ConfigPainter controlPainter;
		protected readonly ContentPainter valuePainter;

		/// <summary>
		/// Stays null until the first resize calls CreateRectangles; SetSelection tolerates that.
		/// </summary>
		protected Rectangle[] rectangles = null;

		protected abstract string SelectedProperties { get; }

		protected abstract void CreateRectangles();

		protected abstract void EditValue(int selectedRegion);

		/// <summary>
		/// Either null or an index into rectangles. The setter is private, so only hit-testing,
		/// resize and mouse leave change it, and an unchanged value raises nothing.
		/// </summary>
		protected Int32? SelectedRectangle
		{
			get { return selectedRectangle; }
			private set
			{
				if (value != selectedRectangle)
				{
					selectedRectangle = value;
					OnSelectionChanged();
					Invalidate();
				}
			}
		}

		#endregion Protected

		#region Private

		/// <summary>
		/// Padding added on every side of measured text, 6 pixels in each dimension in total.
		/// </summary>
		private const int textMargin = 3;

		private Int32? selectedRectangle = null;
		private Color selectionBackColor = Color.White;
		private Color selectionForeColor = Color.Black;

		#endregion Private

		#region Events

		public event EventDelegate<ValueEditorBase, string> SelectionChanged;

		/// <summary>
		/// Called after selectedRectangle is updated, so SelectedProperties already reflects the
		/// new region.
		/// </summary>
		protected void OnSelectionChanged()
		{
			if (SelectionChanged != null)
				SelectionChanged(this, SelectedProperties);
		}

		public event EventDelegate<ValueEditorBase> ValueEdited;

		protected void OnValueEdited()
		{
			if (ValueEdited != null)
				ValueEdited(this);
		}

		#endregion Events

		#region Public

		public ValueEditorBase(ConfigPainter controlPainter, ContentPainter valuePainter)
		{
			if (controlPainter == null) throw new ArgumentNullException("controlPainter");
			if (valuePainter == null) throw new ArgumentNullException("valuePainter");

			this.controlPainter = controlPainter;
			this.valuePainter = valuePainter;
		}

		public Color SelectionBackColor
		{
			get { return selectionBackColor; }
			set
			{
				if (value != selectionBackColor)
				{
					selectionBackColor = value;
					Invalidate();
				}
			}
		}

		public Color SelectionForeColor
		{
			get { return selectionForeColor; }
			set
			{
				if (value != selectionForeColor)
				{
					selectionForeColor = value;
					Invalidate();
				}
			}
		}

		#endregion Public

		#region Protected

		/// <summary>
		/// Looks up prefix plus key, for example "ColorValueEditor." plus the value name. Falls
		/// back to the bare key when no translation table is loaded.
		/// </summary>
		protected static string GetTranslation(string prefix, string key)
		{
			var translations = AppUtils.Translations;
			if (translations != null)
				return translations[prefix + key];

			return key;
		}

		/// <summary>
		/// Centers size within parent: a parent of (0, 0, 100, 30) and a size of 46 by 18 give (27,
		/// 6, 46, 18). A size larger than the parent overhangs it equally on both sides.
		/// </summary>
		protected static Rectangle GetRectangle(Rectangle parent, Size size)
		{
			int x = parent.X + (parent.Width - size.Width) / 2;
			int y = parent.Y + (parent.Height - size.Height) / 2;
			return new Rectangle(x, y, size.Width, size.Height);
		}

		private Size GetTextSize(string text)
		{
			Size size;
			// A temporary Graphics is created from the control because measuring happens outside a
			// paint event; both wrappers are disposed after measuring.
			using (Graphics winGraphics = CreateGraphics())
			using (GdiGraphics graphics = new GdiGraphics(winGraphics, false))
			{
				size = valuePainter.MeasureString(
					graphics,
					text,
					ClientRectangle,
					0,
					0,
					TextOptions.CenterCenter,
					PainterFont.AppearancesEditor);
				// Measured text of 40 by 12 becomes 46 by 18 after the padding.
				int margin = 2 * textMargin;
				size.Width += margin;
				size.Height += margin;
			}
			return size;
		}

		protected Rectangle GetTextRectangle(Rectangle parent, string text)
		{
			Size size = GetTextSize(text);
			return GetRectangle(parent, size);
		}

		/// <summary>
		/// The selection is cleared before the regions are rebuilt, so an old index cannot point
		/// past a new, shorter array. It stays cleared until the mouse moves again.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			SelectedRectangle = null;
			CreateRectangles();
			Invalidate();
		}

		protected void SetSelection(System.Drawing.Point location)
		{
			if (rectangles != null)
			{
				// Scanning from the last region lets later regions, such as text boxes placed
				// inside larger areas, take precedence where they overlap.
				for (int i = rectangles.Length - 1; i >= 0; i--)
				{
					if (rectangles[i].Contains(location))
					{
						SelectedRectangle = i;
						return;
					}
				}
			}

			SelectedRectangle = null;
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter(e);
			// Mouse enter carries no position, so the cursor's screen position is converted to
			// client coordinates.
			SetSelection(PointToClient(MousePosition));
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			SetSelection(e.Location);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			SelectedRectangle = null;
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			base.OnMouseDoubleClick(e);
			if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
			{
				// Nothing happens when the pointer is over no region.
				if (selectedRectangle != null)
					EditValue((int)selectedRectangle);
			}
		}

		/// <summary>
		/// Background erasing is suppressed, leaving the whole surface to each subclass's OnPaint.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			// Do not call base

		}

		protected virtual void PaintBorder(GdiGraphics graphics)
		{
			Rectangle rectangle = ClientRectangle;
			// Reducing width and height by 1 keeps the right and bottom lines inside the client
			// area. Dimensions of 1 or less are left as they are.
			if (rectangle.Width > 1) rectangle.Width -= 1;
			if (rectangle.Height > 1) rectangle.Height -= 1;
			controlPainter.DrawRectangle(graphics, rectangle, PainterColors.Border);
		}

		protected virtual void PaintSelection(GdiGraphics graphics)
		{
			if (selectedRectangle != null)
			{
				// The index is valid because OnResize clears the selection before rebuilding
				// rectangles.
				Rectangle rectangle = (Rectangle)rectangles[(int)selectedRectangle];
				int size = 2;
				// The frame is built from four 2-pixel strips that do not overlap at the corners,
				// so no pixel is inverted twice and restored. For (10, 5, 60, 20) the strips are
				// (10, 5, 60, 2), (10, 23, 60, 2), (10, 7, 2, 16) and (68, 7, 2, 16).
				Rectangle t = new Rectangle(
					rectangle.X,
					rectangle.Y,
					rectangle.Width,
					size);
				Rectangle b = new Rectangle(
					rectangle.X,
					rectangle.Bottom - size,
					rectangle.Width,
					size);
				Rectangle l = new Rectangle(
					rectangle.X,
					rectangle.Y + size,
					size,
					rectangle.Height - 2 * size);
				Rectangle r = new Rectangle(
					rectangle.Right - size,
					rectangle.Y + size,
					size,
					rectangle.Height - 2 * size);

				graphics.InvertRectangle(t);
				graphics.InvertRectangle(b);
				graphics.InvertRectangle(l);
				graphics.InvertRectangle(r);
			}
		}

		#endregion Protected
	}
}
