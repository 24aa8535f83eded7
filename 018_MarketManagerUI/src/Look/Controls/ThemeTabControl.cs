/*
 * Tab control that keeps its own flag for the tab list button, separate from the base property.
 * The constructor also turns off tab closing. The obsolete ShowTabListButton maps
 * DefaultableBoolean onto ShowThemeTabListButton, so Default is read back as False.
 */
using System;
using System.ComponentModel;
using Infragistics.Win;
using Infragistics.Win.UltraWinTabControl;

namespace MarketManager.Ui.Look.Controls
{
  public class ThemeTabControl : Infragistics.Win.UltraWinTabControl.UltraTabControl
  {
    private bool showThemeTabListButton;

    public bool ShowThemeTabListButton
    {
      get
      {
        return showThemeTabListButton;
      }
      set
      {
        showThemeTabListButton = value;
      }
    }

    [Obsolete("Use ShowThemeTabListButton instead")]
    [DefaultValue((string)null)]
    public DefaultableBoolean ShowTabListButton
    {
      get
      {
        return ShowThemeTabListButton ? DefaultableBoolean.True : DefaultableBoolean.False;
      }
      set
      {
        // Both Default and False store false.
        ShowThemeTabListButton = value == DefaultableBoolean.True;
      }
    }

    public ThemeTabControl()
    {
      // The base button is forced off, so ShowThemeTabListButton only records a choice for other
      // code to read.
      base.ShowTabListButton = DefaultableBoolean.False;
      AllowTabClosing = false;
    }
  }
}
