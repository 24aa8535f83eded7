/*
 * Implements a borderless popup form that draws a one-pixel frame and closes itself when
 * activation moves to an unrelated window. On WM_ACTIVATE with the inactive flag, it walks the
 * owner chain of the window being activated. If that chain does not lead back to this form, the
 * popup closes and disposes itself. It also disposes an owning DropDownControl unless activation
 * went to that owner, so a popup opened from another popup is closed along with it.
 */
using System;
using Raldator.Gdi;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace MarketManager.Ui.Style.Configuration
{
  internal class DropDownControl : Form
  {
    [DllImport("user32.dll", EntryPoint = "GetWindowLong", CharSet = CharSet.Auto)]
    static extern IntPtr GetWindowLong32(HandleRef hWnd, int index);

    /// <summary>
    /// A separate entry point is declared because 64-bit user32 exports GetWindowLongPtr for
    /// pointer-sized results.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "GetWindowLongPtr", CharSet = CharSet.Auto)]
    static extern IntPtr GetWindowLong64(HandleRef hWnd, int index);

    private Color darkColor = SystemColors.ControlDark;
    private Color lightColor = SystemColors.ControlLightLight;
    private int borderSize = 1;

    #region Constructors

    public DropDownControl()
    {
      InitializeComponent();
      // Padding equal to the border width keeps docked children inside the painted frame.
      this.Padding = new Padding(borderSize);
    }

    #endregion Constructors

    #region PaintEventHandler

    private void DropDownControl_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
    {
      GdiPen darkPen;
      GdiPen lightPen;

      using (GdiGraphics graphics = new GdiGraphics(e.Graphics, false))
      {
        darkPen = new GdiPen(GdiPen.PenStyle.Solid, (uint)borderSize, darkColor);
        lightPen = new GdiPen(GdiPen.PenStyle.Solid, (uint)borderSize, lightColor);

        // Subtracting the border size puts the right and bottom lines on the last pixel; a width
        // of 111 gives x = 110.
        int iWidth = this.Width - borderSize;
        int iHeight = this.Height - borderSize;

        // Top and left edges are drawn in the dark color, and bottom and right in the light color.
        graphics.Pen = darkPen;
        graphics.DrawLine(new Point(0, 0), new Point(0, iHeight));
        graphics.DrawLine(new Point(0, 0), new Point(iWidth, 0));

        graphics.Pen = lightPen;
        graphics.DrawLine(new Point(0, iHeight), new Point(iWidth, iHeight));
        graphics.DrawLine(new Point(iWidth, 0), new Point(iWidth, iHeight));

        // Clean up.
        darkPen.Dispose();
        lightPen.Dispose();
      }
    }

    #endregion PaintEventHandler

    #region Private Methods

    private IntPtr GetWindowLong(HandleRef hWnd, int index)
    {
      // IntPtr.Size is 4 in a 32-bit process, where GetWindowLong returns the pointer-sized value.
      if (IntPtr.Size == 4)
      {
        return GetWindowLong32(hWnd, index);
      }
      else
      {
        return GetWindowLong64(hWnd, index);
      }
    }

    #endregion Private Methods

    #region Protected Methods

    /// <summary>
    /// With GWL_HWNDPARENT, each step returns the owner of a top-level window, so the loop climbs
    /// the owner chain until it reaches this form or a zero handle.
    /// </summary>
    private bool OwnsWindow(System.IntPtr hWnd)
    {
      while (hWnd != System.IntPtr.Zero)
      {
        hWnd = this.GetWindowLong(new System.Runtime.InteropServices.HandleRef(null, hWnd), GWL_HWNDPARENT);
        if (hWnd == this.Handle)
        {
          return true;
        }
      }
      return false;
    }


    protected override void WndProc(ref System.Windows.Forms.Message m)
    {
      if (m.Msg == WM_ACTIVATE)
      {
        // The low word of wParam holds the activation state; the cast through long keeps 64-bit
        // wParam values from overflowing.
        int activationFlags = ((int)(long)m.WParam) & 0xffff;
        // For an inactive notification, lParam is the window being activated; windows owned by
        // this popup, such as a nested dropdown, keep it open.
        if (activationFlags == WA_INACTIVE && !OwnsWindow(m.LParam))
        {
          // A parent popup is closed too, except when focus returns to that parent itself.
          if ((this.Owner is DropDownControl) && m.LParam != Owner.Handle)
            this.Owner.Dispose();

          this.Close();
          this.Dispose();
        }
      }

      // The base handler still runs after Close and Dispose, so the message is processed normally
      // either way.
      base.WndProc(ref m);
    }

    #endregion Protected Methods

    #region WinForm Designer generated code

    private void InitializeComponent()
    {
      this.SuspendLayout();
      // 
      // DropDownControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.AutoSize = true;
      this.BackColor = System.Drawing.SystemColors.Control;
      this.ClientSize = new System.Drawing.Size(111, 45);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.Name = "DropDownControl";
      this.Padding = new System.Windows.Forms.Padding(1);
      this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
      this.Paint += new System.Windows.Forms.PaintEventHandler(this.DropDownControl_Paint);
      this.ResumeLayout(false);
    }

    #endregion WinForm Designer generated code

    #region Private Consts

    private static int GWL_HWNDPARENT = -8;

    private static int WM_ACTIVATE = 6;
    private static int WA_INACTIVE = 0;

    #endregion Private Consts
  }
}
