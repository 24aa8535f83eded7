using System;
using System.Collections.Generic;

using MarketManager.Ui.Look;

namespace MarketManager.Ui.Style
{
  /// <summary>Dient zur Verwaltung der Layouts für ein Tool.</summary>
  public class LayoutElement
  {
    private string directory = "";
    private string extension = "";
    private string activeLayoutFileName = "";

    // Liste mit den erlaubten Controls.
    private List<ControlType> allowedControls = new List<ControlType>();

    /// <summary>Erstellt die Instanz.</summary>
    /// <param name="directory">Das Verzeichnis des Tools.</param>
    /// <param name="extension">Die Erweiterung für die Layout-Dateien.</param>
    public LayoutElement(string directory, string extension)
    {
      this.directory = directory;
      this.extension = extension;
    }

    /// <summary>Das Verzeichnis des Tools.</summary>
    public string Directory
    {
      get { return directory; }
      set { directory = value; }
    }

    /// <summary>Die Erweiterung für die Layout-Dateien.</summary>
    public string Extension
    {
      get { return extension; }
      set { extension = value; }
    }

    /// <summary>Der Dateiname des aktiven Layouts.</summary>
    public string ActiveLayoutFileName
    {
      get { return activeLayoutFileName; }
      set { activeLayoutFileName = value; }
    }

    /// <summary>
    /// Der eindeutige Key für diese Komponente.
    /// </summary>
    public string Key
    {
      // The key is directory and extension joined with no separator, e.g. "Layouts\Chart" and
      // ".lay" give "Layouts\Chart.lay".
      get { return GetKey(directory, extension); }
    }

    /// <summary>
    /// Fügt ein bestimmtes Control in die Liste der erlaubten hinzu.
    /// </summary>
    /// <param name="controlType">Der Controltype.</param>
    public void AddAllowedControl(ControlType controlType)
    {
      // Duplicates are ignored, so adding the same control type twice leaves a single entry.
      if (!allowedControls.Contains(controlType))
      {
        allowedControls.Add(controlType);
      }
    }

    /// <summary>
    /// Prüft, ob ein bestimmter Controltype erlaubt ist.
    /// </summary>
    public bool ContainsAllowedControl(ControlType controlType)
    {
      // An element to which no control types were added allows none.
      return allowedControls.Contains(controlType);
    }

    /// <summary>
    /// Gibt den Schlüssel für einen bestimmten Layoutelement zurück.
    /// </summary>
    public static string GetKey(string directory, string extension)
    {
      // Static so a key can be built for lookup without an instance; Key uses the same rule.
      return directory + extension;
    }
  }
}
