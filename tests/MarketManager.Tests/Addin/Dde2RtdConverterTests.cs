/*
 * Checks that Convert2RTD rewrites DDE links in Excel formulas into RTD calls to
 * "marketmanager.rtd" that carry only the instrument and the field. Two tests cover the
 * quoted-link form with a pipe and '!'. The third covers a DDE(...) function call. All of them
 * require that the rest of the formula stays as it was.
 */
using MarketManager.Ui.Addin.Helpers.Dde2RtdConverter;
using Xunit;

namespace MarketManager.Tests.Addin
{
    public class Dde2RtdConverterTests
    {
        [Fact]
        public void ArenaLinkBecomesTheRtdFormulaOfItsInstrumentAndFieldKeepingWhatFollows()
        {
            Dde2RtdConverter converter = new Dde2RtdConverter();
            string rtd;

            // Between the first quotes is a prefix, a dash and the instrument, then a semicolon
            // and a second part. The expected formula keeps only the instrument and the field from
            // the last quotes, and the arithmetic tail *2 passes through unchanged.
            Assert.True(converter.Convert2RTD("=ARENA|'GALSATO-846900.ETR;LAST'!'80'*2", out rtd));
            Assert.Equal("=RTD(\"marketmanager.rtd\",\"\",\"846900.ETR\",\"80\")*2", rtd);
        }

        [Fact]
        public void ArenaLinkWithATimeFieldAndDashesInItsInstrumentKeepsOnlyTheMinusThatFollows()
        {
            Dde2RtdConverter converter = new Dde2RtdConverter();
            string rtd;

            // Only the first dash splits off the prefix, so the instrument keeps its own dash. The
            // time after the semicolon is dropped, and the trailing -777 stays as arithmetic
            // instead of being read as part of the link.
            Assert.True(converter.Convert2RTD("=ARENA|'GALSATO-DR-0006585070.EUROBASED;2011-07-04-17:07:00.000000000'!'30'-777", out rtd));
            Assert.Equal("=RTD(\"marketmanager.rtd\",\"\",\"DR-0006585070.EUROBASED\",\"30\")-777", rtd);
        }

        [Fact]
        public void DdeCallBesideATextHoldingDdeBecomesTheRtdCallAndTheTextStays()
        {
            Dde2RtdConverter converter = new Dde2RtdConverter();
            string rtd;

            // The quoted text "DDE" in the comparison must not be touched; only the DDE( call is
            // rewritten. Unlike the quoted-link form, the expected call here has a space after
            // each comma.
            Assert.True(converter.Convert2RTD("=IF(A1=\"DDE\",0,DDE(\"GALSATO\",\"SAP.ETR\",\"80\"))", out rtd));
            Assert.Equal("=IF(A1=\"DDE\",0,RTD(\"marketmanager.rtd\", \"\", \"SAP.ETR\", \"80\"))", rtd);
        }
    }
}
