// Stand-in for the caption of a dock manager's window: a strip over the window's control with the
// pane's text, whose elements the manager's creation filter adds (the project's caption buttons);
// a click on a button element is passed to it.
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinDock
{
    public partial class DockableWindow
    {
        private const int CaptionHeight = 18;

        private UIElement pressed;

        private UltraDockManager Manager
        {
            get { return Owner ?? (pane != null ? pane.Manager : null); }
        }

        /// <summary>
        /// The caption shows only while the manager has a creation filter and the window holds a
        /// control; without one the window has no caption strip or padding, whereas Infragistics
        /// shows a pane's caption whether or not a creation filter is set.
        /// </summary>
        private bool HasCaption
        {
            get { return Manager != null && Manager.CreationFilter != null && control != null; }
        }

        /// <summary>The caption element with the elements the creation filter gives it.</summary>
        private PaneCaptionUIElement CaptionElement()
        {
            WindowUIElement window = new WindowUIElement(this);
            window.Rect = ClientRectangle;
            PaneCaptionUIElement caption = new PaneCaptionUIElement(window);
            caption.Rect = new Rectangle(0, 0, ClientSize.Width, CaptionHeight);
            window.ChildElements.Add(caption);
            PaneCaptionTextAreaUIElement text = new PaneCaptionTextAreaUIElement(caption);
            text.Rect = caption.Rect;
            caption.ChildElements.Add(text);
            if (!Manager.CreationFilter.BeforeCreateChildElements(caption))
            {
                Manager.CreationFilter.AfterCreateChildElements(caption);
            }
            return caption;
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            Padding = new Padding(0, HasCaption ? CaptionHeight : 0, 0, 0);
            base.OnLayout(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!HasCaption)
            {
                return;
            }
            PaneCaptionUIElement caption = CaptionElement();
            e.Graphics.FillRectangle(SystemBrushes.ActiveCaption, caption.Rect);
            foreach (UIElement element in caption.ChildElements)
            {
                if (element is PaneCaptionTextAreaUIElement)
                {
                    TextRenderer.DrawText(e.Graphics, Text, Font, element.Rect, SystemColors.ActiveCaptionText, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                    continue;
                }
                element.Draw(e.Graphics);
                ImageAndTextButtonUIElement button = element as ImageAndTextButtonUIElement;
                if (button != null)
                {
                    ControlPaint.DrawBorder3D(e.Graphics, button.Rect, Border3DStyle.RaisedInner);
                    if (button.Image != null)
                    {
                        e.Graphics.DrawImage(button.Image, button.Rect.X + (button.Rect.Width - 16) / 2, button.Rect.Y + (button.Rect.Height - 16) / 2, 16, 16);
                    }
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            pressed = HasCaption && e.Y < CaptionHeight ? CaptionElement().ElementFromPoint(e.Location) : null;
            if (pressed != null)
            {
                pressed.RaiseMouseDown(e);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            UIElement element = pressed;
            pressed = null;
            if (element != null && element.Rect.Contains(e.Location))
            {
                element.RaiseMouseUp(e);
                ImageAndTextButtonUIElement button = element as ImageAndTextButtonUIElement;
                if (button != null)
                {
                    button.PerformClick();
                }
                Invalidate();
            }
        }

        protected override void OnResize(System.EventArgs e)
        {
            base.OnResize(e);
            Invalidate();
        }

        private class WindowUIElement : UIElement
        {
            private readonly Control window;

            public WindowUIElement(Control window)
                : base(null)
            {
                this.window = window;
            }

            public override Control Control
            {
                get { return window; }
            }
        }
    }
}
