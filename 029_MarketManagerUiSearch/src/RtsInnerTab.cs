using MarketManager.Ui.Search.Wrapper;

namespace MarketManager.Ui.Search
{
    /// <summary>
    /// Represents an inner tab for the Search Header. 
    /// </summary>
    public class RtsInnerTab
    {
        #region Member variables

        /// <summary>
        /// Everything is fixed at construction. There are no setters.
        /// </summary>
        private string id = null;
        private string name = null;
        private string translatedName = null;
        /// <summary>
        /// Tabs start visible unless the three-argument constructor says otherwise.
        /// </summary>
        private bool isVisible = true;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance of RtsInnerTab
        /// </summary>
        /// <param name="id">The internal id name of the tab</param>
        /// <param name="name">The name to show to the user</param>
        public RtsInnerTab(string id, string name)
        {
            this.id = id;
            this.name = name;
            // The name is translated once, here. A later change of language is not reflected in
            // TranslatedName.
            this.translatedName = Translator.Translation(name);
        }

        /// <summary>
        /// Creates a new instance of RtsInnerTab
        /// </summary>
        /// <param name="id">The internal id name of the tab</param>
        /// <param name="name">The name to show to the user</param>
        /// <param name="isVisible">Set true to show, false hide the inner tab.</param>
        public RtsInnerTab(string id, string name, bool isVisible)
            : this(id, name)
        {
            // Runs after the two-argument constructor, so it overrides the visible default.
            this.isVisible = isVisible;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Returns the internal id name of the tab
        /// </summary>
        public string Id
        {
            get { return this.id; }
        }

        /// <summary>
        /// Returns the name to show to the user
        /// </summary>
        public string Name
        {
            get { return this.name; }
        }

        /// <summary>
        /// Returns the translated name to show to the user
        /// </summary>
        public string TranslatedName
        {
            get { return this.translatedName; }
        }

        /// <summary>
        /// Returns if the tab is visible or not
        /// </summary>
        public bool IsVisible
        {
            get { return this.isVisible; }
        }
        #endregion
    }
}
