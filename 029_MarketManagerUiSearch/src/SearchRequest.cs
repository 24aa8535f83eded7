/*
 * Serializable search requests, each pairing a key string with a set of
 * MainSearchControlProperties, plus a wrapper class that holds a list of them.
 */
using MarketManager.Ui.Search.FieldControls;
using System;
using System.Collections.Generic;

namespace MarketManager.Ui.Search
{
    /// <summary>
    /// Search Request data object with key & workspace's properties
    /// </summary>
    [Serializable]
    public class SearchRequestByKey : ISerializableProperties
    {
        private string key = null;
        private MainSearchControlProperties properties = null;
        
        /// <summary>
        /// Leaves key and properties null until they are set through the properties.
        /// </summary>
        public SearchRequestByKey()
        {
        }

        public SearchRequestByKey(string key, MainSearchControlProperties properties)
        {
            this.key = key;
            this.properties = properties;
        }

        public string Key { get => key; set => key = value; }
        public MainSearchControlProperties Properties { get => properties; set => properties = value; }

        /// <summary>
        /// Does no work after deserialization.
        /// </summary>
        public void OnDeserializationCompleted()
        {
        }
    }


    [Serializable]
    public class SearchRequestsByKeys : ISerializableProperties
    {
        /// <summary>
        /// Starts empty so requests can be added to a new instance at once; the setter can still
        /// replace the list, including with null.
        /// </summary>
        private List<SearchRequestByKey> listSearchRequestsByKey = new List<SearchRequestByKey>();

        /// <summary>
        /// Requests by Keys
        /// </summary>
        public List<SearchRequestByKey> ListSearchRequestsByKey { get => listSearchRequestsByKey; set => listSearchRequestsByKey = value; }

        /// <summary>
        /// Does no work after deserialization; the list is used as it was restored.
        /// </summary>
        public void OnDeserializationCompleted()
        {
        }
    }

}
