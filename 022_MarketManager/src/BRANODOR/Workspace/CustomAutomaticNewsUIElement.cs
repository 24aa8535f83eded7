/*
 * Defines a caption button element that paints only its image and text: themed drawing, borders
 * and back colour are all suppressed. A press of the button, or a direct RaiseClick call, is
 * forwarded to the element's own Click event. Tag and AltTag are free slots for callers, and the
 * automatic-news flag is only stored here.
 */
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinDock;

using MarketManager.Ui;

namespace BRANODOR.Workspace {
    public class CustomAutomaticNewsUIElement : ImageAndTextButtonUIElement {

        /// <summary>
        /// Both RaiseClick and ButtonClick invoke this event directly, so a handler must be
        /// attached before the element can be clicked.
        /// </summary>
        public event ClickEventHandler Click;
        private object tag;
        private object altTag;
        /// <summary>
        /// Starts false. This class only stores it and never reads it when drawing or clicking.
        /// </summary>
        private bool automaticNewsEnabled = false;

        public void RaiseClick(object sender, UIElementEventArgs e) {
            Click(sender, e);
        }

        public object Tag {
            set {
                tag = value;
            }
            get {
                return tag;
            }
        }

        public object AltTag {
            set {
                altTag = value;
            }
            get {
                return altTag;
            }
        }

        public bool AutomaticNewsEnabled {
            set {
                automaticNewsEnabled = value;
            }
            get {
                return automaticNewsEnabled;
            }
        }

        public CustomAutomaticNewsUIElement(UIElement parent) : base(parent) {
            // Turning off the default appearance and giving the element a fresh Appearance keeps
            // its look separate from the shared default.
            this.UseDefaultAppearance = false;
            this.Appearance = new Infragistics.Win.Appearance();
        }

        protected override bool DrawTheme(ref UIElementDrawParams drawParams) {
            // Returning false reports that no themed rendering was done, so painting takes the
            // plain path, where borders and back colour are skipped below.
            return false;
        }

        protected override void DrawBorders(ref UIElementDrawParams drawParams) {
            //SKIP DRAWING
        }

        protected override void DrawBackColor(ref UIElementDrawParams drawParams) {
            //SKIP DRAWING
        }

        protected override bool ButtonClick() {
            Click(this, new UIElementEventArgs(this));
            return false;
        }
    }

}
