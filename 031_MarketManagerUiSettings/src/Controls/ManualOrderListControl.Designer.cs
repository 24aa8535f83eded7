using System;
using Infragistics.Win.UltraWinListView;


namespace MarketManager.Ui.Settings.Controls
{
	/// <summary>
	///   Liste mit Schaltflächen zum Verschieben des ausgewählten Eintrags nach oben und unten.
	/// </summary>
	public class ManualOrderListControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		///   Erstellt eine neue Instanz der <see cref="ManualOrderListControl"/> Klasse.
		/// </summary>
		public ManualOrderListControl()
		{
			this.InitializeComponent();

			this.listView.ViewSettingsDetails.AllowColumnSorting = false;
			this.listView.MainColumn.AllowSorting = Infragistics.Win.DefaultableBoolean.False;
			this.listView.ItemSettings.HideSelection = false;
			this.listView.ItemSettings.SelectionType = SelectionType.Single;
			this.listView.View = UltraListViewStyle.Details;
            this.listView.UseFlatMode = Infragistics.Win.DefaultableBoolean.False;
			this.listView.ViewSettingsList.ImageSize = new System.Drawing.Size(0, 0);
			this.listView.ViewSettingsDetails.ImageSize = new System.Drawing.Size(0, 0);
			this.listView.ViewSettingsDetails.AutoFitColumns = Infragistics.Win.UltraWinListView.AutoFitColumns.ResizeAllColumns;
			this.listView.ItemSelectionChanged += this.ListView_ItemSelectionChanged;

			var isDesignMode = System.ComponentModel.LicenseManager.UsageMode == System.ComponentModel.LicenseUsageMode.Designtime;
			if (!(DesignMode || isDesignMode))
			{
				this.upButton.Text = Translator.Translation("UNIVERSAL.Up");
				this.downButton.Text = Translator.Translation("UNIVERSAL.Down");
			}
		}

		/// <summary>
		/// Liefert die Listenansicht.
		/// </summary>
		public UltraListView ListView
		{
			get { return this.listView; }
		}
		void ListView_ItemSelectionChanged(object sender, ItemSelectionChangedEventArgs e)
		{
			this.CheckEnableUpDownButtons();
		}

		void upButton_Click(object sender, EventArgs e)
		{
			if (this.ListView.SelectedItems.Count > 0)
			{
				int selectedIndex = this.ListView.SelectedItems[0].Index;
				UltraListViewItem item = this.ListView.SelectedItems[0];
				if (selectedIndex > 0)
				{
					this.ListView.Items.RemoveAt(selectedIndex);
					int newIndex = selectedIndex - 1;
					newIndex = Math.Max(0, newIndex);
					this.ListView.Items.Insert(newIndex, item);
					this.ListView.SelectedItems.Add(item);
					item.Activate();
				}
			}
			this.CheckEnableUpDownButtons();
		}

		void downButton_Click(object sender, EventArgs e)
		{
			if (this.ListView.SelectedItems.Count > 0)
			{
				int selectedIndex = this.ListView.SelectedItems[0].Index;
				UltraListViewItem item = this.ListView.SelectedItems[0];
				if (selectedIndex < this.ListView.Items.Count - 1)
				{
					this.ListView.Items.RemoveAt(selectedIndex);
					int newIndex = selectedIndex + 1;
					newIndex = Math.Min(newIndex, this.ListView.Items.Count);
					this.ListView.Items.Insert(newIndex, item);
					this.ListView.SelectedItems.Add(item);
					item.Activate();
				}
			}
			this.CheckEnableUpDownButtons();
		}

		void CheckEnableUpDownButtons()
		{
			if (this.ListView.SelectedItems.Count > 0)
			{
				var selectedIndex = this.ListView.SelectedItems[0].Index;
				this.downButton.Enabled = selectedIndex < this.ListView.Items.Count - 1;
				this.upButton.Enabled = selectedIndex != 0;
			}
		}

		#region Komponenten, die vom Komponenten-Designer generiert wurden

		/// <summary>
		/// Bereinigen, alle verwendeten Ressourcen.
		/// </summary>
		/// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Vom Komponenten-Designer generierter Code

		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
        private void InitializeComponent()
        {
            this.FirstLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.listView = new Infragistics.Win.UltraWinListView.UltraListView();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.upButton = new Infragistics.Win.Misc.UltraButton();
            this.downButton = new Infragistics.Win.Misc.UltraButton();
            this.FirstLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.listView)).BeginInit();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // FirstLayoutPanel
            // 
            this.FirstLayoutPanel.ColumnCount = 2;
            this.FirstLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.FirstLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 180F));
            this.FirstLayoutPanel.Controls.Add(this.listView, 0, 0);
            this.FirstLayoutPanel.Controls.Add(this.tableLayoutPanel2, 1, 0);
            this.FirstLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FirstLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.FirstLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this.FirstLayoutPanel.Name = "FirstLayoutPanel";
            this.FirstLayoutPanel.RowCount = 1;
            this.FirstLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.FirstLayoutPanel.Size = new System.Drawing.Size(509, 246);
            this.FirstLayoutPanel.TabIndex = 0;
            // 
            // listView
            // 
            this.listView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView.Location = new System.Drawing.Point(0, 0);
            this.listView.Margin = new System.Windows.Forms.Padding(0);
            this.listView.Name = "listView";
            this.listView.Size = new System.Drawing.Size(329, 246);
            this.listView.TabIndex = 0;
            this.listView.Text = "ultraListView1";
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 106F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel2.Controls.Add(this.tableLayoutPanel3, 0, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(329, 0);
            this.tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(180, 246);
            this.tableLayoutPanel2.TabIndex = 1;
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.ColumnCount = 1;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.Controls.Add(this.upButton, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.downButton, 0, 2);
            this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel3.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel3.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 4;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel3.Size = new System.Drawing.Size(180, 246);
            this.tableLayoutPanel3.TabIndex = 2;
            // 
            // upButton
            // 
            this.upButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this.upButton.Location = new System.Drawing.Point(5, 100);
            this.upButton.Margin = new System.Windows.Forms.Padding(5, 0, 0, 2);
            this.upButton.Name = "upButton";
            this.upButton.Size = new System.Drawing.Size(175, 20);
            this.upButton.TabIndex = 0;
            this.upButton.Text = "Up";
            this.upButton.Click += new System.EventHandler(this.upButton_Click);
            // 
            // downButton
            // 
            this.downButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this.downButton.Location = new System.Drawing.Point(5, 125);
            this.downButton.Margin = new System.Windows.Forms.Padding(5, 3, 0, 0);
            this.downButton.Name = "downButton";
            this.downButton.Size = new System.Drawing.Size(175, 20);
            this.downButton.TabIndex = 1;
            this.downButton.Text = "Down";
            this.downButton.Click += new System.EventHandler(this.downButton_Click);
            // 
            // ManualOrderListControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.FirstLayoutPanel);
            this.Name = "ManualOrderListControl";
            this.Size = new System.Drawing.Size(509, 246);
            this.FirstLayoutPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.listView)).EndInit();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.ResumeLayout(false);

		}

        #endregion

		private System.Windows.Forms.TableLayoutPanel FirstLayoutPanel;
        private UltraListView listView;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
		private Infragistics.Win.Misc.UltraButton upButton;
		private Infragistics.Win.Misc.UltraButton downButton;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
		#endregion
	}
}
