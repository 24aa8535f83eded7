// ChartControl: the chart window's control as the main window (022) and the chart settings page
// (031) name it. The charting window itself is not in the first commit; this plain control holds
// only the members those callers use: its window type and the export of its picture as an image
// (IReportExportableControl, which 027's ReportManager.ExportControlAsImage takes), at the size the
// chart settings give.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using MarketManager.Core;

namespace MarketManager.Ui
{
    public class ChartControl : UserControl, IControlType, IReportExportableControl
    {
        /// <summary>
        /// Size of an exported chart image when the settings name none (CHART_STANDARDEXPORTIMAGEHEIGHT/WIDTH).
        /// </summary>
        public const int StandardExportImageHeightDefault = 400;
        public const int StandardExportImageWidthDefault = 600;

        public ControlType ControlType { get; set; }

        public int StandardExportImageWidth
        {
            get { return AppUtils.Settings.GetInt("CHART_STANDARDEXPORTIMAGEWIDTH", StandardExportImageWidthDefault); }
        }

        public int StandardExportImageHeight
        {
            get { return AppUtils.Settings.GetInt("CHART_STANDARDEXPORTIMAGEHEIGHT", StandardExportImageHeightDefault); }
        }

        /// <summary>
        /// The chart as it paints itself, in one metafile of the given size; the scale factor is
        /// the one that fits the standard export size into it.
        /// </summary>
        public List<Metafile> ExportControlAsImage(int width, int height, out float appliedScaleFactor)
        {
            appliedScaleFactor = Math.Min((float)width / StandardExportImageWidth, (float)height / StandardExportImageHeight);
            Metafile metafile;
            using (Graphics reference = CreateGraphics())
            {
                IntPtr hdc = reference.GetHdc();
                metafile = new Metafile(new MemoryStream(), hdc, new Rectangle(0, 0, width, height), MetafileFrameUnit.Pixel, EmfType.EmfPlusDual);
                reference.ReleaseHdc(hdc);
            }
            using (Graphics graphics = Graphics.FromImage(metafile))
            {
                InvokePaintBackground(this, new PaintEventArgs(graphics, new Rectangle(0, 0, width, height)));
                InvokePaint(this, new PaintEventArgs(graphics, new Rectangle(0, 0, width, height)));
            }
            return new List<Metafile> { metafile };
        }
    }
}
