using System;
using System.Xml.Serialization;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;

namespace MarketManager.Data.Fields
{
  /// <summary>
  /// Holds the reports of a new certificate emission as sent by the XML interface; the field is
  /// valid while it holds a report array.
  /// </summary>
  public class NewCertificateEmissionsReportsField : Field
  {
    private ReportType[] reports;

    internal NewCertificateEmissionsReportsField(FieldMetaData metaData, string instrument)
      : base(metaData, instrument)
    {
    }

    [XmlIgnore]
    public override object Value
    {
      get { return reports; }
      set
      {
        reports = value as ReportType[];
        hasValidValue = reports != null;
      }
    }

    /// <summary>The number of reports, empty without a valid value.</summary>
    public override string ToString()
    {
      return HasValidValue ? reports.Length.ToString() : string.Empty;
    }
  }
}
