/*
 * Flag test that is true only when every bit of direction is set in the value.
 */
namespace MarketManager.Ui.Look
{
  public static class AppearancePropertyDirectionEx
  {
    public static bool IsSet(this AppearancePropertyDirection @this, AppearancePropertyDirection direction)
    {
      return (@this & direction) == direction;
    }
  }
}
