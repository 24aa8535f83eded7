using System.Windows.Forms;

namespace MarketManager.Ui.Controls
{
    public interface IFixHeaderTable
    {
        //Gibt den Y-Anfang des Headers zurück
        int YLocationForHeader();

        //Initialisiert den Header Panel
        void InitHeaderPanel(bool callOnRepaintHeader);

        //Liefert den Header Panel zurück
        Panel GetHeaderPanel();

        /// <summary>
        /// Vertical offset applied to the header panel.
        /// </summary>
        int YOffset { get; set; }
    }
}
