/*
 * Shows a contribution store's status as coloured lamps and lets the user start or stop
 * contribution. Assigning Store subscribes the control to the store's events and to its settings'
 * events, then paints the store's current state at once. After that, state-changed and processing
 * events repaint the lamps through ProcessStates and add the event to the message panel, while
 * settings events go only to the message panel. ProcessStates turns a StateType into six state
 * lamps plus the Start/Stop enabled flags, and a FailType into four fail lamps. Each lamp shows
 * the gray, green, red or blue image keyed in the designer's image list, and Dispose detaches
 * every handler from the store.
 */
#region Using...
using System.Windows.Forms;
using MarketManager.Data.Contribution.Controls.Interfaces;
using MarketManager.Data.Contribution.Core;
using MarketManager.Data.Contribution.Interfaces;
using System.Drawing;
using MarketManager.Data.Contribution.Settings;
#endregion

namespace MarketManager.Data.Contribution.Controls
{
    public partial class ContributionStatePanel : UserControl, IContributionControl
    {
        /// <summary>
        /// Set only through Store; the button handlers and Dispose read it, so Start and Stop need
        /// a store to be assigned first.
        /// </summary>
        private IContributionStore m_contributionStore;

        public ContributionStatePanel()
        {
            // Must run first, because it creates imageList1 and the picture boxes that the lines
            // below use.
            InitializeComponent();
            
            // All ten lamps start gray until a store is assigned and its state is painted; the
            // image list is looked up by the key names "gray", "green", "red" and "blue" that the
            // designer gives to indexes 0 to 3.
            IStopped.Image = imageList1.Images["gray"];
            IAvailable.Image = imageList1.Images["gray"];
            IUnavailable.Image = imageList1.Images["gray"];
            IInitialising.Image = imageList1.Images["gray"];
            ISingleValueError.Image = imageList1.Images["gray"];
            IInstrumentError.Image = imageList1.Images["gray"];
            IQuoteRequestError.Image = imageList1.Images["gray"];
            IContributeError.Image = imageList1.Images["gray"];
            IInitialStop.Image = imageList1.Images["gray"];
            IUserStop.Image = imageList1.Images["gray"];
        }

        public IContributionStore Store
        {
            get
            {
                return m_contributionStore;
            }
            set
            {
                // The field is set even when value is null, in which case nothing is subscribed or
                // painted.
                m_contributionStore = value;
                if (value != null)
                {
                    // Each handler is removed before it is added, so assigning the same store
                    // twice still leaves one subscription per event instead of two.
                    m_contributionStore.ConfigurationChangedEvent -= m_contributionStore_ConfigurationChangedEvent;
                    m_contributionStore.ConfigurationChangedEvent += m_contributionStore_ConfigurationChangedEvent;
                    m_contributionStore.ContributionStoreStatusChangedEvent -= m_contributionStore_ContributionStoreStatusChangedEvent;
                    m_contributionStore.ContributionStoreStatusChangedEvent += m_contributionStore_ContributionStoreStatusChangedEvent;
                    m_contributionStore.CoreContributionProcessingEvent -= m_contributionStore_CoreContributionProcessingEvent;
                    m_contributionStore.CoreContributionProcessingEvent += m_contributionStore_CoreContributionProcessingEvent;
                    m_contributionStore.CoreContributionStateChangedEvent -= m_contributionStore_CoreContributionStateChangedEvent;
                    m_contributionStore.CoreContributionStateChangedEvent += m_contributionStore_CoreContributionStateChangedEvent;
                    // The settings object's event is subscribed as well, so the store's Settings
                    // must not be null here.
                    m_contributionStore.Settings.SettingsEvent -= Settings_SettingsEvent;
                    m_contributionStore.Settings.SettingsEvent += Settings_SettingsEvent;
                    // Paints the store's current state and fail type straight away, so the lamps
                    // are right before the first event arrives.
                    ProcessStates(m_contributionStore.GetState(), m_contributionStore.GetFailState());
                }
            }
        }


        private void Settings_SettingsEvent(object sender, SetttingsEventArgs e)
        {
            // Settings events only add a message; they never change the lamps or buttons.
            ContributionMessagePanel1.Add(e);
        }

        void m_contributionStore_CoreContributionStateChangedEvent(object sender, CoreContributionStateChangedEventArgs e)
        {
            // A state change carries no fail type, so NotApplicable is passed, which turns all
            // four fail lamps gray.
            ProcessStates(e.Type, FailType.NotApplicable);
            ContributionMessagePanel1.Add(e);
        }

