using Galsato.DataAnalyticsXL.UI.Registry;
using InMemoryExcel;
using MarketManager.Ui.Addin;
using Microsoft.Office.Interop.Excel;
using ObroVik.MSO;
using Xunit;

namespace MarketManager.Tests.Addin
{
    public class WorksheetFunctionTests
    {
        /// <summary>
        /// The add-in's function module loaded as Excel loads it: its functions are registered by
        /// their descriptors (the put functions only while contribution is enabled) and calculated
        /// in the cells that call them.
        /// </summary>
        [Fact]
        public void HistoryFormulaIsCalculatedByTheAddinsFunctionModule()
        {
            RegistryHelper registry = new RegistryHelper();
            registry.SetContributionEnabled(false);
            Assert.DoesNotContain("galsatoPutRecord", ADXLoader.Connect(new UDFFunctions(), new ExcelApplication()));
            registry.SetContributionEnabled(true);

            ExcelApplication excel = new ExcelApplication();
            UDFFunctions module = new UDFFunctions();
            var names = ADXLoader.Connect(module, excel);
            foreach (string name in names)
            {
                string function = name;
                excel.RegisterFunction(function, (caller, args) => ADXLoader.CallFunction(module, function, caller, args));
            }
            Worksheet sheet = (Worksheet)excel.Workbooks.Add().Worksheets[1];
            sheet.Range["A1"].Formula = "=galsatoHistory2(\"846900.ETR\",43832,43861,1,0,0,0,FALSE,FALSE,A3)";
            sheet.Range["B1"].Formula = "=galsatoYieldStructure(\"DE\",\"2020\",B3,\"my curve\")";

            excel.Calculate();

            Assert.Equal("galsatoHistory2(846900.ETR)", sheet.Range["A1"].Value2);
            Assert.Equal("my curve", sheet.Range["B1"].Value2);
            // With contribution enabled the put functions are offered; galsatoPutField has a
            // descriptor but no function.
            Assert.Contains("galsatoPutRecord", names);
            Assert.DoesNotContain("galsatoPutField", names);
        }
    }
}
