using System.Windows.Forms;

namespace MarketManager.Ui.Look.Controls
{
  /// <summary>
  /// Status bar that carries highlight and error flags; both are stored here only.
  /// </summary>
  public class ThemeStatusBar : Infragistics.Win.UltraWinStatusBar.UltraStatusBar, IHighlight, IError
  {
    public ThemeStatusBar()
    {
    }

    public bool IsHighlighted { get; set; }
    public bool IsError { get; set; }

    /// <summary>
    /// Takes the colours and font of the appearance (AppearanceUtil), as the other themed controls.
    /// </summary>
    public void ApplyAppearance(IAppearance appearance)
    {
      AppearanceUtil.ApplyAppearance(this, appearance);
    }
  }
}
