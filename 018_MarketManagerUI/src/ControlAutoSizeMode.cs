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
        ShowAllControls = 2,    // the control may be resized so that all its parts show (022's window replacement)
        NotSet = None,          // what 022's ShowControl passes when the caller names no mode: the control keeps its default
    }
}
