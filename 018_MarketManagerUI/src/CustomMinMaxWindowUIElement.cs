/*
 * A button element that paints only its image and text: the theme, border and background drawing
 * steps are turned off. A click on the button raises the element's own Click event. RaiseClick
 * lets other code fire that same event with its own sender and args. Two untyped tags and two
 * images are held for the code that owns the element.
 */
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;

namespace MarketManager.Ui
{
    public class CustomMinMaxWindowUIElement : ImageAndTextButtonUIElement
    {
        #region Members

        private object tag;
        private object altTag;
        private System.Drawing.Image maximizeImage;
        private System.Drawing.Image minimizeImage;

        #endregion Members

        #region Constructor

        public CustomMinMaxWindowUIElement(UIElement parent) : base(parent)
        {
            // Each instance gets its own new Appearance object, so changes made to one element's
            // appearance do not reach any other element.
            this.UseDefaultAppearance = false;
            this.Appearance = new Infragistics.Win.Appearance();
        }

        #endregion Constructor

        #region Events

        /// <summary>
        /// Both ButtonClick and RaiseClick fire this event, so handlers must not assume that the
        /// sender is this element.
        /// </summary>
        public event ClickEventHandler Click;

        public void RaiseClick(object sender, UIElementEventArgs e)
        {
            // Forwards the caller's sender and args unchanged; without subscribers nothing is raised.
            if (this.Click != null)
                this.Click(sender, e);
        }

        #endregion Events

        #region Public Properties

        public object Tag
        {
            get
            {
                return this.tag;
            }
            set
            {
                this.tag = value;
            }
        }

        public object AltTag
        {
            get
            {
                return this.altTag;
            }
            set
            {
                this.altTag = value;
            }
        }

        public System.Drawing.Image MaximizeImage
        {
            get
            {
                return this.maximizeImage;
            }
            set
            {
                this.maximizeImage = value;
            }
        }

        public System.Drawing.Image MinimizeImage
        {
            get
            {
                return this.minimizeImage;
            }
            set
            {
                this.minimizeImage = value;
            }
        }

        #endregion Public Properties

        #region Base Class Overrides

        /// <summary>
        /// Returning false reports that no themed drawing was done. With the empty border and
        /// back-color overrides below, only the image and text get painted.
        /// </summary>
        protected override bool DrawTheme(ref UIElementDrawParams drawParams)
        {
            return false;
        }

        protected override void DrawBorders(ref UIElementDrawParams drawParams)
        {
            return;
        }

        protected override void DrawBackColor(ref UIElementDrawParams drawParams)
        {
            return;
        }

        protected override bool ButtonClick()
        {
            // Raises Click when a handler is attached; returning false reports the click as not
            // handled by the base button.
            if (this.Click != null)
                this.Click(this, new UIElementEventArgs(this));
            return false;
        }

        #endregion Base Class Overrides
    }

}
