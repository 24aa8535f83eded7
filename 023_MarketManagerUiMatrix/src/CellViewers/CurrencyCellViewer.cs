/*
 * Paints currency cells by looking up the country linked to the currency code and passing both to
 * the shared text-and-flag painting. Each code's country is cached in a dictionary shared by all
 * instances.
 */
using System.Collections.Generic;
using Raldator.Gdi;
using MarketManager.Core;
using MarketManager.Ui.Look;
using MarketManager.Ui.Matrix.BaseComponents;

namespace MarketManager.Ui.Matrix.CellViewers
{
  public class CurrencyCellViewer : TextAndFlagCellViewer
  {
    public CurrencyCellViewer(Painters painters, ImageOrTextMode mode)
      : base(painters, mode)
    {
    }

    #region overridden methods

    protected override void Paint(MatrixCell cell, GdiGraphics graphics, PainterBase painter, GdiRectangle rect, ImageOrTextMode mode)
    {
      string currencyId = GetCellText(cell);

      if (!CountryToCurrency.TryGetValue(currencyId, out string countryId))
      {
        Currency currency = AppUtils.Currencies.GetCurrency(currencyId);
        // An unknown currency, or one with no country, is cached as an empty string, so the lookup
        // is not repeated for that code.
        countryId = currency?.CountryId ?? string.Empty;

        CountryToCurrency.Add(currencyId, countryId);
      }

      Paint(cell, graphics, painter, rect, mode, currencyId, countryId);
    }

    #endregion

    #region Fields

    private static Dictionary<string, string> CountryToCurrency = new Dictionary<string, string>();

    #endregion
  }
}
