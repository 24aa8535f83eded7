/*
 * Defines a close-window caption button that paints only its image and text and raises its Click
 * event when pressed. After the handlers run, it tells the main UI singleton, if one exists, that
 * a workspace item has changed. Tag and AltTag are stored for callers and are not used in this
 * class.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using MarketManager.Ui;
using Infragistics.Win;
using Infragistics.Win.UltraWinDock;

namespace BRANODOR.Workspace {
    public class CustomCloseWindowUIElement : ImageAndTextButtonUIElement {

        /// <summary>
        /// Called directly by RaiseClick and ButtonClick with no null check, so a handler must be
        /// attached.
        /// </summary>
        public event ClickEventHandler Click;
        private object tag;
        private object altTag;

        public void RaiseClick(object sender, UIElementEventArgs e) {
            Click(sender, e);
        }

        public CustomCloseWindowUIElement(UIElement parent) : base(parent) {
            // Turning off the default appearance and assigning a new Appearance gives the button
            // its own styling.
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
            // No theme is reported as drawn, so drawing takes the plain path, where borders and
            // back colour are skipped.
            return false;
        }

        protected override void DrawBorders(ref UIElementDrawParams drawParams) {
            //SKIP DRAWING
        }

        protected override void DrawBackColor(ref UIElementDrawParams drawParams) {
            //SKIP DRAWING
        }

        protected override bool ButtonClick() {

            // Handlers run first, so anything they do to the window happens before the main UI is
            // notified.
            Click(this, new UIElementEventArgs(this));
            // RaiseClick does not reach this code, so only a real button press sends the change
            // notification.
            if(MainUi.Instance != null){
                WorkspaceItemHasChangedEventArgs e = new WorkspaceItemHasChangedEventArgs(true);
                MainUi.Instance.OnWorkspaceItemChanged(this, e);
            }
            return false;
        }
    }
}
