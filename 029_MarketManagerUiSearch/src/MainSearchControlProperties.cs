/*
 * Serializable settings of the main search window: the selected search sub control type, one
 * SearchSerializableProperties entry per sub control, window state and control properties, plus
 * the appearances from the base class. After deserialization, a FutureOptionSearch selection
 * switches to FutureSearch when any entry requested the Future service. IsEmpty depends on the
 * search entries alone.
 */
using System;
using System.Collections.Generic;

using MarketManager.Ui.Search.Futures;
using MarketManager.Ui.Look;


namespace MarketManager.Ui.Search
{
    [Serializable]
    public class MainSearchControlProperties : SerializablePropertiesWithAppearances<Look.Appearance.SearchContentAppearance, Look.Appearance.SearchConfigAppearance>
    {
        private ControlType selectedSearchControlType = ControlType.Undefined;
        private List<SearchSerializableProperties> searchProperties = new List<SearchSerializableProperties>();
        private SearchWindowProperties windowProperties = new SearchWindowProperties();
        private ControlProperties controlProperties = new ControlProperties();

        /// <summary>
        /// The first loop flags any Future request and finishes each entry. Example: selected
        /// FutureOptionSearch with one entry requesting Future becomes FutureSearch. The second
        /// loop then runs each entry's completion again.
        /// </summary>
        protected override void OnDeserializationCompleted()
        {
            bool searchRequestForFutures = false;
            foreach (SearchSerializableProperties searchProperty in searchProperties)
            {
                if (searchProperty.FutureAndOptionProperties.RequestedServiceType == Service.Future)
                {
                    searchRequestForFutures = true;
                }

                searchProperty.OnDeserializationCompleted();
            }

            if (selectedSearchControlType == ControlType.FutureOptionSearch && searchRequestForFutures)
            {
                selectedSearchControlType = ControlType.FutureSearch;
            }

            foreach (SearchSerializableProperties searchProperty in searchProperties)
            {
                searchProperty.OnDeserializationCompleted();
            }
        }

        /// <summary>
        /// Returns a new instance on each call, so callers can change it without affecting other
        /// users.
        /// </summary>
        public static MainSearchControlProperties Empty
        {
            get { return new MainSearchControlProperties(); }
        }

        /// <summary>
        /// True when there are no search entries, whatever the selected type, window or control
        /// properties hold.
        /// </summary>
        public bool IsEmpty
        {
            get { return searchProperties.Count == 0; }
        }

        public ControlType SelectedSearchControlType
        {
            get { return selectedSearchControlType; }
            set { selectedSearchControlType = value; }
        }

        public List<SearchSerializableProperties> SearchProperties
        {
            get { return searchProperties; }
            set { searchProperties = value; }
        }

        public ControlProperties ControlProperties
        {
            get { return controlProperties; }
            set { controlProperties = value; }
        }

        public SearchWindowProperties WindowProperties
        {
            get { return windowProperties; }
            set { windowProperties = value; }
        }
    }
}
