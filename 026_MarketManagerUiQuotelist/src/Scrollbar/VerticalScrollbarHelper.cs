/*
 * Places a vertical scrollbar on the right edge of a container and turns each change of its value
 * into a relative row shift passed to the container's MoveRowGrid. The constructor adds the bar
 * hidden, with minimum 0 and small change 1. SetScrollBarLocation sizes it, and
 * InitVerticalScrollBar sets range and position without moving the grid. The field oldValue is the
 * state that the value handler and the init method share.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MarketManager.Data;
using MarketManager.Ui.Quotelist.Rows;
using MarketManager.Ui.Quotelist.Search;
using Xceed.Grid;
using MarketManager.Ui.Scrolling;

namespace MarketManager.Ui.Quotelist.Scrollbar
{
	public class VerticalScrollbarHelper
	{
		#region member ...
		
		private VerticalScrollBar verticalScrollBar;
		private IScrollBar vScrollBar;
		/// <summary>
		/// Width in pixels, used both as the bar's width and as its offset from the container's
		/// right edge.
		/// </summary>
		public const int scrollBarWidth = 17;
		public IScrollBar VerticalScrollBar
		{
			get { return this.vScrollBar; }
		}

		#endregion member ...

		private IVerticalScrollableContainer parentControl = null;
		private int oldValue = 0;
		/// <summary>
		/// The container must also be a Control; otherwise the as-cast yields null and adding the
		/// bar throws.
		/// </summary>
		public VerticalScrollbarHelper(IVerticalScrollableContainer parentControl)
		{
			this.parentControl = parentControl;
			this.verticalScrollBar = new VerticalScrollBar();
			this.vScrollBar = this.verticalScrollBar;
			this.vScrollBar.SmallChange = 1;
			this.vScrollBar.Minimum = 0;
			this.vScrollBar.Visible = false;
			(this.parentControl as Control).Controls.Add(this.verticalScrollBar);
			this.vScrollBar.ValueChanged += this.vScrollBar_ValueChanged;
		}

		void vScrollBar_ValueChanged(object sender, EventArgs e)
		{
			// The grid is moved by the difference, not by the absolute value: from oldValue 3 to
			// value 7 it moves by 4, and back to 5 it moves by -2.
			int delta = this.vScrollBar.Value - this.oldValue;
			this.oldValue = this.vScrollBar.Value;
			this.parentControl.MoveRowGrid(delta);
		}

		#region Methode public SetScrollBarLocation
		public void SetScrollBarLocation(Size size)
		{
			// For a size of 400 by 300 the bar sits at x 383, y 0, and is 17 wide and 300 high.
			this.vScrollBar.Location = new Point(size.Width - scrollBarWidth, 0);
			this.vScrollBar.Width = scrollBarWidth;
			this.vScrollBar.Height = size.Height;
		} 
		#endregion Methode public SetScrollBarLocation
		#region Methode public InitVerticalScrollBar
		/// <summary>
		/// The handler is detached so setting the value here does not move the grid. oldValue is
		/// set to the new value, so the next user scroll gives a delta measured from that
		/// value.
		/// </summary>
		public void InitVerticalScrollBar(int maximum, int value, int largeChange)
		{
			this.vScrollBar.ValueChanged -= this.vScrollBar_ValueChanged;
			this.vScrollBar.Maximum = maximum;
			this.vScrollBar.Value = value;
			this.vScrollBar.LargeChange = largeChange;
			this.oldValue = this.vScrollBar.Value;
			this.vScrollBar.ValueChanged += this.vScrollBar_ValueChanged;
		} 
		#endregion Methode public InitVerticalScrollBar
	}
}
