using System;
using MarketManager.Core;
using MarketManager.Data.Fields;

namespace MarketManager.Data
{
    /// <summary>
    /// Utility Methoden für die Verarbeitung von Chain-Instrumenten.
    /// Stützt sich stark auf den in der Preiswelt etablierten MetaData-Konventionen auf. 
    /// </summary>
    public class ChainUtils
    {
        private const string ChainFieldPrefix = "#";
        private const string ChainMetaDataFieldSplitter = "|";

        /// <summary>
        /// Prüft ob es sich beim Parameter instrument, um ein (komplettes) Chain-Instrument handelt.
        /// Ob die InstrumentChain wirklich verfügbar ist, kann aufgrund der aktuellen MetaFields nicht beantwortet werden.
        /// Hier wird rein auf der Wert-Konvention (Chain-Instrumente beginnen mit einem #-Prefix) geprüft.
        /// </summary>
        /// <param name="value">Instrument (z. B. #FESX)</param>
        public static bool IsChainInstrument(string value)
        {
            // Throws NullReferenceException on null; the check is a plain, culture-sensitive
            // StartsWith on the prefix only.
            return value.StartsWith(ChainFieldPrefix);
        }

        /// <summary>
        /// Erstellt den MetaData-FieldId für ein Chain-Instrument und den übergebenen ChainType. 
        /// </summary>
        /// <param name="instrument">Instrument (z. B. #FESX)</param>
        /// <param name="chainType">ChainType (z. B. Maturity)</param>
        internal static string GetMetaDataFieldId(string instrument, ChainType chainType)
        {
            if (!IsChainInstrument(instrument))
            {
                throw new ArgumentException("Not a Chain instrument", "instrument");
            }

            // e. g. #FESX|MATURITY
            return string.Format("{0}{1}{2}", instrument, ChainMetaDataFieldSplitter, chainType.ToString());
        }

        /// <summary>
        /// Parst den Chain-Instrument MetaData-FieldId und liefert das reine Chain-Instrument zurück.
        /// </summary>
        /// <param name="fieldId">FieldId (z. B. #FESX|MATURITY)</param>
        internal static string GetChainInstrumentFromMetaDataField(string fieldId)
        {
            // Null and empty both raise ArgumentNullException here, so callers cannot tell them
            // apart by exception type.
            if (String.IsNullOrEmpty(fieldId))
            {
                throw new ArgumentNullException("fieldId");
            }

            if (!fieldId.StartsWith(ChainFieldPrefix))
            {
                throw new ArgumentException("Not a Chain MetaData FieldId", "fieldId");
            }

            if (!fieldId.Contains(ChainMetaDataFieldSplitter))
            {
                throw new ArgumentException("Not a Chain MetaData FieldId", "fieldId");
            }

            // e. g. #FESX
            var instrument = fieldId.Substring(0, fieldId.IndexOf(ChainMetaDataFieldSplitter));

            // check validity
            if (!IsChainInstrument(instrument))
            {
                throw new ArgumentException("Not a Chain MetaData FieldId", "fieldId");
            }

            return instrument;
        }

        /// <summary>
        /// Versucht zur übergebenen Zahl den korrespondieren ChainType zu ermitteln. 
        /// </summary>
        /// <param name="value">Chain Version</param>
        /// <param name="chainType">ermittelter ChainType</param>
        /// <param name="fieldDataType">FieldDataType des ermittelten ChainTypes</param>     
        internal static void GetChainType(string value, out ChainType chainType, out FieldDataType fieldDataType)
        {
            int resolvedNumber;
            // A null, empty or non-numeric value fails TryParse and takes the else branch, so both
            // out values are always set and no exception escapes.
            if (Int32.TryParse(value, out resolvedNumber))
            {
                // The cast does not check the number, so any integer outside the enum values lands
                // in the default branch below and is logged as unknown.
                chainType = (ChainType)resolvedNumber;

                switch (chainType)
                {
                    case ChainType.Maturity:
                    case ChainType.LME:                        
                        fieldDataType = FieldDataType.Double;
                        break;

                    case ChainType.Duration:
                    case ChainType.List:                        
                        fieldDataType = FieldDataType.String;
                        break;

                    case ChainType.Unknown:
                    default:
                        AppUtils.Logger.Info("SymbolChainProvider: Unbekannter Wert in ChainFlag geliefert: " + value);
                        fieldDataType = FieldDataType.Object;
                        break;
                }
            }
            else
            {
                AppUtils.Logger.Info("SymbolChainProvider: Unbekannter Wert in ChainFlag geliefert: " + value);
                chainType = ChainType.Unknown;
                fieldDataType = FieldDataType.Object;
            }
        }

        /// <summary>
        /// Liste aller aktuell unterstützter ChainTypes
        /// </summary>
        public enum ChainType
        {
            /// <summary>
            /// Values run 0 to 4 and are parsed from numbers in GetChainType, so reordering or
            /// inserting members changes the meaning of stored codes.
            /// </summary>
            Unknown,
            Maturity,
            Duration,
            List,
            LME
        }
    }
}
