namespace MarketManager.Ui.Quotelist.WatchLists
{
    partial class CreateWatchListDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.NameTextEditor = new MarketManager.Ui.Look.Controls.ThemeTextEditor();
            this.themeLabel1 = new MarketManager.Ui.Look.Controls.ThemeLabel();
            this.themeLabel2 = new MarketManager.Ui.Look.Controls.ThemeLabel();
            this.themeGroupBox1 = new MarketManager.Ui.Look.Controls.ThemeGroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.NameTextEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.themeGroupBox1)).BeginInit();
            this.themeGroupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // NameTextEditor
            // 
            this.NameTextEditor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.NameTextEditor.IsError = false;
            this.NameTextEditor.Location = new System.Drawing.Point(162, 15);
            this.NameTextEditor.Name = "NameTextEditor";
            this.NameTextEditor.Size = new System.Drawing.Size(343, 21);
            this.NameTextEditor.TabIndex = 0;
            this.NameTextEditor.TextChanged += new System.EventHandler(this.themeTextEditor1_TextChanged);
            // 
            // themeLabel1
            // 
            appearance1.TextHAlignAsString = "Right";
            this.themeLabel1.Appearance = appearance1;
            this.themeLabel1.Location = new System.Drawing.Point(5, 19);
            this.themeLabel1.Name = "themeLabel1";
            this.themeLabel1.Size = new System.Drawing.Size(151, 23);
            this.themeLabel1.TabIndex = 1;
            this.themeLabel1.Text = "CREATE_WATCH_LIST_DIALOG.NameOfWatchList";
            // 
            // themeLabel2
            // 
            this.themeLabel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.themeLabel2.Location = new System.Drawing.Point(5, 41);
            this.themeLabel2.Name = "themeLabel2";
            this.themeLabel2.Size = new System.Drawing.Size(500, 22);
            this.themeLabel2.TabIndex = 2;
            this.themeLabel2.Text = "CREATE_WATCH_LIST_DIALOG.WARNING";
            // 
            // themeGroupBox1
            // 
            this.themeGroupBox1.BodyHeight = 49;
            this.themeGroupBox1.Border = MarketManager.Ui.Look.Controls.GroupBoxBorder.Full;
            this.themeGroupBox1.Controls.Add(this.themeLabel1);
            this.themeGroupBox1.Controls.Add(this.NameTextEditor);
            this.themeGroupBox1.Controls.Add(this.themeLabel2);
            this.themeGroupBox1.Location = new System.Drawing.Point(5, 5);
            this.themeGroupBox1.Name = "themeGroupBox1";
            this.themeGroupBox1.Size = new System.Drawing.Size(511, 68);
            this.themeGroupBox1.TabIndex = 3;
            this.themeGroupBox1.Text = "CREATE_WATCH_LIST_DIALOG.CreateWatchList";
            // 
            // CreateWatchListDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.themeGroupBox1);
            this.Name = "CreateWatchListDialog";
            this.Size = new System.Drawing.Size(519, 77);
            ((System.ComponentModel.ISupportInitialize)(this.NameTextEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.themeGroupBox1)).EndInit();
            this.themeGroupBox1.ResumeLayout(false);
            this.themeGroupBox1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private MarketManager.Ui.Look.Controls.ThemeTextEditor NameTextEditor;
        private MarketManager.Ui.Look.Controls.ThemeLabel themeLabel1;
        private MarketManager.Ui.Look.Controls.ThemeLabel themeLabel2;
        private MarketManager.Ui.Look.Controls.ThemeGroupBox themeGroupBox1;
    }
}
