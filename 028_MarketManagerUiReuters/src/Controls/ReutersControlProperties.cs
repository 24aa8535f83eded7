/*
 * Serializable settings for one Reuters window: the RIC it shows, its toolbar visibility and
 * general window state. The style and content appearance types are fixed through the generic base
 * class. Changing ToolbarVisible raises ToolBarVisisbleChanged so listeners can show or hide the
 * toolbar.
 */
namespace MarketManager.Ui.Reuters.Controls
{
    #region Using Directives

    using System;
    using System.Text;

    using MarketManager.Core;
    using MarketManager.Data;
    using MarketManager.Ui.Look;
    using MarketManager.Ui.Quotelist;
    using MarketManager.Ui.Reporting;
    using MarketManager.Ui.Reuters.Appearance;
    using MarketManager.Ui.Style;


    #endregion Using Directives

    [Serializable]
    public class ReutersControlProperties : SerializablePropertiesWithStyle<ReutersPageContentAppearance, EmptyConfigAppearance, ReutersControlStyle>, IControlProperties
    {
        /// <summary>
        /// Raised only when ToolbarVisible actually changes value, and carries the new value.
        /// </summary>
        public event EventHandler<ToolBarVisisbleChangedEventArgs>  ToolBarVisisbleChanged;

        protected virtual void OnToolBarVisisbleChanged()
        {
            // Without subscribers the event is null, so this check prevents a
            // NullReferenceException.
            if (this.ToolBarVisisbleChanged != null)
            {
                this.ToolBarVisisbleChanged(this, new ToolBarVisisbleChangedEventArgs(this.toolbarVisible));
            }
        }
        
        #region Variables

        /// <summary>
        /// Created at construction so the getter never returns null unless a caller assigns null.
        /// </summary>
        private ControlProperties controlProperties = new ControlProperties();
        private string ric;
        /// <summary>
        /// Defaults to true, so a new window shows its toolbar until told otherwise.
        /// </summary>
        private bool toolbarVisible = true;
        #endregion Variables

        #region Constructor

        public ReutersControlProperties()
        {
            // The start RIC comes from application settings, with a built-in page used when the
            // key is missing.
            this.ric = AppUtils.Settings.GetString("REUTERS_CONTROL_START_RIC", "DE/MENU01");
        }

        #endregion Constructor

        #region Properties

        public string Ric
        {
            get { return this.ric; }
            set { this.ric = value; }
        }

        /// <summary>
        /// The window's scroll offsets, bounds and container state.
        /// </summary>
        public ControlProperties ControlProperties
        {
            get { return this.controlProperties; }
            set { this.controlProperties = value; }
        }

        public bool ToolbarVisible
        {
            get { return this.toolbarVisible; }
            set
            {
                // Assigning the current value again does nothing and raises no event.
                if (this.toolbarVisible != value)
                {
                    this.toolbarVisible = value;
                    this.OnToolBarVisisbleChanged();
                }
            }
        }

        #endregion Properties
    }
}
