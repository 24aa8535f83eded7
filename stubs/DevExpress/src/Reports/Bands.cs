// Stand-in for the DevExpress XtraReports bands: the horizontal sections of a report that hold its
// controls (margins, report header, page header and footer, detail, group header, detail report),
// written from the members the project's reporting code (027) calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace DevExpress.XtraReports.UI
{
    public enum BandKind
    {
        TopMargin, ReportHeader, PageHeader, GroupHeader, Detail, DetailReport, PageFooter, BottomMargin
    }

    public abstract class Band : XRControl
    {
        public abstract BandKind BandKind { get; }
    }

    /// <summary>The top margin of the report's pages: its height is the report's top margin.</summary>
    public class TopMarginBand : Band
    {
        public override BandKind BandKind
        {
            get { return BandKind.TopMargin; }
        }

        public override float HeightF
        {
            get { var report = Parent as XtraReport; return report != null ? report.Margins.Top : base.HeightF; }
            set
            {
                base.HeightF = value;
                var report = Parent as XtraReport;
                if (report != null) report.Margins = new System.Drawing.Printing.Margins(report.Margins.Left, report.Margins.Right, (int)value, report.Margins.Bottom);
            }
        }
    }

    /// <summary>The bottom margin of the report's pages: its height is the report's bottom margin.</summary>
    public class BottomMarginBand : Band
    {
        public override BandKind BandKind
        {
            get { return BandKind.BottomMargin; }
        }

        public override float HeightF
        {
            get { var report = Parent as XtraReport; return report != null ? report.Margins.Bottom : base.HeightF; }
            set
            {
                base.HeightF = value;
                var report = Parent as XtraReport;
                if (report != null) report.Margins = new System.Drawing.Printing.Margins(report.Margins.Left, report.Margins.Right, report.Margins.Top, (int)value);
            }
        }
    }

    public class ReportHeaderBand : Band
    {
        public override BandKind BandKind
        {
            get { return BandKind.ReportHeader; }
        }
    }

    /// <summary>Printed at the top of every page.</summary>
    public class PageHeaderBand : Band
    {
        public override BandKind BandKind
        {
            get { return BandKind.PageHeader; }
        }
    }

    /// <summary>Printed at the bottom of every page.</summary>
    public class PageFooterBand : Band
    {
        public override BandKind BandKind
        {
            get { return BandKind.PageFooter; }
        }
    }

    /// <summary>Printed once, or once a data row when the report has a data source.</summary>
    public class DetailBand : Band
    {
        public override BandKind BandKind
        {
            get { return BandKind.Detail; }
        }
    }

    /// <summary>Printed before the detail; with RepeatEveryPage again on every page it runs over.</summary>
    public class GroupHeaderBand : Band
    {
        public int Level { get; set; }
        public bool RepeatEveryPage { get; set; }

        public override BandKind BandKind
        {
            get { return BandKind.GroupHeader; }
        }
    }

    /// <summary>The bands of a report; a report holds one band of each kind but group headers and detail reports.</summary>
    public class BandCollection : IEnumerable
    {
        private readonly List<Band> bands = new List<Band>();
        private readonly XtraReportBase owner;

        internal BandCollection(XtraReportBase owner)
        {
            this.owner = owner;
        }

        /// <summary>The band of the kind, or null.</summary>
        public Band this[BandKind kind]
        {
            get { return bands.Find(b => b.BandKind == kind); }
        }

        public void Add(Band band)
        {
            if (band.BandKind != BandKind.GroupHeader && band.BandKind != BandKind.DetailReport)
            {
                var old = this[band.BandKind];
                if (old != null && old != band) Remove(old);
            }
            if (!bands.Contains(band)) bands.Add(band);
            band.Parent = owner;
        }

        public void AddRange(Band[] newBands)
        {
            foreach (var band in newBands) Add(band);
        }

        public void Remove(Band band)
        {
            if (bands.Remove(band)) band.Parent = null;
        }

        public Band GetBandByType(Type bandType)
        {
            return bands.Find(b => bandType.IsInstanceOfType(b));
        }

        internal List<Band> Items
        {
            get { return bands; }
        }

        public IEnumerator GetEnumerator()
        {
            return bands.GetEnumerator();
        }
    }

    /// <summary>A report or a detail report band: bands, and the data rows the detail repeats for.</summary>
    public abstract class XtraReportBase : Band
    {
        private readonly BandCollection bands;

        protected XtraReportBase()
        {
            bands = new BandCollection(this);
        }

        public BandCollection Bands
        {
            get { return bands; }
        }

        /// <summary>A list whose items the detail band is printed for, one by one.</summary>
        public object DataSource { get; set; }

        /// <summary>The data row being printed, while the report is laid out.</summary>
        internal object CurrentRow { get; set; }

        /// <summary>A member of the data row being printed, or null.</summary>
        public object GetCurrentColumnValue(string columnName)
        {
            if (CurrentRow == null) return null;
            var property = System.ComponentModel.TypeDescriptor.GetProperties(CurrentRow).Find(columnName, true);
            return property == null ? null : property.GetValue(CurrentRow);
        }

        internal IList DataRows()
        {
            var list = DataSource as IList;
            if (list != null) return list;
            var enumerable = DataSource as IEnumerable;
            if (enumerable == null) return null;
            var items = new List<object>();
            foreach (var item in enumerable) items.Add(item);
            return items;
        }
    }

    public class DetailReportBand : XtraReportBase
    {
        public override BandKind BandKind
        {
            get { return BandKind.DetailReport; }
        }
    }
}
