/*
 * Builds the fixed list of five languages offered for the FondsPorträt, each with a language code,
 * a display name and a country flag. The constructor fills the list at once, so a new instance is
 * ready to bind without further calls. Flags and translated names are optional and are only filled
 * when the UI and the translations exist.
 */
using MarketManager.Core;
using MarketManager.Ui.Images;
using System.Collections.Generic;
using System.Drawing;

namespace MarketManager.Ui.Settings.Classes
{
    /// <summary>
    /// Alle verfügbaren Sprachen des FondsPorträts
    /// </summary>
    public class FondsPorträtLanguageInfos : List<LanguageInfo>
    {
        public FondsPorträtLanguageInfos()
        {
            Init();
        }

        private void Init()
        {
            #region Vorbelegung der FondsPorträt-Sprachen
            // Vorbelegung der FondsPorträt-Sprachen

            Image deutschImg = null;
            Image englischImg = null;
            Image niederlaendischImg = null;
            Image franzoesischImg = null;
            Image italienischImg = null;

            // Flags are only looked up while MainUi.Instance exists. Otherwise every entry keeps a
            // null image, so the list can still be built outside the running UI.
            if (MainUi.Instance != null)
            {
                ImageHelper.ImageDict<string> imgDict = ImageHelper.GetCountryFlags(ImageHelper.CountryFlagSize.Normal);
                deutschImg = imgDict["de"];
                // English uses the "gb" flag key, while its language code below stays "en".
                englischImg = imgDict["gb"];
                niederlaendischImg = imgDict["nl"];
                franzoesischImg = imgDict["fr"];
                italienischImg = imgDict["it"];
            }

            // Each display name goes through AppUtils.Translations when that is set, and otherwise
            // falls back to the German name itself.
            var lit = new LanguageInfo("de", AppUtils.Translations != null ? AppUtils.Translations["Deutsch"] : "Deutsch", deutschImg);
            var liz = new LanguageInfo("en", AppUtils.Translations != null ? AppUtils.Translations["Englisch"] : "Englisch", englischImg);
            var lin = new LanguageInfo("nl", AppUtils.Translations != null ? AppUtils.Translations["Niederländisch"] : "Niederländisch", niederlaendischImg);
            var lif = new LanguageInfo("fr", AppUtils.Translations != null ? AppUtils.Translations["Französisch"] : "Französisch", franzoesischImg);
            var lii = new LanguageInfo("it", AppUtils.Translations != null ? AppUtils.Translations["Italienisch"] : "Italienisch", italienischImg);

            // The list order is fixed as de, en, nl, fr, it, whatever languages the user has
            // configured elsewhere.
            this.AddRange(new LanguageInfo[] { lit, liz, lin, lif, lii });
            #endregion
        }
    }
}
