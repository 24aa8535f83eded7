/*
 * Builds a fixed list of three language entries: English, Dutch and French. Each entry has a
 * culture key, a display name and a flag image. The name is translated when translations are
 * loaded and otherwise stays the German literal.
 */
using System.Collections.Generic;
using System.Drawing;

using MarketManager.Core;
using MarketManager.Ui.Images;
using MarketManager.Ui.Settings.Classes;

namespace MarketManager.Ui.Settings.Classes
{
    public class ConvensysLanguageInfos : List<LanguageInfo>
    {
        public ConvensysLanguageInfos()
        {
            this.Init();
        }

        #region Private Methoden

        /// <summary>
        /// Sprach-Infos initialisieren
        /// </summary>
        private void Init()
        {
            Image flagEnglish = null;
            Image flagDutch = null;
            Image flagFrench = null;

            // Flag images are loaded only when MainUi.Instance exists; otherwise all three entries
            // carry a null image.
            if(MainUi.Instance != null)
			{
	            var flags = ImageHelper.GetCountryFlags(ImageHelper.CountryFlagSize.DefaultSize);
	            flagEnglish = flags["gb"];
	            flagDutch = flags["nl"];
                flagFrench = flags["fr"];
			}

            // Infos erzeugen
            LanguageInfo english = new LanguageInfo("en", (MarketManager.Core.AppUtils.Translations != null ? MarketManager.Core.AppUtils.Translations["Englisch"] : "Englisch"), flagEnglish);
            LanguageInfo dutch = new LanguageInfo("nl", (MarketManager.Core.AppUtils.Translations != null ? MarketManager.Core.AppUtils.Translations["Niederländisch"] : "Niederländisch"), flagDutch);
            LanguageInfo french = new LanguageInfo("fr", (MarketManager.Core.AppUtils.Translations != null ? MarketManager.Core.AppUtils.Translations["Französisch"] : "Französisch"), flagFrench);

            // The list order is English, Dutch, French; the language chooser orders its items by
            // the user's stored setting rather than by this order.
            this.AddRange(new LanguageInfo[] { english, dutch, french });
        }

        #endregion Private Methoden
    }
}
