/*
 * Checks two Convensys paths against the StandIn HTTP server. ConvensysHelper loads its field map
 * and translations from files served out of the data folder and turns XML elements into value
 * strings. ConvensysConnector fetches an instrument's field values from instruments.txt. Each test
 * writes its data files before it creates the client, because the helper's availability flags are
 * checked right after construction.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Linq;
using System.Xml.Serialization;
using MarketManager.Core;
using MarketManager.Ui.Addin.Helpers;
using MineNex.Helper;
using Raldator.DataCore.RequestData.ProtoBuf.V2.Convensys;
using Xunit;

namespace MarketManager.Tests.DataWeb
{
    /// <summary>
    /// Tests in the "AppUtils" collection run one after another, because each StandIn repoints the
    /// shared AppUtils URLs at its own port.
    /// </summary>
    [Collection("AppUtils")]
    public class ConvensysTests
    {
        /// <summary>
        /// Serializes a message with XmlSerializer into memory and returns the bytes as UTF-8 text,
        /// ready to be written as a data file.
        /// </summary>
        private static string Xml<T>(T value)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                new XmlSerializer(typeof(T)).Serialize(stream, value);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        [Fact]
        public void TheFieldMapLoadsAndValuesAreReadFromAConvensysDocument()
        {
            using (StandIn standIn = new StandIn())
            {
                ConvensysFieldMapMessage fieldMap = new ConvensysFieldMapMessage();
                // EMPLOYEES is a single element read as an int. SALES below is a repeated element:
                // each figure gives its own year, and its number comes from the value attribute.
                // PE goes into the separate kennzahlenMap.
                fieldMap.fieldMap.Add(new ConvensysFieldMapEntryMessage { FieldId = "EMPLOYEES", Path = "company/employees", Type = ElementType.DOUBLE, ValueType = ConvensysValueType.INT });
                ConvensysFieldMapEntryMessage sales = new ConvensysFieldMapEntryMessage { FieldId = "SALES", Path = "company/figures/figure", Type = ElementType.YEAR, ValueType = ConvensysValueType.DOUBLE, ValueAttribute = "value" };
                // Only figures whose kind attribute passes this filter value give a value. The
                // document below holds one that passes (sales) and one that does not (costs).
                sales.Filters.Add(new ConvensysFilterMessage { FilterType = "attribute", Attribute = "kind", FilterValue = "sales|revenue" });
                fieldMap.fieldMap.Add(sales);
                fieldMap.kennzahlenMap.Add(new ConvensysFieldMapEntryMessage { FieldId = "PE", Path = "company/ratios/pe" });
                standIn.Write("convensys/fieldmap.xml", Xml(fieldMap));
                ConvensysFieldTranslationMessage names = new ConvensysFieldTranslationMessage();
                names.fieldTranslations.Add(new ConvensysFieldTranslationEntryMessage { FieldId = "EMPLOYEES", FieldName = "Mitarbeiter" });
                // Translations are read from the file whose suffix matches the language passed to
                // the helper, here de.
                standIn.Write("convensys/translations_de.xml", Xml(names));

                ConvensysHelper helper = new ConvensysHelper(AppUtils.UrlManager.GetUrl("REQUEST_SERVER"), "user", "secret", "de");

                Assert.True(helper.FieldDefinitionsAvailable && helper.FieldNamesAvailable);
                // Definition keys keep the order of the entries in the field map, and
                // kennzahlenMap entries stay out of FieldDefinitions.
                Assert.Equal(new[] { "EMPLOYEES", "SALES" }, new List<string>(helper.FieldDefinitions.Keys));
                Assert.Equal("PE", Assert.Single(helper.KennzahlenDefinitions.Keys));
                Assert.Equal("Mitarbeiter", helper.GetTranslation("EMPLOYEES"));
                // Without a name the field's path stands for it.
                Assert.Equal("company/figures/figure", helper.GetTranslation("SALES"));

                XElement company = XElement.Parse(
                    "<company><employees>311000</employees><figures>" +
                    "<figure kind='sales' yr='2023' value='77769' /><figure kind='costs' yr='2023' value='52000' />" +
                    "</figures></company>");
                // A simple value comes back as CONVENSYS_ plus the field id, then the value type,
                // then the element text, joined by '#'.
                Assert.Equal("CONVENSYS_EMPLOYEES#INT#311000", helper.GetSimpleValue(company.Element("employees"), helper.FieldDefinitions["EMPLOYEES"]));
                XElement[] figures = new List<XElement>(company.Element("figures").Elements()).ToArray();
                // A year value appends the figure's yr attribute to the key and takes its number
                // from the ValueAttribute, so the sales figure gives SALES_ plus its year, with
                // 77769.
                Assert.Equal("CONVENSYS_SALES_2023#DOUBLE#77769", helper.GetYearValue(figures[0], helper.FieldDefinitions["SALES"]));
                // A filter that the element does not pass gives no value.
                Assert.Equal("", helper.GetSimpleValue(figures[1], helper.FieldDefinitions["SALES"]));
            }
        }
        /// <summary>
        /// The add-in's Convensys RTD server asks for the values of its topics' fields: numbers come
        /// as numbers, texts as texts, a field the instrument lacks not at all.
        /// </summary>
        [Fact]
        public void FieldValuesOfAnInstrumentAreRequested()
        {
            using (StandIn standIn = new StandIn())
            {
                // Each line is a symbol followed by key=value pairs. The request below names the
                // instrument by the ISIN found on this line.
                standIn.Write("instruments.txt", "SAP.ETR|ISIN=DE0007164600|CONVENSYS_EMPLOYEES=311000|CONVENSYS_CEO=C. Klein|CONVENSYS_SALES_2023=31207.5\n");
                // Four fields are asked for: two numeric ones, one text, and CONVENSYS_PE, which
                // the line lacks.
                ConvensysFieldObject asked = new ConvensysFieldObject { Instrument = "DE0007164600", Isin = "DE0007164600", FieldIds = new List<string> { "CONVENSYS_EMPLOYEES", "CONVENSYS_CEO", "CONVENSYS_SALES_2023", "CONVENSYS_PE" } };

                // One request object yields one response with one entry; Assert.Single fails if
                // either holds more.
                ConvensysFieldDataEntryMessage entry = Assert.Single(Assert.Single(ConvensysConnector.GetConvensysData(new List<ConvensysFieldObject> { asked })).list);

                Assert.Equal("DE0007164600", entry.instrument);
                // Numbers keep the order they were asked in. Formatting with the invariant culture
                // makes the decimal point independent of the machine's culture. The missing PE
                // field appears in neither list.
                Assert.Equal(new[] { "CONVENSYS_EMPLOYEES=311000", "CONVENSYS_SALES_2023=31207.5" }, entry.doubleFieldValues.ConvertAll(v => v.FieldId + "=" + v.FieldValue.ToString(System.Globalization.CultureInfo.InvariantCulture)));
                Assert.Equal("C. Klein", Assert.Single(entry.stringFieldValues).FieldValue);
            }
        }
    }
}
