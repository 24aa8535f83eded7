/*
 * Holds a static reference to the contribution add-in instance, which the Convensys RTD server
 * reads to check permissions and to subscribe to the add-in's shutdown and data-core events.
 */
namespace MarketManager.Ui.Addin
{
  using System.Runtime.InteropServices;
  using global::Galsato.DataAnalyticsXL.UI.Interfaces;
  using MarketManager.Ui.Addin.Interfaces;
  using global::Galsato.DataAnalyticsXL.UI;
  using global::Galsato.DataAnalyticsXL.Logging;


  #region [Usings]

  #endregion
  [ComVisible(false)]
  public class ExcelContributionAddin : ExcelAddin
  {
    #region [Singleton pattern]

    /// <summary>
    /// Singleton instance of the Excel addin.
    /// </summary>
    public static IContributionExcelAddin ContributionAddinInstance;


    #endregion
  }
}
