/*
 * Wraps this user control in a DialogForm that is created on first use by Show, ShowDialog or a
 * subclass reading ParentDialogForm. From then on the form's title follows Text, closing the form
 * runs the virtual Close hook, and disposing the control also disposes the form.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MarketManager.Ui {
    public class DialogFormControl : UserControl {

        protected DialogForm parentDialogForm = null;
        private string text = "";

        public override string Text {
            get { return text; }
            set {
                text = value;
                if (parentDialogForm != null) {
                    parentDialogForm.Text = text;
                }
            }
        }
        public DialogFormControl() {
        }

        /// <summary>
        /// The form is sized so that its client area matches this control. For example, a form of
        /// 300x200 with a display area of 284x161 gives offsets of 16 and 39, so a 400x300 control
        /// gets a 416x339 form.
        /// </summary>
        protected DialogForm ParentDialogForm {
            get {
                if (parentDialogForm == null) {
                    parentDialogForm = new DialogForm();
                    parentDialogForm.Text = this.text;
                    // dialog grösse optimieren, damit kein horizontal scrollbalken auftaucht
                    int verticalOffset = parentDialogForm.Size.Height - parentDialogForm.DisplayRectangle.Height;
                    int horizontalOffset = parentDialogForm.Size.Width - parentDialogForm.DisplayRectangle.Width;
                    parentDialogForm.Size = new System.Drawing.Size(this.Size.Width + horizontalOffset, this.Size.Height + verticalOffset);
                    parentDialogForm.Controls.Add(this);
                    parentDialogForm.FormClosing += new FormClosingEventHandler(ParentDialogForm_FormClosing);
                }
                return parentDialogForm;
            }
        }

        /// <summary>
        /// Subclasses override Close to react when the user closes the dialog; the base version
        /// does nothing.
        /// </summary>
        private void ParentDialogForm_FormClosing(object sender, FormClosingEventArgs e) {
            Close();
        }

        public DialogResult ShowDialog() {
            return ParentDialogForm.ShowDialog();
        }

        protected virtual void Close() {

        }

        public void Show() {
            ParentDialogForm.Show();
        }

        /// <summary>
        /// The control is removed from the form before the form is disposed, so the form's own
        /// disposal does not also dispose this control as one of its children.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (parentDialogForm != null) {
                parentDialogForm.FormClosing -= new FormClosingEventHandler(ParentDialogForm_FormClosing);
                parentDialogForm.Controls.Remove(this);
                parentDialogForm.Dispose();
                parentDialogForm = null;
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.SuspendLayout();
            // 
            // DialogFormControl
            // 
            this.Name = "DialogFormControl";
            this.Load += new System.EventHandler(this.DialogFormControl_Load);
            this.ResumeLayout(false);
        }

        private void DialogFormControl_Load(object sender, EventArgs e) {

        }
    }
}
