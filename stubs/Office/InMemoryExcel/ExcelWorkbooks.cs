// Part of the in-memory Excel (stand-in for Excel): the open workbooks (a workbook is added, never
// opened from or saved to a file, nor closed), and a workbook with its sheets and custom document
// properties.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Excel;

namespace InMemoryExcel
{
    public class ExcelWorkbooks : Workbooks
    {
        private readonly ExcelApplication application;
        private readonly List<ExcelWorkbook> items = new List<ExcelWorkbook>();
        private int created;

        internal ExcelWorkbooks(ExcelApplication application)
        {
            this.application = application;
        }

        /// <summary>Adds a workbook with one empty sheet and makes it active; a template cannot be read.</summary>
        public Workbook Add([Optional] object Template)
        {
            // Any Template throws here, an XlWBATemplate constant too, although Excel accepts such
            // a constant and makes a new workbook from it.
            if (Template != null && Template != Type.Missing)
            {
                throw new NotSupportedException("The in-memory Excel reads no workbook files.");
            }
            ExcelWorkbook workbook = new ExcelWorkbook(this.application, "Book" + ++this.created);
            this.items.Add(workbook);
            this.application.Active = workbook;
            this.application.OnNewWorkbook(workbook);
            return workbook;
        }

        public IEnumerator GetEnumerator()
        {
            return this.items.ToArray().GetEnumerator();
        }
    }

    public class ExcelWorkbook : Workbook
    {
        private readonly ExcelApplication application;
        private readonly ExcelSheets sheets;
        private readonly ExcelDocumentProperties properties = new ExcelDocumentProperties();

        internal ExcelWorkbook(ExcelApplication application, string name)
        {
            this.application = application;
            this.Name = name;
            this.sheets = new ExcelSheets(application, this);
            // Always exactly one sheet here, where Excel makes as many sheets as
            // Application.SheetsInNewWorkbook.
            this.sheets.Add();
        }

        internal string Name { get; private set; }

        public Sheets Worksheets
        {
            get { return this.sheets; }
        }

        public object ActiveSheet
        {
            get { return this.ActiveWorksheet; }
        }

        internal ExcelWorksheet ActiveWorksheet { get; set; }

        public object CustomDocumentProperties
        {
            get { return this.properties; }
        }

        internal ExcelWorksheet Find(string name)
        {
            foreach (ExcelWorksheet sheet in this.sheets)
            {
                if (string.Equals(sheet.Name, name, StringComparison.OrdinalIgnoreCase))
                {
                    return sheet;
                }
            }
            return null;
        }
    }

    public class ExcelSheets : Sheets
    {
        private readonly ExcelApplication application;
        private readonly ExcelWorkbook workbook;
        private readonly List<ExcelWorksheet> items = new List<ExcelWorksheet>();
        private int created;

        internal ExcelSheets(ExcelApplication application, ExcelWorkbook workbook)
        {
            this.application = application;
            this.workbook = workbook;
        }

        /// <summary>
        /// Adds Count empty worksheets before or after a sheet (else before the active one) and activates
        /// the last; a template file (Type) cannot be read.
        /// </summary>
        public object Add([Optional] object Before, [Optional] object After, [Optional] object Count, [Optional] object Type)
        {
            // A non-string Type, such as XlSheetType.xlChart, is ignored and a worksheet is added
            // anyway, while Excel adds a sheet of that type.
            if (Type is string)
            {
                throw new NotSupportedException("The in-memory Excel reads no template files.");
            }
            int count = Count == null || Count == System.Type.Missing ? 1 : Convert.ToInt32(Count);
            int position = Before is ExcelWorksheet ? this.items.IndexOf((ExcelWorksheet)Before)
                : After is ExcelWorksheet ? this.items.IndexOf((ExcelWorksheet)After) + 1
                : this.workbook.ActiveWorksheet == null ? 0 : this.items.IndexOf(this.workbook.ActiveWorksheet);
            ExcelWorksheet sheet = null;
            for (int i = 0; i < count; i++)
            {
                sheet = new ExcelWorksheet(this.application, this.workbook, "Sheet" + ++this.created);
                this.items.Insert(position + i, sheet);
            }
            this.workbook.ActiveWorksheet = sheet;
            return sheet;
        }

        public int Count
        {
            get { return this.items.Count; }
        }

        /// <summary>By position (from 1) or by name.</summary>
        public object this[object Index]
        {
            get
            {
                // An unknown name gives null here, whereas Excel throws a COMException.
                if (Index is string)
                {
                    return this.workbook.Find((string)Index);
                }
                // A position outside 1..Count throws ArgumentOutOfRangeException from the list,
                // not the COMException Excel throws.
                return this.items[Convert.ToInt32(Index) - 1];
            }
        }

        public IEnumerator GetEnumerator()
        {
            return this.items.ToArray().GetEnumerator();
        }

        internal int IndexOf(ExcelWorksheet sheet)
        {
            return this.items.IndexOf(sheet) + 1;
        }
    }
}
