using System;
using System.Xml.Serialization;
using MarketManager.Ui.Look;
using MarketManager.Ui.Style;

namespace MarketManager.Ui
{
    /// <summary>
    /// Saved settings of a window that also keeps an old-style style; the appearance manager copies
    /// between the style and the appearances.
    /// </summary>
    [Serializable]
    public class SerializablePropertiesWithStyle<TContent, TConfig, TStyle> : SerializablePropertiesWithAppearances<TContent, TConfig>, ISerializablePropertiesWithStyle
        where TContent : IContentAppearance
        where TConfig : IConfigAppearance
        where TStyle : class, IStyle, new()
    {
        private TStyle style = new TStyle();

        public TStyle Style
        {
            get { return style; }
            set { style = value; }
        }

        IStyle ISerializablePropertiesWithStyle.Style
        {
            get { return style; }
            set { style = (TStyle)value; }
        }
    }
}
