/*
 * Stores the settings of a time-and-sales view: three column lists (all, trade, bid/ask), period,
 * tick count, instrument, selected tab, decimal places and row colouring, with a TableStyle
 * attached through the generic base. InitDefaultColumns fills the lists from fixed field IDs, and
 * SetFieldIdProperties sets each column's alignment, value type and, for doubles, its number
 * format from DecimalPlaces.
 */
using System;
using System.Collections.Generic;
using MarketManager.Ui.Matrix.TimeAndSales.Look;
using MarketManager.Ui.Style;
using System.Xml.Serialization;
using System.Drawing;
using MarketManager.Ui.Look;

namespace MarketManager.Ui.Matrix.TimeAndSales
{
  public class TimesAndSalesProperties : SerializablePropertiesWithStyle<TimeAndSalesVerticalContentAppearance, EmptyConfigAppearance, TableStyle>
  {
    #region Eigenschaften	
    /// <summary>
    /// Joins two field IDs into one composite column ID, as in the composite cases handled by
    /// SetFieldIdProperties.
    /// </summary>
    public const char Separator = '§';
    #region public

    public List<ColumnProperty> HeaderListAll
    {
      get { return headerListAll; }
      set { headerListAll = value; }
    }

    public List<ColumnProperty> HeaderListTrade
    {
      get { return headerListTrade; }
      set { headerListTrade = value; }
    }

    public List<ColumnProperty> HeaderListBidAsk
    {
      get { return headerListBidAsk; }
      set { headerListBidAsk = value; }
    }

    public TimesAndSalesPeriod Period
    {
      get { return period; }
      set { period = value; }
    }

    public int TickCount
    {
      get { return tickCount; }
      set { tickCount = value; }
    }

    public string Instrument
    {
      get { return instrument; }
      set { instrument = value; }
    }

    public int SelectedTab
    {
      get { return selectedTab; }
      set { selectedTab = value; }
    }

    public int DecimalPlaces
    {
      get { return decimalPlaces; }
      // Every value is passed through Ui.Validation.CorrectDecimalPlaces before it is stored.
      set { decimalPlaces = Ui.Validation.CorrectDecimalPlaces(value); }
    }

    public bool AlternateRowsColored
    {
      get { return alternateRowsColored; }
      set { alternateRowsColored = value; }
    }

    public ControlProperties ControlProperties
    {
      get { return controlProperties; }
      set { controlProperties = value; }
    }
    #endregion public

    #region private
    private List<ColumnProperty> headerListAll;
    private List<ColumnProperty> headerListTrade;
    private List<ColumnProperty> headerListBidAsk;


    private int tickCount = 100;

    /// <summary>
    /// 
    /// </summary>
    private string instrument = "";

    /// <summary>
    /// 
    /// </summary>
    private TimesAndSalesPeriod period;


    private int selectedTab = 0;

    /// <summary>
    /// With the default of 4, double columns get the format "N4".
    /// </summary>
    private int decimalPlaces = 4;

    private bool alternateRowsColored = true;

    private ControlProperties controlProperties = new ControlProperties();
    #endregion private

    #endregion Eigenschaften

    #region Konstruktoren und Destruktoren

    /// <summary>
    /// 
    /// </summary>
    public TimesAndSalesProperties()
    {
      period = new TimesAndSalesPeriod();

      headerListAll = new List<ColumnProperty>();
      headerListTrade = new List<ColumnProperty>();
      headerListBidAsk = new List<ColumnProperty>();
    }

    #endregion Konstruktoren und Destruktoren

    #region Methoden
    #region private

    #endregion private

    #region public

    /// <summary>
    /// The lists are appended to, not cleared, so a second call adds duplicates. Each list gets its
    /// own ColumnProperty objects, and the array order sets the column order.
    /// </summary>
    public void InitDefaultColumns()
    {
      // There are 11 IDs for all, 7 for trade and 5 for bid/ask; the trade and bid/ask sets share
      // the first ID.
      string[] vs = new string[] {  "82", "80", "81", "83", "30", "31", "28", "29", "103", "267", "61" };
      string[] vsTrade = new string[] { "82", "80", "81", "83","103","267", "61" };
      string[] vsBidAsk = new string[] { "82", "30", "31", "28", "29" };
     
      foreach (string item in vs)
      {
        ColumnProperty cp = new ColumnProperty();
        cp.FieldID = item;
        SetFieldIdProperties(item, cp);

        headerListAll.Add(cp);
      }

      foreach (string item in vsTrade)
      {
        ColumnProperty cp = new ColumnProperty();
        cp.FieldID = item;
        SetFieldIdProperties(item, cp);

        headerListTrade.Add(cp);
      }

      foreach (string item in vsBidAsk)
      {
        ColumnProperty cp = new ColumnProperty();
        cp.FieldID = item;
        SetFieldIdProperties(item, cp);

        headerListBidAsk.Add(cp);
      }
    }
    /// <summary>
    /// Composite IDs also get a translated column name; all other cases leave ColumnName unchanged.
    /// </summary>
    public void SetFieldIdProperties(string fieldId, ColumnProperty colProperty)
    {
      switch (fieldId)
      {
        case "82":
          colProperty.HorizontalAlignment = StringAlignment.Near;
          colProperty.ValueType = ValueFieldType.DateTime;
          break;
        case "82§26":
          colProperty.HorizontalAlignment = StringAlignment.Near;
          colProperty.ValueType = ValueFieldType.DateTime;
          colProperty.ColumnName = MarketManager.Core.AppUtils.Translations["MATRIX.TIMEANDSALES_PROPERTIES_Börsenzeit"];
          break;
        case "61":
          colProperty.HorizontalAlignment = StringAlignment.Center;
          colProperty.ValueType = ValueFieldType.String;          
          break;
        case "53§63":
          colProperty.HorizontalAlignment = StringAlignment.Center;
          colProperty.ValueType = ValueFieldType.String;
          colProperty.ColumnName = MarketManager.Core.AppUtils.Translations["MATRIX.TIMEANDSALES_PROPERTIES_Tageshoch_Tagestief"];          
          break;
        case "80":
        case "30":
        case "28":
        case "267":
          colProperty.HorizontalAlignment = StringAlignment.Far;
          colProperty.ValueType = ValueFieldType.Double;
          break;
        case "81":
        case "83":
        case "31":
        case "29":
        case "103":
        case "843":
          colProperty.HorizontalAlignment = StringAlignment.Far;
          colProperty.ValueType = ValueFieldType.Int;
          break;

        // An unknown ID keeps its existing alignment and value type, and the format check below
        // then uses whatever type it already had.
        default:
          break;
      }

      // Only double columns get a format: "N" plus DecimalPlaces is the standard numeric format
      // with group separators, so 4 gives "N4" and 1234.5 shows as 1,234.5000 in an English
      // culture.
      if (colProperty.ValueType == ValueFieldType.Double)
      {
        colProperty.Format = "N" + DecimalPlaces;
      }
    }
    #endregion public
    #endregion Methoden
  }
}
