/*
 * An abstract SplitContainer base that creates one Infragistics expandable group box and one check
 * editor for each instance. It exposes both through read-only properties, along with a settable
 * header flag. This class itself never places them in its panels or reads the flag.
 */
namespace MarketManager.Ui.Look.Controls
{
    #region Directives

    using System.Windows.Forms;

    using Infragistics.Win;
    using Infragistics.Win.Misc;
    
    #endregion

    public abstract class RtsGroupBoxBase : SplitContainer
    {
        /// <summary>
        /// The fields are protected, so a subclass may replace an instance. The public getters
        /// return whatever the field holds at that moment.
        /// </summary>
        protected UltraExpandableGroupBox innerGroupBox = new UltraExpandableGroupBox();
        protected Infragistics.Win.UltraWinEditors.UltraCheckEditor checkBox = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
        /// <summary>
        /// Defaults to false until a caller sets IsHeaderGroupBox.
        /// </summary>
        protected bool isHeaderGroupBox = false;

        public UltraExpandableGroupBox InnerGroupBox
        {
            get { return this.innerGroupBox; }
        }

        public Infragistics.Win.UltraWinEditors.UltraCheckEditor UltraCheckEditor
        {
            get { return this.checkBox; }
        }

        public bool IsHeaderGroupBox
        {
            get { return this.isHeaderGroupBox; }
            set { this.isHeaderGroupBox = value; }
        }

        /// <summary>
        /// Protected, so only subclasses can construct it.
        /// </summary>
        protected RtsGroupBoxBase()
            : base()
        {
        }
    }
}
