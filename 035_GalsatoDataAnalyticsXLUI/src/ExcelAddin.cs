/*
 * Holds one shared IExcelAddin reference in a public static field, so any code can reach the
 * add-in through ExcelAddin.Instance without passing it around.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;
using MineNex;
using MarketManager.Core;
using MarketManager.Core.WinReg;
using MarketManager.Data;
using MarketManager.Data.Web;
using MarketManager.Ui;
using MarketManager.Ui.AllFields;
using MarketManager.Ui.Pages;
using MarketManager.Ui.Reuters;
using MarketManager.Ui.Search;
using MarketManager.Ui.Settings;
using MarketManager.Ui.Galsato;
using Galsato.DataAnalyticsXL.Data.Web;
using Galsato.DataAnalyticsXL.Logging;
using Galsato.DataAnalyticsXL.UI.Xls;
using Galsato.DataAnalyticsXL.UI.Interfaces;

namespace Galsato.DataAnalyticsXL.UI
{
    /// <summary>
    /// ComVisible(false) keeps this class hidden from COM clients even when the assembly is exposed
    /// to COM.
    /// </summary>
    [ComVisible(false)]
    public class ExcelAddin
    {
        /// <summary>
        /// Null by default until something assigns it, and any code may overwrite it.
        /// </summary>
        public static IExcelAddin Instance;
    }
}
