/*
 * Hosts a caller's configuration UserControl in a themed modal dialog. The static
 * ShowConfigControl overloads all lead into ShowConfigControlInternal. It builds a dialog, docks
 * the control and its buttons, applies the current appearance and shows the dialog modally.
 * Afterwards it detaches the control before disposing the dialog, so the caller keeps its control.
 * While the dialog is shown, button clicks and checkbox changes in the bottom panel are forwarded
 * to the control, and a button that carries a DialogResult closes the dialog. The dialog sizes
 * itself around the control using the frame's border width and title height, each read once by
 * reflection from the form manager.
 */
using System;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using MarketManager.Core;

using Infragistics.Win;
using Infragistics.Win.UltraWinForm;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.Drawing.Design;

using System.IO.Compression;


using MarketManager.Ui.Scrolling;


namespace MarketManager.Ui.Look.Controls
{
    public class ThemeDialog : ThemeFormBase
    {
        /// <summary>
        /// The signature of the callback handed to hosted controls that want the dialog's content
        /// appearance applied to controls they create themselves.
        /// </summary>
        public delegate void RemoteApplyAppearanceDelegate(Control control);

        #region Properties

        private IConfigDialogControl configurationControl;
        private ThemeManagerHelper themeManagerHelper;
        /// <summary>
        /// Holds the appearance that AppearanceChanged last applied to the hosted control;
        /// RemoteApplyAppearance reuses it.
        /// </summary>
        private DialogConfigAppearance dialogApprance;

        /// <summary>
        /// Represents configuration UserControl in confiuration dialog
        /// </summary>
        public IConfigDialogControl ConfigurationControl
        {
            get { return configurationControl; }
            // Adding the control to the scrollable panel's client area with TabIndex 0 makes it
            // the first tab stop. Assigning null does not remove the old control, which is why
            // ResetConfigControl removes it before clearing this property.
            private set
            {
                configurationControl = value;
                if (value != null)
                {
                    configControlPanel.ClientArea.Controls.Add((UserControl)value);
                    ((UserControl)value).TabIndex = 0;
                }
            }
        }

        private int FormBorderWidth
        {
            get
            {
                // -1 marks the value as not read yet. The first read fetches the library's
                // non-public rounded border width by reflection and caches it, falling back to 8
                // when that fails.
                if (formBorderWidth < 0)
                {
                    try
                    {
                        PropertyInfo prop = typeof(UltraFormManager).GetProperty("RoundedFormBorderWidth", BindingFlags.NonPublic | BindingFlags.Instance);
                        formBorderWidth = (int)prop.GetValue(ultraFormManager, null);
                    }
                    catch (Exception)
                    {
                        AppUtils.Logger.Info("ThemeDialog.FormBorderWidth: Fehler bei Ermittlung der Rahmenbreite.");
                        formBorderWidth = 8;
                    }
                }

                return formBorderWidth;
            }
        }

        private int FormTitleHeight
        {
            get
            {
                // The title height is the height of the caption container's client rectangle,
                // reached through two non-public properties. On any failure 31 is used instead,
                // and the result is cached the same way as the border width.
                if (formTitleHeight < 0)
                {
                    try
                    {
                        PropertyInfo prop = typeof(Infragistics.Win.UltraWinForm.FormStyleSettings).GetProperty("CaptionContainer", BindingFlags.NonPublic | BindingFlags.Instance);
                        object captionContainer = prop.GetValue(ultraFormManager.FormStyleSettings, null);

                        prop = typeof(UltraFormDockArea).GetProperty("ClientAreaRect", BindingFlags.NonPublic | BindingFlags.Instance);
                        formTitleHeight = ((Rectangle)prop.GetValue(captionContainer, null)).Height;
                    }
                    catch (Exception)
                    {
                        AppUtils.Logger.Info("ThemeDialog.FormBorderWidth: Fehler bei Ermittlung der Rahmenbreite.");
                        formTitleHeight = 31;
                    }
                }

                return formTitleHeight;
            }
        }
        #endregion