        void m_contributionStore_CoreContributionProcessingEvent(object sender, CoreContributionProcessingEventArgs e)
        {
            // Processing events carry both a state and a fail type, so both lamp groups can change
            // together.
            ProcessStates(e.State, e.Fail);
            ContributionMessagePanel1.Add(e);
        }

        void m_contributionStore_ContributionStoreStatusChangedEvent(object sender, ContributionStoreStatusChangedEventArgs e)
        {
            
        }

        void m_contributionStore_ConfigurationChangedEvent(object sender, ContributionStoreConfigurationChangedEventArgs e)
        {
           
        }

        /// <summary>
        /// Two separate if-chains: the first sets the six state lamps and both buttons from type,
        /// and the second sets the four fail lamps from failType. A value that matches no branch
        /// leaves its group as it was. For example, StoppedDueProcessingError with
        /// QuoteRequestCreationError gives IStopped red, IAvailable green and IQuoteRequestError
        /// red, with Start enabled and Stop disabled.
        /// </summary>
        private void ProcessStates(StateType type, FailType failType)
        {
            // During initialising only the initialising lamp is green, and both buttons are
            // disabled.
            if (type == StateType.Initialising)
            {
                IStopped.Image = imageList1.Images["gray"];
                IAvailable.Image = imageList1.Images["gray"];
                IUnavailable.Image = imageList1.Images["gray"];
                IInitialising.Image = imageList1.Images["green"];
                IInitialStop.Image = imageList1.Images["gray"];
                IUserStop.Image = imageList1.Images["gray"];
                B_START.Enabled = false;
                B_STOP.Enabled = false;
            }
            else
            if (type == StateType.Unavailable)
            {
                IStopped.Image = imageList1.Images["gray"];
                IAvailable.Image = imageList1.Images["gray"];
                // Unavailable is the only state that shows a red unavailable lamp, and both
                // buttons stay disabled.
                IUnavailable.Image = imageList1.Images["red"];
                IInitialising.Image = imageList1.Images["gray"];
                IInitialStop.Image = imageList1.Images["gray"];
                IUserStop.Image = imageList1.Images["gray"];
                B_START.Enabled = false;
                B_STOP.Enabled = false;
            }
            else
            if (type == StateType.Available)
            {
                IStopped.Image = imageList1.Images["gray"];
                IAvailable.Image = imageList1.Images["green"];
                IUnavailable.Image = imageList1.Images["gray"];
                IInitialising.Image = imageList1.Images["gray"];
                IInitialStop.Image = imageList1.Images["gray"];
                IUserStop.Image = imageList1.Images["gray"];

                B_START.Enabled = false;
                // Available is the only state that enables Stop, since contribution is running.
                B_STOP.Enabled = true;
            }
            else
            if (type == StateType.None)
            {
                // With state None every state lamp is gray and both buttons are disabled, the same
                // lamps as after construction.
                IStopped.Image = imageList1.Images["gray"];
                IAvailable.Image = imageList1.Images["gray"];
                IUnavailable.Image = imageList1.Images["gray"];
                IInitialising.Image = imageList1.Images["gray"];
                IInitialStop.Image = imageList1.Images["gray"];
                IUserStop.Image = imageList1.Images["gray"];
                B_START.Enabled = false;
                B_STOP.Enabled = false;
            }
            else
            if (type == StateType.StoppedDueProcessingError)
            {
                // The three stopped states keep IAvailable green, turn Start on and Stop off, and
                // light one lamp: red for a processing-error stop, blue for an initial stop, blue
                // for a user stop.
                IStopped.Image = imageList1.Images["red"];
                IAvailable.Image = imageList1.Images["green"];
                IUnavailable.Image = imageList1.Images["gray"];
                IInitialising.Image = imageList1.Images["gray"];
                IInitialStop.Image = imageList1.Images["gray"];
                IUserStop.Image = imageList1.Images["gray"];
                B_START.Enabled = true;
                B_STOP.Enabled = false;
            }
            else
            if (type == StateType.InitialStopped)
            {
                IStopped.Image = imageList1.Images["gray"];
                IAvailable.Image = imageList1.Images["green"];
                IUnavailable.Image = imageList1.Images["gray"];
                IInitialising.Image = imageList1.Images["gray"];
                IInitialStop.Image = imageList1.Images["blue"];
                IUserStop.Image = imageList1.Images["gray"];
                B_START.Enabled = true;
                B_STOP.Enabled = false;
            }
            else
            if (type == StateType.UserStop)
            {
                IStopped.Image = imageList1.Images["gray"];
                IAvailable.Image = imageList1.Images["green"];
                IUnavailable.Image = imageList1.Images["gray"];
                IInitialising.Image = imageList1.Images["gray"];
                IInitialStop.Image = imageList1.Images["gray"];
                IUserStop.Image = imageList1.Images["blue"];
                B_START.Enabled = true;
                B_STOP.Enabled = false;
            }

            // Fail Types...
            if (failType == FailType.InstrumentProcessingError)
            {
                ISingleValueError.Image = imageList1.Images["gray"];
                IInstrumentError.Image = imageList1.Images["red"];
                IQuoteRequestError.Image = imageList1.Images["gray"];
                IContributeError.Image = imageList1.Images["gray"];
                
            }
            else
            if (failType == FailType.QuoteRequestContributeOnSessionError)
            {
                ISingleValueError.Image = imageList1.Images["gray"];
                IInstrumentError.Image = imageList1.Images["gray"];
                IQuoteRequestError.Image = imageList1.Images["gray"];
                IContributeError.Image = imageList1.Images["red"];
                
            }
            else
            if (failType == FailType.QuoteRequestCreationError)
            {
                ISingleValueError.Image = imageList1.Images["gray"];
                IInstrumentError.Image = imageList1.Images["gray"];
                IQuoteRequestError.Image = imageList1.Images["red"];
                IContributeError.Image = imageList1.Images["gray"];
            }
            else
            if (failType == FailType.SingleValueProcessingError)
            {
                ISingleValueError.Image = imageList1.Images["red"];
                IInstrumentError.Image = imageList1.Images["gray"];
                IQuoteRequestError.Image = imageList1.Images["gray"];
                IContributeError.Image = imageList1.Images["gray"];
            }
            else
            if (failType == FailType.NotApplicable)
            {
                ISingleValueError.Image = imageList1.Images["gray"];
                IInstrumentError.Image = imageList1.Images["gray"];
                IQuoteRequestError.Image = imageList1.Images["gray"];
                IContributeError.Image = imageList1.Images["gray"];
            }


        }

