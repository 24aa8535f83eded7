/*
 * Pairs an instrument string with a counter that starts at zero. Nothing here changes the count,
 * so callers raise or lower it through the UsageCount setter.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MarketManager.Ui.Addin.Data
{
        [ComVisible(false)]
        public class InstrumentUsageCount
      {
        #region private members

        /// <summary>
        /// Defaults to 0; no bounds are checked, so a caller may set it below zero.
        /// </summary>
        private int usageCount;
        private string instrument = "";

        #endregion private members

        public InstrumentUsageCount(string instrument)
        {
          this.instrument = instrument;
        }

        #region properties

        public string Instrument
        {
          get
          {
            return this.instrument;
          }
          set
          {
            this.instrument = value;
          }
        }
        public int UsageCount
        {
          get
          {
            return this.usageCount;
          }
          set
          {
            this.usageCount = value;
          }
        }

        #endregion properties
      }
}
