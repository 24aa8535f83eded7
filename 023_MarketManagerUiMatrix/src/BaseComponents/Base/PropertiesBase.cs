using System;
using System.Collections.Generic;


namespace MarketManager.Ui.Matrix.BaseComponents.Base
{
    /// <summary>
    /// Stores some Properties that want to be set for animations etc.
    /// </summary>
    public class PropertiesBase<T>
    {
        #region Fields
        
        /// List with all added porperties
        protected Dictionary<T, object> propertyList = new Dictionary<T, object>();

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public PropertiesBase()
        {

        }

        #endregion Constructor

        #region Methoden

        /// <summary>
        /// Adds a property that also can be set already then the property will be overridden.
        /// </summary>
        /// <param name="propertyName">id of the property spezified in ElementPropertyDefines</param>
        /// <param name="property">the property</param>
        public void Add(T propertyName, object property)
        {
            // Removing first makes Add overwrite an existing entry instead of throwing on a
            // duplicate key.
            if (IsPropertySet(propertyName))
            { 
                propertyList.Remove(propertyName); 
            }
            propertyList.Add(propertyName, property);
        }

        /// <summary>
        /// Returns false when the property was not set, rather than throwing.
        /// </summary>
        public bool Remove(T propertyName)
        {
            if (IsPropertySet(propertyName))
            {
                return propertyList.Remove(propertyName);
            }
            return false;
        }

        /// <summary>
        /// determines if the requested property is set
        /// </summary>
        /// <param name="propertyName">id of the property spezified in ElementPropertyDefines</param>
        public bool IsPropertySet(T propertyName)
        {
            return propertyList.ContainsKey(propertyName);
        }

        /// <summary>
        /// Returns true for any set property, even when it holds no bool; in that case the out
        /// value is false.
        /// </summary>
        public bool TryGetBoolValue(T propertyName, out bool property)
        {
            bool tmpIsPropertySet = IsPropertySet(propertyName);
            property = false;
            if (tmpIsPropertySet && propertyList[propertyName] is bool)
            {
                property = (bool)propertyList[propertyName];
            }
            return tmpIsPropertySet;
        }

        /// <summary>
        /// Returns true for any set property; when the value is not a string, the out value is
        /// String.Empty.
        /// </summary>
        public bool TryGetStringValue(T propertyName, out string property)
        {
            bool tmpIsPropertySet = IsPropertySet(propertyName);
            property = String.Empty;
            if (tmpIsPropertySet && propertyList[propertyName] is String)
            {
                property = (String)propertyList[propertyName];
            }
            return tmpIsPropertySet;
        }


        /// <summary>
        /// determines if the requested property is set. If it is set it can be retrived via the out property.
        /// </summary>
        /// <param name="propertyName">id of the property spezified in ElementPropertyDefines</param>
        /// <param name="property">the requested property if it is set</param>
        public bool TryGetValue(T propertyName, out object property)
        {
            // The stored value is returned untyped and may itself be null even when the method
            // returns true.
            bool tmpIsPropertySet = IsPropertySet(propertyName);
            property = null;
            if (tmpIsPropertySet)
            {
                property = propertyList[propertyName];
            }
            return tmpIsPropertySet;
        }
        #endregion Methoden
    }
}
