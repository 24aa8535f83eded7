/*
 * Draws a status indicator by hand: a filled circle coloured by CurrentStatus, with HeaderText
 * beside it and an optional frame. Each property setter stores its value and calls Invalidate, so
 * OnPaint always repaints from the current fields. OnPaint takes its colours from Appearance and,
 * when an appearance colour is empty, falls back to the control's own colours or to fixed ones.
 */
using System.Drawing;
using System.Windows.Forms;
using MarketManager.Ui.Look;

namespace MarketManager.Ui.Settings.Controls
{
	/// <summary>
	/// Shows the state of the proxy test: a mark coloured by the state (running, failed,
	/// succeeded) beside the header text, in the colours of the dialog appearance.
	/// </summary>
	public class ProxyTestResultDisplayControl : Control
	{
		public enum Status
		{
			Running,
			Failed,
			Succeeded
		}

		private Status currentStatus = Status.Running;
		private string headerText = string.Empty;
		private bool paintBorder = true;
		private DialogConfigAppearance appearance;

		public ProxyTestResultDisplayControl()
		{
			// UserPaint with AllPaintingInWmPaint and double buffering leaves all drawing to
			// OnPaint without flicker, and ResizeRedraw repaints after a resize so the circle
			// stays centred.
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
		}

		public Status CurrentStatus
		{
			get { return currentStatus; }
			set { currentStatus = value; Invalidate(); }
		}

		public string HeaderText
		{
			get { return headerText; }
			set { headerText = value ?? string.Empty; Invalidate(); }
		}

		public bool PaintBorder
		{
			get { return paintBorder; }
			set { paintBorder = value; Invalidate(); }
		}

		internal DialogConfigAppearance Appearance
		{
			get { return appearance; }
			set { appearance = value; Invalidate(); }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Color background = appearance.DefaultBackground.IsEmpty ? BackColor : appearance.DefaultBackground;
			Color foreground = appearance.DefaultForeground.IsEmpty ? ForeColor : appearance.DefaultForeground;
			Color mark;
			switch (currentStatus)
			{
				case Status.Succeeded:
					mark = appearance.PositiveValuePrimary.IsEmpty ? Color.Green : appearance.PositiveValuePrimary;
					break;
				case Status.Failed:
					mark = appearance.NegativeValuePrimary.IsEmpty ? Color.Red : appearance.NegativeValuePrimary;
					break;
				// Running lands here and gets the neutral colour, gray by default.
				default:
					mark = appearance.NeutralValuePrimary.IsEmpty ? Color.Gray : appearance.NeutralValuePrimary;
					break;
			}

			e.Graphics.Clear(background);
			// The circle is at most 16 pixels and keeps 4 pixels free above and below. Height 30
			// gives 16 at y 7, Height 20 gives 12 at y 4, and a height of 8 or less draws no
			// circle.
			int size = System.Math.Min(16, Height - 8);
			if (size > 0)
			{
				using (Brush brush = new SolidBrush(mark))
					e.Graphics.FillEllipse(brush, 4, (Height - size) / 2, size, size);
			}
			// The text starts 8 pixels after the circle, which itself is indented 4 pixels, and
			// stops 4 pixels before the right edge. With size 16 and Width 200 the text spans x 28
			// to 196.
			Rectangle textBounds = new Rectangle(size + 12, 0, Width - size - 16, Height);
			TextRenderer.DrawText(e.Graphics, headerText, Font, textBounds, foreground, TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
			if (paintBorder)
			{
				// Drawing to Width - 1 and Height - 1 keeps the right and bottom lines inside the
				// client area.
				using (Pen pen = new Pen(appearance.Border.IsEmpty ? SystemColors.ControlDark : appearance.Border))
					e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
			}
		}
	}
}
