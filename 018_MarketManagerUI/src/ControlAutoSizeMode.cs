using System;

namespace MarketManager.Ui
{
    /// <summary>
    /// legt fest, wann die Anzeige eines Controls automatisch in der Größe angepasst werden darf.
    /// </summary>
    [Flags]
    public enum ControlAutoSizeMode
    {
        None = 0,               // die Anzeige des Controls soll nicht geändert werden
        InitialContent = 1,     // die Anzeige des Controls kann beim erstmaligen Einlesen von Inhalten geändert werden
    }
}
