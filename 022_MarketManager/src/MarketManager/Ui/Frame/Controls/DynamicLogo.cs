/*
 * Draws one of two logo images centered inside a one-pixel border, using the small image when the
 * control is narrow and a rotated temporary copy when the control is taller than it is wide. Each
 * resize invalidates the control, so OnPaint repeats image choice, rotation, scaling and centering
 * for the current size. GetImagePaintSize and GetCenteredRectangle turn the chosen image and the
 * border rectangle into the target rectangle for DrawImage. A right-button release opens a named
 * popup menu through MainUi, but only after RemoteContextMenuHandler has been assigned.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using MarketManager.Ui.Tools;

namespace MarketManager.Ui.Frame.Controls
{
    public class DynamicLogo : UserControl
    {
        /// <summary>
        /// Width threshold in pixels: a control narrower than 100 paints LogoSmall, and one 100 or
        /// wider paints LogoLarge.
        /// </summary>
        private int largeLogoMinWidth = 100;
        private Color borderColor;
        private Image logoSmall;
        private Image logoLarge;
        
        /// <summary>Create and initializes a new Logo instance.
        /// </summary>
        public DynamicLogo()
        {
        }

        /// <summary>Gets or sets border color of border around logo.
        /// </summary>
        public Color BorderColor { get { return borderColor; } set { borderColor = value; } }

        /// <summary>Gets or sets large logo.
        /// </summary>
        public Image LogoLarge { get { return logoLarge; } set { logoLarge = value; } }

        /// <summary>Gets or sets small logo.
        /// </summary>
        public Image LogoSmall { get { return logoSmall; } set { logoSmall = value; } }

        /// <summary>Gets orientation of logo.
        /// </summary>
        private Orientation LogoOrientation
        {
            get
            {
                // Integer division gives 0 only when Width is less than Height, so 80x200 counts
                // as vertical while 200x200 and 300x200 count as horizontal.
                if ((this.Width / this.Height) < 1) 
                {
                    return Orientation.Vertical;
                }
                else
                {
                    return Orientation.Horizontal;
                }
            }
        }

        IToolEventHandler remoteContextMenuHandler;

        public IToolEventHandler RemoteContextMenuHandler 
        {
            get { return this.remoteContextMenuHandler; }
            set { this.remoteContextMenuHandler = value; }
        }

        /// <summary>
        /// Handle right mouse button click on logo.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // Other buttons are ignored, and so are right clicks made before a handler has been
            // set.
            if (e.Button == MouseButtons.Right && this.remoteContextMenuHandler != null)
            {
                MainUi.Instance.ShowPopupMenu("PM_CLOCKSCONTROL_MENU", this.remoteContextMenuHandler);
            }
        }

        /// <summary>
        /// Handle resize of logo control.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Image choice, rotation and scale all depend on the size, so the whole control must
            // be repainted after every resize.
            this.Invalidate();
        }

        /// <summary>
        /// Paints border and logo of the control.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Image imgLogo;
            // Width and height are reduced by one because DrawRectangle covers one extra pixel to
            // the right and below; otherwise those border edges would fall outside the client
            // area.
            Rectangle rectPresentationArea = new Rectangle(0, 0, this.DisplayRectangle.Width - 1, this.DisplayRectangle.Height - 1);

            if (this.Width < largeLogoMinWidth)
            {
                imgLogo = this.LogoSmall;
            }
            else
            {
                imgLogo = this.LogoLarge;
            }

            // With no image for the current size, nothing is drawn, not even the border.
            if (imgLogo != null)
            {
                if (this.LogoOrientation == Orientation.Vertical)
                {
                    // The rotation is done on a copy so the image held by LogoSmall or LogoLarge
                    // is not changed for later paints.
                    imgLogo = new Bitmap(imgLogo);
                    imgLogo.RotateFlip(RotateFlipType.Rotate270FlipNone);
                }

                // Draw border
                using (Pen borderPen = new Pen(this.BorderColor))
                {
                    e.Graphics.DrawRectangle(borderPen, rectPresentationArea);
                }

                // Draw center logo 
                Size imagePaintSize = this.GetImagePaintSize(imgLogo, rectPresentationArea);
                e.Graphics.DrawImage(imgLogo, this.GetCenteredRectangle(imagePaintSize, rectPresentationArea));

                // The rotated copy belongs to this paint only.
                if (imgLogo != this.LogoSmall && imgLogo != this.LogoLarge)
                {
                    imgLogo.Dispose();
                }
                
            }
        }

        /// <summary>
        /// Returns the image's own size when it is strictly smaller than the area in both
        /// directions; otherwise it scales both sides by the smaller ratio so the aspect ratio is
        /// kept. Example: area 99x49 and image 200x50 give ratios 0.98 and 0.495, so the result is
        /// 99x24 after truncating 24.75.
        /// </summary>
        private Size GetImagePaintSize(Image image, Rectangle rectangle) 
        {
            // no fitting necessary
            if (rectangle.Size.Height > image.Size.Height && rectangle.Size.Width > image.Size.Width)
            {
                return image.Size;
            }

            float heightRatio = (float)rectangle.Size.Height / (float)image.Size.Height;
            float widthRatio = (float)rectangle.Size.Width / (float)image.Size.Width;
            float scaleRatio = Math.Min(heightRatio, widthRatio);

            return new Size((int)((float)image.Width * scaleRatio), (int)((float)image.Height * scaleRatio));
        }

        /// <summary>
        /// Centers by halving with integer division and measures from the origin, which matches the
        /// presentation rectangle at (0,0). Example: a 99x24 image in a 99x49 area gives X = 49 -
        /// 49 = 0 and Y = 24 - 12 = 12.
        /// </summary>
        private Rectangle GetCenteredRectangle(Size innerSize, Rectangle rectToFitIn) 
        {
            return new Rectangle(
                new Point()
                {
                    X = rectToFitIn.Width / 2 - innerSize.Width / 2,
                    Y = rectToFitIn.Height / 2 - innerSize.Height / 2
                }, 
                innerSize);
        }
    }
}
