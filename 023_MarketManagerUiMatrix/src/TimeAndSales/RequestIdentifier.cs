using System;

namespace MarketManager.Ui.Matrix.TimeAndSales
{

    /// <summary>
    /// Bestimmt den Bezeichner, der bei jeder Anfrage an den Connector übergeben wird.
    /// Dadurch soll für jede Anfrage eindeutig festgestellt werden können, ob es
    /// sich um eine neue Anfrage handelt oder nicht.
    /// </summary>
    public class RequestIdentifier
    {
        private const char separator = '|';
        private string instrument = "";
        private int count = 0;

        public RequestIdentifier()
        {
        }

        /// <summary>
        /// The count rises on every call, across instruments too, so repeated requests differ:
        /// "EURUSD" twice gives "EURUSD|1" and then "EURUSD|2".
        /// </summary>
        public string GetRequestId(string instrument)
        {
            this.instrument = instrument;
            count++;
            return ToString();
        }

        public string ToString()
        {
            return instrument + separator + count;
        }

        /// <summary>
        /// Returns the text before the first separator, or the whole text when there is none.
        /// </summary>
        public static string Instrument(string text)
        {
            string[] parts = text.Split(separator);
            return parts[0];
        }

        /// <summary>
        /// Returns -1 when the text has no count part or the count is not an integer.
        /// </summary>
        public static int Count(string text)
        {
            string[] parts = text.Split(separator);
            try
            {
                if (parts.Length != 0)
                    return int.Parse(parts[1]);
            }
            catch (Exception)
            {
            }

            return -1;
        }

        public bool Equals(string text)
        {
            return ToString() == text;
        }

        public bool Equals(string instrument, int count)
        {
            return (this.instrument == instrument && this.count == count);
        }

        public static bool Equals(string text, string instrument, int count)
        {
            return (Instrument(text) == instrument && Count(text) == count);
        }
    }
}
