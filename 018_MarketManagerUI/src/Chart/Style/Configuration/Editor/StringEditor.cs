/*
 * Binds an Infragistics text editor to a PropertyData object so edits flow both ways. Typing in
 * the editor copies the editor's value into PropertyData.Value, and a ValueChanged event from
 * PropertyData copies its value back into the editor. The isValueChanging flag is raised around
 * the editor-to-data write so that a change event caused by that write is not pushed back into the
 * editor. Assigning PropertyData moves the event subscription from the old object to the new one
 * and shows the new value at once.
 */
using Infragistics.Win.UltraWinEditors;
using MarketManager.Ui.Style.Configuration;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MarketManager.Ui.Chart.Style.Configuration.Editor
{
    public class StringEditor : LabeledControlBase, IPropertyData
    {
        private Infragistics.Win.UltraWinEditors.UltraTextEditor ultraTextEditor;
        private PropertyData propertyData = null;
        /// <summary>
        /// True only while ultraTextEditor_ValueChanged is writing into propertyData; it blocks the
        /// reverse copy during that write.
        /// </summary>
        private bool isValueChanging = false;
        private bool isOnlyUppercase = false;

        private System.ComponentModel.IContainer components = null;

        public StringEditor()
        {
            InitializeComponent();
        }

        public bool IsOnlyUppercase
        {
            get
            {
                return isOnlyUppercase;
            }
            set
            {
                if (isOnlyUppercase != value)
                {
                    isOnlyUppercase = value;
                    // Turning the flag off only restores normal casing for new input; a value
                    // already upper-cased stays upper-case.
                    if (isOnlyUppercase)
                    {
                        this.ultraTextEditor.CharacterCasing = CharacterCasing.Upper;
                        //Setting the value to Upper will not automatically update the PropertyData so do it here too.
                        if (this.propertyData != null && this.propertyData.Value!= null)
                        {
                            this.propertyData.Value = ((string)this.propertyData.Value).ToUpper();
                        }
                    }
                    else
                    {
                        this.ultraTextEditor.CharacterCasing = CharacterCasing.Normal;
                    }
                }
            }
        }

        private void propertyData_ValueChanged(object sender, EventArgs e)
        {
            if (!isValueChanging)
            {
                // Skipped while the editor itself is the source of the change, which stops an
                // editor-to-data-to-editor loop.
                this.ultraTextEditor.Value = this.propertyData.Value;
            }
        }

        private void ultraTextEditor_ValueChanged(object sender, EventArgs e)
        {
            isValueChanging = true;
            this.propertyData.Value = this.ultraTextEditor.Value;
            isValueChanging = false;
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PropertyData PropertyData
        {
            get { return this.propertyData; }
            set
            {
                // Assigning an object that compares equal to the current one does nothing, so the
                // handler is never subscribed twice.
                if (!(value == this.propertyData))
                {
                    if (this.propertyData != null)
                    {
                        // Unsubscribing the old object stops its later changes from overwriting
                        // this editor.
                        this.propertyData.ValueChanged -= new EventHandler(propertyData_ValueChanged);
                    }
                    this.propertyData = value;
                    if (this.propertyData != null)
                    {
                        this.propertyData.ValueChanged += new EventHandler(propertyData_ValueChanged);

                        this.ultraTextEditor.Value = this.propertyData.Value;
                    }
                }
            }
        }
#region Uninteresting code

		/// <summary>
		///  Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing )
		{
			if(disposing)
			{
				// Going through the property setter unsubscribes the handler, so the PropertyData
				// object no longer holds a reference to this disposed control.
				this.PropertyData = null;
				if(components != null)
				{
					components.Dispose();
					components = null;
				}
			}

			base.Dispose( disposing );
		}

		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
            this.ultraTextEditor = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTextEditor)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraTextEditor
            // 
            this.ultraTextEditor.AutoSize = false;
            this.ultraTextEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTextEditor.Location = new System.Drawing.Point(200, 0);
            this.ultraTextEditor.Name = "ultraTextEditor";
            this.ultraTextEditor.Size = new System.Drawing.Size(200, 24);
            this.ultraTextEditor.TabIndex = 3;
            this.ultraTextEditor.ValueChanged += new System.EventHandler(this.ultraTextEditor_ValueChanged);
            // 
            // StringEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ultraTextEditor);
            this.Name = "StringEditor";
            this.Controls.SetChildIndex(this.ultraTextEditor, 0);
            ((System.ComponentModel.ISupportInitialize)(this.ultraTextEditor)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion
#endregion
	}
}