        private void B_START_EnabledChanged(object sender, System.EventArgs e)
        {
            // Enabled Start shows a light-green to green gradient, and disabled shows light gray
            // to gray.
            if (B_START.Enabled)
            {
                B_START.Appearance.BackColor = Color.FromArgb(192, 255, 192);
                B_START.Appearance.BackColor2 = Color.Green;
            }
            else
            {
                B_START.Appearance.BackColor = Color.LightGray;
                B_START.Appearance.BackColor2 = Color.Gray;
            }
        }

        private void B_STOP_EnabledChanged(object sender, System.EventArgs e)
        {
            // Enabled Stop shows a light-red to maroon gradient, and disabled shows light gray to
            // gray.
            if (B_STOP.Enabled)
            {
                B_STOP.Appearance.BackColor = Color.FromArgb(255, 192, 192);
                B_STOP.Appearance.BackColor2 = Color.Maroon;
             }
            else
            {
                B_STOP.Appearance.BackColor = Color.LightGray;
                B_STOP.Appearance.BackColor2 = Color.Gray;
            }
        }

        private void B_START_Click_1(object sender, System.EventArgs e)
        {
            // The buttons are flipped right after the store call instead of waiting for a state
            // event; a later event that reaches ProcessStates sets both buttons again from the
            // reported state.
            m_contributionStore.StartContribution();
            B_STOP.Enabled = true;
            B_START.Enabled = false;
        }

        private void B_STOP_Click_1(object sender, System.EventArgs e)
        {
            // Same pattern as Start: Stop is disabled and Start enabled at once, and a later state
            // event can override them.
            m_contributionStore.StopContribution();
            B_STOP.Enabled = false;
            B_START.Enabled = true;
        }

        protected override void Dispose(bool disposing)
        {
            // components owns imageList1, because the designer created it with that container, so
            // disposing components also releases the lamp images.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // Detaching the handlers stops the store from holding a reference to this control and
            // calling it after disposal; this runs whatever the value of disposing.
            if (m_contributionStore != null)
            {
                m_contributionStore.ConfigurationChangedEvent -= m_contributionStore_ConfigurationChangedEvent;
                m_contributionStore.ContributionStoreStatusChangedEvent -= m_contributionStore_ContributionStoreStatusChangedEvent;
                m_contributionStore.CoreContributionProcessingEvent -= m_contributionStore_CoreContributionProcessingEvent;
                m_contributionStore.CoreContributionStateChangedEvent -= m_contributionStore_CoreContributionStateChangedEvent;
                m_contributionStore.Settings.SettingsEvent -= Settings_SettingsEvent;
            }
            
            base.Dispose(disposing);
        }
    }
}
