namespace MarketManager.Ui
{
    /// <summary>
    /// Schnittstelle für Controls, deren DataObject im Workspace gespeichert wird
    /// und von dort erneut an das Control übergeben wird
    /// </summary>
    public interface IFillDataObjectControl
    {
        /// <summary>
        /// Diese Methode soll benutzt werden, um ein laufendes Control als Bookmark zu abspeichern.
        /// Dort hinein muss alles was benötigt wird, um dieses IFillDataObjectControl wieder
        /// so auferstehen zu lassen, wie es gerade war (Beispiel: Historisches Chart 5-Tage-Linie mit folgenden Preferences).
        /// </summary>
        /// <param name="dataObject"></param>
        void FillDataObject(DataObject dataObject);
    }
}
