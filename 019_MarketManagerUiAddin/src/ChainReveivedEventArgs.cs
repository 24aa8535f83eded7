using System;
using System.Collections.Generic;
using MarketManager.Data.Chains;
using MarketManager.Ui.Addin.Data.UDF;

namespace MarketManager.Ui.Addin
{
    /// <summary>
    /// The chains that have arrived, by chain symbol, and for each symbol the galsatoChain
    /// formulas that asked for it.
    /// </summary>
    public class ChainReveivedEventArgs : EventArgs
    {
        public ChainReveivedEventArgs(Dictionary<string, Chain> chain, Dictionary<string, List<ChainParameter>> chainParameter)
        {
            Chain = chain;
            ChainParameter = chainParameter;
        }

        public Dictionary<string, Chain> Chain { get; private set; }

        public Dictionary<string, List<ChainParameter>> ChainParameter { get; private set; }
    }
}
