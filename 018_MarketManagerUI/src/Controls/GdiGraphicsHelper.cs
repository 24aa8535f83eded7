using System;
using System.Drawing;
using System.Windows.Forms;
using Raldator.Gdi;
using Infragistics.Win.UltraWinTabControl;

namespace MarketManager.Ui.Controls
{
    /// <summary>
    /// Implements helper class to provide correct GDI+ graphocs based on <see cref="IBufferedGraphicsControl.UseBufferedGdiGraphics"/> property.
    /// </summary>
    public class GdiGraphicsHelper : IDisposable
    {
        #region Private fields

        /// <summary>
        /// Never null after construction; e and gdiGraphics are not checked and are only needed on
        /// the branch that uses them.
        /// </summary>
        private IBufferedGraphicsControl control;
        private PaintEventArgs e;
        private GdiGraphics gdiGraphics;
        private GdiGraphics newGdiGraphics = null;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="GdiGraphicsHelper"/> class.
        /// </summary>
        /// <param name="control">Receiver of paint request (such as <see cref="UltraTabControl"/>).</param>
        /// <param name="e">The <see cref="PaintEventArgs"/> of paint request.</param>
        /// <param name="gdiGraphics">The <see cref="GdiGraphics"/> instance as receiver of <see cref="IBufferedGraphicsControl.AllocateBufferedGdiGraphics(Graphics, Boolean)"/>'s return value.</param>
        /// <exception cref="System.ArgumentNullException">If <paramref name="control"/> is <c>null</c>.</exception>
        public GdiGraphicsHelper(IBufferedGraphicsControl control, PaintEventArgs e, GdiGraphics gdiGraphics)
        {
            if (control == null)
            {
                throw new ArgumentNullException("control");
            }
            this.control = control;
            this.e = e;
            this.gdiGraphics = gdiGraphics;
        }

        #endregion

        /// <summary>
        /// Gets the graphics.
        /// </summary>
        public GdiGraphics Graphics
        {
            get
            {
                if (control.UseBufferedGdiGraphics)
                {
                    // The caller owns this instance; Dispose here never frees it, only the one
                    // this helper creates below.
                    return gdiGraphics;
                }
                else
                {
                    // Created once on first use and reused for the rest of the paint, so repeated
                    // reads return the same object.
                    if (newGdiGraphics == null)
                    {
                        // The paint surface's current transform is copied element by element so
                        // drawing lands where the unbuffered surface already maps its coordinates.
                        System.Drawing.Drawing2D.Matrix m = e.Graphics.Transform.Clone();
                        newGdiGraphics = new GdiGraphics(e.Graphics, false);
                        newGdiGraphics.Transform = new GdiTransform(m.Elements[0], m.Elements[1], m.Elements[2], m.Elements[3], m.Elements[4], m.Elements[5]);
                        // Drawing is limited to the invalidated rectangle of this paint request.
                        newGdiGraphics.Clip = new Region(e.ClipRectangle);
                    }
                    return newGdiGraphics;
                }
            }
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Only the graphics this helper created is released; the caller's instance is left
            // alone. Setting the field to null makes a second Dispose do nothing.
            if (newGdiGraphics != null)
            {
                newGdiGraphics.Dispose();
                newGdiGraphics = null;
            }
        }
    }
}
