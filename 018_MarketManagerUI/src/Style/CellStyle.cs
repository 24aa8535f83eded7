/*
 * Holds the fonts, colors and brushes used to paint value cells, with separate color pairs for
 * normal, inverse, negative, positive, neutral and highlighted cells. Each color property keeps a
 * Color field and a SolidBrush built from it in step. Its setter stores the color, builds a new
 * brush and then calls OnChanged from StyleBase. OnChanged raises Changed at once, or, while
 * SuspendChanged is in effect, defers a single Changed to the ResumeChanged that brings the
 * counter back to zero. Painting code reads the public brush fields or the highlight getters, so
 * it sees a new color only when it fetches the brush again.
 */
using System.Drawing;

namespace MarketManager.Ui.Style
{
  /// <summary>Style für die Darstellung von Zellen.</summary>
  public class CellStyle : StyleBase
  {
    /// <summary>
    /// Backing colors for each cell state; each is the source of the SolidBrush for the same state
    /// below, and only the property setters keep the two in step.
    /// </summary>
    private Font schriftartWert;
    private Color backColorNormal;
    private Color foreColorNormal;
    private Color backColorInverse;
    private Color foreColorInverse;
    private Color backColorNegativ;
    private Color backColorPositiv;
    private Color backColorNeutral;
    private Color foreColorNegativ;
    private Color foreColorPositiv;
    private Color foreColorNeutral;
    private Color backColor;
    private ContentAlignment contentAlignmentWert;

    /// <summary>
    /// Setters replace these brushes with new instances instead of recoloring them, so a reference
    /// a caller keeps holds the old color. Assigning a field directly changes neither the matching
    /// Color field nor calls OnChanged.
    /// </summary>
    public SolidBrush backBrushNormal;
    public SolidBrush foreBrushNormal;
    public SolidBrush backBrushInverse;
    public SolidBrush foreBrushInverse;
    public SolidBrush backBrushNegativ;
    public SolidBrush backBrushPositiv;
    public SolidBrush backBrushNeutral;
    public SolidBrush foreBrushNeutral;
    public SolidBrush foreBrushPositiv;
    public SolidBrush foreBrushNegativ;
    public SolidBrush backBrush;

    /// <summary>
    /// The highlight colors and brushes get fixed starting values here rather than in the
    /// constructor. They are exposed through GetForeBrushHighlight and GetBackBrushHighlight rather
    /// than through public fields.
    /// </summary>
    private Color foreColorHighlight = Color.Black;
    private Color backColorHighlight = Color.LightGoldenrodYellow;
    private Brush foreBrushHighlight = Brushes.Black;
    private Brush backBrushHighlight = Brushes.Goldenrod;

    /// <summary>Erstellt die Instanz.</summary>
    public CellStyle()
    {
      // Gives every state a default color and then builds the matching brush. The brushes come
      // after the colors because each SolidBrush copies the color it is handed at creation.
      schriftartWert = new Font("Verdana", 8.25f, FontStyle.Bold);
      backColorNormal = Color.White;
      foreColorNormal = Color.Navy;
      backColorInverse = Color.FromArgb(192, 192, 255);
      foreColorInverse = Color.DarkBlue;
      backColorNegativ = Color.FromArgb(200, 0, 0);
      backColorPositiv = Color.FromArgb(0, 200, 0);
      backColorNeutral = Color.DarkTurquoise;
      foreColorNegativ = Color.White;
      foreColorPositiv = Color.White;
      foreColorNeutral = Color.White;
      backBrushNormal = new SolidBrush(backColorNormal);
      foreBrushNormal = new SolidBrush(foreColorNormal);
      backBrushInverse = new SolidBrush(backColorInverse);
      foreBrushInverse = new SolidBrush(foreColorInverse);
      backBrushNegativ = new SolidBrush(backColorNegativ);
      backBrushPositiv = new SolidBrush(backColorPositiv);
      backBrushNeutral = new SolidBrush(backColorNeutral);
      foreBrushNegativ = new SolidBrush(foreColorNegativ);
      foreBrushPositiv = new SolidBrush(foreColorPositiv);
      foreBrushNeutral = new SolidBrush(foreColorNeutral);
      // The constructor never assigns backColor, so this brush takes the default Color value until
      // Hintergrundfarbe is set.
      backBrush = new SolidBrush(backColor);
      // Values are right-aligned and vertically centered unless AusrichtungWert is set.
      contentAlignmentWert = ContentAlignment.MiddleRight;
    }

    /// <summary>Setzt bzw. gibt die Ausrichtung der Werte.</summary>
    public ContentAlignment AusrichtungWert
    {
      get { return contentAlignmentWert; }
      // Alignment and font only store the value and notify, since no brush depends on them.
      set { contentAlignmentWert = value; OnChanged(); }
    }

    /// <summary>Setzt bzw. gibt die Schriftart der Werte.</summary>
    public Font SchriftartWert
    {
      get { return schriftartWert; }
      set { schriftartWert = value; OnChanged(); }
    }

