using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace MarketManager.Ui.Look.Controls
{
	/// <summary>
	/// Picks a line width (1 to 10 pixels) in a ThemeDialog; each choice is drawn as a line in the
	/// colour it is for.
	/// </summary>
	public class LineWidthSelector : UserControl, IConfigDialogControl
	{
		private const int MaxWidth = 10;

		private readonly ListBox list = new ListBox();
		private Color lineColor;

		public LineWidthSelector()
		{
			list.Dock = DockStyle.Fill;
			list.DrawMode = DrawMode.OwnerDrawFixed;
			list.ItemHeight = MaxWidth + 8;
			for (int width = 1; width <= MaxWidth; width++)
			{
				list.Items.Add(width);
			}
			list.DrawItem += List_DrawItem;
			Controls.Add(list);
			Size = new Size(160, list.ItemHeight * MaxWidth + 4);
		}

		public int LineWidth
		{
			get { return list.SelectedIndex + 1; }
			set { list.SelectedIndex = System.Math.Max(1, System.Math.Min(MaxWidth, value)) - 1; }
		}

		private void List_DrawItem(object sender, DrawItemEventArgs e)
		{
			if (e.Index < 0)
				return;
			e.DrawBackground();
			int y = e.Bounds.Top + e.Bounds.Height / 2;
			using (Pen pen = new Pen(lineColor, e.Index + 1))
			{
				e.Graphics.DrawLine(pen, e.Bounds.Left + 4, y, e.Bounds.Right - 4, y);
			}
		}

		public void ButtonClicked(string buttonId)
		{
		}

		public void CheckChanged(bool isChecked)
		{
		}

		public ICollection<CustomButtonDefinition> ButtonCollection
		{
			get { return CustomButtonDefinition.Sets.OkCancel; }
		}

		/// <summary>
		/// The caller's width is overwritten only when the dialog is left with OK.
		/// </summary>
		public static bool ShowDialog(ref int width, Color lineColor)
		{
			using (LineWidthSelector selector = new LineWidthSelector())
			{
				selector.lineColor = lineColor;
				selector.LineWidth = width;
				if (ThemeDialog.ShowConfigControl(selector) == DialogResult.OK)
				{
					width = selector.LineWidth;
					return true;
				}
			}
			return false;
		}
	}
}
