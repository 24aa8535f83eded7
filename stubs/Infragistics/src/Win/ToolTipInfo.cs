// Stand-in for the tool tip types of Infragistics.Win: IToolTipItem (what an element gives as its
// tool tip) and ToolTipInfo (the text, title, colours and font of a tool tip).
using System.Drawing;

namespace Infragistics.Win
{
    public interface IToolTipItem
    {
    }

    public class ToolTipInfo
    {
        public string ToolTipText { get; set; }

        public string Title { get; set; }

        public Color BackColor { get; set; }

        public Color ForeColor { get; set; }

        public Font Font { get; set; }

        public ToolTipDisplayStyle DisplayStyle { get; set; }
    }
}
