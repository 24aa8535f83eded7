/*
 * Paints the value of a PropertyData as a tiled texture and repaints whenever that value changes.
 * The data is attached through the PropertyData property and detached again on dispose.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MarketManager.Ui.Style.Configuration
{
  /// <summary>
  /// Shows the texture image of its PropertyData tiled over the whole control.
  /// </summary>
  internal class TextureViewer : UserControl, IPropertyData
  {
    private PropertyData propertyData = null;

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public PropertyData PropertyData
    {
      get { return propertyData; }
      set
      {
        // The old data's handler is removed before the new handler is attached, so only the
        // current data triggers repaints.
        if (propertyData != null)
          propertyData.ValueChanged -= propertyData_ValueChanged;
        propertyData = value;
        if (propertyData != null)
          propertyData.ValueChanged += propertyData_ValueChanged;
        Invalidate();
      }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      Image texture = propertyData != null ? propertyData.Value as Image : null;
      // Without data, or when the value is not an Image, the control is cleared to white.
      if (texture == null)
      {
        e.Graphics.Clear(Color.White);
        return;
      }
      using (TextureBrush brush = new TextureBrush(texture))
        e.Graphics.FillRectangle(brush, ClientRectangle);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
        PropertyData = null;
      base.Dispose(disposing);
    }

    private void propertyData_ValueChanged(object sender, EventArgs e)
    {
      Invalidate();
    }
  }
}
