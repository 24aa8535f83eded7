/*
 * Checks that PDLPARSER turns a page from PDLPageBuilder into its title and an ordered list of
 * PDLObjectItem entries, one per object tag, after a data-field object has been spliced into the
 * built text by plain string replacement.
 */
using MarketManager.Data.Pages;
using MarketManager.Ui.Pages.Util;
using Xunit;

namespace MarketManager.Tests.Reporting
{
    public class PDLParserTests
    {
        // A page as the page server builds it (013's PDLPageBuilder), with a data field and a
        // pointer written in the same object form.
        [Fact]
        public void ReadsTitleTextFieldsAndPointersOfAPage()
        {
            PDLPageBuilder builder = new PDLPageBuilder(40, 10, "Market overview");
            builder.Append('T', 2, 1, 8, 1, 8, 1, 9, "SAP SE  ");
            builder.Append('P', 30, 9, 3, 1, 3, 1, 0, "101");
            // The data-field tag is inserted just before the closing PB tag, so it comes after the
            // builder's text and pointer objects; the asserts index the items in exactly that
            // order.
            string page = builder.ToString().Replace("</PB>", "<OB O=D X=12 Y=1 W=8 H=1 DW=8 DH=1 A=2 K=SAP.ETR F=20 N=2 ></OB>\n</PB>");

            PDLPARSER parser = new PDLPARSER();
            var items = parser.SetPDL("100", page);

            Assert.Equal("Market overview", parser.PageTitle);
            Assert.Equal(3, items.Count);
            PDLObjectItem text = (PDLObjectItem)items[0], pointer = (PDLObjectItem)items[1], field = (PDLObjectItem)items[2];
            // Every item also carries the page title, and only one of the builder's two width and
            // height pairs is checked, as displayWidth 8 and displayHeight 1.
            Assert.Equal(new[] { "T", "2", "1", "8", "1", "9", "SAP SE  ", "Market overview" },
                new[] { text.objectType, text.x, text.y, text.displayWidth, text.displayHeight, text.attribute, text.wert, text.pageTitle });
            Assert.Equal(new[] { "P", "101" }, new[] { pointer.objectType, pointer.wert });
            // The field's attribute comes from A=2 and its nachkomma from N=2, so both asserted
            // values are 2, while F=20 gives the field number.
            Assert.Equal(new[] { "D", "SAP.ETR", "20", "2", "2" }, new[] { field.objectType, field.key, field.fieldNumber, field.nachkomma, field.attribute });
        }
    }
}
