/*
 * Writes a translations XML file and a key=value text file into a fresh temporary folder, and
 * loads both into Translations. It then translates a small form tree using a key prefix and a list
 * of controls to skip. The assertions show that both files are consulted, that prefixed and plain
 * keys are both found, and that controls nested in a container are reached. They also show that a
 * text with no entry stays as it was, and that listed controls are left alone. The folder is
 * deleted at the end.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using MarketManager.Core;
using MarketManager.Ui;
using Xunit;

namespace MarketManager.Tests.Ui
{
    public class TranslatorTests
    {
        [Fact]
        public void TranslatorReplacesTheTextsOfAFormsControlsFromTheTranslationsFiles()
        {
            // A random folder name keeps repeated or parallel runs from sharing files.
            string dir = Path.Combine(Path.GetTempPath(), "ui-translator-" + Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            string xml = Path.Combine(dir, "Translations.xml");
            string temp = Path.Combine(dir, "TempTranslations.txt");
            File.WriteAllText(xml, "<Translations><Entry Key=\"ORDER.Kurs\" Value=\"Price\" /><Entry Key=\"Schliessen\" Value=\"Close\" /></Translations>");
            File.WriteAllText(temp, "Auftrag=Order\n");
            var translations = new Translations(temp, xml);

            using (var form = new Form { Text = "Auftrag" })
            {
                var price = new Label { Text = "Kurs" };
                // It has the same text as the first label, so only the skip list explains why this
                // one stays untranslated.
                var kept = new Label { Text = "Kurs" };
                var group = new GroupBox { Text = "Gruppe" };
                var close = new Button { Text = "Schliessen" };
                group.Controls.Add(close);
                form.Controls.Add(price);
                form.Controls.Add(kept);
                form.Controls.Add(group);

                // With the prefix, the first label's text is looked up as ORDER.Kurs, which the
                // XML maps to Price. The button's text has only an unprefixed entry and is still
                // translated, so the plain key is tried as well. The form's own caption is
                // translated from the text file.
                Translator.TranslateComponent(form, "ORDER.", new List<Control> { kept }, translations);

                Assert.Equal("Order", form.Text);      // from TempTranslations.txt
                Assert.Equal("Price", price.Text);     // the prefixed key
                Assert.Equal("Close", close.Text);     // the plain key, inside a group box
                Assert.Equal("Gruppe", group.Text);    // no text: the key stays
                Assert.Equal("Kurs", kept.Text);       // black-listed
            }
            Directory.Delete(dir, true);
        }
    }
}
