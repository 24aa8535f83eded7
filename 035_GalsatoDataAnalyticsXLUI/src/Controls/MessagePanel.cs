/*
 * Hosts a message list with four check boxes that filter it by message type and a button that
 * clears it. Initialize must be called after construction: it enables the boxes, loads their
 * states from the add-in settings, passes this panel to the list control's Init and only then
 * hooks the CheckedChanged handlers. After that, each toggle goes through the matching Show
 * property, which raises MessageLevelChangedEvent with the combined MessagesOfType flags, and the
 * handler then saves the setting and writes the settings out. Dispose unhooks those handlers
 * before disposing the list control.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Galsato.DataAnalyticsXL.UI.Data;
using Galsato.DataAnalyticsXL.UI.Interfaces;

namespace Galsato.DataAnalyticsXL.UI.Controls
{
    public partial class MessagePanel : UserControl, IMessageControl
    {
        #region MembersAndProperties

        /// <summary>
        /// Subscribers receive the flags of every currently checked type, not only the type that
        /// changed.
        /// </summary>
        public delegate void MessagesLevelChanged(MessageType messagesOfType);

        /// <summary>
        /// Becomes true only at the end of Initialize and is read through Initialized.
        /// </summary>
        private bool initialized;

        public MessagePanel()
        {
            InitializeComponent();
        }


        public void Initialize()
        {

            cbError.Enabled = true;
            cbNormal.Enabled = true;
            cbImportant.Enabled = true;
            cbWarning.Enabled = true;

            // Each setting defaults to true when nothing is stored, so every type is shown on
            // first use. The handlers are not attached yet, so these assignments neither save
            // settings nor reach the check box handlers.
            cbError.Checked = ExcelAddin.Instance.LoadBoolSetting("SHOW_MSG_ERROR", true);
            cbNormal.Checked = ExcelAddin.Instance.LoadBoolSetting("SHOW_MSG_NORMAL", true);
            cbImportant.Checked = ExcelAddin.Instance.LoadBoolSetting("SHOW_MSG_IMPORTANT", true);
            cbWarning.Checked = ExcelAddin.Instance.LoadBoolSetting("SHOW_MSG_WARNING", true);

            if(messageListControl != null){
                messageListControl.Init(this);
            }
			
			// Attaching the handlers after the boxes are loaded keeps startup from writing back
			// the values it just read.
			AppendEventHandler();
            initialized = true;
        }

        private void AppendEventHandler()
        {
            cbError.CheckedChanged += cbError_CheckedChanged;
            cbNormal.CheckedChanged += cbNormal_CheckedChanged;
            cbImportant.CheckedChanged += cbImportant_CheckedChanged;
            cbWarning.CheckedChanged += cbWarning_CheckedChanged;
        }

        private void RemoveEventHandler()
        {
            cbError.CheckedChanged -= cbError_CheckedChanged;
            cbNormal.CheckedChanged -= cbNormal_CheckedChanged;
            cbImportant.CheckedChanged -= cbImportant_CheckedChanged;
            cbWarning.CheckedChanged -= cbWarning_CheckedChanged;
        }

        [Category("Layout"), Browsable(true)]
        public bool ShowNormal
        {
            get { return cbNormal.Checked; }
            // The event is raised on every set, even when the value is unchanged, and its flags
            // are rebuilt from all four boxes.
            set
            {
                cbNormal.Checked = value;
                if (MessageLevelChangedEvent != null)
                {
                    MessageLevelChangedEvent(MessagesOfType);
                }
            }
        }

        [Category("Layout"), Browsable(true)]
        public bool ShowWarnings
        {
            get { return cbWarning.Checked; }
            set
            {
                cbWarning.Checked = value;
                if (MessageLevelChangedEvent != null)
                {
                    MessageLevelChangedEvent(MessagesOfType);
                }
            }
        }

        [Category("Layout"), Browsable(true)]
        public bool ShowErrors
        {
            get { return cbError.Checked; }
            set
            {
                cbError.Checked = value;
                if (MessageLevelChangedEvent != null)
                {
                    MessageLevelChangedEvent(MessagesOfType);
                }
            }
        }

        [Category("Layout"), Browsable(true)]
        public bool ShowImportant
        {
            get { return cbImportant.Checked; }
            set
            {
                cbImportant.Checked = value;
                if (MessageLevelChangedEvent != null)
                {
                    MessageLevelChangedEvent(MessagesOfType);
                }
            }
        }


        /// <summary>
        /// Raised from the Show property setters, so it also fires when code sets those properties
        /// directly, not only when the user clicks.
        /// </summary>
        public event MessagesLevelChanged MessageLevelChangedEvent;

        #endregion

        #region Methods

        /// <summary>
        /// Funciton to add a message to the panel 
        /// </summary>
        /// <param name="message">messge to be added</param>
        public void AddMessage(StatusMessage message)
        {
            // Forwards to the list control. That field is set to null in Dispose, so this call
            // only works before disposal.
            messageListControl.AddMessage(message);
        }

        #endregion

        #region Properties
        #endregion

        #region EventHandlers

        #region Button EventHandler

        private void btClear_Click(object sender, EventArgs e)
        {
            // Clears only the list. The check boxes and the stored settings stay as they are.
            messageListControl.ClearMessages();
        }

        #endregion

        #region ComboBox EventHandler

        #endregion

        #region Checkbox EventHandler

        /// <summary>
        /// Going through ShowErrors raises MessageLevelChangedEvent first. The value is then saved
        /// under the key that Initialize reads, and Settings.Write runs on every toggle.
        /// </summary>
        private void cbError_CheckedChanged(object sender, EventArgs e)
        {
            ShowErrors = cbError.Checked;
            ExcelAddin.Instance.SaveSetting("SHOW_MSG_ERROR", ShowErrors);
            ExcelAddin.Instance.Settings.Write();
        }
 
        private void cbImportant_CheckedChanged(object sender, EventArgs e)
        {
            ShowImportant = cbImportant.Checked;
            ExcelAddin.Instance.SaveSetting("SHOW_MSG_IMPORTANT", ShowImportant);
            ExcelAddin.Instance.Settings.Write();
        }

        private void cbWarning_CheckedChanged(object sender, EventArgs e)
        {
            ShowWarnings = cbWarning.Checked;
            ExcelAddin.Instance.SaveSetting("SHOW_MSG_WARNING", ShowWarnings);
            ExcelAddin.Instance.Settings.Write();
        }

        private void cbNormal_CheckedChanged(object sender, EventArgs e)
        {
            ShowNormal = cbNormal.Checked;
            ExcelAddin.Instance.SaveSetting("SHOW_MSG_NORMAL", ShowNormal);
            ExcelAddin.Instance.Settings.Write();
        }
        #endregion

        #endregion

        #region Infrastructure & Utils

        #region Propeties
        /// <summary>
        /// Builds the filter by OR-ing the flag of each checked box. For example, with Normal and
        /// Error checked the result is Normal | Error, and with no box checked it is
        /// MessageType.None.
        /// </summary>
        internal MessageType MessagesOfType
        {
            get
            {
                var messageTypes = MessageType.None;
                if (cbNormal.Checked) messageTypes |= MessageType.Normal;
                if (cbWarning.Checked) messageTypes |= MessageType.Warning;
                if (cbImportant.Checked) messageTypes |= MessageType.Important;
                if (cbError.Checked) messageTypes |= MessageType.Error;
                return messageTypes;
            }
        }

        /// <summary>
        /// Lets callers check whether Initialize has run.
        /// </summary>
        public bool Initialized
        {
            get { return initialized; }
        }

        #endregion

        #region Methods

        #endregion

        #region Cleanup

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // After this, later check box changes no longer save or write settings.
                RemoveEventHandler();

                //try to clean up as much eventhandler as possible
                messageListControl.Dispose();
                // After this line, AddMessage and the clear button can no longer reach a list.
                messageListControl = null;

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #endregion



    }
}
