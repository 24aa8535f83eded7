namespace MarketManager.Ui.Quotelist.Scrollbar
{
    /// <summary>
    /// Interface für die Behandlung von Scrollbewegungen in einem paralell dazu scrollenden Quotelist Grid.
    /// </summary>
    public interface IVerticalScrollableContainer
    {
        /// <summary>
        /// Zeilen in einem scrollbaren grid nach oben bzw. unten bewegen.
        /// </summary>
        /// <param name="rowDifference">Anzahl der Zeilen um die bewegt werden soll (+-)</param>
        void MoveRowGrid(int rowDifference);
    }
}
