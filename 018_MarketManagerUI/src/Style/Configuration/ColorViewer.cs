/*
 * Shows one or more colors side by side and keeps them in step with a bound PropertyData. The
 * PropertyData setter and propertyData_ValueChanged both copy a Color or Color[] value into
 * bufferedColors and repaint, so OnPaint only ever reads that buffer. Without a PropertyData, the
 * Color property fills the buffer, and once a bound value has been taken, that setter stops having
 * any effect. Disposing clears PropertyData, which unsubscribes from ValueChanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Raldator.Gdi;
using static MarketManager.Core.AppUtils;

namespace MarketManager.Ui.Style.Configuration
{
  /// <summary>
  /// Represents a colorselector.
  /// </summary>
  internal class ColorViewer : UserControl, IPropertyData
  {
    #region Fields

    private PropertyData propertyData = null;
    /// <summary>
    /// OnPaint and the Color getter read element 0, so the buffer starts with one color rather than
    /// empty.
    /// </summary>
    private Color[] bufferedColors = new Color[] { Color.White };      // buffered color in case no PropertyData is assigned
    /// <summary>
    /// Set when a bound PropertyData supplies a Color or Color[]; nothing in this class sets it
    /// back to false.
    /// </summary>
    private bool filledByPropertyData = false;
    /// <summary>
    /// OnPaint shows at most this many entries; any further entries in bufferedColors are ignored.
    /// </summary>
    private int maxColorCount = 10;       // number of maximum displayed colors.

    #endregion

    #region Constructor

    /// <summary>
    /// Initializes a new instance of the ColorViewer-class
    /// </summary>
    public ColorViewer()
    {
      InitializeComponent();
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the selected color
    /// </summary>
    public Color Color
    {
      get
      {
        // When an array is bound, this returns only its first color.
        return bufferedColors[0];
      }
      set
      {
        // A bound value takes precedence, so values assigned here are dropped once a PropertyData
        // has filled the buffer.
        if (!filledByPropertyData)
        {
          bufferedColors = new Color[] { value };
        }
      }
    }

    /// <summary>
    /// Gets or sets the maximum amount of colors that will be displayed.
    /// </summary>
    public int MaximumColorCount
    {
      get
      {
        return maxColorCount;
      }
      set
      {
        maxColorCount = value;
      }
    }

    #endregion

    #region Overrides

    /// <summary>
    /// OnPaint clears the whole area with the first color, so the base background erase is skipped.
    /// </summary>
    protected override void OnPaintBackground(PaintEventArgs e)
    {
    }

    #endregion

    #region Private Methods

    private Color GetPaintColor(Color color)
    {
      // Compares ARGB values, so any color with the same ARGB as Transparent is painted white.
      return color.ToArgb() == Color.Transparent.ToArgb() ? Color.White : color;
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      using (var graphics = new GdiGraphics(e.Graphics, false))
      {
        // The clear paints color 0 across the whole control, which serves as the first band.
        graphics.Clear(GetPaintColor(bufferedColors[0]));

        int iColorCount = Math.Min(maxColorCount, bufferedColors.Length);
        // Example: Width 224 with 3 colors gives bands 74 wide starting at x = 0, 74 and 148.
        int iRectangeWidth = Width / iColorCount;

        // Starts at 1 because color 0 is already painted by the clear; with one color the loop
        // does not run.
        for (int i = 1; i < iColorCount; i++)
        {
          // Each rectangle reaches past the next band's start, and the next fill paints over that
          // overlap, so each band ends where the following one begins.
          Rectangle rectFillRect = new Rectangle(
            iRectangeWidth * i,
            0,
            (Width - iRectangeWidth),
            Height);

          // The last band absorbs the rounding remainder; in the 224/3 example it starts at 148
          // and is 76 wide.
          if (i == iColorCount - 1)
          {
            rectFillRect.Width = Width - rectFillRect.X;
          }

          graphics.Brush = new GdiSolidBrush(GetPaintColor(bufferedColors[i]));
          graphics.FillRectangle(rectFillRect);
        }
        graphics.Flush();
      }
    }

    #endregion

    #region Eventhandling

    private void propertyData_ValueChanged(object sender, EventArgs e)
    {
      if (propertyData.Value is Color[])
      {
        Color[] newColor = (Color[])propertyData.Value;
        // Compares array references, so only a different array instance triggers a repaint.
        if (bufferedColors != newColor)
        {
          bufferedColors = newColor;
          this.Refresh();
        }
      }
      else if (propertyData.Value is Color)
      {
        // A single Color replaces the whole buffer with a one-element array, dropping any earlier
        // extra colors.
        if (bufferedColors[0] != (Color)propertyData.Value)
        {
          bufferedColors = new Color[] { ((Color)propertyData.Value) };
          this.Refresh();
        }
      }
      else if (propertyData.Value != null)
      {
        Logger.Info("ColorViewer: Übergebenes PropertyData.Value ist weder eine Farbe noch ein Array von Farben!");
      }
    }

    #endregion

    #region Windows Form Designer generated code

    private System.ComponentModel.IContainer components = null;

    private void InitializeComponent()
    {
      this.SuspendLayout();
      // 
      // ColorViewer
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Name = "ColorViewer";
      this.Size = new System.Drawing.Size(224, 37);
      this.ResumeLayout(false);
    }

    #endregion

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public PropertyData PropertyData
    {
      get
      {
        return propertyData;
      }
      set
      {
        // Reassigning the same object returns early, so ValueChanged is never subscribed twice.
        if (ReferenceEquals(value, propertyData))
        {
          return;
        }

        if (propertyData != null)
        {
          // Detaches from the old source before switching so its later changes no longer repaint
          // this control.
          propertyData.ValueChanged -= propertyData_ValueChanged;
        }
        propertyData = value;
        if (propertyData != null)
        {
          propertyData.ValueChanged += propertyData_ValueChanged;
          if (propertyData.Value is Color[])
          {
            Color[] newColor = (Color[])propertyData.Value;
            if (bufferedColors != newColor)
            {
              bufferedColors = newColor;
              this.Refresh();
            }

            // Marks the buffer as bound even when the array was already current, which turns off
            // the Color setter.
            filledByPropertyData = true;
          }
          else if (propertyData.Value is Color)
          {
            if (bufferedColors[0] != (Color)propertyData.Value)
            {
              bufferedColors = new Color[] { ((Color)propertyData.Value) };
              this.Refresh();
            }

            filledByPropertyData = true;
          }
          else if (propertyData.Value != null)
          {
            // Other non-null value types leave the buffer as it was and are only logged; a null
            // value is ignored without logging.
            Logger.Info("ColorViewer: Übergebenes PropertyData.Value ist weder eine Farbe noch ein Array von Farben!");
          }
        }
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // Goes through the PropertyData setter so the ValueChanged handler is removed before
        // disposal.
        this.PropertyData = null;

        if (components != null)
        {
          components.Dispose();
          components = null;
        }
      }

      base.Dispose(disposing);
    }
  }
}