        #region Fields
        private int formBorderWidth = -1;
        private int formTitleHeight = -1;
        private IContainer components = null;
        private ScrollableUltraPanel configControlPanel;
        private ButtonPanel layoutPanel;
        #endregion
        #region Constructors
        /// <summary>
        /// Only derived classes, this assembly and the static Show methods can create a dialog. The
        /// helper gets AppearanceChanged as its callback for applying appearance changes.
        /// </summary>
        protected internal ThemeDialog()
            : base()
        {
            this.InitializeComponent();
            this.TopLevel = true;

            if (themeManagerHelper == null) themeManagerHelper = new ThemeManagerHelper(new ThemeManagerHelper.ApplyAppearanceChangesDelegate(AppearanceChanged));
        }

        /// <summary>
        /// This static handler is shared by every dialog. It finds its dialog through the resized
        /// control's ParentForm and refits it, so a control that changes size at run time also
        /// resizes the dialog.
        /// </summary>
        private static void ThemeDialog_SizeChanged(object sender, EventArgs e)
        {
            UserControl configControl = sender as UserControl;
            if (configControl != null)
            {
                ThemeDialog dialog = configControl.ParentForm as ThemeDialog;
                if (dialog != null)
                {
                    dialog.FitSize();
                }
            }
        }

        private void layoutPanel_CheckedChanged(object sender, EventArgs e)
        {
            if (configurationControl != null) configurationControl.CheckChanged(layoutPanel.Checked);
        }

        private void layoutPanel_CustomButtonClicked(object sender, CustomButtonClickedEventArgs e)
        {
            if (configurationControl != null)
            {
                configurationControl.ButtonClicked(e.CustomButtonDefinition.Id);
                // Setting DialogResult on a modal form closes it, so only buttons that carry a
                // result end the dialog; other buttons just notify the control.
                if (e.CustomButtonDefinition.Result != DialogResult.None)
                {
                    this.DialogResult = e.CustomButtonDefinition.Result;
                }
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // The result is cleared when the dialog is shown so it starts without one; after that,
            // a control that implements IConfigDialogControlShown gets its BeforeDisplay call.
            this.DialogResult = DialogResult.None;
            if (this.ConfigurationControl is IConfigDialogControlShown)
            {
                ((IConfigDialogControlShown)this.ConfigurationControl).BeforeDisplay();
            }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            this.FitSize(); // to upsize if neccessary

            // Centering comes after fitting, so it uses the final size.
            CenterToScreen();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
                if (this.themeManagerHelper != null)
                {
                    this.themeManagerHelper.Dispose();
                }
            }

            base.Dispose(disposing);
        }
        #endregion

        #region Methods

        public static DialogConfigAppearance ConfigAppearance
        {
            get { return MainUi.Instance.ThemeManager.AppearanceManager.GetAppearance<DialogConfigAppearance>(); }
        }

        public static DialogContentAppearance ContentAppearance
        {
            get { return MainUi.Instance.ThemeManager.AppearanceManager.GetAppearance<DialogContentAppearance>(); }
        }

        /// <summary>
        /// Lets a hosted control fetch an image through its dialog's helper. It throws
        /// ArgumentException when the control's ParentForm is not a ThemeDialog, for example before
        /// the control has been placed in one.
        /// </summary>
        public static Image GetImage<T>(T requestingControl, ImageId imageId)
            where T : UserControl, IConfigDialogControl
        {
            ThemeDialog dialog = requestingControl.ParentForm as ThemeDialog;
            if (dialog != null)
            {
                return dialog.themeManagerHelper.GetImage(imageId);
            }
            else // Parent is no ThemeDialog
            {
                throw new ArgumentException("requestingControl is not child of ThemeDialog", "requestingControl");
            }
        }

