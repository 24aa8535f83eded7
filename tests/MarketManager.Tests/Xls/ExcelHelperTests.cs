/*
 * Checks the spreadsheet helpers: column numbers turned into letter references, formula text split
 * into its top-level arguments, and the list separator and date format taken from the process
 * locale. The locale test sets LC_ALL and puts the old value back in finally, so later tests see
 * the original locale.
 */
using System.Collections.Generic;
using Galsato.DataAnalyticsXL.UI.Xls;
using Xunit;

namespace MarketManager.Tests.Xls
{
    public class ExcelHelperTests
    {
        [Fact]
        public void CellReferencesUseBijectiveColumnLetters()
        {
            // Columns are letters in base 26 with no zero digit: 26 is Z, 27 is AA, and 52 is AZ
            // because 52 = 1 * 26 + 26.
            Assert.Equal("A1", ExcelHelper.GetCellReferenceFromColumnRow(1, 1));
            Assert.Equal("Z7", ExcelHelper.GetCellReferenceFromColumnRow(26, 7));
            Assert.Equal("AA3", ExcelHelper.GetCellReferenceFromColumnRow(27, 3));
            Assert.Equal("AZ10", ExcelHelper.GetCellReferenceFromColumnRow(52, 10));
            // 16384 = 24 * 676 + 6 * 26 + 4, which gives the letters X, F and D.
            Assert.Equal("XFD1048576", ExcelHelper.GetCellReferenceFromColumnRow(16384, 1048576));
        }

        [Fact]
        public void FormulaParamsSplitTopLevelCommasAndKeepNestedCalls()
        {
            // A quoted argument keeps its quotes; the function name and the outer parentheses are
            // dropped.
            Assert.Equal(new List<string> { "\"DAX\"", "B2", "3" }, ExcelHelper.GetFormulaParams("=RTQ(\"DAX\",B2,3)"));
            // a nested call's comma does not split; the operands of the nested call stay together
            Assert.Equal(new List<string> { "A1", "SUM(B1,B2)", "C1" }, ExcelHelper.GetFormulaParams("=F(A1,SUM(B1,B2),C1)"));
        }

        [Fact]
        public void FormulaParamsOfASingleArgumentCallAreJustThatArgument()
        {
            // no top-level comma: the argument alone, without the function name and '('
            Assert.Equal(new List<string> { "\"10\"" }, ExcelHelper.GetFormulaParams("=galsatoConv(\"10\")"));
        }


        [Fact]
        public void LocaleFormatsFollowTheUsersLocale()
        {
            string old = System.Environment.GetEnvironmentVariable("LC_ALL");
            System.Environment.SetEnvironmentVariable("LC_ALL", "de_DE.UTF-8");
            try
            {
                Assert.Equal(0x0407u, ExcelLocaleHelper.GetUserDefaultLCID());
                // In this locale the comma is the decimal separator, so lists are separated by
                // semicolons.
                Assert.Equal(";", ExcelLocaleHelper.ListSeparator);
                Assert.Equal("dd.MM.yyyy HH:mm:ss", ExcelLocaleHelper.GetDateTimeFormatLocal(false));
            }
            finally
            {
                System.Environment.SetEnvironmentVariable("LC_ALL", old);
            }
        }
    }
}
