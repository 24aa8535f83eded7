using System.Windows.Forms;

namespace MarketManager.Ui.Controls
{
    /// <summary>
    /// This interface allows to use the finance portal's alert conversion mechanics
    /// remotely. It is implemented in UI and can be obtained from MainUi - there is
    /// no need to initialize it by self.
    /// </summary>
    public interface IAlertConverter
    {
        /// <summary>
        /// Returns a dialog for the given user and application IDs.
        /// </summary>
        Form CreateAlertConvertDialog(string userId, string appId);
    }
}
