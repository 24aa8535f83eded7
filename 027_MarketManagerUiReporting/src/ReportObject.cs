using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Text;

using DevExpress.XtraReports.UI;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win;
using MarketManager.Ui.Style;

namespace MarketManager.Ui.Reporting
{
    /// <summary>
    /// Base for every element placed into a report. The insert behaviour, offsets and scale factors
    /// decide where ReportObjectInsertingInfo places the element and how it is resized.
    /// </summary>
    public abstract class ReportObject : IReportObject
    {
        /// <summary>
        /// 요소들이 삽입될 방식
        /// </summary>
        private ReportControlInsertType insertBehavior;
        /// <summary>
        /// Internal so the layout code can overwrite it: after a fit-to-page element, the next
        /// element is switched to ToBottom.
        /// </summary>
        internal ReportControlInsertType InsertBehavior
        {
            get
            {
                return insertBehavior;
            }
            set
            {
                insertBehavior = value;
            }
        }

        /// <summary>
        /// PageBreak을 할건지 안할지 
        /// </summary>
        private bool pageBreak = false;
        /// <summary>
        /// Fitting a table to the bottom of the page sets this on the element that follows it.
        /// </summary>
        internal bool PageBreak
        {
            get
            {
                return pageBreak;
            }
            set
            {
                pageBreak = value;
            }
        }

        /// <summary>
        /// 보고서가 삽입되는 위치에서 X 위치.
        /// </summary>
        private int offsetX = 0;
        /// <summary>
        /// Offsets are in display units and are converted before use. ToRight adds OffsetX to the
        /// previous element's right edge, while ToBottom uses it alone as the X position.
        /// </summary>
        public int OffsetX
        {
            get
            {
                return offsetX;
            }
            set
            {
                offsetX = value;
            }
        }
        
        /// <summary>
        /// 보고서가 삽입되는 위치에서 Y 위치
        /// </summary>
        private int offsetY = 0;
        public int OffsetY
        {
            get
            {
                return offsetY;
            }
            set
            {
                offsetY = value;
            }
        }
        
        /// <summary>
        /// 외부에서 설정하는 위치
        /// </summary>
        private Point explicitLocation = new Point(0, 0);
        public Point ExplicitLocation
        {
            get
            {
                return explicitLocation;
            }
            set
            {
                explicitLocation = value;
            }
        }
        
        /// <summary>
        /// 외부에서 지정하는 정렬위치
        /// </summary>
        internal Point ReportingExplicitLocation
        {
            get
            {
                // ExplicitLocation is in display units (hundredths of an inch), while the layout
                // uses tenths of a millimetre. For example, X = 100 becomes 254.
                return new Point(PrinterUnitConvert.Convert(ExplicitLocation.X, PrinterUnit.Display, PrinterUnit.TenthsOfAMillimeter),
                                   PrinterUnitConvert.Convert(ExplicitLocation.Y, PrinterUnit.Display, PrinterUnit.TenthsOfAMillimeter));
            }
        }
        
        /// <summary>
        /// 보고서 타입(Header, Footer)
        /// </summary>
        private ReportSection targetReportSection = ReportSection.ReportSection_Content;
        
        /// <summary>
        /// X 축 배율을 조정
        /// </summary>
        internal float scaleFactorX = 1;
        
        /// <summary>
        /// Y 축 배율을 조정
        /// </summary>
        internal float scaleFactorY = 1;

        /// <summary>
        /// base class constructor.
        /// </summary>
        public ReportObject()
            :
            base()
        {
        }

        /// <summary>
        /// 보고서 타입(Header, Footer)
        /// </summary>
        public ReportSection TargetReportSection
        {
            get
            {
                return targetReportSection;
            }
            set
            {
                targetReportSection = value;
            }
        }

        /// <summary>
        ///  Reporting 할 Object
        /// </summary>
        internal abstract DevExpress.XtraReports.UI.XRControl ReportingObject { get; }

        /// <summary>
        /// Reporting 할 Object를 처리
        /// </summary>
        protected abstract void ProcessReportObject();
    }
}
