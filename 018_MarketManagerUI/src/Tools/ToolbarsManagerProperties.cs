using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;

namespace MarketManager.Ui.Tools
{
    /// <summary>
    /// This is a backing to store the related information for the UltraToolbarsManager which is used
    /// to manage the application toolbars and menus.  It stores image, appearance and behavioural settings
    /// for the UltraToolbarsManager.
    /// </summary>
    public class ToolbarsManagerProperties
    {
        #region Private Data memebers

        /// <summary>
        /// Defaults used when the stored file leaves these values out.
        /// </summary>
        private Size imageSizeSmall;
        private Size imageSizeLarge;
        private bool useLargeImagesForToolbars;
        private bool useLargeImagesForMenus;

        #endregion
        
        #region Public properties

        /// <summary>
        /// Gets or sets the <see cref="ImageSizeSmall"/>.
        /// </summary>
        public Size ImageSizeSmall
        {
            get { return imageSizeSmall; }
            set { imageSizeSmall = value; }
        }

        /// <summary>
        /// Gets or sets the <see cref="ImageSizeLarge"/>.
        /// </summary>
        public Size ImageSizeLarge
        {
            get { return imageSizeLarge; }
            set { imageSizeLarge = value; }
        }

        /// <summary>
        /// Gets or sets the <see cref="UseLargeImagesForToolbars"/>.
        /// </summary>
        public bool UseLargeImagesForToolbars
        {
            get { return useLargeImagesForToolbars; }
            set { useLargeImagesForToolbars = value; }
        }

        /// <summary>
        /// Gets or sets the <see cref="UseLargeImagesForMenus"/>.
        /// </summary>
        public bool UseLargeImagesForMenus
        {
            get { return useLargeImagesForMenus; }
            set { useLargeImagesForMenus = value; }
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolbarsManagerProperties"/> class.
        /// </summary>
        public ToolbarsManagerProperties()
        {
            imageSizeSmall = new Size(20, 20);
            // The ToolbarsCreator constructor sets 24x25 on the manager instead of using this
            // value.
            imageSizeLarge = new Size(24, 24);
            useLargeImagesForMenus = false;
            useLargeImagesForToolbars = false;
        }
    }
}
