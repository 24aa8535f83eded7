using MarketManager.Core;
using MarketManager.Core.Util.Text;
using Infragistics.Win.UltraWinTree;
using MarketManager.Data;


namespace MarketManager.Ui.Settings.Classes
{
    /// <summary>
    /// Interface for usersettings
    /// </summary>
    public interface ISetting
    {
        /// <summary>
        /// Read settings in to private variables (UI)
        /// </summary>
        void ReadSettings();

        /// <summary>
        /// Write UI variables in settings
        /// </summary>
        bool SaveSettings();
    }

    /// <summary>
    /// The Proxy is passed by ref, so an implementer can replace the caller's instance as well as
    /// change it.
    /// </summary>
    internal interface ISetProxy
    {
        void SetProxy(ref Proxy proxy);
    }
 
    
    
}
