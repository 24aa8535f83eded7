/*
 * Holds a page's pdl string and a timestamp, which is freely settable; the pdl can be changed only
 * from inside the assembly.
 */
using System;

namespace MarketManager.Data.Pages
{
    public class Page
    {
        private string pdl;
        private DateTime timeStamp;

        public Page(string pdl, DateTime timeStamp)
        {
            // Rejecting null here means Pdl is non-null right after construction.
            if (pdl == null)
            {
                throw new ArgumentNullException("pdl");
            }

            this.pdl = pdl;
            this.timeStamp = timeStamp;
        }

        #region Properties

        public string Pdl
        {
            get { return pdl; }
            internal set { pdl = value; }
        }

        public DateTime TimeStamp
        {
            get { return timeStamp; }
            set { this.timeStamp = value; }
        }
        #endregion
    }
}
