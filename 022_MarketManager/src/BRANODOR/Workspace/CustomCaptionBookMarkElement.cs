/*
 * Defines a bookmark caption button that paints only its image and text and forwards clicks to its
 * own Click event. It also detects a drag: a mouse-down records the press point, a mouse-up clears
 * it to Point.Empty, and a move with the left button held raises MouseMoved once the pointer has
 * moved at least two pixels on both axes. CanAddAsBookMark, Tag and AltTag are stored for callers
 * and do not affect behaviour in this class.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win;

using MarketManager.Ui;

namespace BRANODOR.Workspace {

    public class CustomCaptionBookMarkElement : ImageAndTextButtonUIElement {

        /// <summary>
        /// Holds the press point while the button is down and Point.Empty otherwise. A press at
        /// exactly (0,0) therefore looks the same as no press, so it never starts a drag.
        /// </summary>
        private Point m_MouseDown;

        /// <summary>
        /// Defaults to true and is only stored and returned here.
        /// </summary>
        private bool canAddAsBookMark = true;

        public bool CanAddAsBookMark {
            get {
                return canAddAsBookMark;
            }
            set {
                canAddAsBookMark = value;
            }
        }

        /// <summary>
        /// Invoked without a null check by both RaiseClick and ButtonClick, so a subscriber is
        /// required before any click.
        /// </summary>
        public event ClickEventHandler Click;
        private object tag;
        private object altTag;

        public void RaiseClick(object sender, UIElementEventArgs e) {
            Click(sender, e);
        }

        public CustomCaptionBookMarkElement(UIElement parent)
            : base(parent) {
            this.UseDefaultAppearance = false;
            this.Appearance = new Infragistics.Win.Appearance();
        }

        protected override void OnCheckStateChange() {
            base.OnCheckStateChange();
        }

        public event MouseEventHandler MouseMoved;
        /// <summary>
        /// The base handler is not called, so mouse-move handling here consists only of this drag
        /// test.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e) {
            if(e.Button == MouseButtons.Left) {
                // Both distances must reach 2. For example, a press at (10,10) and a move to
                // (12,13) gives dx 2 and dy 3, which raises the event. A move to (15,10) gives dy
                // 0, which does not.
                if(m_MouseDown != Point.Empty && (System.Math.Abs(m_MouseDown.X - e.X) >= 2 && System.Math.Abs(m_MouseDown.Y - e.Y) >= 2)) {
                    if(MouseMoved != null) {
                        MouseMoved(this, e);
                    }
                }
            }
        }

        protected override bool OnMouseDown(MouseEventArgs e, bool adjustableArea, ref UIElement captureMouseForElement) {
            // Recorded before the base call, so the drag origin is set even if the base handling
            // changes capture.
            m_MouseDown = e.Location;
            return base.OnMouseDown(e, adjustableArea, ref captureMouseForElement);
        }

        protected override bool OnMouseUp(MouseEventArgs e) {
            // Clearing the point ends drag tracking, so later moves do nothing until the next
            // press.
            m_MouseDown = Point.Empty;

            return base.OnMouseUp(e);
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
