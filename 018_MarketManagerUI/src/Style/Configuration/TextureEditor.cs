/*
 * Pairs a TextureViewer with a browse button for editing a bitmap-valued property. The
 * PropertyData getter and setter pass straight through to the embedded viewer, so both controls
 * share one binding. Choosing a file builds a Bitmap from it and writes that into
 * PropertyData.Value.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Raldator.Gdi;
using Infragistics.Win.Misc;
using static MarketManager.Core.AppUtils;
using Drawing = System.Drawing;

#pragma warning disable 618

namespace MarketManager.Ui.Style.Configuration
{
  /// <summary>
  /// Represents a texture editor.
  /// </summary>
  public partial class TextureEditor : LabeledControlBase, IPropertyData
  {
    #region Constructor

    /// <summary>
    /// Initializes a new instance of the TextureEditor-class
    /// </summary>
    public TextureEditor()
    {
      InitializeComponent();
    }

    #endregion

    #region Properties

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public PropertyData PropertyData
    {
      // No PropertyData is stored here; the viewer owns the binding.
      get { return textureViewer.PropertyData; }
      set
      {
        if (ReferenceEquals(value, this.PropertyData))
          return;

        textureViewer.PropertyData = value;
      }
    }
    
    #endregion

    #region Event-Handling

    private void ultraButtonEdit_Click(object sender, EventArgs e)
    {
      if (openFileDialog.ShowDialog() == DialogResult.OK)
      {
        try
        {
          // The Bitmap constructor throws for files that are missing or not a readable image,
          // which lands in the catch below.
          Drawing.Bitmap temp = new Drawing.Bitmap(openFileDialog.FileName);

          // Writing Value raises ValueChanged, which the viewer receives through the shared
          // binding.
          PropertyData.Value = temp;

          Refresh();
        }
        catch (Exception error)
        {
          // On failure the property keeps its previous value, and only the file name, message and
          // stack trace are logged.
          Logger.Info("TextureEditor: Beim Erstellen der Bitmap aus der Datei: " + openFileDialog.FileName + " ist ein Fehler aufgetreten:");
          Logger.Info(error.Message);
          Logger.Info(error.StackTrace);
        }
      }
    }
    #endregion
  }
}
#pragma warning restore 618
