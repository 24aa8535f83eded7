namespace MarketManager.Ui
{
    /// <summary>
    /// Jedes Control das von extern mit dem Befehl "OpenFroms#" geöffnet werden kann,
    /// muss folgerichtig diese Schnittstelle umsetzen.
    /// </summary>
    public interface ISetDataObjectControl
    {
        /// <summary>
        /// Receives the DataObject with which the control is opened from outside.
        /// </summary>
        void SetDataObject(DataObject dataObject);
    }
}
