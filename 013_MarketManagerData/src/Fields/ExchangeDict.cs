/*
 * Builds a map from forward exchange id to exchange name out of the ForwardExchange rows of the
 * shared ValutaInterpolation data. The map is filled once per instance, in the constructor. Any
 * failure while reading the rows is rethrown as CorruptedConfigFileException naming
 * ValutaInterpolation.xml.
 */
using System;
using System.Collections.Generic;
using MarketManager.Data.Xml.Schemes;
using MarketManager.Core;

namespace MarketManager.Data.Fields
{
    public class ExchangeDict
    {
        public Dictionary<string, string> Exchanges
        {
            get { return exchangeDict; 
            }
        }
        private Dictionary<string, string> exchangeDict = new Dictionary<string, string>();
        public ExchangeDict()
        {
            ValutaInterpolation valutaInterpolationDataLayer = 
                ValutaInterpolationFieldProvider.ValutaInterpolationData;

            try
            {                
                foreach (ValutaInterpolation.ForwardExchangeRow forwardExchangeRow 
                        in valutaInterpolationDataLayer.ForwardExchange.Rows)
                {
                    // Dictionary.Add throws on a repeated id, so a duplicate exchange row ends
                    // construction through the catch below.
                    exchangeDict.Add(forwardExchangeRow.id, forwardExchangeRow.ExchangeName);
                }
            }
            catch (Exception ex)
            {
                throw new MarketManager.Core.CorruptedConfigFileException("ValutaInterpolation.xml",
                    "Failed to interpret broken date file.", ex);
            }
        }
    }
}
