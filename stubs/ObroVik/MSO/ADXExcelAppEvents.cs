// Stand-in for ObroVik.MSO.ADXExcelAppEvents, the component that passes Excel's application events on
// to the add-in. ADXLoader attaches it to the host's Application when it connects the module. The
// in-memory Excel neither opens, closes, saves nor prints workbooks, so WorkbookOpen,
// WorkbookBeforeClose, WorkbookBeforeSave and WorkbookBeforePrint never fire.
using System;
using System.ComponentModel;
using Microsoft.Office.Interop.Excel;

namespace ObroVik.MSO
{
    public delegate void ADXHostActiveObject_EventHandler(object sender, object hostObj);

    public delegate void ADXExcelSheet_EventHandler(object sender, object sheet, object range);

    public delegate void ADXHostBeforeAction_EventHandler(object sender, ADXHostBeforeActionEventArgs e);

    public delegate void ADXHostBeforeSave_EventHandler(object sender, ADXHostBeforeSaveEventArgs e);

    public class ADXHostBeforeActionEventArgs : EventArgs
    {
        public ADXHostBeforeActionEventArgs(object hostObj)
        {
        }
    }

    public class ADXHostBeforeSaveEventArgs : ADXHostBeforeActionEventArgs
    {
        public ADXHostBeforeSaveEventArgs(object hostObj) : base(hostObj)
        {
        }
    }

    public class ADXExcelAppEvents : Component
    {
        private Application application;

        public ADXExcelAppEvents(IContainer container)
        {
            container.Add(this);
        }

        public event ADXHostActiveObject_EventHandler NewWorkbook;

        public event ADXHostActiveObject_EventHandler SheetCalculate;

        public event ADXExcelSheet_EventHandler SheetChange;

        public event ADXHostActiveObject_EventHandler WorkbookOpen;

        public event ADXHostBeforeAction_EventHandler WorkbookBeforeClose;

        public event ADXHostBeforeSave_EventHandler WorkbookBeforeSave;

        public event ADXHostBeforeAction_EventHandler WorkbookBeforePrint;

        internal void Attach(Application host)
        {
            this.application = host;
            host.NewWorkbook += this.OnNewWorkbook;
            host.SheetCalculate += this.OnSheetCalculate;
            host.SheetChange += this.OnSheetChange;
        }

        internal void Detach()
        {
            Application host = this.application;
            if (host == null)
            {
                return;
            }
            host.NewWorkbook -= this.OnNewWorkbook;
            host.SheetCalculate -= this.OnSheetCalculate;
            host.SheetChange -= this.OnSheetChange;
            this.application = null;
        }

        private void OnNewWorkbook(Workbook wb)
        {
            if (this.NewWorkbook != null) this.NewWorkbook(this, wb);
        }

        private void OnSheetCalculate(object sh)
        {
            if (this.SheetCalculate != null) this.SheetCalculate(this, sh);
        }

        private void OnSheetChange(object sh, Range target)
        {
            if (this.SheetChange != null) this.SheetChange(this, sh, target);
        }
    }
}
