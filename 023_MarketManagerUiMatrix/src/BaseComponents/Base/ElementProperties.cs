/*
 * Reads the next repaint time of an element from the inherited property dictionary, keyed by
 * ElementPropertyName.
 */
using System;


namespace MarketManager.Ui.Matrix.BaseComponents.Base
{
    /// <summary>
    /// Stores some Properties that want to be set for animations etc.
    /// </summary>
    public class ElementProperties : PropertiesBase<ElementPropertyName>
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public ElementProperties()
            : base()
        {
        }

        #endregion //Constructor

        #region Methods

        public bool TryGetNextRepaintTimeValue(out DateTime property)
        {
            ElementPropertyName propertyName = ElementPropertyName.NextRepaintTime;
            bool tmpIsPropertySet = IsPropertySet(propertyName);
            // The return value only reports that the key exists, so a stored value that is not a
            // DateTime still returns true and yields DateTime.MinValue.
            if (tmpIsPropertySet && propertyList[propertyName] is DateTime)
            {
                property = (DateTime)propertyList[propertyName];
            }
            else
            {
                property = DateTime.MinValue;
            }
            return tmpIsPropertySet;
        }

        #endregion Methods
    }
}
