using System;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using MarketManager.Ui.Look.Controls;
using System.ComponentModel;
using System.Drawing;
using System.Collections.Generic;

namespace MarketManager.Ui.Frame.Controls
{
    /// <summary>
    /// Shows a query box that closes itself after a number of seconds.
    /// </summary>
    static class TimedMessageBox
    {
        #region Private TimerForm class
        [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable"), SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly"), SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        private class TimerForm : Form
        {
            // declare class members
            private Timer timer = new Timer();

            /// <summary> 
            /// Required designer variable.
            /// </summary>
            private System.ComponentModel.IContainer components = null;

            // constructors
            public TimerForm()
            {
                InitializeComponent();
            }

            /// <summary>
            /// The interval is in milliseconds. The timer starts here, so the countdown begins
            /// before the dialog is shown.
            /// </summary>
            public TimerForm(int interval)
                : this()
            {
                // set timer interval, initialize and start
                timer.Tick += new EventHandler(timer_Tick);
                // WinForms Timer rejects values below 1, so an interval of 0 or less throws.
                timer.Interval = interval;
                timer.Start();
            }

            // Timer.Tick handler - close the form
            private void timer_Tick(System.Object sender, EventArgs e)
            {
                // Tick runs on the UI thread while the modal dialog is open. Closing the owner
                // form ends the dialog.
                Close();
                this.Dispose();
            }

            #region Windows Form Designer generated code

            /// <summary> 
            /// Clean up any resources being used.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                if (disposing && components != null)
                {
                    components.Dispose();
                }
                base.Dispose(disposing);
            }

            /// <summary>
            /// Required method for Designer support - do not modify 
            /// the contents of this method with the code editor.
            /// </summary>
            private void InitializeComponent()
            {
                this.components = new System.ComponentModel.Container();
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
                this.Text = "TimedMessageBox";
            }

            #endregion
        }
        #endregion

        /// <summary>
        /// This method will get the result of the Dialog or if the timer runs out.
        /// </summary>
        /// <param name="text">The text that will be shown in the MessageBox</param>
        /// <param name="buttons">Which Buttons should be shown on the dialog</param>
        /// <param name="interval">the interval in seconds after which the MessageBox closes automatically</param>
        /// <returns>The result of the dialog.</returns>
        public static DialogResult Show(String text,
            ICollection<CustomButtonDefinition> buttons, int interval)
        {
            // Seconds are converted to milliseconds, e.g. 5 gives 5000. Values above 2147483
            // overflow int. The form is the dialog owner and is disposed on return.
            using (TimerForm woof = new TimerForm(interval * 1000))
            {
                // return the dialog result value
                return ThemeMessageBox.ShowQuery(woof, text, buttons);
            }
        }
    }
}
