/*
 * A grid combo box whose rows can each carry a rating image. CreateImages paints six 95×19
 * bitmaps, indexed 0 to 5, using the star, diamond or crown painter chosen by ImageId. It then
 * switches UseImages on and decorates the existing rows. Rows initialized later are decorated in
 * OnInitializeRow. Each row picks its image from the value in cell 1, read either as a number or
 * as a letter code.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;

using Infragistics.Win.UltraWinGrid;

using MarketManager.Data.Fields;
using MarketManager.Ui.Look;
using MarketManager.Ui.Search.Look.Appearance;

namespace MarketManager.Ui.Search.Controls
{
  // Positionierung der Images in den Rows des Grids.
  // Wenn dies gewünscht ist ist useImages auf true
  // der Wert in Spalte 1 einer Row bestimmt, welches
  // Image hinzugefügt wird.
  internal class RtsImageComboBox : RtsComboBox
  {
    #region Member

    private bool useImages = false;
    /// <summary>
    /// Keys are 0 to 5 only, because CreateImages fills exactly that range.
    /// </summary>
    private Dictionary<int, Image> images = new Dictionary<int, Image>();

    private System.ComponentModel.IContainer components = null;

    #endregion Member

    #region Properties

    public bool UseImages
    {
      get { return useImages; }
      set { useImages = value; }
    }

    #endregion Properties

    public RtsImageComboBox()
    {
      InitializeComponent();
    }

    public RtsImageComboBox(SearchConfigAppearance configAppearance)
      : base(configAppearance)
    {
      InitializeComponent();
    }

    /// <summary>
    /// The star images are built only when useStars is true. Otherwise imageId stays null until
    /// ImageId is set.
    /// </summary>
    public RtsImageComboBox(SearchConfigAppearance configAppearance, bool useStars)
      : this(configAppearance)
    {
      InitializeComponent();

      // CreateImages needs ImageId set beforehand; useStars selects the star images.
      if (useStars)
      {
        imageId = ImageIdStar;
        CreateImages(configAppearance);
      }

      AppearanceUtil.ApplyAppearance(this, configAppearance);
    }

    /// <summary>
    /// Rebuilds the bitmaps for a new appearance, but only once images are already in use.
    /// </summary>
    public void UpdateImages(SearchConfigAppearance configAppearance)
    {
      if (useImages)
        CreateImages(configAppearance);
    }

    #region Images

    private const string ImageIdStar = "star";
    private const string ImageIdDiamond = "diamond";
    private const string ImageIdFida = "fida";

    /// <summary>
    /// Must be set to one of the three constants before CreateImages runs. Null or any other value
    /// reaches the default branch and throws.
    /// </summary>
    private string imageId = null;
    public string ImageId
    {
      get { return imageId; }
      set { imageId = value; }
    }

    /// <summary>
    /// Clears the cache first, so calling this again replaces the six images instead of adding keys
    /// twice.
    /// </summary>
    public void CreateImages(SearchConfigAppearance configAppearance)
    {
      images.Clear();

      using (ConfigPainter p = new ConfigPainter(configAppearance))
      {
        // Each index i from 0 to 5 is passed to the painter together with 5, giving one bitmap per
        // index.
        for (int i = 0; i < 6; i++)
        {
          Bitmap b;
          // Same size as the paint rectangle below, so the painting fills the whole bitmap.
          b = new Bitmap(95, 19);

          using (Raldator.Gdi.GdiGraphics gdi = new Raldator.Gdi.GdiGraphics(b))
          {
            switch (imageId)
            {
              case (ImageIdStar):
                p.PaintStars(
                  gdi,
                  5,
                  i,
                  true,
                  Field.DataQuality.Valid,
                  new Rectangle(0, 0, 95, 19),
                  0,
                  0,
                  Raldator.Gdi.TextAlignment.CenterCenter,
                  new PainterOptions(PainterFont.Default, PainterColors.BrushOnly));
                break;
              case (ImageIdDiamond):
                p.PaintDiamonds(
                  gdi,
                  5,
                  i,
                  true,
                  Field.DataQuality.Valid,
                  new Rectangle(0, 0, 95, 19),
                  0,
                  0,
                  Raldator.Gdi.TextAlignment.CenterCenter,
                  new PainterOptions(PainterFont.Default, PainterColors.BrushOnly));
                break;
              case (ImageIdFida):
                p.PaintCrowns(
                  gdi,
                  5,
                  i,
                  true,
                  Field.DataQuality.Valid,
                  new Rectangle(0, 0, 95, 19),
                  0,
                  0,
                  Raldator.Gdi.TextAlignment.CenterCenter,
                  new PainterOptions(PainterFont.Default, PainterColors.BrushOnly));
                break;
              default:
                // The throw happens in the first loop pass, before images.Add, so the cache is
                // left empty.
                throw new Exception("Unbekannte ImageId in Ui.Search RtsImageComboBox. Bitte Konfiguration prüfen.");
            }

            images.Add(i, b);
          }

        }
      }

      // Set here so OnInitializeRow also decorates rows created after this call.
      useImages = true;

      if (this.Rows != null)
      {
        foreach (UltraGridRow row in this.Rows)
        {
          ApplyImageToRow(row);
        }
      }

    }

    /// <summary>
    /// Ermittelt aus dem Wert in Spalte 1 der Row das zugehörige Image und fügt es hinzu
    /// </summary>
    private void ApplyImageToRow(UltraGridRow row)
    {
      try
      {
        // Rows with a null cell 1 keep no image.
        if (row.Cells[1].Value != null)
        {
          Image image;
          int code;

          // Numeric values are used directly as the key. For example, "3" gives images[3].
          if (!int.TryParse(row.Cells[1].Value.ToString(), out code))
          {
            //Wenn der Wert aus einem Buchstaben besteht -> erster Buchstabe nehmen -> ASCII Wert -> - 96 da 'a' = 97

            string valueInLower = row.Cells[1].Value.ToString().ToLower();
            //Umwandlung des Strings in Bytes. Im Byte Array steht dann als erste Stelle der Wert des ersten Buchstaben
            byte[] ASCIIValues = Encoding.ASCII.GetBytes(valueInLower);

            // Letters map from 'a' onward. For example, "C" becomes "c", which is byte 99, and 99
            // − 96 = 3. An empty string keeps the 0 from the failed TryParse and so uses
            // images[0].
            if (ASCIIValues.Length > 0)
              code = ASCIIValues[0] - 96;
          }

          // A code outside 0 to 5, such as "f" giving 6, throws KeyNotFoundException. The catch
          // below handles it.
          image = images[code];

          row.Appearance.Image = image;
          row.CellAppearance.Image = image;
        }
      }
      catch (Exception)
      {

        // Any failure only logs, and the row stays without an image.
        Core.AppUtils.Logger.Info("RtsImageComboBox: Fehler bei einfügen der Images in die Rows.");

      }
    }


    #endregion Images
    #region Overrides

    /// <summary>
    /// base runs first, then the image is added only while UseImages is on.
    /// </summary>
    protected override void OnInitializeRow(InitializeRowEventArgs e)
    {
      base.OnInitializeRow(e);

      if (UseImages)
      {
        ApplyImageToRow(e.Row);
      }
    }

    #endregion Overrides

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    #region Designer


    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
    }
    #endregion Designer
  }
}
