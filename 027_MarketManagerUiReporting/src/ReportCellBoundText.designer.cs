namespace MarketManager.Ui.Reporting
{
    using System;
    using System.Collections.Generic;
    using DevExpress.XtraPrinting;
    using DevExpress.XtraReports.UI;
  

    internal class ReportCellBoundText : XRTableCell
    {
        public static ReportGridCell GetReportGridCell(XtraReportBase report, XRControl xRCtrl)
        {
            if (xRCtrl.DataBindings.Count > 0 && xRCtrl.DataBindings[0].DataMember != null)
            {
                int iColIdx = Convert.ToInt16(xRCtrl.DataBindings[0].DataMember);
                object foo = report.GetCurrentColumnValue("Cells");
                if (foo != null)
                {
                    System.Collections.Generic.List<ReportGridCell> cells = (System.Collections.Generic.List<ReportGridCell>)foo;
                    if (iColIdx < cells.Count)
                    {
                        return cells[iColIdx];
                    }
                }
            }
            return null;
        }
        
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                ReportGridCell cell = GetReportGridCell(this.Report, this);
                if (cell != null)
                {
                    base.Text = cell.Text;
                    this.BackColor = cell.Appearance.CellBackColor;
                    this.ForeColor = cell.Appearance.CellForeColor;
                }
                else
                {
                    base.Text = value;
                }
             }
        }        
    }
}
