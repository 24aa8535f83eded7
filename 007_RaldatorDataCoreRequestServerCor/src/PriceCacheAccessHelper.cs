/*
 * Reads field values for an instrument from the shared price cache and turns them into quotation
 * entry messages. For the FTREFF rule it can replace two string fields with details from the
 * quotation store. A static constructor hooks the cache events once, before the first use of the
 * class. SubscribeInstruments asks the cache for updates, and GetFields polls the cache briefly
 * before converting each requested field. All state lives in the PriceCache and QuotationStore
 * singletons, and this class keeps none of its own.
 */
using Raldator.DataCore.Core.Logging;
using Raldator.DataCore.Core.Protocol.Binary;
using Raldator.DataCore.RequestData.ProtoBuf.V2;
using Raldator.DataCore.Tools.Cache;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;

namespace Raldator.DataCore.RequestServer.Core
{
    internal static class PriceCacheAccessHelper
    {
        /// <summary>
        /// A static constructor runs only once, so if PriceCache.Instance is null at that moment
        /// the handlers are never attached, even if the cache appears later.
        /// </summary>
        static PriceCacheAccessHelper()
        {
            if (PriceCache.Instance != null)
            {
                PriceCache.Instance.OnNotFound += Instance_OnNotFound;
                PriceCache.Instance.OnRecap += Instance_OnRecap;
            }
        }

        private static void Instance_OnRecap(string instrument)
        {
            Logger.Log.Info("Recap for: " + instrument);
        }

        private static void Instance_OnNotFound(string instrument)
        {
        }

        public static void SubscribeInstruments(List<string> instruments)
        {
            if (PriceCache.Instance != null)
            {
                // When the cache instance is null the request is dropped without any error or log
                // entry.
                PriceCache.Instance.RequestUpdates(instruments);
            }
        }

        private static List<QuotationDataEntryMessage> GetFields(string instrument, List<string> fieldIdentifiers)
        {
            return GetFields(instrument, fieldIdentifiers, PriceOverride.None);
        }

        /// <summary>
        /// Returns an empty list in several cases: the identifiers are null or empty, the cache is
        /// absent, no data arrives for the instrument, or no identifier parses and matches. Entries
        /// come out in the order of fieldIdentifiers, and a repeated identifier gives a repeated
        /// entry.
        /// </summary>
        public static List<QuotationDataEntryMessage> GetFields(string instrument, List<string> fieldIdentifiers, PriceOverride overrideRule)
        {
            List<QuotationDataEntryMessage> fields = new List<QuotationDataEntryMessage>();
            if (fieldIdentifiers != null && 
                fieldIdentifiers.Count > 0 &&
                PriceCache.Instance != null)
            {
                Dictionary<short, FieldData> conFields = null;

                // Polls at most 20 times with 100 ms sleeps, so the calling thread can block for
                // about 2 seconds. The loop also ends when the cache reports a recap in progress.
                // In that case conFields can still be null, and the method returns an empty list
                // without waiting.
                for (int i = 0; i < 20; i++)
                {
                    bool isRecaping = false;
                    conFields = PriceCache.Instance.GetValuesForInstrument(instrument, false, out isRecaping);
                    if (conFields == null && !isRecaping)
                    {
                        Thread.Sleep(100);
                    }
                    else
                    {
                        break;
                    }
                }
            
                if (conFields != null)
                {
                    foreach (string identifier in fieldIdentifiers)
                    {
                        short realIdentifier = -1;
                        // Identifiers are numeric strings. For example, "49" becomes key 49. "abc"
                        // or "40000", which is outside the short range, fails to parse and is
                        // skipped.
                        if (short.TryParse(identifier, out realIdentifier))
                        {
                            FieldData val = null;

                            if (conFields.TryGetValue(realIdentifier, out val))
                            {
                                QuotationDataEntryMessage qde = new QuotationDataEntryMessage();
                                // The entry is added before it is filled in. A data type not
                                // handled by the switch leaves an entry with only its id set and
                                // fieldType at its default.
                                fields.Add(qde);

                                qde.id = identifier;
                                switch ((BaseBinaryMessage.DataType)val.DataType)
                                {
                                    case BaseBinaryMessage.DataType.Date:
                                    case BaseBinaryMessage.DataType.DateTime:
                                        {
                                            qde.dateTimeValue = DateTimeConverter.Convert(in val.DateTimeValue);
                                            qde.fieldType = QuotationDataFieldType.QuotationDataFieldType_QDT_Date;
                                        }
                                        break;
                                    case BaseBinaryMessage.DataType.Double:
                                        {
                                            qde.doubleValue = val.DoubleValue;
                                            qde.fieldType = QuotationDataFieldType.QuotationDataFieldType_QDT_Double;
                                        }
                                        break;
                                    case BaseBinaryMessage.DataType.Long:
                                        {
                                            qde.longValue = val.LongValue;
                                            qde.fieldType = QuotationDataFieldType.QuotationDataFieldType_QDT_Long;
                                        }
                                        break;
                                    case BaseBinaryMessage.DataType.Integer:
                                        {
                                            qde.intValue = val.IntValue;
                                            qde.fieldType = QuotationDataFieldType.QuotationDataFieldType_QDT_Integer;
                                        }
                                        break;
                                    case BaseBinaryMessage.DataType.String:
                                        {
                                            qde.stringValue = val.StringValue;
                                            qde.fieldType = QuotationDataFieldType.QuotationDataFieldType_QDT_String;
                                            break;
                                        }
                                }

                                // The override runs after the type conversion. It replaces only
                                // stringValue and leaves fieldType as set above.
                                switch (overrideRule)
                                {
                                    case PriceOverride.FTREFF:
                                        {
                                            FtreffOverride(ref instrument, ref qde);
                                        }
                                        break;
                                }
                            }
                        }

                    }
                }
            }
            return fields;
        }

        /// <summary>
        /// Only ids "49" and "58" are changed: they take the FTREFF item's name and description.
        /// Other ids are left as they are, and when the store has no item for the instrument the
        /// cached value stays. The store is queried once for each matching entry.
        /// </summary>
        private static void FtreffOverride(ref string instrument, ref QuotationDataEntryMessage message)
        {
            if (message.id.Equals("49"))
            {
                QuotationInformation quote = QuotationStore.Instance.GetFtreffItem(instrument);
                if (quote != null)
                {
                    message.stringValue = quote.FtreffInformation.Name;
                }
            }
            else if (message.id.Equals("58"))
            {
                QuotationInformation quote = QuotationStore.Instance.GetFtreffItem(instrument);
                if (quote != null)
                {
                    message.stringValue = quote.FtreffInformation.Description;
                }
            }
        }
    }
}