    /// <summary>Setzt bzw. gibt die Hintergrundfarbe.</summary>
    public Color Hintergrundfarbe
    {
      get { return backColor; }
      // Every color setter here follows the same order: store, rebuild the brush, then notify.
      // That way Changed handlers already find the new brush.
      set { backColor = value; backBrush = new SolidBrush(value); OnChanged(); }
    }

    /// <summary>Setzt bzw. gibt die Hintergrundfarbe der Werte.</summary>
    public Color HintergrundfarbeWerte
    {
      get { return backColorNormal; }
      set
      {
        backColorNormal = value;
        backBrushNormal = new SolidBrush(backColorNormal);
        OnChanged();
      }
    }

    /// <summary>Setzt bzw. gibt die Vordergrundfarbe.</summary>
    public Color Vordergrundfarbe
    {
      get { return foreColorNormal; }
      set
      {
        foreColorNormal = value;
        foreBrushNormal = new SolidBrush(foreColorNormal);
        OnChanged();
      }
    }

    /// <summary>Setzt bzw. gibt die inverse Hintergrundfarbe.</summary>
    public Color HintergrundfarbeInvers
    {
      get { return backColorInverse; }
      set
      {
        backColorInverse = value;
        backBrushInverse = new SolidBrush(backColorInverse);
        OnChanged();
      }
    }

    /// <summary>Setzt bzw. gibt die inverse Vordergrundfarbe.</summary>
    public Color VordergrundfarbeInvers
    {
      get { return foreColorInverse; }
      set
      {
        foreColorInverse = value;
        foreBrushInverse = new SolidBrush(foreColorInverse);
        OnChanged();
      }
    }

    /// <summary>Setzt bzw. gibt die Hintergrundfarbe für negative Werte.</summary>
    public Color HintergrundfarbeNegativ
    {
      // By default the negative, positive and neutral pairs all use white text and differ only in
      // background: dark red, dark green and dark turquoise.
      get { return backColorNegativ; }
      set
      {
        backColorNegativ = value;
        backBrushNegativ = new SolidBrush(value);
        OnChanged();
      }
    }

    /// <summary>Setzt bzw. gibt die Vordergrundfarbe für negative Werte.</summary>
    public Color VordergrundfarbeNegativ
    {
      get { return foreColorNegativ; }
      set
      {
        foreColorNegativ = value;
        foreBrushNegativ = new SolidBrush(value);
        OnChanged();
      }
    }

    /// <summary>Setzt bzw. gibt die Hintergrundfarbe für positive Werte.</summary>
    public Color HintergrundfarbePositiv
    {
      get { return backColorPositiv; }
      set
      {
        backColorPositiv = value;
        backBrushPositiv = new SolidBrush(value);
        OnChanged();
      }
    }

    /// <summary>Setzt bzw. gibt die Vordergrundfarbe für positive Werte.</summary>
    public Color VordergrundfarbePositiv
    {
      get { return foreColorPositiv; }
      set
      {
        foreColorPositiv = value;
        foreBrushPositiv = new SolidBrush(value);
        OnChanged();
      }
    }

    /// <summary>Setzt bzw. gibt die Hintergrundfarbe für neutrale Werte.</summary>
    public Color HintergrundfarbeNeutral
    {
      get { return backColorNeutral; }
      set
      {
        backColorNeutral = value;
        backBrushNeutral = new SolidBrush(value);
        OnChanged();
      }
    }

    /// <summary>Setzt bzw. gibt die Vordergrundfarbe für neutrale Werte.</summary>
    public Color VordergrundfarbeNeutral
    {
      get { return foreColorNeutral; }
      set
      {
        foreColorNeutral = value;
        foreBrushNeutral = new SolidBrush(value);
        OnChanged();
      }
    }

    /// <summary>Gibt den Vordergrund-Brush für Hervorhebungen.</summary>
    public Brush GetForeBrushHighlight()
    {
      // Returns the current brush instance, which ForeColorHighlight replaces on every set.
      return foreBrushHighlight;
    }

    /// <summary>Gibt den Hintergrund-Brush für Hervorhebungen.</summary>
    public Brush GetBackBrushHighlight()
    {
      return backBrushHighlight;
    }

    /// <summary>Setzt bzw. gibt die Vordergrundfarbe für Hervorhebungen.</summary>
    public Color ForeColorHighlight
    {
      get { return foreColorHighlight; }
      set
      {
        foreColorHighlight = value;
        foreBrushHighlight = new SolidBrush(value);
        OnChanged();
      }
    }

    /// <summary>Setzt bzw. gibt die Hintergrundfarbe für Hervorhebungen.</summary>
    public Color BackColorHighlight
    {
      get { return backColorHighlight; }
      set
      {
        backColorHighlight = value;
        backBrushHighlight = new SolidBrush(value);
        OnChanged();
      }
    }
  }
}
