/*
 * Loads currencies from a Currencies.xml written before the folders are initialized, and checks
 * lookups and factor conversions. The file defines regions, one exchange with bid, ask and last
 * field names, ISO currencies quoted on it against EUR directly or not, and factor currencies such
 * as GBX on GBP or USC on USD. The indexer resolves a factor currency from its name, the exchange
 * and a target base. It returns a clone of the base currency's entry carrying the factor, reversed
 * or chained through a second factor where needed. The second test builds its own Currencies
 * instance.
 */
using System;
using MarketManager.Core;
using Xunit;

namespace MarketManager.Tests.Core
{
    [Collection("AppUtils")]
    public class CurrenciesTests
    {
        [Fact]
        public void CurrenciesAreLoadedAndConvertedThroughTheirFactors()
        {
            CoreFolders folders = new CoreFolders();
            CoreFolders.Write(folders.App, "Properties/Currencies.xml",
                "<Currencies><Region Id=\"1\" Name=\"EUROPE\" /><Region Id=\"2\" Name=\"AMERICA\" />" +
                "<Exchange Id=\"7\" Name=\"FXVWD\" Bid=\"BID\" Ask=\"ASK\" Last=\"LAST\" />" +
                "<Iso Name=\"EUR\" RegionId=\"1\"><Currency ExchangeId=\"7\" Base=\"EUR\" Direct=\"true\" Instrument=\"EUR.FXVWD\" /></Iso>" +
                "<Iso Name=\"GBP\" RegionId=\"1\" CountryId=\"GB\"><Currency ExchangeId=\"7\" Base=\"EUR\" Direct=\"true\" Instrument=\"GBP.FXVWD\" /></Iso>" +
                "<Iso Name=\"USD\" RegionId=\"2\" CountryId=\"US\"><Currency ExchangeId=\"7\" Base=\"EUR\" Direct=\"false\" Instrument=\"USD.FXVWD\" /></Iso>" +
                "<Factor Name=\"GBX\" Base=\"GBP\" Value=\"0.01\" /></Currencies>");
            folders.Initialize();

            Currencies currencies = AppUtils.Currencies;

            Currency usd = currencies.GetCurrency("USD");
            // The region's name comes back as "America", although the file spells it AMERICA.
            Assert.Equal("America", usd.Region.Name);
            // Ask is the ASK field name that the currency takes from its exchange.
            Assert.Equal("ASK", usd.Ask);
            // GetName maps an instrument back to its ISO name.
            Assert.Equal("USD", currencies.GetName("USD.FXVWD"));

            // Pence: a clone of the pound with the factor of GBX to GBP; the reverse factor is kept too.
            Currency pence = currencies["GBX", "FXVWD", "GBP"];
            Assert.Equal("GBX", pence.Name);
            Assert.Equal(0.01, pence.Factor, 10);
            // The clone keeps the pound's instrument.
            Assert.Equal("GBP.FXVWD", pence.Instrument);
            double factor;
            Assert.True(currencies.Factors.TryGetFactor("GBP", "GBX", out factor));
            // The reverse pair, GBP to GBX, holds 1 / 0.01 = 100.
            Assert.Equal(100.0, factor, 10);

            // Without a factor to the preferred base, the second factor path gives the inverse for a direct quote.
            Assert.Equal(100.0, currencies["GBX", "FXVWD", "USD"].Factor, 10);
        }

        [Fact]
        public void TwoFactorLookupThroughAnIndirectCurrencyKeepsTheFirstFactor()
        {
            CoreFolders folders = new CoreFolders();
            CoreFolders.Write(folders.App, "Properties/Currencies.xml",
                "<Currencies><Region Id=\"1\" Name=\"EUROPE\" /><Region Id=\"2\" Name=\"AMERICA\" />" +
                "<Exchange Id=\"7\" Name=\"FXVWD\" Bid=\"BID\" Ask=\"ASK\" Last=\"LAST\" />" +
                "<Iso Name=\"EUR\" RegionId=\"1\"><Currency ExchangeId=\"7\" Base=\"EUR\" Direct=\"true\" Instrument=\"EUR.FXVWD\" /></Iso>" +
                "<Iso Name=\"USD\" RegionId=\"2\" CountryId=\"US\"><Currency ExchangeId=\"7\" Base=\"EUR\" Direct=\"false\" Instrument=\"USD.FXVWD\" /></Iso>" +
                "<Factor Name=\"USC\" Base=\"USD\" Value=\"0.01\" /><Factor Name=\"DEM\" Base=\"EUR\" Value=\"0.5\" /></Currencies>");
            folders.Initialize();

            // A fresh instance: AppUtils.Currencies keeps the file loaded first in this process.
            Currencies currencies = (Currencies)Activator.CreateInstance(typeof(Currencies), true);

            // Cent to dollar 0.01, the dollar's base EUR to DEM 2: 0.01 * 2.
            Currency cent = currencies["USC", "FXVWD", "DEM"];
            // The clone's base name becomes the target DEM, not USD.
            Assert.Equal("DEM", cent.BaseCurrencyName);
            Assert.Equal(0.02, cent.Factor, 10);
        }
    }
}
