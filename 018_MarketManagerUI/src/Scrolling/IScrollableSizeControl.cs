/*
 * Has the same members as IScrollableGridControl plus GetFixedHeader, which takes a vertical
 * offset. The two interfaces are unrelated, so neither converts to the other.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MarketManager.Ui.Scrolling
{
	public interface IScrollableSizeControl
	{
		Size GetMinimumSize();

		void InitVerticalScrollBar(IScrollBar scrollBar);
		void InitHorizontalScrollBar(IScrollBar scrollBar);
		void MoveControls(int horizontalOffset, int verticalOffset);
		void AddControl(Control quotePanel);
		void RemoveControl(Control quotePanel);
		ScrollbarHelper ScrollbarHelper { get; }

		Control GetFixedHeader(int verticalOffset);
	}
}
