/*
 * Wraps an array of settlement definitions in a serializable root object; the array stays null
 * until assigned.
 */
using System;

namespace MarketManager.Data.DataLinking.Settlement
{
    [Serializable]
    public class SettlementDefinitions
    {
        private SettlementDefinition[] definitions;

        public SettlementDefinitions()
        {
        }

        public SettlementDefinition[] Definitions
        {
            get { return definitions; }
            set { definitions = value; }
        }
    }
}
