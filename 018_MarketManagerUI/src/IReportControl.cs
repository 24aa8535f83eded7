using System.Drawing.Printing;

namespace MarketManager.Ui
{
    /// <summary>
    /// liefert alle im Control enthaltenen IReportObject-Objekte für den Druck.
    /// </summary>
    public interface IReportControl
	{
		/// <summary>
		/// Each report object carries its own position and target section.
		/// </summary>
		IReportObject[] GetReportObjects();
	}
}
