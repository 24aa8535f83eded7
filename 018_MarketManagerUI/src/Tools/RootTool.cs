/*
 * Holds the settings of one toolbar tool: name, instance caption, image id, HTML tooltip,
 * Infragistics toolbar display style and a control type string. Each constructor passes its
 * leading arguments to the next shorter overload and then sets one more field. A field that is not
 * given keeps its initializer: caption "", tooltip null, display style Default, control type null.
 */
using MarketManager.Ui.Look;

namespace MarketManager.Ui.Tools
{
    public class RootTool
    {
        string name = "";                       // 摜摦揟撙
        string instanceCaption = "";            // Instance 段摜搿
        ImageId imageId;                        // 揨揟
        string htmlToolTip = null;              // Tooltip

        /// <summary>
        /// Toolbar 栋 Style
        /// </summary>
        Infragistics.Win.UltraWinToolbars.ToolDisplayStyle displayStyleOnToolbar = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.Default;
        /// <summary>
        /// Set only by the four-argument constructor or the ControlType property.
        /// </summary>
        string controlTypeString;
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string InstanceCaption
        {
            get { return instanceCaption; }
            set { instanceCaption = value; }
        }

        public ImageId ImageId
        {
            get { return imageId; }
            set { imageId = value; }
        }

        public string HtmlToolTip
        {
            get { return htmlToolTip; }
            set { htmlToolTip = value; }
        }

        public Infragistics.Win.UltraWinToolbars.ToolDisplayStyle DisplayStyleOnToolbar
        {
            get { return displayStyleOnToolbar; }
            set { displayStyleOnToolbar = value; }
        }

        public string ControlType
        {
            get { return controlTypeString; }
            set { controlTypeString = value; }
        }

        /// <summary>
        /// Passes "NULL", so an unnamed tool's name is that text. The empty-string field
        /// initializer runs first and is then overwritten.
        /// </summary>
        public RootTool()
            : this("NULL")
        {
        }

        public RootTool(string name)
        {
            this.name = name;
        }

        public RootTool(string name, string instanceCaption)
            : this(name)
        {
            this.instanceCaption = instanceCaption;
        }

        public RootTool(string name, string instanceCaption, ImageId imageId)
            : this(name, instanceCaption)
        {
            this.imageId = imageId;
        }

        public RootTool(string name, string instanceCaption, ImageId imageId, string controlTypeString)
            : this(name, instanceCaption, imageId)
        {
            this.controlTypeString = controlTypeString;
        }

    }
}
