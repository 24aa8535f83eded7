namespace MarketManager.Ui
{
	/// <summary>
    /// Jedes Control das in der Hilfe angezeigt werden kann, muss folgerichtig diese Schnittstelle umsetzen,
	/// zumindest im Umfeld der Anwendung als Contolcontainer bzw. MainUi
    /// </summary>
    public interface IGetHelpId
	{
        /// <summary>
        /// gibt ID des Control zurück = Control.Name
        /// </summary>
		string GetHelpId
		{
            get;
		}
		
	}
}
