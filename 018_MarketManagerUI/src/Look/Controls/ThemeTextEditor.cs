/*
 * Infragistics text editor that only adds an IsError flag, kept in a field that starts false.
 */
namespace MarketManager.Ui.Look.Controls
{
  public class ThemeTextEditor : Infragistics.Win.UltraWinEditors.UltraTextEditor, IError
  {
    private bool isError = false;

    public ThemeTextEditor()
    {
    }

    public bool IsError
    {
      get
      {
        return isError;
      }

      set
      {
        isError = value;
      }
    }
  }
}
