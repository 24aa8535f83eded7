/*
 * Swaps the image on the navigation pane's expansion button to match the pane's state: the expand
 * image while expanded, the collapse image while collapsed. Setting either image, and each expand
 * or collapse event, runs the update again, so the button follows the current state.
 */
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.UltraWinForm;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinMaskedEdit;
using Infragistics.Win.UltraWinTree;
using MarketManager.Core;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MarketManager.Ui.Look.Controls
{
    public class ThemeExplorerBar : UltraExplorerBar
    {
        private Image expandImage;
        private Image collapseImage;

        /// <summary>
        /// The setters are internal, and each assignment refreshes the button at once instead of
        /// waiting for the next expand or collapse.
        /// </summary>
        internal Image ExpandImage
        {
            get { return this.expandImage; }
            set
            {
                this.expandImage = value;
                this.UpdateExpandedStateImage();
            }
        }
        internal Image CollapseImage
        {
            get { return this.collapseImage; }
            set
            {
                this.collapseImage = value;
                this.UpdateExpandedStateImage();
            }
        }

        protected override void OnNavigationPaneCollapsed(EventArgs e)
        {
            base.OnNavigationPaneCollapsed(e);
            this.UpdateExpandedStateImage();
        }

        protected override void OnNavigationPaneExpanded(EventArgs e)
        {
            base.OnNavigationPaneExpanded(e);
            this.UpdateExpandedStateImage();
        }

        /// <summary>
        /// Any other expanded state leaves the current image in place; a null image field is
        /// assigned as it is.
        /// </summary>
        private void UpdateExpandedStateImage()
        {
            switch (this.NavigationPaneExpandedState)
            {
                case NavigationPaneExpandedState.Expanded:
                    this.GroupSettings.AppearancesLarge.NavigationPaneExpansionButtonAppearance.Image = this.expandImage;
                    break;
                case NavigationPaneExpandedState.Collapsed:
                    this.GroupSettings.AppearancesLarge.NavigationPaneExpansionButtonAppearance.Image = this.collapseImage;
                    break;
            }
        }
    }
}
