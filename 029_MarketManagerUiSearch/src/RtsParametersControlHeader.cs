/*
 * Builds the header strip of a search parameters panel: a bold blue title label and three
 * right-docked picture boxes for collapse, configuration (sort menu) and reset all. Clicks on the
 * boxes are re-raised as the header's own events. Icons come from the theme of a
 * SearchConfigAppearance, and the reset and sort boxes switch between normal and disabled images
 * whenever their Enabled state changes. Tooltips are set through one UltraToolTipManager, exposed
 * as Manager for IToolTipManaged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinToolTip;
using MarketManager.Ui.Look;
using MarketManager.Ui.Look.Controls;
using MarketManager.Ui.Search.Look.Appearance;
using MarketManager.Ui.Scrolling;

namespace MarketManager.Ui.Search
{
    internal class RtsParametersControlHeader : ScrollableUltraPanel, IToolTipManaged
    {
        #region Member variables

        private string title;
        private UltraToolTipManager ttm = new UltraToolTipManager();
        private PictureBox resetAllIconBox = new PictureBox();
        private Image ResetAllIcon;
        private Image ResetAllIconDisabled;
        private PictureBox sortMenuIconBox = new PictureBox();
        private Image SortMenuIcon;
        private Image SortMenuIconDisabled;
        private PictureBox collapseBox = new PictureBox();
        private Image CollapseIcon;
        private Label titleLable = new Label();
        private SecTypeContainer referencContainer;

        #endregion

        #region Constructors

        public RtsParametersControlHeader(string title,
                                          SecTypeContainer referencContainer,
                                          SearchConfigAppearance configAppearance)
        {
            // Must run first, because the icon fields it fills are read below to size each box and
            // the header. If the appearance yields no theme, those fields stay null and the first
            // Size read throws.
            UpdateImages(configAppearance);

            this.referencContainer = referencContainer;

            this.ttm.DisplayStyle = ToolTipDisplayStyle.Default;

            this.title = title;
            this.titleLable.Text = this.title;
            this.titleLable.Font = new Font(this.titleLable.Font.FontFamily, 12.0f, FontStyle.Bold);
            this.titleLable.ForeColor = Color.Blue;
            this.titleLable.Dock = DockStyle.Fill;
            // The label docks Fill and is added before the boxes, which then take index 0 one
            // after another. The final child order is reset all, sort menu, collapse, then the
            // label.
            this.ClientArea.Controls.Add(this.titleLable);

            this.collapseBox.Image = this.CollapseIcon;
            this.collapseBox.Size = this.CollapseIcon.Size;
            // Each box is its icon's size plus 4 pixels in height and 2 in width, with the icon
            // centered. For example, a 16x16 icon gives an 18x20 box.
            this.collapseBox.Height += 4;
            this.collapseBox.Width += 2;
            this.collapseBox.Dock = DockStyle.Right;
            this.collapseBox.SizeMode = PictureBoxSizeMode.CenterImage;
            this.collapseBox.Click += new EventHandler(collapseBox_Click);
            this.ClientArea.Controls.Add(collapseBox);
            this.ClientArea.Controls.SetChildIndex(this.collapseBox, 0);

            this.sortMenuIconBox.Image = this.SortMenuIcon;
            this.sortMenuIconBox.Size = this.SortMenuIcon.Size;
            this.sortMenuIconBox.Height += 4;
            this.sortMenuIconBox.Width += 2;
            this.sortMenuIconBox.Dock = DockStyle.Right;
            this.sortMenuIconBox.SizeMode = PictureBoxSizeMode.CenterImage;
            this.sortMenuIconBox.Click += new EventHandler(sortMenuIconBox_Click);
            this.sortMenuIconBox.EnabledChanged += new EventHandler(sortMenuIconBox_EnabledChanged);
            this.ClientArea.Controls.Add(this.sortMenuIconBox);
            this.ClientArea.Controls.SetChildIndex(this.sortMenuIconBox, 0);

            this.resetAllIconBox.Image = this.ResetAllIcon;
            this.resetAllIconBox.Size = this.ResetAllIcon.Size;
            this.resetAllIconBox.Height += 4;
            this.resetAllIconBox.Width += 2;
            this.resetAllIconBox.Dock = DockStyle.Right;
            this.resetAllIconBox.SizeMode = PictureBoxSizeMode.CenterImage;
            this.resetAllIconBox.Click += new EventHandler(resetAllIconBox_Click);
            this.resetAllIconBox.EnabledChanged += new EventHandler(resetAllIconBox_EnabledChanged);
            this.ClientArea.Controls.Add(this.resetAllIconBox);
            this.ClientArea.Controls.SetChildIndex(this.resetAllIconBox, 0);

            // The header is as tall as the tallest of the three icons plus the same 4 pixels of
            // padding. For example, heights 16, 16 and 20 give 24.
            this.Height = Math.Max(Math.Max(this.CollapseIcon.Height,
                                              this.SortMenuIcon.Height),
                                     this.ResetAllIcon.Height) + 4;

            this.BorderStyle = UIElementBorderStyle.Solid;

            // Each box gets its own UltraToolTipInfo, since each one carries different translated
            // text.
            UltraToolTipInfo info = new UltraToolTipInfo();
            info.ToolTipText = Translator.Translation("RTS.COLLAPSE");
            this.ttm.SetUltraToolTip(this.collapseBox, info);
            info = new UltraToolTipInfo();
            info.ToolTipText = Translator.Translation("RTS.CONFIGURATION");
            this.ttm.SetUltraToolTip(this.sortMenuIconBox, info);
            info = new UltraToolTipInfo();
            info.ToolTipText = Translator.Translation("RTS.RESET_ALL");
            this.ttm.SetUltraToolTip(this.resetAllIconBox, info);
        }

        #endregion

        #region Properties

        public string Title
        {
            get { return this.title; }
            // Keeps the label text in step with the stored title.
            set
            {
                this.title = value;
                this.titleLable.Text = this.title;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Can be called again after construction to apply a new theme to the existing boxes. A
        /// disabled image is used only when its box is disabled and the theme supplied one.
        /// Collapse has no disabled variant. When no theme is found, the icon fields are cleared,
        /// but the images already on the boxes are left in place.
        /// </summary>
        public void UpdateImages(SearchConfigAppearance configAppearance)
        {
            Theme theme;
            if (configAppearance.TryGetTheme(out theme))
            {
                this.ResetAllIcon = theme.GetImage(ImageId.ResetAll_BlueArrows);
                this.ResetAllIconDisabled = theme.GetImageDisabled(ImageId.ResetAll_BlueArrows);
                this.SortMenuIcon = theme.GetImage(ImageId.MenuOverlay1);
                this.SortMenuIconDisabled = theme.GetImageDisabled(ImageId.MenuOverlay1);
                this.CollapseIcon = theme.GetImage(ImageId.Up);

                // During construction the boxes are still enabled by default, so the normal images
                // are chosen here.
                if (resetAllIconBox.Enabled || ResetAllIconDisabled == null)
                {
                    this.resetAllIconBox.Image = ResetAllIcon;
                }
                else
                {
                    this.resetAllIconBox.Image = ResetAllIconDisabled;
                }
                if (sortMenuIconBox.Enabled || SortMenuIconDisabled == null)
                {
                    this.sortMenuIconBox.Image = SortMenuIcon;
                }
                else
                {
                    this.sortMenuIconBox.Image = SortMenuIconDisabled;
                }
                this.collapseBox.Image = CollapseIcon;

            }
            else
            {
                ResetAllIcon = null;
                ResetAllIconDisabled = null;
                SortMenuIcon = null;
                SortMenuIconDisabled = null;
                CollapseIcon = null;
            }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Re-raises the click with the header as sender and the original event args. Nothing
        /// happens when no handler is attached.
        /// </summary>
        private void collapseBox_Click(object sender, EventArgs e)
        {
            if (CollapseIconClicked != null)
            {
                CollapseIconClicked(this, e);
            }
        }

        /// <summary>
        /// Same pattern for reset all: the header becomes the sender, and the call is skipped
        /// without subscribers.
        /// </summary>
        private void resetAllIconBox_Click(object sender, EventArgs e)
        {
            if (ResetAllIconClicked != null)
            {
                ResetAllIconClicked(this, e);
            }
        }

        /// <summary>
        /// Same pattern for the configuration (sort menu) box.
        /// </summary>
        private void sortMenuIconBox_Click(object sender, EventArgs e)
        {
            if (SortMenuIconClicked != null)
            {
                SortMenuIconClicked(this, e);
            }
        }

        /// <summary>
        /// Applies the same rule as UpdateImages, so enabling or disabling the box from outside
        /// swaps its image at once. If no disabled image exists, the normal one stays.
        /// </summary>
        private void resetAllIconBox_EnabledChanged(object sender, EventArgs e)
        {
            if (resetAllIconBox.Enabled || ResetAllIconDisabled == null)
            {
                this.resetAllIconBox.Image = ResetAllIcon;
            }
            else
            {
                this.resetAllIconBox.Image = ResetAllIconDisabled;
            }
        }

        /// <summary>
        /// Mirrors the reset-all handler for the sort menu box.
        /// </summary>
        private void sortMenuIconBox_EnabledChanged(object sender, EventArgs e)
        {
            if (sortMenuIconBox.Enabled || SortMenuIconDisabled == null)
            {
                this.sortMenuIconBox.Image = SortMenuIcon;
            }
            else
            {
                this.sortMenuIconBox.Image = SortMenuIconDisabled;
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised with this header as sender when the collapse box is clicked.
        /// </summary>
        public event EventHandler CollapseIconClicked;

        public event EventHandler SortMenuIconClicked;

        public event EventHandler ResetAllIconClicked;

        #endregion

        #region Dispose

        /// <summary>
        /// Detaches the handlers attached in the constructor before the base class disposes the
        /// child controls. Creating new delegates for removal works because delegate equality
        /// compares target and method.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (collapseBox != null)
                {
                    this.collapseBox.Click -= new EventHandler(collapseBox_Click);
                }

                if (sortMenuIconBox != null)
                {
                    this.sortMenuIconBox.Click -= new EventHandler(sortMenuIconBox_Click);
                    this.sortMenuIconBox.EnabledChanged -= new EventHandler(sortMenuIconBox_EnabledChanged);
                }

                if (resetAllIconBox != null)
                {
                    this.resetAllIconBox.Click -= new EventHandler(resetAllIconBox_Click);
                    this.resetAllIconBox.EnabledChanged -= new EventHandler(resetAllIconBox_EnabledChanged);
                }
            }

            base.Dispose(disposing);
        }
        #endregion

        /// <summary>
        /// Lets IToolTipManaged callers reach the tooltip manager that holds the three box
        /// tooltips.
        /// </summary>
        public UltraToolTipManager Manager
        {
            get { return this.ttm; }
        }
    }
}