        /// <summary>
        /// The two overloads that take checkBoxText show the panel's checkbox with that text and
        /// initial state; the others hide it. An empty title falls back to a translated default
        /// title.
        /// </summary>
        public static DialogResult ShowConfigControl<T>(T configurationControl, string checkBoxText, bool initialyChecked) where T : UserControl, IConfigDialogControl
        {
            return ThemeDialog.ShowConfigControlInternal<T>(configurationControl, string.Empty, true, checkBoxText, initialyChecked);
        }

        public static DialogResult ShowConfigControl<T>(T configurationControl, string title, string checkBoxText, bool initialyChecked) where T : UserControl, IConfigDialogControl
        {
            return ThemeDialog.ShowConfigControlInternal<T>(configurationControl, title, true, checkBoxText, initialyChecked);
        }

        public static DialogResult ShowConfigControl<T>(T configurationControl) where T : UserControl, IConfigDialogControl
        {
            return ThemeDialog.ShowConfigControlInternal<T>(configurationControl, string.Empty, false, string.Empty, false);
        }

        public static DialogResult ShowConfigControl<T>(T configurationControl, string title) where T : UserControl, IConfigDialogControl
        {
            return ThemeDialog.ShowConfigControlInternal<T>(configurationControl, title, false, string.Empty, false);
        }

        private static DialogResult ShowConfigControlInternal<T>(T configurationControl, string title, bool showCheckBox, string checkBoxText, bool initialyChecked) where T : UserControl, IConfigDialogControl
        {

            ThemeDialog dialog = new ThemeDialog();
            {
                // The control must be attached first, because the buttons come from its
                // ButtonCollection and AppearanceChanged styles it.
                dialog.ConfigurationControl = configurationControl;
                if (configurationControl is IConfigDialogControlAppearanceDelegate)
                {
                    // add event handler to remote apply appearance to config control
                    ((IConfigDialogControlAppearanceDelegate)configurationControl).RemoteApplyAppearanceCallback = new RemoteApplyAppearanceDelegate(dialog.RemoteApplyAppearance);
                }
                dialog.layoutPanel.AddButtons(dialog.ConfigurationControl.ButtonCollection);
                // Applies the current appearance once directly, without waiting for a change
                // notification.
                if (dialog.themeManagerHelper != null) dialog.AppearanceChanged(dialog.themeManagerHelper);
                if (showCheckBox) dialog.layoutPanel.SetCheckBox(true, checkBoxText, initialyChecked);
            }

            if (String.IsNullOrEmpty(title))
            {
                dialog.Text = Translator.Translation("UNIVERSAL.Konfiguration");
            }
            else
            {
                dialog.Text = title;
            }

            ((UserControl)dialog.ConfigurationControl).SizeChanged += new EventHandler(ThemeDialog_SizeChanged);

            DialogResult result;
            try
            {
                // The key-up message filter is paused for the modal loop and restarted in finally,
                // so it restarts even if ShowDialog throws.
                MainUi.Instance.StopMessageFilterWmKeyup();

                result = dialog.ShowDialog();
            }
            finally
            {
                MainUi.Instance.RestartMessageFilterWmKeyup();
            }

            // The result is taken and the control is detached before Dispose, because disposing a
            // form disposes its child controls and the caller still owns this one.
            dialog.ResetConfigControl();
            dialog.Dispose();

            return result;
        }

        /// <summary>
        /// Applies the frame appearance to the dialog and the button panel. It then applies the
        /// config appearance to the hosted control, unless the control implements IThemeMyself. The
        /// button panel's background is set to transparent at the end.
        /// </summary>
        protected void AppearanceChanged(ThemeManagerHelper helper)
        {
            ConfigFormFrameAppearance appearance = helper.AppearanceManager.GetAppearance<ConfigFormFrameAppearance>();

            AppearanceUtil.ApplyAppearance(this, appearance, false);
            AppearanceUtil.ApplyAppearance(this.layoutPanel, appearance, true);
            if (this.ConfigurationControl != null && !(this.ConfigurationControl is IThemeMyself))
            {
                this.dialogApprance = ConfigAppearance;
                AppearanceUtil.ApplyAppearance((UserControl)this.ConfigurationControl, this.dialogApprance, true);
            }

            this.layoutPanel.BackColor = Color.Transparent;
        }

