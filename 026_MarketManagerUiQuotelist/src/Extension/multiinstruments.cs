/*
 * Holds an ordered list of instrument strings that converts to and from one key string joined by
 * "|". FromKey rebuilds the list that Key produces, so ["A","B"] gives "A|B" and back.
 */
namespace MarketManager.Ui.Quotelist.Extension
{
    using System.Collections.Generic;

    public class MultiInstruments : List<string>
    {
        private const string instrumentSeparator = "|";

        public string Key { get { return string.Join(instrumentSeparator, this.ToArray()); } }

        public bool IsValid {  get { return this.ToArray().Length>0;} }

        /// <summary>
        /// A null or empty key gives an empty list, whose IsValid is false. Otherwise each
        /// "|"-separated part becomes one entry.
        /// </summary>
        public static MultiInstruments FromKey(string key)
        {
            MultiInstruments multiInstruments = new MultiInstruments();

            if (!string.IsNullOrEmpty(key))
            {
                string[] separatedInst = key.Split(instrumentSeparator.ToCharArray());

                multiInstruments.AddRange(separatedInst);
            }

            return multiInstruments;
        }

        /// <summary>
        /// Returns an empty string instead of throwing when the index is negative or not below
        /// Count.
        /// </summary>
        public string GetInstrumentAtIndex(int index)
        {
            string instrument = string.Empty;

            if (index >= 0 && index < this.Count)
            {
                instrument = this[index];
            }
            return instrument;
        }
    }
}
