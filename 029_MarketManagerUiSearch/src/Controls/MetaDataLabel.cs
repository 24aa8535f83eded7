/*
 * Shows one search metadata entry as a single line: a name label and a hit-count label sit in the
 * two panels of a split container. Assigning MetaDataEntry fills both labels, cutting the count
 * out of the entry text. FitText then places the splitter so that the count stays visible when the
 * text is wider than the name label. FitText runs on each new entry, at construction and on each
 * resize.
 */
using MarketManager.Data.Web.XmlInterface;
using MarketManager.Ui.Look;
using MarketManager.Ui.Search.Look.Appearance;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MarketManager.Ui.Search.Controls
{
    /// <summary>
    /// Класс линии навигатора по результатам поиска
    /// </summary>
    public class MetaDataLabel : UserControl
    {
        /// <summary>
        /// Count part cut from the entry text; when it is empty, FitText skips measuring and the
        /// name panel keeps the whole width.
        /// </summary>
        private String hitCountText = String.Empty;
        private SearchMetadataEntry metaDataEntry;
        /// <summary>
        /// The setter acts only when a different reference is assigned, and it reads the new entry
        /// at once, so the value must not be null.
        /// </summary>
        public SearchMetadataEntry MetaDataEntry
        {
            get
            {
                return this.metaDataEntry;
            }
            set
            {
                if (this.metaDataEntry != value)
                {
                    this.metaDataEntry = value;
                    this.nameLabel.Text = this.metaDataEntry.Text;
                    // The count starts one character after the end of Name.
                    Int32 position = this.metaDataEntry.Name.Length;
                    if (this.metaDataEntry.Text != this.metaDataEntry.Name)
                    {
                        // Text is taken to be Name, one separator character, then the count: Name
                        // "News" (4) and Text "News 12" give Remove(0, 5), which leaves "12". When
                        // Text equals Name, the count text is cleared.
                        this.hitCountText = this.metaDataEntry.Text.Remove(0, position + 1);
                        this.hitCountLabel.Text = this.hitCountText;
                    }
                    else
                    {
                        this.hitCountText = String.Empty;
                        this.hitCountLabel.Text = String.Empty;
                    }
                    // The count text may have changed, so the splitter has to be placed again.
                    FitText();
                }
            }
        }

        /// <summary>
        /// Returns the entry's full text rather than the label text, so an entry must already be
        /// assigned.
        /// </summary>
        public String Text
        {
            get
            {
                return this.metaDataEntry.Text;
            }
        }

        #region Конструкторы

        /// <summary>
        /// Конструктор.
        /// </summary>
        internal MetaDataLabel(SearchConfigAppearance searchConfigAppearance)
        {
            InitializeComponent();

            // Применяем внешний вид.
            AppearanceUtil.ApplyAppearance(
                this.splitContainer,
                searchConfigAppearance);
            // Set after ApplyAppearance, so any background the appearance gave the split container
            // is replaced by transparency.
            this.splitContainer.BackColor = Color.Transparent;

			AppearanceUtil.ApplyAppearance(
				this.nameLabel,
				searchConfigAppearance);

			AppearanceUtil.ApplyAppearance(
				this.hitCountLabel,
				searchConfigAppearance);
        }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="metaDataEntry">Данные (запись из журнала).</param>
        public MetaDataLabel(
			SearchMetadataEntry metaDataEntry,
			SearchConfigAppearance searchConfigAppearance)
        {
            InitializeComponent();

			// Применяем внешний вид.
			AppearanceUtil.ApplyAppearance(
				this.splitContainer,
				searchConfigAppearance);
			this.splitContainer.BackColor = Color.Transparent;

			AppearanceUtil.ApplyAppearance(
				this.nameLabel,
				searchConfigAppearance);

			AppearanceUtil.ApplyAppearance(
				this.hitCountLabel,
				searchConfigAppearance);

			// Going through the property fills both labels and the count; Dock Top stacks these
			// lines at the top of the parent.
			this.MetaDataEntry = metaDataEntry;
            this.Dock = DockStyle.Top;

            // Fits once more with the size the control has after docking.
            FitText();
        }

        #endregion

		// Меняем внешний вид.
		public void ApplyAppearance(SearchConfigAppearance configAppearance)
		{
			// Only resets the split container's background to transparent; the labels keep the
			// appearance applied in the constructor.
			this.splitContainer.BackColor = Color.Transparent;
		}

		/// <summary>
		/// Перелиняем элемены управления.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // The splitter position depends on the control's width, so every resize has to refit
            // it.
            FitText();
        }

        /// <summary>
        /// Регулируем расстояние между полями.
        /// </summary>
        private void FitText()
        {
            // Starts with all width in the name panel; Panel2MinSize is 0, so the count panel can
            // shrink to nothing.
            this.splitContainer.SplitterDistance = this.splitContainer.Width;
            if (!String.IsNullOrEmpty(this.hitCountText))
            {
                using (Graphics g = this.CreateGraphics())
                {
                    Single nameLabelSize =
                        g.MeasureString(this.metaDataEntry.Text, this.nameLabel.Font).Width;
                    // Measures the entry's full text, name and count together, in the name font,
                    // and moves the splitter only when that text is wider than the name label.
                    if (nameLabelSize > this.nameLabel.Width)
                    {
                        Single hitCountLabelSize =
                            g.MeasureString(hitCountText, this.hitCountLabel.Font).Width;
                        // Leaves room for the count plus 3 pixels: width 150 and a count measuring
                        // 14 give 150 - 14 - 3 = 133; a count wider than the control clamps the
                        // distance to 0.
                        this.splitContainer.SplitterDistance = Math.Max(this.splitContainer.Width - (Int32)hitCountLabelSize - 3, 0);
                    }
                }
            }
            // The labels are resized to their panels after the splitter has moved.
            this.nameLabel.Width = this.splitContainer.Panel1.Width;
            this.hitCountLabel.Width = this.splitContainer.Panel2.Width;
        }

		/// <summary>
		/// Очищает занимаемые объектом ресурсы.
		/// </summary>
		/// <param name="disposing">true, если управляемые ресурсы должны быть удалены; иначе — false.</param>
		protected override void Dispose(bool disposing)
		{
			// Disposes the child controls and clears the fields; the entry is only released, not
			// disposed.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}

                if (this.metaDataEntry != null)
				{
					this.metaDataEntry = null;
				}

                if (this.nameLabel != null)
				{
					this.nameLabel.Dispose();
					this.nameLabel = null;
				}

				if (this.hitCountLabel != null)
				{
					this.hitCountLabel.Dispose();
					this.hitCountLabel = null;
				}

                if (this.splitContainer != null)
                {
                    this.splitContainer.Dispose();
                    this.splitContainer = null;
                }
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Входные данные для Конструктора - не модифицируйте
		/// содержимое этого метода с помощью редактора кода.
		/// </summary>
		private void InitializeComponent()
        {
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.nameLabel = new Infragistics.Win.Misc.UltraLabel();
            this.hitCountLabel = new Infragistics.Win.Misc.UltraLabel();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.IsSplitterFixed = true;
            this.splitContainer.Location = new System.Drawing.Point(0, 0);
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.nameLabel);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.hitCountLabel);
            this.splitContainer.Panel2MinSize = 0;
            this.splitContainer.Size = new System.Drawing.Size(150, 21);
            this.splitContainer.SplitterDistance = 81;
            this.splitContainer.SplitterWidth = 1;
            this.splitContainer.TabIndex = 5;
            // 
            // nameLabel
            // 
            this.nameLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.nameLabel.Location = new System.Drawing.Point(0, 3);
            this.nameLabel.Name = "nameLabel";
            this.nameLabel.Size = new System.Drawing.Size(81, 21);
            this.nameLabel.TabIndex = 0;
            this.nameLabel.Text = "nameLabel";
            this.nameLabel.WrapText = false;
            // 
            // hitCountLabel
            // 
            this.hitCountLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.hitCountLabel.Location = new System.Drawing.Point(0, 3);
            this.hitCountLabel.Name = "hitCountLabel";
            this.hitCountLabel.Size = new System.Drawing.Size(68, 21);
            this.hitCountLabel.TabIndex = 0;
            this.hitCountLabel.Text = "hitCountLabel";
            this.hitCountLabel.WrapText = false;
            // 
            // MetaDataLabel
            // 
            this.Controls.Add(this.splitContainer);
            this.Name = "MetaDataLabel";
            this.Size = new System.Drawing.Size(150, 21);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

		/// <summary>
		/// Проргаммно сгенерированный контейнер.
		/// </summary>
        private SplitContainer splitContainer;

        /// <summary>
        /// Элемент управления название.
        /// </summary>
        private Infragistics.Win.Misc.UltraLabel nameLabel;

		/// <summary>
		/// Элемент управления колличество поподаний.
		/// </summary>
        private Infragistics.Win.Misc.UltraLabel hitCountLabel;

		/// <summary>
		/// Stays null unless the designer adds components, which is why Dispose checks it.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
	}
}
