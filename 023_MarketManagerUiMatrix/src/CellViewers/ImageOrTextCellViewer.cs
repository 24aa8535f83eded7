/*
 * Draws a matrix cell as text, an image, or both, in one of four layouts chosen by the mode, and
 * measures the size a cell needs. The four-argument Paint override forwards to the mode-aware
 * Paint, which derived viewers can override. That Paint takes the image from GetImageId, which
 * checks ShowImage, and the image width from GetRelativeImageWidth; all three are overridable
 * hooks. Text-only mode falls back to the base viewer for painting and measuring, and only that
 * mode reports tooltip support.
 */
using System.Drawing;
using Raldator.Gdi;
using MarketManager.Ui.Look;
using MarketManager.Ui.Matrix.BaseComponents;

namespace MarketManager.Ui.Matrix.CellViewers
{
  public class ImageOrTextCellViewer : CellViewer
  {
    #region Constructors

    public ImageOrTextCellViewer(Painters painters, ImageOrTextMode mode, ImageId imageId, TextOptions textOptions) : base(painters, textOptions)
    {
      this.mode = mode;
      this.imageId = imageId;
    }

    public ImageOrTextCellViewer(Painters painters, ImageOrTextMode mode) : this(painters, mode, ImageId.None)
    {
    }

    /// <summary>
    /// When no text options are given, text is centred in the cell.
    /// </summary>
    public ImageOrTextCellViewer(Painters painters, ImageOrTextMode mode, ImageId imageId) : this(painters, mode, imageId, new TextOptions(TextAlignment.CenterCenter, true, false))
    {
    }

    public ImageOrTextCellViewer(Painters painters, ImageOrTextMode mode, TextOptions textOptions) : this(painters, mode, ImageId.None, textOptions)
    {
    }
    #endregion

    #region Public overriden methods

    protected internal override void Paint(MatrixCell cell, GdiGraphics graphics, PainterBase painter, GdiRectangle rect)
    {
      Paint(cell, graphics, painter, rect, mode);
    }

    internal override Size GetFittedSize(GdiGraphics graphics, MatrixCell cell)
    {
      Size theSize = new Size(0, 0);
      PainterBase thePainter = PainterCollection.GetPainter(this);
      GdiRectangle rect = cell.RelativeRectangle;
      // The measuring rectangle keeps the cell's left and right edges but passes Top + 10 as its
      // last coordinate. For example, a cell with Top 40 is measured against 40..50, so the height
      // comes from the content and not from the cell.
      GdiRectangle controlRect = new GdiRectangle(rect.Left, rect.Top, rect.Right, rect.Top + 10);

      switch (mode)
      {
        case ImageOrTextMode.ImageAndText:
        case ImageOrTextMode.TextAndImage:
          theSize = thePainter.MeasureTextAndImage(graphics, GetCellText(cell), GetImageId(cell),
            GetRelativeImageWidth(cell), controlRect, HorizontalMargin, VerticalMargin, GetFittedSizeTextOptions(cell), GetPainterFont(cell));
          break;
        case ImageOrTextMode.Image:
          // Image mode measures with empty text, so only the image and the margins contribute.
          theSize = thePainter.MeasureTextAndImage(graphics, "", GetImageId(cell),
            GetRelativeImageWidth(cell), controlRect, HorizontalMargin, VerticalMargin, GetFittedSizeTextOptions(cell), GetPainterFont(cell));
          break;
        case ImageOrTextMode.Text:
          theSize = base.GetFittedSize(graphics, cell);
          break;
      }

      // The height is raised to at least the font's text metric height, so an image-only cell is
      // never shorter than a line of text.
      int metricsHeight = GetTextMetricHeight(graphics, cell, thePainter, GetPainterFont(cell));
      if (metricsHeight > theSize.Height)
      {
        theSize.Height = metricsHeight;
      }

      // One unit is added in each dimension after the clamp. For example, a 50x12 measurement with
      // a metric height of 14 returns 51x15.
      theSize.Width += 1;
      theSize.Height += 1;
      return theSize;
    }

    public override bool IsToolTipSupported
    {
      get
      {
        if (mode == ImageOrTextMode.Text)
          return true;
        else
          return false;
      }
    }

    #endregion /* Public overriden methods */

    /// <summary>
    /// Which image to display
    /// </summary>
    protected virtual ImageId GetImageId(MatrixCell cell)
    {
      if (ShowImage(cell))
        return imageId;
      else
        return ImageId.None;
    }

    /// <summary>
    /// Must the image be shown?
    /// Default value is true
    /// </summary>
    protected virtual bool ShowImage(MatrixCell cell)
    {
      return true;
    }

    /// <summary>
    /// The image relative size (contained in relative cell Rect)
    /// Default value is 0
    /// </summary>
    protected virtual int GetRelativeImageWidth(MatrixCell cell)
    {
      return 0;
    }

    /// <summary>
    /// The mode arrives as a parameter, so derived viewers can paint with a mode other than the
    /// field's. The two combined modes call different PaintTextAndImage overloads whose argument
    /// order puts either the text or the image first. A mode value outside these four paints
    /// nothing.
    /// </summary>
    protected virtual void Paint(MatrixCell cell, GdiGraphics graphics, PainterBase painter, GdiRectangle rect, ImageOrTextMode mode)
    {
      switch (mode)
      {
        case ImageOrTextMode.TextAndImage:
          painter.PaintTextAndImage(graphics, GetCellText(cell), GetImageId(cell),
            GetRelativeImageWidth(cell), rect,
            HorizontalMargin, VerticalMargin, GetTextOptions(cell), GetDataQuality(cell), GetOptions(cell));
          break;
        case ImageOrTextMode.Text:
          base.Paint(cell, graphics, painter, rect);
          break;
        case ImageOrTextMode.Image:
          painter.PaintImage(graphics, GetImageId(cell), GetDataQuality(cell), rect, GetOptions(cell));
          break;
        case ImageOrTextMode.ImageAndText:
          painter.PaintTextAndImage(graphics, GetImageId(cell), GetRelativeImageWidth(cell), GetCellText(cell),
            rect, HorizontalMargin, VerticalMargin, GetTextOptions(cell), GetDataQuality(cell), GetOptions(cell));
          break;
      }
    }

    public override object Clone()
    {
      // The constructor copies mode, image id and text options, then SetProperties applies the
      // remaining settings to the copy.
      ImageOrTextCellViewer m = new ImageOrTextCellViewer(PainterCollection, mode, imageId, TextOptions);
      SetProperties(m);
      return m;
    }

    #region Fields

    private ImageOrTextMode mode;
    private ImageId imageId;

    /// <summary>
    /// Changing Mode after construction affects later painting, measuring and tooltip support.
    /// </summary>
    public ImageOrTextMode Mode
    {
      get { return mode; }
      set { mode = value; }
    }

    #endregion /* Fields */
  }
}
