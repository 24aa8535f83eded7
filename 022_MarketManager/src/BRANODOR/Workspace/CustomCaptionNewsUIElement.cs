/*
 * Defines a news caption button that draws its image and text without a theme, border or
 * background. A button press, or RaiseClick, goes straight to its Click event. Tag and AltTag are
 * stored values that the class itself never reads.
 */
using Infragistics.Win;
using Infragistics.Win.UltraWinDock;
using MarketManager.Ui;

namespace BRANODOR.Workspace {
    public class CustomCaptionNewsUIElement : ImageAndTextButtonUIElement {

        /// <summary>
        /// Raised without a null check in both RaiseClick and ButtonClick, so a handler must
        /// already be attached.
        /// </summary>
        public event ClickEventHandler Click;
        private object tag;
        private object altTag;

        public void RaiseClick(object sender, UIElementEventArgs e) {
            Click(sender, e);
        }

        public CustomCaptionNewsUIElement(UIElement parent)
            : base(parent) {
            // Giving the element its own Appearance, and not the shared default, keeps its styling
            // separate.
            this.UseDefaultAppearance = false;
            this.Appearance = new Infragistics.Win.Appearance();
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

        protected override bool DrawTheme(ref UIElementDrawParams drawParams) {
            // The false result means no theme was painted, so drawing falls back to the plain path
            // and its empty border and back-colour steps.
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
