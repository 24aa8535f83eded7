/*
 * Describes a control that scrolls child controls by offset: it takes both scroll bars, reports
 * its minimum size, adds and removes controls, and exposes a ScrollbarHelper.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MarketManager.Ui.Scrolling
{
	public interface IScrollableGridControl
	{
		Size GetMinimumSize();

		void InitVerticalScrollBar(IScrollBar scrollBar);
		void InitHorizontalScrollBar(IScrollBar scrollBar);
		void MoveControls(int horizontalOffset, int verticalOffset);
		void AddControl(Control quotePanel);
		void RemoveControl(Control quotePanel);
		ScrollbarHelper ScrollbarHelper { get; }
	}
}
