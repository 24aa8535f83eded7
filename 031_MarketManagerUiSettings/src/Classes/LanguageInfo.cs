/*
 * Holds one language's culture key, display name and image as read-only values, fixed by the
 * constructor, since no member changes them later.
 */
using System.Drawing;

namespace MarketManager.Ui.Settings.Classes
{
    public class LanguageInfo
    {
        private string cultureKey;
        public string CultureKey
        {
            get { return this.cultureKey; }
        }

        private string name;
        public string Name
        {
            get { return this.name; }
        }

        private Image image;
        public Image Image
        {
            get { return this.image; }
        }

        /// <summary>
        /// Stores the arguments as given, with no null or format checks, so a null key, name or
        /// image is returned unchanged by the getters.
        /// </summary>
        public LanguageInfo(string cultureKey, string name, Image image)
        {
            this.cultureKey = cultureKey;
            this.name = name;
            this.image = image;
        }
    }
}
