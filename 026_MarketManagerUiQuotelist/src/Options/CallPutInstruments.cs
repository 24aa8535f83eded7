using System;
using MarketManager.Ui.Quotelist.Columns;
using MarketManager.Ui.Quotelist.Rows;
using Xceed.Grid;
using MarketManager.Data;
using MarketManager.Data.Common;

namespace MarketManager.Ui.Quotelist.Options
{
    /// <summary>
    /// Hilfsklasse zur Behandlung von Instrumentpaaren.
    /// </summary>
    [Obsolete("Benutzen Sie stattdessen das neue MultiInstrumentOptionPanel")]
    public class CallPutInstruments
    {
        private string callInstrument = string.Empty;
        private string putInstrument = string.Empty;

        /// <summary>
        /// Erstellt ein neues CallPutInstruments Objekt.
        /// </summary>
        /// <param name="callInstrument">Das Call-Instrument.</param>
        /// <param name="putInstrument">Das Put-Instrument.</param>
        public CallPutInstruments(string callInstrument, string putInstrument)
        {
            this.callInstrument = callInstrument;
            this.putInstrument = putInstrument;
        }

        /// <summary>
        /// Liefert oder setzt das Call-Instrument.
        /// </summary>
        public string CallInstrument
        {
            get
            {
                return callInstrument;
            }
            set
            {
                callInstrument = value;
            }
        }

        /// <summary>
        /// Liefert oder setzt das Put-Instrument.
        /// </summary>
        public string PutInstrument
        {
            get
            {
                return putInstrument;
            }
            set
            {
                putInstrument = value;
            }
        }

        /// <summary>
        /// Liefert den Schlüssel zur Identifizierung des Instrumentpaares.
        /// </summary>
        public string Key
        {
            get
            {
                // Null or empty parts become empty, so (null, "P") gives "|P" and ("C", "P") gives
                // "C|P".
                string callInsrtumentPart = HasValidCallInstrument ? callInstrument : string.Empty;
                string putInsrtumentPart = HasValidPutInstrument ? putInstrument : string.Empty;
                return callInsrtumentPart + "|" + putInsrtumentPart;
            }
        }

        #region HasValid...

        /// <summary>
        /// Prüft, ob ein gültiges Call-Instrument vorhanden ist.
        /// </summary>
        /// <value>
        /// <c>true</c> wenn ein gültiges Call-Instrument vorhanden ist; andernfalls <c>false</c>.
        /// </value>
        public bool HasValidCallInstrument
        {
            // Null and empty both count as missing.
            get { return !string.IsNullOrEmpty(callInstrument); }
        }

        /// <summary>
        /// Prüft, ob ein gültiges Put-Instrument vorhanden ist.
        /// </summary>
        /// <value>
        /// <c>true</c> wenn ein gültiges Put-Instrument vorhanden ist; andernfalls <c>false</c>.
        /// </value>
        public bool HasValidPutInstrument
        {
            get { return !string.IsNullOrEmpty(putInstrument); }
        }


        #endregion

        /// <summary>
        /// Erstellt ein neues CallPutInstruments-Objekt aus einem Schlüssel.
        /// </summary>
        /// <param name="key">Der Schlüssel.</param>
        /// <returns>Ein neues CallPutInstruments-Objekt mit den Instrumenten aus dem Schlüssel.</returns>
        public static CallPutInstruments FromKey(string key)
        {
            // Returns null for a null or empty key, or when the key does not contain exactly one
            // '|'. An instrument containing '|' does not survive the round trip. Missing parts
            // come back as "" rather than null, which HasValid treats the same way.
            CallPutInstruments retVal = null;
            if (!string.IsNullOrEmpty(key))
            {
                string[] parts = key.Split('|');
                if (parts.Length == 2)
                {
                    retVal = new CallPutInstruments(parts[0], parts[1]);
                }
            }
            return retVal;
        }
    }
}
