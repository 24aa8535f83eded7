using System;
using System.Collections.Generic;
using MarketManager.Data;
using MarketManager.Data.Chains;
using MarketManager.Ui.Addin.Data.UDF;
using MarketManager.Ui.Addin.Helpers;

namespace MarketManager.Ui.Addin
{
    /// <summary>
    /// Refreshes the galsatoChain formulas: finds them in the worksheets, asks the data context for
    /// each chain once, and when a chain's recap has arrived hands the chain with its formulas to
    /// the add-in's ProcessChainData through the command queue, so that the cells are written on
    /// Excel's thread.
    /// </summary>
    public class ChainMonitor
    {
        private DataContext dataContext;

        public void InitChainMonitor(DataContext dataContext)
        {
            this.dataContext = dataContext;
        }

        public void RefreshChains(bool onlyCurrentWorksheet)
        {
            if (dataContext == null)
            {
                return;
            }
            Dictionary<string, List<ChainParameter>> formulas = new Dictionary<string, List<ChainParameter>>();
            foreach (Microsoft.Office.Interop.Excel.Range cell in HelperFunctions.FindGalsatoFunction(onlyCurrentWorksheet, "galsatoChain"))
            {
                ChainParameter parameter = new ChainParameter();
                if (parameter.Parse(cell.Formula.ToString(), ExcelContributionAddin.ContributionAddinInstance.ExcelApp).Error)
                {
                    continue;
                }
                List<ChainParameter> list;
                if (!formulas.TryGetValue(parameter.Chain, out list))
                {
                    formulas.Add(parameter.Chain, list = new List<ChainParameter>());
                }
                list.Add(parameter);
            }
            foreach (KeyValuePair<string, List<ChainParameter>> entry in formulas)
            {
                Chain chain = new Chain(dataContext, entry.Key);
                List<ChainParameter> parameters = entry.Value;
                string symbol = entry.Key;
                chain.RecapReceived += (sender, e) =>
                {
                    ChainReveivedEventArgs args = new ChainReveivedEventArgs(
                        new Dictionary<string, Chain> { { symbol, chain } },
                        new Dictionary<string, List<ChainParameter>> { { symbol, parameters } });
                    ExcelContributionAddin.ContributionAddinInstance.EnqueueCommand(
                        new CommandQueueEntry(ExcelContributionAddin.ContributionAddinInstance, "ProcessChainData", new List<object> { this, args }, DateTime.Now));
                };
            }
        }
    }
}
