/*
 * Event argument types for report layout changes. One carries a mutable list of column widths. The
 * other carries a page orientation and paper kind, which are fixed when it is constructed.
 */
using System;
using System.Drawing.Printing;
using Infragistics.Win.UltraWinGrid;
using DevExpress.XtraReports.UI;
using DevExpress.XtraPrinting;
using System.Windows.Forms;
using Infragistics.Win;
using System.Collections.Generic;

using MarketManager.Ui;
using MarketManager.Ui.Style;

namespace MarketManager.Ui.Reporting
{
    public class ReportTableResizeEventArgs : EventArgs
    {
        private List<int> columnsWidthList;
        public List<int> ColumnsWidthList
        {
            get
            {
                return columnsWidthList;
            }
            set
            {
                columnsWidthList = value; 
            }
        }


        /// <summary>
        /// Starts with an empty list so handlers can add widths without a null check. The public
        /// setter can still replace the list, or set it to null.
        /// </summary>
        public ReportTableResizeEventArgs()
        {
            ColumnsWidthList = new List<int>();
        }
    }

    /// <summary>
    /// 리포트의 페이지 설정 이벤트 정보
    /// </summary>
    public class ReportPageSettingsEventArgs : EventArgs
    {
        private bool landscape;
        public bool Landscape
        {
            get
            {
                return landscape;
            }
        }

        private PaperKind paperKind;
        public PaperKind PaperKind
        {
            get
            {
                return paperKind;
            }
        }

        /// <summary>
        /// These values can only be set here, because the properties have no setters. An event
        /// handler can read the requested orientation and paper kind but cannot change them.
        /// </summary>
        public ReportPageSettingsEventArgs(bool landscape, PaperKind paperKind)
        {
            this.landscape = landscape;
            this.paperKind = paperKind;
        }
    }
}
