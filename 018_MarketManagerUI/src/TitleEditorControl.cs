/*
 * Pairs a caption label with an editor of type T that is created in the constructor. The editor
 * sits to the right of the label, and the control sizes itself to cover both. Size events keep
 * this layout: when the editor's size changes, the control is resized, and when the label's size
 * changes, the editor is moved. Setting an empty caption collapses the label, so the editor moves
 * to the left edge.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinSchedule;

using MarketManager.Ui.Look.Controls;


namespace MarketManager.Ui
{
    public class TitleEditorControl<T> : UserControl
      where T : Control, new()
    {
        /// <summary>
        /// Null until the constructor assigns the new T through the Control setter.
        /// </summary>
        private T editor = null;

        public TitleEditorControl()
        {
            InitializeComponent();
            themeLabel1.VisibleChanged += new EventHandler(ThemeLabel1_VisibleChanged);

            // This runs after InitializeComponent because the setter's layout code reads
            // themeLabel1.
            Control = new T();
        }

        public T Control
        {
            get { return editor; }
            private set
            {
                // Unhooks the size handler from the previous editor so it no longer resizes this
                // control.
                if(editor != null)
                {
                    editor.SizeChanged -= new EventHandler(Editor_SizeChanged);
                }

                editor = value;
                // Date editors get a fixed width of 85. Other editors keep their default width.
                if(editor is UltraDateTimeEditor || editor is UltraCalendarCombo)
                {
                    editor.Width = 85;
                }

                // Order matters: the editor is added and placed first, then hooked, then the
                // control is sized from the editor's final Right and Height.
                Controls.Add(editor);
                SetEditorLocation();

                editor.SizeChanged += new EventHandler(Editor_SizeChanged);
                SetControlSize();
            }
        }

        /// <summary>
        /// When the label becomes visible, it takes the editor's height and stops auto-sizing, so
        /// that height is kept and the caption is centered vertically.
        /// </summary>
        private void ThemeLabel1_VisibleChanged(object sender, EventArgs e)
        {
            if (themeLabel1.Visible)
            {
                themeLabel1.Height = editor.Height;
                themeLabel1.Appearance.TextVAlign = Infragistics.Win.VAlign.Middle;

                themeLabel1.AutoSize = false;
            }
        }

        private void Editor_SizeChanged(object sender, EventArgs e)
        {
            SetControlSize();
        }

        private void themeLabel1_SizeChanged(object sender, EventArgs e)
        {
            SetEditorLocation();
        }

        /// <summary>
        /// Width is editor.Right, that is, the label's width plus the editor's width. For a 60 by
        /// 20 label and an 85 by 22 editor at x = 60, the control becomes 145 by 22.
        /// </summary>
        private void SetControlSize()
        {
            Size = new Size(editor.Right, Math.Max(themeLabel1.Height, editor.Height));
        }

        private void SetEditorLocation()
        {
            if (editor != null)
            {
                // A label of zero width puts the editor at the origin.
                if (themeLabel1.Width > 0)
                {
                    editor.Location = new Point(themeLabel1.Width, 0);
                }
                else
                {
                    editor.Location = new Point(0, 0);
                }
            }
        }

        public string Caption
        {
            set
            {
                themeLabel1.Text = value;
                if (string.IsNullOrEmpty(value))
                {
                    // An empty or null caption forces the label's width to 0, so SetEditorLocation
                    // moves the editor to x = 0.
                    themeLabel1.Width = 0;
                }

                // This skips layout if no editor is set yet.
                if(editor != null)
                {
                    SetEditorLocation();
                    SetControlSize();
                }
            }
            
        }

        /// <summary>
        /// Detaches the label and editor handlers before the components and the base control are
        /// disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(themeLabel1 != null)
            {
                themeLabel1.VisibleChanged -= new EventHandler(ThemeLabel1_VisibleChanged);
            }

            if(editor != null)
            {
                editor.SizeChanged -= new EventHandler(Editor_SizeChanged);
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.themeLabel1 = new MarketManager.Ui.Look.Controls.ThemeLabel();
            this.SuspendLayout();
            appearance1.TextVAlignAsString = "Middle";
            this.themeLabel1.Appearance = appearance1;
            this.themeLabel1.AutoSize = true;
            this.themeLabel1.Location = new System.Drawing.Point(0, 0);
            this.themeLabel1.Name = "themeLabel1";
            this.themeLabel1.Size = new System.Drawing.Size(0, 0);
            this.themeLabel1.TabIndex = 0;
            this.themeLabel1.SizeChanged += new System.EventHandler(this.themeLabel1_SizeChanged);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.themeLabel1);
            this.Name = "TitleEditorControl";
            this.Size = new System.Drawing.Size(300, 29);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Caption label created in InitializeComponent. Its width sets the editor's x position.
        /// </summary>
        private ThemeLabel themeLabel1;


    }
}
