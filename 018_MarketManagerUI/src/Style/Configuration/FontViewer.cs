/*
 * Renders a sample string in the GdiFont held by a bound PropertyData into a bitmap, which it
 * shows in a picture box. Binding a PropertyData, a ValueChanged notification, or a change of
 * foreground or background color each rebuild the bitmap through PreviewFont. Without a
 * PropertyData, color changes are only stored, and they take effect when a source is bound.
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
  /// Represents a font preview.
  /// </summary>
  public partial class FontViewer : UserControl, IPropertyData
  {
    #region Fields

    private PropertyData propertyData = null;
    private Color foreColor = Color.Black;
    private Color backColor = Color.White;
    /// <summary>
    /// Centers the sample text both horizontally and vertically within the preview bounds.
    /// </summary>
    private TextAlignment textAlignment = new TextAlignment(StringAlignment.Center, StringAlignment.Center);

    #endregion

    #region Constructor

    /// <summary>
    /// Initializes a new instance of the FontViewer-class
    /// </summary>
    public FontViewer()
    {
      InitializeComponent();
    }

    #endregion

    #region Properties

    public Color FontForeColor
    {
      get
      {
        return foreColor;
      }
      set
      {
        // Unchanged values skip the bitmap rebuild.
        if (value != foreColor)
        {
          foreColor = value;
          this.UpdateImage();
        }
      }
    }

    public Color FontBackColor
    {
      get
      {
        return backColor;
      }
      set
      {
        if (value != backColor)
        {
          // Transparent is stored as white because PreviewFont clears an opaque bitmap with this
          // color.
          backColor = (value == Color.Transparent) ? Color.White : value;
          this.UpdateImage();
        }
      }
    }

    /// <summary>
    /// Does nothing until a PropertyData is bound, since the font comes only from its Value.
    /// </summary>
    private void UpdateImage()
    {
      if (propertyData != null)
      {
        this.ultraPictureBoxTextPreview.Image = PreviewFont(propertyData.Value);
      }
    }

    #endregion

    #region Eventhandling

    private void propertyData_ValueChanged(object sender, EventArgs e)
    {
      this.UpdateImage();
    }

    #endregion

    #region Own Private Methods

    private Bitmap PreviewFont(object font)
    {
      // Any Value that is not a GdiFont, including null, throws, so binding or changing to such a
      // value raises this exception from the setter or event handler.
      if (!(font is GdiFont))
      {
        throw new ArgumentException("font");
      }

      // The bitmap matches the picture box's current size and is not rebuilt when the control is
      // resized.
      Bitmap bmp = new Bitmap(ultraPictureBoxTextPreview.Width, ultraPictureBoxTextPreview.Height);
      using (GdiGraphics graphics = new GdiGraphics(bmp))
      {
        graphics.Clear(this.backColor);
        Rectangle bounds = new Rectangle(new Point(0, 0), this.ultraPictureBoxTextPreview.Size);
        graphics.Font = (GdiFont)font;
        graphics.DrawString("AaBbCc XxYyZz", (GdiRectangle)bounds, this.foreColor, this.textAlignment);
      }

      return bmp;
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
        // Reassigning the same object returns early so the handler is not added twice.
        if (ReferenceEquals(value, propertyData))
        {
          return;
        }

        if (propertyData != null)
        {
          propertyData.ValueChanged -= propertyData_ValueChanged;
        }
        propertyData = value;
        if (propertyData != null)
        {
          propertyData.ValueChanged += propertyData_ValueChanged;
          // Renders immediately so the preview reflects the new source without waiting for a
          // change event.
          this.ultraPictureBoxTextPreview.Image = PreviewFont(propertyData.Value);
        }
        else
        {
          // Unbinding clears the preview image.
          this.ultraPictureBoxTextPreview.Image = null;
        }
      }
    }
  }
}
