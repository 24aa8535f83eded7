/*
 * Holds one true/false value for a dynamic dialog entry, identified by an id and shown under a
 * display name. The second constructor looks that name up in the translation table, using the id
 * itself as the key.
 */
using MarketManager.Core;

namespace MarketManager.Ui.Matrix.DynamicDialogs
{
    /// <summary>
    /// Bool type element in DynamicDialog
    /// </summary>

    public class DynamicBoolElement : DynamicElement
    {
        #region Members

        private bool value = false;

        #endregion

        #region Public properties

        /// <summary>
        /// Plain get and set, with no validation or change notification.
        /// </summary>
        public bool Value
        {
            get { return value; }
            set { this.value = value; }
        }

        #endregion

        #region Constructors

        public DynamicBoolElement(string id, string displayName, bool value)
            : base(id, displayName)
        {
            this.value = value;
        }

        public DynamicBoolElement(string id, bool value)
            : base(id, AppUtils.Translations[id])
        {
            this.value = value;
        }

        #endregion
    }
}
