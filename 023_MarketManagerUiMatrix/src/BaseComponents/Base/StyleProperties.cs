/*
 * Typed readers over the inherited style property dictionary, keyed by StylePropertyName. Each
 * reader returns whether the key is present and passes back the stored value only when it has the
 * expected type. Otherwise the out value is a default: false, or a newly built PainterColors or
 * PainterFont.
 */
using MarketManager.Ui.Look;


namespace MarketManager.Ui.Matrix.BaseComponents.Base
{
    /// <summary>
    /// Stores some Properties that want to be set for animations etc.
    /// </summary>
    public class StyleProperties : PropertiesBase<StylePropertyName>
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public StyleProperties()
            : base()
        {
        }

        #endregion //Constructor

        #region Methods

        #region DelayedType

        /// <summary>
        /// This works like the base TryGetBoolValue, and any key may be passed, not only Delayed.
        /// </summary>
        public bool TryGetDelayedValue(StylePropertyName propertyName, out bool property)
        {
            bool tmpIsPropertySet = IsPropertySet(propertyName);
            property = false;
            if (tmpIsPropertySet && propertyList[propertyName] is bool)
            {
                property = (bool)propertyList[propertyName];
            }
            return tmpIsPropertySet;
        }

        #endregion DelayedType

        #region PainterColors

        public bool TryGetPainterColorsValue(StylePropertyName propertyName, out PainterColors property)
        {
            bool tmpIsPropertySet = IsPropertySet(propertyName);
            // A fresh instance is created before the lookup. A missing key, a stored null or a
            // stored value of another type all leave this default, so the out value is never null.
            property = new PainterColors();
            // True together with the default means the key is present but holds another type, so
            // the return value alone does not prove the value is usable.
            if (tmpIsPropertySet && propertyList[propertyName] is PainterColors)
            {
                property = (PainterColors)propertyList[propertyName];
            }
            return tmpIsPropertySet;
        }
        #endregion PainterColors

        #region PainterFont

        public bool TryGetPainterFontValue(StylePropertyName propertyName, out PainterFont property)
        {
            bool tmpIsPropertySet = IsPropertySet(propertyName);
            // As with colors, a missing or mistyped entry yields a newly constructed font rather
            // than null.
            property = new PainterFont();
            if (tmpIsPropertySet && propertyList[propertyName] is PainterFont)
            {
                property = (PainterFont)propertyList[propertyName];
            }
            return tmpIsPropertySet;
        }
        #endregion PainterFont

        #endregion Methods
    }
}
