using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
namespace MarketManager.Ui.Search.Controls.ParameterControls
{
    partial class RtsMultiTextBox
    {
        #region Windows

        #region Fields

        /// <summary>
        /// Represents a Container that Contains all System Components. 
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #endregion Fields

        #region Methods

        /// <summary>
        /// Initializes the Component.
        /// </summary>
        private void InitializeComponent()
        {
            this.ultraTextEditor1 = new UltraTextEditor();
            this.ultraLabel1 = new UltraLabel();
            this.ultraTextEditor2 = new UltraTextEditor();
            this.ultraTextEditor3 = new UltraTextEditor();
            this.ultraLabel2 = new UltraLabel();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTextEditor1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTextEditor2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTextEditor3)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraTextEditor1
            // 
            this.ultraTextEditor1.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.ultraTextEditor1.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.ultraTextEditor1.Location = new System.Drawing.Point(36, 2);
            this.ultraTextEditor1.Name = "ultraTextEditor1";
            this.ultraTextEditor1.Size = new System.Drawing.Size(1234, 21);
            this.ultraTextEditor1.TabIndex = 0;
            // 
            // ultraLabel1
            // 
            this.ultraLabel1.AutoSize = true;
            this.ultraLabel1.Location = new System.Drawing.Point(3, 33);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(27, 14);
            this.ultraLabel1.TabIndex = 1;
            this.ultraLabel1.Text = "oder";
            // 
            // ultraTextEditor2
            // 
            this.ultraTextEditor2.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.ultraTextEditor2.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.ultraTextEditor2.Location = new System.Drawing.Point(36, 29);
            this.ultraTextEditor2.Name = "ultraTextEditor2";
            this.ultraTextEditor2.Size = new System.Drawing.Size(1234, 21);
            this.ultraTextEditor2.TabIndex = 2;
            // 
            // ultraTextEditor3
            // 
            this.ultraTextEditor3.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.ultraTextEditor3.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.ultraTextEditor3.Location = new System.Drawing.Point(36, 56);
            this.ultraTextEditor3.Name = "ultraTextEditor3";
            this.ultraTextEditor3.Size = new System.Drawing.Size(1234, 21);
            this.ultraTextEditor3.TabIndex = 3;
            // 
            // ultraLabel2
            // 
            this.ultraLabel2.AutoSize = true;
            this.ultraLabel2.Location = new System.Drawing.Point(3, 60);
            this.ultraLabel2.Name = "ultraLabel2";
            this.ultraLabel2.Size = new System.Drawing.Size(27, 14);
            this.ultraLabel2.TabIndex = 4;
            this.ultraLabel2.Text = "oder";
            // 
            // RtsMultiTextBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ultraLabel2);
            this.Controls.Add(this.ultraTextEditor3);
            this.Controls.Add(this.ultraTextEditor2);
            this.Controls.Add(this.ultraLabel1);
            this.Controls.Add(this.ultraTextEditor1);
            this.Name = "RtsMultiTextBox";
            this.Size = new System.Drawing.Size(1270, 77);
            ((System.ComponentModel.ISupportInitialize)(this.ultraTextEditor1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTextEditor2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTextEditor3)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        private UltraLabel ultraLabel1;
        private UltraTextEditor ultraTextEditor2;
        private UltraTextEditor ultraTextEditor3;
        private UltraLabel ultraLabel2;
        private UltraTextEditor ultraTextEditor1;

        #endregion Methods

        #endregion Windows
    }
}
