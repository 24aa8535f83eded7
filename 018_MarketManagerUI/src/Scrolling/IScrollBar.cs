/*
 * Describes a scroll bar that scrollable controls receive through their InitVerticalScrollBar and
 * InitHorizontalScrollBar methods: range, step sizes, value, placement, visibility, layout
 * suspension, and value, display and scroll events.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MarketManager.Ui.Scrolling
{
	public interface IScrollBar
	{
		event System.EventHandler ValueChanged;
		event System.EventHandler DisplayedChanged;
		event ScrollEventHandler Scroll;

		bool Visible { get; set; }
		bool Displayed { get; set; }
		int Height { get; set; }
		int Width { get; set; }
		Point Location { get; set; }
		int Minimum { get; set; }
		int Maximum { get; set; }
		int SmallChange { get; set; }
		int LargeChange { get; set; }
		int Value { get; set; }
		/// <summary>
		/// Inside this namespace, ScrollEventType resolves to the local three-member enum, not the
		/// System.Windows.Forms one that Scroll's event args use.
		/// </summary>
		ScrollEventType LastScrollEvent { get; set; }

		void SuspendLayout();
		void ResumeLayout();
	}
}
