using System;

namespace MarketManager.Ui.Addin
{
    /// <summary>
    /// Names the worksheet that was added to or removed from an open workbook.
    /// </summary>
    public class WorksheetAddOrRemoveEventArgs : EventArgs
    {
        public WorksheetAddOrRemoveEventArgs(object worksheet)
        {
            Worksheet = worksheet;
        }

        public object Worksheet { get; private set; }
    }
}
