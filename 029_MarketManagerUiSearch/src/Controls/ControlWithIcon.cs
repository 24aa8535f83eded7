/*
 * Wraps one child control of type T with a PictureBox icon docked on the right edge, as a base for
 * the search controls. The constructor loads the icon images for the given ImageId from the theme
 * and docks the icon box. A derived class then assigns Control, which resizes this control to fit
 * the child plus the icon. The icon box's Enabled state decides which image is shown, and a click
 * on the icon is re-raised as IconClicked.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using MarketManager.Ui.Look;
using MarketManager.Ui.Search.Look.Appearance;

namespace MarketManager.Ui.Search.Controls
{
    //----------------------------------------------------------------------
    // Provides a control with an icon on the right border
    //----------------------------------------------------------------------
    internal class ControlWithIcon<T> : UserControl
        where T: Control
    {
        /// <summary>
        /// Gap in pixels added on each side of the icon when the Control setter sizes this control.
        /// </summary>
        private const int IconMargin = 2;
        //-------------------------------------------------------------------
        protected Image _Icon;
        protected Image _IconDisabled;
        protected ImageId iconId;
        private T control;
        protected T Control
        {
            get{return this.control;}
            set
            {
                this.Controls.Remove(Control);
                this.control = value;
                // Width is the child width plus the icon and a margin on both sides. For example,
                // a 100 px child and a 16 px icon give 100+2+16+2 = 120. Height is the larger of
                // child and icon, and a null Icon counts as 0.
                this.Size = new Size(control.Width + IconMargin + (Icon != null ? Icon.Width : 0) + IconMargin, Math.Max(control.Height, Icon != null ? Icon.Height : 0));
                this.Controls.Add(Control);
                // Anchoring left and right makes the child stretch with this control's width while
                // the icon stays docked on the right.
                Control.Anchor = AnchorStyles.Top|AnchorStyles.Left|AnchorStyles.Right;
                this.Refresh();
            }
        }
        //-------------------------------------------------------------------
        protected Image Icon
        {
            get
            {
                // Falls back to the normal image while the icon box is enabled, or when the theme
                // supplied no disabled image.
                if (iconBox.Enabled || _IconDisabled == null)
                    return _Icon;
                else
                    return _IconDisabled;
            }
        }
        protected PictureBox iconBox = new PictureBox();

        public event EventHandler IconClicked;
        protected virtual void OnIconCliked(EventArgs e)
        {
            if (IconClicked!=null)
            {
                IconClicked(this, e);
            }
        }

        //-------------------------------------------------------------------
        public ControlWithIcon(ImageId iconId, SearchConfigAppearance configAppearance)
        {
            this.iconId = iconId;
            UpdateImages(configAppearance);
            iconBox.Image = Icon;
            if (Icon != null)
                iconBox.Size = Icon.Size;
            // The icon box is made 3 px wider than the image, and this also happens when no image
            // was found.
            iconBox.Width += 3;
            iconBox.Dock = DockStyle.Right;
            this.Controls.Add(iconBox);
            iconBox.Click += new EventHandler(iconBox_Click);
            iconBox.EnabledChanged += new EventHandler(iconBox_EnabledChanged);
        }

        //-------------------------------------------------------------------
        private void iconBox_EnabledChanged(object sender, EventArgs e)
        {
            // Keeps the displayed image in step with Enabled, which the derived classes set.
            iconBox.Image = Icon;
        }

        //-------------------------------------------------------------------
        void iconBox_Click(object sender, EventArgs e)
        {
            OnIconCliked(e);
        }

        //-------------------------------------------------------------------
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                if (iconBox != null)
                {
                    iconBox.Click -= new EventHandler(iconBox_Click);
                    iconBox.EnabledChanged -= new EventHandler(iconBox_EnabledChanged);
                }
            }
        }

        //-------------------------------------------------------------------
        public void UpdateImages(SearchConfigAppearance configAppearance)
        {
            Theme theme;
            // Without a theme both images are cleared, so Icon returns null until a later call
            // finds a theme.
            if (configAppearance.TryGetTheme(out theme))
            {
                _Icon = theme.GetImage(iconId);
                _IconDisabled = theme.GetImageDisabled(iconId);
                iconBox.Image = Icon;
            }
            else
            {
                _Icon = null;
                _IconDisabled = null;
            }
        }
    }
}
