// Part of the in-memory Excel (stand-in for Excel): named values kept with a workbook (custom document
// properties) or a worksheet (custom properties).
using System.Collections;
using System.Collections.Generic;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;

namespace InMemoryExcel
{
    public class ExcelDocumentProperties : DocumentProperties
    {
        /// <summary>
        /// Nothing fills this list, so enumeration always yields no properties in this stub,
        /// whereas Excel yields those the workbook holds.
        /// </summary>
        private readonly List<ExcelProperty> items = new List<ExcelProperty>();

        public IEnumerator GetEnumerator()
        {
            return this.items.ToArray().GetEnumerator();
        }
    }

    public class ExcelCustomProperties : CustomProperties
    {
        private readonly List<ExcelProperty> items = new List<ExcelProperty>();

        public CustomProperty Add(string Name, object Value)
        {
            ExcelProperty property = new ExcelProperty(Name) { Value = Value };
            this.items.Add(property);
            return property;
        }

        public IEnumerator GetEnumerator()
        {
            return this.items.ToArray().GetEnumerator();
        }
    }

    public class ExcelProperty : DocumentProperty, CustomProperty
    {
        internal ExcelProperty(string name)
        {
            this.Name = name;
        }

        public string Name { get; private set; }

        public object Value { get; set; }
    }
}
