/*
 * Holds the cross-rate matrix's display settings (decimal places, row-header flags and text, grid
 * lines) and derives from them how the row-header cells are drawn. Every setter stores its value
 * directly except DecimalPlaces, which first passes the value through
 * Validation.CorrectDecimalPlaces.
 */
using System;
using System.Xml.Serialization;
using MarketManager.Ui.Matrix.CrossRateMatrix.Look;
using MarketManager.Ui.Look;

namespace MarketManager.Ui.Matrix.CrossRateMatrix
{
  public class CrossRateMatrixProperties : SymmetricMatrixProperties<CrossRateMatrixContentAppearance, EmptyConfigAppearance, CrossRateMatrixStyle>
  {
    /// <summary>
    /// Starts at 6. Only the property setter applies the correction, so this initial value is never
    /// run through it.
    /// </summary>
    private int decimalPlaces = 6;
    private bool flagsVisible = true;
    private bool headerTextVisible = true;
    private bool gridVisible = true;

    #region public properties

    public int DecimalPlaces
    {
      get { return decimalPlaces; }
      set { decimalPlaces = Validation.CorrectDecimalPlaces(value); }
    }

    /// <summary>
    /// Flags auf der Rowheader anzeigen.
    /// </summary>
    public bool FlagsVisible
    {
      get { return flagsVisible; }
      set { flagsVisible = value; }
    }

    /// <summary>
    /// Texte auf der Rowheader anzeigen.
    /// </summary>
    public bool HeaderTextVisible
    {
      get { return headerTextVisible; }
      set { headerTextVisible = value; }
    }

    /// <summary>
    /// Gridlines anzeigen.
    /// </summary>
    public bool GridVisible
    {
      get { return gridVisible; }
      set { gridVisible = value; }
    }

    /// <summary>
    /// Excluded from XML because it is not stored state; it is recomputed from flagsVisible and
    /// headerTextVisible on each read.
    /// </summary>
    [XmlIgnore]
    public MarketManager.Ui.Matrix.CellViewers.ImageOrTextMode HeaderCellViewerMode
    {
      get
      {
        // Text visibility decides first. Flags and text both on gives ImageAndText, text only
        // gives Text, and text off gives Image whatever the flag says, so flags off with text off
        // still yields Image.
        if (flagsVisible && headerTextVisible) return MarketManager.Ui.Matrix.CellViewers.ImageOrTextMode.ImageAndText;
        else if (headerTextVisible) return MarketManager.Ui.Matrix.CellViewers.ImageOrTextMode.Text;
        else return MarketManager.Ui.Matrix.CellViewers.ImageOrTextMode.Image;
      }
    }

    #endregion
  }
}
