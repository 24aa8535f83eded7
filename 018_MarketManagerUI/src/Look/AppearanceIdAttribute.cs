/*
 * Attribute carrying a string identifier; a null or empty id throws ArgumentNullException at
 * construction.
 */
using System;

namespace MarketManager.Ui.Look
{
    public class AppearanceIdAttribute : Attribute
    {
        public readonly string Id;
        public AppearanceIdAttribute(string id)
        {
            if (string.IsNullOrEmpty(id)) { throw new ArgumentNullException("id"); }
            this.Id = id;
        }
    }
}
