/*
 * Defines a link caption button that paints only its image and text and forwards clicks to its own
 * Click event. It keeps a composite-key flag, true at first. A refresh handler copies the flag
 * from the control that raised the refresh, but only when that control is the first child of the
 * QuickAccessPanel shown in the DockableWindow hosting this element. It then repaints the element.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using MarketManager.Ui;
using Infragistics.Win;
using Infragistics.Win.UltraWinDock;
using MarketManager.Core;

namespace BRANODOR.Workspace {
    public class CustomCaptionLinkUIElement : ImageAndTextButtonUIElement {

        /// <summary>
        /// Both RaiseClick and ButtonClick call this event directly, so it needs a handler before
        /// use.
        /// </summary>
        public event ClickEventHandler Click;
        private object tag;
        private object altTag;
        /// <summary>
        /// Set up in the constructor to centre text both across and down.
        /// </summary>
        private StringFormat stringFormat;
        /// <summary>
        /// Defaults to true. Only the refresh handler changes it from inside the class, and only
        /// when the matching control is an ICompositeInstrumentControl.
        /// </summary>
        private bool compositeKeyEnabled = true;

        public void RaiseClick(object sender, UIElementEventArgs e) {
            Click(sender, e);
        }

        public CustomCaptionLinkUIElement(UIElement parent)
            : base(parent) {
            this.UseDefaultAppearance = false;
            this.Appearance = new Infragistics.Win.Appearance();

            // Centre alignment is applied on both axes to the object returned by GenericDefault.
            stringFormat = StringFormat.GenericDefault;
            stringFormat.Alignment = StringAlignment.Center;
            stringFormat.LineAlignment = StringAlignment.Center;
        }

        public bool CompositeKeyEnabled {
            get {
                return compositeKeyEnabled;
            }
            set{
                compositeKeyEnabled = value;
            }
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


        /// <summary>
        /// Walks down from the element: the hosting control must be a DockableWindow, its first
        /// child a QuickAccessPanel, and that panel's first child must equal the sender. Only then
        /// is the flag copied from the sender's CompositeInstrumentEnabled. A failed check at any
        /// step leaves the flag unchanged.
        /// </summary>
        private void _parentForm_RefreshUIElements(Control sender, EventArgs e) {

            if (((Infragistics.Win.UIElement)this).Control is Infragistics.Win.UltraWinDock.DockableWindow) {
                // The count checks come before index [0], so an empty control collection ends the
                // walk instead of indexing past the end.
                if (((Infragistics.Win.UIElement)this).Control.Controls != null &&  ((Infragistics.Win.UIElement)this).Control.Controls.Count > 0
                    && ((Infragistics.Win.UIElement)this).Control.Controls[0] is QuickAccessPanel) {
                    QuickAccessPanel dWindow = ((Infragistics.Win.UIElement)this).Control.Controls[0] as QuickAccessPanel;
                    if (dWindow.Controls != null
                     && dWindow.Controls.Count > 0
                     && dWindow.Controls[0].Equals(sender) ) {

                        if (sender is ICompositeInstrumentControl) {
                            compositeKeyEnabled = (sender as ICompositeInstrumentControl).CompositeInstrumentEnabled;
                        }

                    }
                }
            }

            // Runs on every path, so the element repaints whether or not the flag changed.
            this.Invalidate(true);
        }

    }

}
