/*
 * Pairs a required, non-empty market id with an optional display text; both are fixed at
 * construction.
 */
using System;

namespace MarketManager.Ui.Matrix.Octopus
{
    #region MarketId

    internal class MarketId
    {
        #region construction

        public readonly string Id;
        private readonly string text;

        public MarketId(string id, string text)
        {
            // A null or empty id throws, while the text may be null.
            if (String.IsNullOrEmpty(id))
            {
                throw new ArgumentNullException("id");
            }

            this.Id = id;
            this.text = text;
        }
        #endregion

        #region properties

        public string Text
        {
            get { return text; }
        }
        #endregion
    }
    #endregion
}
