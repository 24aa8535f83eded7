/*
 * Tests the quote list headings. StandardQuoteListHeader builds column lists from the standard
 * headings file, and a user heading can replace a standard one through the mapping file.
 * HeadingsManager saves user headings. Both classes cache in statics, so each test writes its
 * files, initialises the folders and then clears those statics by reflection before reading. The
 * second test checks that a save does not overwrite a user file it could not read.
 */
using System.IO;
using System.Linq;
using MarketManager.Tests.Core;
using MarketManager.Ui.HeadingsManager;
using Xunit;

namespace MarketManager.Tests.Ui
{
    /// <summary>
    /// Both tests reset static heading state, so the "AppUtils" collection keeps them from running
    /// at the same time as others.
    /// </summary>
    [Collection("AppUtils")]
    public class HeadingsTests
    {
        [Fact]
        public void HeadingsManagerLoadsTheStandardHeaderAndAUserHeadingAndSavesAChange()
        {
            var folders = new CoreFolders();
            // The standard set: "Kurse" with two columns, the second one first by its VisibleIndex.
            CoreFolders.Write(folders.App, "General/Headings.xml",
                "<Headings><HeadingCaption Name=\"Kurse\" VisibleName=\"Prices\" Visible=\"true\" Overridable=\"true\" EditableBy=\"QuoteList\">" +
                "<SingleHeading GALSATOFieldNumber=\"80\" Text=\"Last\" Width=\"80\" VisibleIndex=\"2\" />" +
                "<SingleHeading GALSATOFieldNumber=\"18\" Text=\"Symbol\" VisibleIndex=\"1\" LockState=\"1\" />" +
                "</HeadingCaption></Headings>");
            // The section-type list ties one type to "Kurse".
            CoreFolders.Write(folders.App, "General/SecTypeHeadings.xml", "<SecTypeHeadings><SecTypeHeading SecType=\"1\" HeadingName=\"Kurse\" /></SecTypeHeadings>");
            // A user heading "Mine" that replaces "Kurse" through the mapping.
            CoreFolders.Write(folders.User, "UserHeadings.xml",
                "<Headings><HeadingCaption Name=\"Mine\" VisibleName=\"Mine\" Visible=\"true\"><SingleHeading GALSATOFieldNumber=\"25\" Text=\"Date\" Width=\"60\" /></HeadingCaption></Headings>");
            CoreFolders.Write(folders.User, "UserHeadingsMapping.xml",
                "<ArrayOfUserHeadingMapping><UserHeadingMapping><UserHeaderName>Mine</UserHeaderName><StandardHeaderName>Kurse</StandardHeaderName></UserHeadingMapping></ArrayOfUserHeadingMapping>");
            // The folders are initialised only after every file is written, so the first read sees
            // them all.
            folders.Initialize();
            // The standard headings and the manager are read once a process: forget what a window of another test read.
            StandardQuoteListHeader.StandardHeadings.Clear();
            // Clearing the lists is not enough alone; the Loaded flag must also be reset, or the
            // files are never read again.
            StandardQuoteListHeader.SecTypeHeadings.Clear();
            typeof(StandardQuoteListHeader).GetField("Loaded", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
            // Nulling the static instance makes HeadingsManager.Instance create a new manager that
            // reads this test's files.
            typeof(HeadingsManager).GetField("instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);

            var header = new StandardQuoteListHeader();
            var standard = header.CreateColumnListFromHeading("Kurse", false);
            // Columns come back sorted by VisibleIndex: field 18 (index 1) before field 80 (index
            // 2).
            Assert.Equal(new[] { "18", "80" }, standard.Select(c => c.FieldID));
            // Field 18 has no Width attribute and gets 100; field 80 keeps its 80.
            Assert.Equal(new[] { 100, 80 }, standard.Select(c => c.ColumnWidth));   // no Width: 100
            // The column with a LockState attribute reads as unlocked, the one without it as
            // undefined.
            Assert.Equal(QuotelistColumnLocked.unlocked, standard[0].IsLocked);
            Assert.Equal(QuotelistColumnLocked.undefined, standard[1].IsLocked);
            Assert.Equal("Prices", StandardQuoteListHeader.GetHeadingVisibleNameFromName("Kurse"));

            // With the mapping applied, "Kurse" gives the user heading's single column instead.
            var mapped = header.CreateColumnListFromHeading("Kurse", true);
            Assert.Equal("Date", mapped.Single().ColumnName);

            // A change saved under the user heading's name replaces it in the file.
            Assert.True(HeadingsManager.Instance.SaveUserHeading("Mine", standard));
            var reread = new MarketManager.Core.Xml.Schemes.Headings();
            reread.ReadXml(Path.Combine(folders.User, "UserHeadings.xml"));
            var saved = reread.HeadingCaption.Single();
            Assert.Equal("Mine", saved.Name);
            // The saved rows keep the order the column list had, 18 then 80.
            Assert.Equal(new[] { "18", "80" }, saved.GetSingleHeadingRows().Select(r => r.GALSATOFieldNumber));
            Assert.Equal(new[] { "Symbol", "Last" }, header.CreateColumnListFromUserHeading("Mine").Select(c => c.ColumnName));
        }

        [Fact]
        public void SavingAHeadingWhenTheUserHeadingsFileCannotBeReadKeepsTheFile()
        {
            var folders = new CoreFolders();
            // The file breaks off inside an open element, so it cannot be parsed.
            CoreFolders.Write(folders.User, "UserHeadings.xml", "<Headings><HeadingCaption Name=\"Mine\" VisibleName=\"Mine\">");
            folders.Initialize();
            // A new manager must be created so that it tries to read this broken file.
            typeof(HeadingsManager).GetField("instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            string file = Path.Combine(folders.User, "UserHeadings.xml");
            string before = File.ReadAllText(file);

            // The file is not written over with the empty set, and the save is reported as failed.
            Assert.False(HeadingsManager.Instance.SaveUserHeading("Other", new System.Collections.Generic.List<QuotelistColumnProperty>()));
            Assert.Equal(before, File.ReadAllText(file));
        }
    }
}
