namespace MarketManager.Ui.Controls
{
    partial class DataCoreStatusControl
    {
        #region Component Designer generated code
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ToolTip toolTip;
        #endregion //Component Designer generated code

        #region InitializeComponent
        /// <summary>
        /// Diese Methode ist für Designerunterstützung erforderlich. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // DataCoreStatusControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "DataCoreStatusControl";
            this.ResumeLayout(false);

        }
        #endregion //InitializeComponent
    }
}