        /// <summary>
        /// This is the callback target: it applies the stored config appearance to any control that
        /// a hosted control passes in.
        /// </summary>
        private void RemoteApplyAppearance(Control control)
        {
            AppearanceUtil.ApplyAppearance(control, this.dialogApprance, true);
        }


        /// <summary>
        /// Remove ConfigurationControl handling and cleanup
        /// </summary>
        public void ResetConfigControl()
        {
            // Undoes what ShowConfigControlInternal set up: the appearance callback, the size
            // handler, panel membership, buttons, accept and cancel buttons, and the title.
            // Removing the handler with a newly created delegate works, because delegates to the
            // same static method compare equal.
            if (this.configurationControl is IConfigDialogControlAppearanceDelegate)
            {
                // remove event handler
                ((IConfigDialogControlAppearanceDelegate)configurationControl).RemoteApplyAppearanceCallback = null;
            }

            ((Control)ConfigurationControl).SizeChanged -= new EventHandler(ThemeDialog_SizeChanged);
            configControlPanel.ClientArea.Controls.Remove((Control)ConfigurationControl);
            ConfigurationControl = null;

            this.layoutPanel.ClearLayoutArea();

            this.AcceptButton = null;
            this.CancelButton = null;

            this.Text = string.Empty;
        }

        /// <summary>
        /// Sizes the form around the control: a border on both sides horizontally, and the title,
        /// button panel and one border vertically. Example: a 400×300 control, a 30-pixel button
        /// panel and the fallback values 8 and 31 give 416 × 369.
        /// </summary>
        private void FitSize()
        {
            if (ConfigurationControl != null)
            {
                this.Width = ((UserControl)ConfigurationControl).Width + FormBorderWidth * 2;
                this.Height = ((UserControl)ConfigurationControl).Height + this.layoutPanel.Height + FormTitleHeight + FormBorderWidth;
            }
        }

        #endregion

        #region Designer

        /// <summary>
        /// In the designer layout, the button panel docks at the bottom inside the scrollable
        /// panel's client area, the same area the hosted control is added to, and both panel events
        /// are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.configControlPanel = new ScrollableUltraPanel();
            this.layoutPanel = new ButtonPanel();
            this.configControlPanel.ClientArea.SuspendLayout();
            this.configControlPanel.SuspendLayout();
            this.layoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // configControlPanel
            // 
            this.configControlPanel.ClientArea.Controls.Add(this.layoutPanel);
            this.configControlPanel.Dock = DockStyle.Fill;
            this.configControlPanel.Location = new Point(4, 27);
            this.configControlPanel.Name = "configControlPanel";
            this.configControlPanel.Size = new Size(242, 89);
            this.configControlPanel.TabIndex = 0;
            // 
            // layoutPanel
            // 
            this.layoutPanel.Dock = DockStyle.Bottom;
            this.layoutPanel.Location = new Point(0, 52);
            this.layoutPanel.Name = "layoutPanel";
            this.layoutPanel.Size = new Size(242, 30);
            this.layoutPanel.TabIndex = 1;
            this.layoutPanel.CustomButtonClicked += new EventHandler<CustomButtonClickedEventArgs>(this.layoutPanel_CustomButtonClicked);
            this.layoutPanel.CheckedChanged += new EventHandler(this.layoutPanel_CheckedChanged);
            // 
            // ThemeDialog
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(250, 120);
            this.Controls.Add(this.configControlPanel);
            this.MinimumSize = new Size(250, 120);
            this.Name = "ThemeDialog";
            this.Controls.SetChildIndex(this.configControlPanel, 0);
            this.configControlPanel.ClientArea.ResumeLayout(false);
            this.configControlPanel.ResumeLayout(false);
            this.layoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

    }

}
