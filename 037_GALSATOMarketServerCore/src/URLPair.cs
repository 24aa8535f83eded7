/*
 * Holds a primary and a secondary URL description with a timeout and a name. SwapPrimarySecondary
 * exchanges the two and records in SecondaryMode which way round they are, and Clone builds a new
 * pair from copies made by each URL description's Clone.
 */
using System;

namespace GALSATO.MarketServer.Core
{
    public class URLPair
    {
        public URLDescription   PrimaryURL   = new URLDescription();
        public URLDescription   SecondaryURL = new URLDescription();
        public uint             Timeout;

        public string           Name     = "";

        public bool             SecondaryMode = false;

        public URLPair()
        {

        }

        public void SwapPrimarySecondary()
        {
            // No swap happens when the secondary URL is null or empty, so a pair with only one URL
            // keeps it as primary; each swap flips SecondaryMode, and two swaps restore the
            // original order.
            if (!(String.IsNullOrEmpty(SecondaryURL.URL)))
            {
                URLDescription    pd = PrimaryURL;
                PrimaryURL = SecondaryURL;
                SecondaryURL = pd;
                SecondaryMode = !SecondaryMode;
            }
        }

        /// <summary>
        /// The new pair gets the name, timeout and mode, with each URL copied through
        /// URLDescription.Clone.
        /// </summary>
        public URLPair Clone()
        {
            URLPair up = new URLPair();

            up.Name = this.Name;
            up.PrimaryURL = this.PrimaryURL.Clone();
            up.SecondaryURL = this.SecondaryURL.Clone();
            up.Timeout = this.Timeout;
            up.SecondaryMode = this.SecondaryMode;

            return up;

        }
    }
}
