namespace MarketManager.Ui.Addin
{
  using System.Runtime.InteropServices;
  using Galsato.DataAnalyticsXL.UI.Interfaces;
  using MarketManager.Ui.Addin.Interfaces;
  using Galsato.DataAnalyticsXL.UI;
  using Galsato.DataAnalyticsXL.Logging;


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
