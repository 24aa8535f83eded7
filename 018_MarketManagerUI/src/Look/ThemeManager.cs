/*
 * Keeps a set of named themes and tracks which one drives the screen and which one drives
 * printing. It also passes appearance changes for the on-screen theme on to listeners. The
 * constructor fills a name-keyed dictionary from a Themes bundle. It then restores the display and
 * print choices from AppUtils.Settings, falling back to the bundle's own picks. Setting
 * ActiveTheme moves the Changed subscription, clears the AppearanceManager buffer, tells Defaults
 * the theme name and stores that name. Edits to that theme, and Defaults changes that name it,
 * clear or trim the same buffer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Raldator.Util;

using MarketManager.Core;
using MarketManager.Ui.Serialization;

namespace MarketManager.Ui.Look
{
  public class ThemeManager
  {
    #region Fields

    private const string traceClassId = "ThemeManager";

    private const string directoryName = "Themes";

    /// <summary>
    /// Settings keys. The ActiveTheme and PrintTheme setters write them, and the constructor reads
    /// them back to restore the last choice.
    /// </summary>
    private const string settingsKeyDisplayTheme = "DISPLAY_THEME";
    private const string settingsKeyPrintTheme = "PRINT_THEME";

    private Defaults defaults;
    private AppearanceManager appearanceManager;
    /// <summary>
    /// Keyed by Theme.Name. Add uses Dictionary.Add, so a second theme with an existing name throws
    /// instead of replacing the first.
    /// </summary>
    private Dictionary<string, Theme> dictionary = new Dictionary<string, Theme>();
    /// <summary>
    /// Null only until the constructor finishes. The setter rejects null, so after construction it
    /// always holds a theme from the dictionary.
    /// </summary>
    private Theme activeTheme = null;
    private Theme printTheme = null;

    #endregion

    #region Constructors

    public ThemeManager(Defaults defaults, Themes themes)
    {
      if (defaults == null)
      {
        throw new ArgumentNullException("defaults");
      }
      if (themes == null)
      {
        throw new ArgumentNullException("themes");
      }

      this.defaults = defaults;
      // Both handlers compare against ActiveTheme.Name, so they depend on ActiveTheme having been
      // set.
      this.defaults.DefaultAppearanceChanged += new EventDelegate<Defaults, DefaultAppearanceChangedEventArgs>(defaults_DefaultAppearanceChanged);
      this.defaults.DefaultAppearanceChanging += new EventDelegate<Defaults, DefaultAppearanceChangedEventArgs>(defaults_DefaultAppearanceChanging);
      // Must be created before the first ActiveTheme assignment below, because the setter calls
      // ClearBuffer on it.
      this.appearanceManager = new AppearanceManager(this);
      //
      // Fill the dictionary
      //
      if (themes != null)
      {
        foreach (var t in themes.AllThemes)
        {
          // A duplicate or null theme name throws here and stops construction.
          this.Add(t);
        }
      }
      // When there are no settings, the startup themes are applied after the settings block, so
      // ActiveTheme and PrintTheme are never left null.
      var settings = AppUtils.Settings;
      if (settings != null)
      {
        //
        // Apply the user-defined themes from the previous session.
        //
        Theme savedTheme = null;
        string savedThemeName = settings.GetString(settingsKeyDisplayTheme, null);
        if (string.IsNullOrEmpty(savedThemeName))
        {
          // SupportsOldStyle is null when no theme has SupportsOldStyles set, and then the
          // startup display theme is used below; it throws if more than one theme has the flag,
          // because SingleOrDefault is used.
          if (this.SupportsOldStyle != null)
          {
            this.ActiveTheme = this.SupportsOldStyle;
          }
        }
        else
        {
          // For example, a stored name "Dark" that no loaded theme has is only logged. activeTheme
          // stays null, and the next block falls back to themes.DisplayTheme.
          if (this.TryGet(savedThemeName, out savedTheme))
          {
            this.ActiveTheme = savedTheme;
          }
          else
          {
            AppUtils.Logger.Info("Unknown display theme '" + savedThemeName + "' from settings ignored.");
          }
        }
        //
        // Or default to themes.DisplayTheme if it has not been specified before.
        //
        if (this.activeTheme == null)
        {
          this.ActiveTheme = themes.DisplayTheme;
        }

        savedThemeName = settings.GetString(settingsKeyPrintTheme, null);
        if (string.IsNullOrEmpty(savedThemeName))
        {
          if (this.SupportsOldStyle != null)
          {
            this.PrintTheme = this.SupportsOldStyle;
          }
        }
        else
        {
          if (this.TryGet(savedThemeName, out savedTheme))
          {
            this.PrintTheme = savedTheme;
          }
          else
          {
            AppUtils.Logger.Info("Unknown print theme '" + savedThemeName + "' from settings ignored.");
          }
        }
        if (this.printTheme == null)
        {
          this.PrintTheme = themes.PrintTheme;
        }
      }
      if (this.activeTheme == null)
      {
        this.ActiveTheme = themes.DisplayTheme;
      }
      if (this.printTheme == null)
      {
        this.PrintTheme = themes.PrintTheme;
      }
    }

    #endregion

    #region Events

    public event EventDelegate<ThemeManager, Theme> ActiveThemeChanging;

    /// <summary>
    /// Raised before the field changes. Handlers receive the new theme while ActiveTheme still
    /// returns the old one.
    /// </summary>
    private void OnActiveThemeChanging(Theme newTheme)
    {
      if (this.ActiveThemeChanging != null)
      {
        this.ActiveThemeChanging(this, newTheme);
      }
    }

    public event EventDelegate<ThemeManager, Theme> ActiveThemeChanged;

    private void OnActiveThemeChanged()
    {
      if (this.ActiveThemeChanged != null)
      {
        this.ActiveThemeChanged(this, this.activeTheme);
      }
    }

    internal event EventDelegate<ThemeManager, Theme> ActiveThemeEdited;
    internal void OnActiveThemeEdited()
    {
      if (this.ActiveThemeEdited != null)
      {
        this.ActiveThemeEdited(this, this.activeTheme);
      }
    }

    internal event EventDelegate<ThemeManager, Type[]> DefaultAppearancesChanging;
    internal void OnActiveDefaultAppearancesChanging(Type[] appearanceTypes)
    {
      if (this.DefaultAppearancesChanging != null)
      {
        this.DefaultAppearancesChanging(this, appearanceTypes);
      }
    }

    internal event EventDelegate<ThemeManager, Type[]> DefaultAppearancesChanged;
    internal void OnActiveDefaultAppearancesChanged(Type[] appearanceTypes)
    {
      if (this.DefaultAppearancesChanged != null)
      {
        this.DefaultAppearancesChanged(this, appearanceTypes);
      }
    }

    internal event EventDelegate<ThemeManager, ISerializablePropertiesWithAppearances> DirectThemeAssignment;
    /// <summary>
    /// The null check runs even when no handler is subscribed, so callers must always pass an
    /// object.
    /// </summary>
    internal void OnDirectThemeAssignment(ISerializablePropertiesWithAppearances serializableProperties)
    {
      if (serializableProperties == null)
      {
        throw new ArgumentNullException("serializableProperties");
      }

      if (this.DirectThemeAssignment != null)
      {
        this.DirectThemeAssignment(this, serializableProperties);
      }
    }

    internal event EventDelegate<ThemeManager, ISerializablePropertiesWithAppearances> DirectAppearanceEdit;
    internal void OnDirectAppearanceEdit(ISerializablePropertiesWithAppearances serializableProperties)
    {
      if (serializableProperties == null)
      {
        throw new ArgumentNullException("serializableProperties");
      }

      if (this.DirectAppearanceEdit != null)
      {
        this.DirectAppearanceEdit(this, serializableProperties);
      }
    }

    #endregion

    #region Properties

    /// <summary>
    /// Throws KeyNotFoundException for an unknown name. Use TryGet when the name may not exist.
    /// </summary>
    public Theme this[string name]
    {
      get
      {
        return this.dictionary[name];
      }
    }

    public Defaults Defaults
    {
      get
      {
        return this.defaults;
      }
    }

    public AppearanceManager AppearanceManager
    {
      get
      {
        return this.appearanceManager;
      }
    }

    public int Count
    {
      get
      {
        return this.dictionary.Count;
      }
    }

    /// <summary>
    /// Returns a new array on each read, in the dictionary's enumeration order. Changing the array
    /// does not affect the stored themes.
    /// </summary>
    public Theme[] All
    {
      get
      {
        return this.dictionary.Values.ToArray();
      }
    }

    public Theme ActiveTheme
    {
      get
      {
        return this.activeTheme;
      }
      set
      {
        if (value == null)
        {
          throw new InvalidOperationException("Active theme can not be null.");
        }

        // ContainsValue scans every stored theme. A theme object that is not in the dictionary is
        // rejected even if its name matches one that is.
        if (!this.dictionary.ContainsValue(value))
        {
          throw new InvalidOperationException("Active theme must be a known theme.");
        }

        // Unsubscribing first keeps edits to the previously active theme from still clearing the
        // buffer. If the same theme is assigned again, it is unsubscribed and resubscribed, so it
        // keeps one handler and both events still fire.
        if (this.activeTheme != null)
        {
          this.activeTheme.Changed -= new EventDelegate<ThemeElementBase>(activeTheme_Edited);
        }

        this.OnActiveThemeChanging(value);

        this.activeTheme = value;
        this.activeTheme.Changed += new EventDelegate<ThemeElementBase>(activeTheme_Edited);
        var activeThemeName = this.activeTheme.Name;
        this.defaults.ThemeName = activeThemeName;
        // Buffered appearances were built from the previous theme and are dropped here.
        this.appearanceManager.ClearBuffer();
        var settings = AppUtils.Settings;
        if (settings != null)
        {
          settings[settingsKeyDisplayTheme] = activeThemeName;
        }
        AppUtils.Logger.Info("Active theme is '" + activeThemeName + "'.");
        // Runs before ActiveThemeChanged, so listeners are notified only after the name is stored,
        // logged and passed to Defaults.
        this.defaults.LogUserDefaults(activeTheme);

        this.OnActiveThemeChanged();
      }
    }

    public Theme PrintTheme
    {
      get
      {
        return this.printTheme;
      }
      // Unlike ActiveTheme, this raises no events, subscribes to nothing, leaves the appearance
      // buffer and Defaults.ThemeName alone, and only stores and logs the choice.
      set
      {
        if (value == null)
        {
          throw new InvalidOperationException("Print theme can not be null.");
        }

        if (!this.dictionary.ContainsValue(value))
        {
          throw new InvalidOperationException("Print theme must be a known theme.");
        }

        this.printTheme = value;
        var settings = AppUtils.Settings;
        if (settings != null)
        {
          settings[settingsKeyPrintTheme] = this.printTheme.Name;
        }
        AppUtils.Logger.Info("Print theme is '" + this.printTheme.Name + "'.");
        this.defaults.LogUserDefaults(printTheme);
      }
    }

    public Theme SupportsOldStyle
    {
      get
      {
        // Scans all themes on every read. The constructor reads it twice in each settings branch.
        return this.dictionary.Values.SingleOrDefault(t => t.SupportsOldStyles);
      }
    }

    #endregion

    #region Event Handling

    private void defaults_DefaultAppearanceChanging(Defaults sender, DefaultAppearanceChangedEventArgs e)
    {
      // Events from Defaults about any theme other than the active one are ignored.
      if (e.ThemeName == this.ActiveTheme.Name)
      {
        this.OnActiveDefaultAppearancesChanging(e.AppearanceTypes);
      }
    }

    private void defaults_DefaultAppearanceChanged(Defaults sender, DefaultAppearanceChangedEventArgs e)
    {
      if (e.ThemeName == this.ActiveTheme.Name)
      {
        // The buffer is trimmed before listeners hear of the change, so anything they rebuild
        // picks up the new default values.
        this.appearanceManager.RemoveFromBuffer(e.AppearanceTypes);
        this.OnActiveDefaultAppearancesChanged(e.AppearanceTypes);
      }

    }

    private void activeTheme_Edited(ThemeElementBase sender)
    {
      // Any Changed event from the active theme drops the whole buffer, whichever element changed.
      this.appearanceManager.ClearBuffer();
    }

    #endregion

    public bool TryGet(string themeName, out Theme theme)
    {
      // A null themeName throws ArgumentNullException from the dictionary. The constructor calls
      // this only with a non-empty name.
      return this.dictionary.TryGetValue(themeName, out theme);
    }

    /// <summary>
    /// Adds to the lookup only. The active and print themes are not changed, even if the new theme
    /// has the same object identity as one of them.
    /// </summary>
    public void Add(Theme theme)
    {
      this.dictionary.Add(theme.Name, theme);
    }

    public bool Initialize()
    {
      if (path != null)
      {
        return true;
      }
      return false;
    }

    private static string path = null;

    #region Subclasses

    /// <summary>
    /// A checked bundle of startup themes. Its constructor requires both fallback picks to be
    /// members of AllThemes, so ThemeManager's fallback assignments pass the ContainsValue check
    /// whenever every name was unique.
    /// </summary>
    public class Themes
    {
      public readonly Theme[] AllThemes;
      public readonly Theme DisplayTheme;
      public readonly Theme PrintTheme;

      public Themes(Theme[] allThemes, Theme displayTheme, Theme printTheme)
      {
        if (allThemes == null)
        {
          throw new ArgumentNullException("allThemes");
        }
        if (allThemes.Length < 1)
        {
          throw new ArgumentException("AllThemes is empty.");
        }
        if (displayTheme == null)
        {
          throw new ArgumentNullException("displayTheme");
        }
        // Array Contains uses Equals, so the check relies on how Theme defines equality.
        if (!allThemes.Contains(displayTheme))
        {
          throw new ArgumentException("DisplayTheme not included in allThemes.");
        }
        if (printTheme == null)
        {
          throw new ArgumentNullException("printTheme");
        }
        if (!allThemes.Contains(printTheme))
        {
          throw new ArgumentException("PrintTheme not included in allThemes.");
        }

        this.AllThemes = allThemes;
        this.DisplayTheme = displayTheme;
        this.PrintTheme = printTheme;
      }
    }
    #endregion
  }
}
