/*
 * A DataObject that carries a PageToOpen string and always reports its create-control value as
 * valid.
 */
namespace MarketManager.Ui
{
    public class GalsatoPageDataObject : DataObject
    {
        #region Private Members

        private string m_pageToOpen;

        #endregion // Private Members

        #region Public Properties

        public string PageToOpen
        {
            get
            {
                return this.m_pageToOpen;
            }
            set
            {
                this.m_pageToOpen = value;
            }
        }

        /// <summary>
        /// This is true whatever PageToOpen holds, including null or empty.
        /// </summary>
        public override bool HasValidCreateControlValue
        {
            get 
            {
                return true;
            }
        }

        #endregion // Public Properties
    }
}
