/*
 * Hosts an auto-sizing label inside an instrument control, keeps the control's height equal to the
 * label's, and stores the text itself so it can push it back into the label whenever the label's
 * width changes. Clicks on the control or on the inner label go to the same handlers. A right
 * click opens the shared popup menu, and a double click opens a full quote, or news when Ctrl is
 * held, for the control's field lists.
 */
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;

using MarketManager.Data.Fields;
using MarketManager.Ui.Tools;


namespace MarketManager.Ui
{
    /// <summary>
    /// The tool event handler members are empty, so any popup menu item clicked for this control
    /// does nothing here.
    /// </summary>
    public class AdvertisementLabel : InstrumentControl, IToolEventHandler
    {
        #region members

        /// <summary>
        /// Key of the popup menu that MainUi shows on a right click.
        /// </summary>
        private const string popupMenu = "PM_OPEN_AS";

        /// <summary>
        /// Holds the text as last set through Text. It starts empty, so the label keeps its
        /// designer text "a" until Text is first assigned.
        /// </summary>
        private string text = string.Empty;

        #endregion members

        #region constructor

        public AdvertisementLabel()
        {
            InitializeComponent();

            MouseDown += new MouseEventHandler(Control_MouseDown);
            DoubleClick += new System.EventHandler(Control_DoubleClick);

            BackColorChanged += new System.EventHandler(this.AdvertisementLabel_BackColorChanged);

            // The label is wired through MouseClick, not MouseDown. A right click on the label
            // therefore opens the menu on release, but a right click on the bare control opens it
            // on press.
            ultraAutoSizingLabel1.MouseClick += new MouseEventHandler(Control_MouseDown);
            ultraAutoSizingLabel1.DoubleClick += new System.EventHandler(Control_DoubleClick);

            ultraAutoSizingLabel1.UseAppStyling = false;
            ultraAutoSizingLabel1.SizeChanged += new System.EventHandler(this.ultraAutoSizingLabel1_SizeChanged);
        }

        #endregion constructor

        #region properties

        /// <summary>
        /// The getter returns the stored copy, not the label's current Text.
        /// </summary>
        public string Text
        {
            get
            {
                return this.text;
            }
            set
            {
                this.text = value;
                this.ultraAutoSizingLabel1.Text = this.text;
            }
        }

        #endregion properties

        #region methods

        private void AdvertisementLabel_BackColorChanged(object sender, System.EventArgs e)
        {
            // Keeps the label's background the same as the control's whenever the control's
            // BackColor changes.
            this.ultraAutoSizingLabel1.Appearance.BackColor = this.BackColor;
        }

        /// <summary>
        /// Label width seen at the last size change. Because it starts at 0, the first real width
        /// causes the text to be assigned again.
        /// </summary>
        private int oldWidth = 0;

        private void ultraAutoSizingLabel1_SizeChanged(object sender, System.EventArgs e)
        {
            // The control follows the label's height and keeps its own width. For example, if the
            // label grows to 30 pixels high, a 317 by 22 control becomes 317 by 30.
            if (Size.Height != ultraAutoSizingLabel1.Height)
            {
                Size = new System.Drawing.Size(Size.Width, this.ultraAutoSizingLabel1.Size.Height);
            }

            // Only a change in width pushes the stored text into the label again; a change in
            // height alone skips this.
            if (this.ultraAutoSizingLabel1.Size.Width != oldWidth)
            {
                this.oldWidth = this.ultraAutoSizingLabel1.Size.Width;
                this.ultraAutoSizingLabel1.Text = this.text;
            }
        }

        private void Control_DoubleClick(object sender, System.EventArgs e)
        {
            DataObject dataObject = new DataObject();

            // With no fields in the lists, a double click does nothing.
            if (GetFieldLists().AllFields.Length > 0)
            {
                dataObject.SetFieldLists(GetFieldLists());

                // ModifierKeys is read twice, and the two tests are exact opposites, so one double
                // click opens exactly one view: FullQuote without Ctrl, News with it.
                if (!((Control.ModifierKeys & Keys.Control) == Keys.Control))
                {
                    MainUi.Instance.ShowControl(ControlType.FullQuote, dataObject);
                }
                if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
                {
                    MainUi.Instance.ShowControl(ControlType.News, dataObject);
                }
            }
        }

        private void Control_MouseDown(object sender, MouseEventArgs e)
        {
            // Only the right button opens the menu; other buttons are ignored.
            if (e.Button == MouseButtons.Right)
            {
                MainUi.Instance.ShowPopupMenu(popupMenu, this);
            }
        }

        /// <summary>
        /// Removes every handler the constructor attached before disposing the designer components
        /// and the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            this.BackColorChanged -= new System.EventHandler(this.AdvertisementLabel_BackColorChanged);
            this.MouseDown -= new MouseEventHandler(Control_MouseDown);
            this.DoubleClick -= new System.EventHandler(Control_DoubleClick);
            ultraAutoSizingLabel1.MouseClick -= new MouseEventHandler(Control_MouseDown);
            ultraAutoSizingLabel1.DoubleClick -= new System.EventHandler(Control_DoubleClick);
            ultraAutoSizingLabel1.SizeChanged -= new System.EventHandler(this.ultraAutoSizingLabel1_SizeChanged);

            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
        #endregion methods

        #region IToolEventHandler Members

        public void HandleToolClick(ToolbarsHelper.ToolClickEventArgs e)
        {
            // eventhandler for popup menu item
        }

        public void HandleBeforeToolDropdown(BeforeToolDropdownEventArgs e)
        {
            // eventhandler for popup menu before dropdown
        }

        public void HandleAfterToolCloseup(ToolDropdownEventArgs e)
        {
            // eventhandler for popup menu after dropdown is closed
        }

        public void HandleToolValueChanged(ToolEventArgs e)
        {
            // eventhandler for popup menu check item changed
        }

        /// <summary>
        /// Explicit interface member that reports the control's own IsDisposed.
        /// </summary>
        bool IToolEventHandler.IsDisposed
        {
            get
            {
                return this.IsDisposed;
            }
        }
        #endregion

        #region Component Designer generated code

        private UltraAutoSizingLabel ultraAutoSizingLabel1;

        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.ultraAutoSizingLabel1 = new UltraAutoSizingLabel(this.components);
            this.SuspendLayout();
            this.ultraAutoSizingLabel1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            appearance1.TextTrimming = Infragistics.Win.TextTrimming.EllipsisPath;
            this.ultraAutoSizingLabel1.Appearance = appearance1;
            this.ultraAutoSizingLabel1.BackColorInternal = System.Drawing.Color.White;
            this.ultraAutoSizingLabel1.Base64ImageData = null;
            this.ultraAutoSizingLabel1.Location = new System.Drawing.Point(0, 0);
            this.ultraAutoSizingLabel1.Name = "ultraAutoSizingLabel1";
            this.ultraAutoSizingLabel1.Padding = new System.Drawing.Size(2, 2);
            this.ultraAutoSizingLabel1.Size = new System.Drawing.Size(317, 15);
            this.ultraAutoSizingLabel1.TabIndex = 1;
            this.ultraAutoSizingLabel1.Text = "a";
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ultraAutoSizingLabel1);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "AdvertisementLabel";
            this.Size = new System.Drawing.Size(317, 22);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
