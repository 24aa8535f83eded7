using System.Drawing.Drawing2D;
using System.Drawing.Text;
using Raldator.Gdi;
using Infragistics.Win;
using Infragistics.Win.UltraWinTabControl;
using MarketManager.Core;
using MarketManager.Ui.Controls;
using MarketManager.Ui.Look.Controls;

using Raldator.Util;

namespace MarketManager.Ui.Look.Controls
{
    partial class ScrollableLabel
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

       
        private MarketManager.Ui.Scrolling.ScrollableUltraPanel ultraPanel1;
        private ThemeGdiLabel gdiLabel;
    }
}
