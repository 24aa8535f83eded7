#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Infragistics.Win.Misc;
using Infragistics.Win.Misc.CommonControls;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinSchedule;
using Infragistics.Win.UltraWinSchedule.CalendarCombo;
using Infragistics.Win.UltraWinScrollBar;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinToolbars;
using MarketManager.Core;
using Infragistics.Win.UltraWinEditors;
using Label = System.Windows.Forms.Label;
using Button = System.Windows.Forms.Button;
using Form = System.Windows.Forms.Form;
using Panel = System.Windows.Forms.Panel;
using TextBox = System.Windows.Forms.TextBox;
using UserControl = System.Windows.Forms.UserControl;
using ComboBox = System.Windows.Forms.ComboBox;
using MarketManager.Ui.Scrolling;
using Infragistics.Win.UltraWinCalcManager;
using Infragistics.Win;

#endregion

namespace MarketManager.Ui
{
    /// <summary>
    /// Auto translates all text visible in any component for the desired language.
    /// </summary>
    public class Translator
    {
        #region private fields

        /// <summary>
        /// RegularExpression to search for when checking if a text is to be translated or not.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static List<string> RegularExpressions = new List<string>() { "\n", "\r" };

        private static Dictionary<string, Translations> translationDict = new Dictionary<string, Translations>();

        #endregion

        #region Private Members
        /// <summary>
        /// Static constructor.
        /// </summary>
        static Translator()
        {
            // Only these cultures get translation files; any other culture passed to Translate has
            // no entry and yields an empty result.
            var cultures = new List<string> { "de", "en", "fr", "nl", "it" };
            CreateTranslationsDict(cultures);
        }

        private static void CreateTranslationsDict( List<string> cultures)
        {
            // Without settings there is no translations directory to resolve, so the dictionary
            // stays empty and every culture-based lookup later logs a miss and returns empty.
            if (AppUtils.Settings == null) return;

            var tempTranslationsFolder = AppUtils.Settings.GetDirectory(Settings.Directory.Translations);

            // The per-culture folders are expected two levels above the configured translations
            // directory, each holding its own translations subfolder named after the directory
            // enum value.
            var clientsDirectory = Directory.GetParent(Directory.GetParent(tempTranslationsFolder).FullName);

            Translations controlTranslations = null;

            foreach (var culture in cultures)
            {
                var cultureFolder = Path.Combine(clientsDirectory.FullName, culture);
                cultureFolder = Path.Combine(cultureFolder, Settings.Directory.Translations.ToString());

                string tempTransFilename = Path.Combine(cultureFolder, "TempTranslations.txt");

                string newTransFilename = Path.Combine(cultureFolder, "Translations.xml");

                controlTranslations = new Translations(tempTransFilename, newTransFilename);

                
                // The ContainsKey check keeps a culture listed twice from making Add throw; the
                // first entry is the one kept.
                if (controlTranslations != null && !translationDict.ContainsKey(culture))
                {
                    translationDict.Add(culture, controlTranslations);
                }
            }
        }


        /// <summary>
        /// Inserts a new item in the TranslationCache
        /// </summary>
        /// <param name="control">The control the text is refering to.</param>
        /// <param name="key">The key for the database.</param>
        /// <param name="cache">the cache to insert the item into</param>
        public static void AddToCache(object control, string key, Dictionary<object, string> cache)
        {
            // The first key registered for a control wins; later calls for the same control are
            // ignored rather than replacing it.
            string hashCode = GetHashCode(control);
            if (!cache.ContainsKey(hashCode))
            {
                cache.Add(hashCode, key);
            }
        }

        public static void AddToCache(ILiveTranslator liveTranslatorControl, Dictionary<object, string> cache)
        {
            var test = liveTranslatorControl.TranslationCacheInfo;
            foreach (var cacheInfo in test)
            {
                string hashCode = GetHashCode(cacheInfo.Key);
                // Entries from the control's own cache info are only added where no key exists
                // yet, so keys registered earlier take precedence.
                if (!cache.ContainsKey(hashCode))
                    cache.Add(hashCode, cacheInfo.Value);
            }
        }

        /// <summary>
        /// Constructs the hashcode, which is used to access the control translations item.
        /// </summary>
        /// <param name="control">The control from wich the full name is used to construct the hashcode.</param>
        /// <returns>The control translations item.</returns>
        private static string GetHashCode(object control)
        {
            // The key combines the full type name with the object's hash code, so two controls of
            // different types that share a hash code still get different keys. The key only stays
            // stable for as long as the object's hash code does.
            return String.Format("{0}.{1}", control.GetType().FullName, control.GetHashCode());
        }

        /// <summary>
        /// Translates a control given its access key.
        /// </summary>
        /// <param name="culture">The culture of the language to translated to.</param>
        /// <param name="control">The control.</param>
        /// <param name="cache">the cache to use</param>
        /// <returns>The translated text.</returns>
        public static string Translate(string culture, object control, Dictionary<object, string> cache)
        {
            string translatedText = string.Empty;
            Translations translations;
            if (translationDict.TryGetValue(culture, out translations))
            {
                string hashCode = GetHashCode(control);

                if (cache.ContainsKey(hashCode))
                {
                    // The cache maps a control's type-and-hash string to its translation key; the
                    // key, not the control, is what the per-culture translations are indexed by.
                    translatedText = translations[cache[hashCode]];
                }

                else
                {
                    // Non-Control objects such as tabs or grid columns have no Text to report, so
                    // a fixed placeholder is logged in its place.
                    string str = control is Control ? (control as Control).Text : "[nicht hinterlegt]";
                    AppUtils.Logger.Info("Translator: für das Control mit HashCode(" + hashCode + ") und Text (" + str +") wurde kein Schlüssel angelegt");
                }
            }
            else
            {
                AppUtils.Logger.Info("Translator: Translationsobject für die Culture '" + culture + "' wurde nicht angelegt");
            }

            // An empty string means no translation was found; most callers keep the current text
            // when they get one.
            return translatedText;
        }


        /// <summary>
        /// Recursive function to translate a component and all controls inside.
        /// </summary>
        /// <param name="component">The component being processed.</param>
        /// <param name="culture">the language to be used</param>
        /// <param name="cache">the cache to insert results into</param>
        public static void TranslateComponent(object component, List<Control> blackList, string culture, Dictionary<object, string> cache)
        {
            Translations translations;

            if (component is Control)
            {
                Control current = component as Control;
                // A blacklisted control is skipped together with all of its children, because the
                // recursion never reaches them.
                if (blackList.Contains(current))
                    return;
            }

            if (!translationDict.TryGetValue(culture, out translations))
                return;

            // Branch order matters: more derived types such as UltraLabel must be tested before
            // Label, and specific controls before the general Control case below, or they would
            // fall into the untranslated group.
            if (component is Control.ControlCollection)
            {
                Control.ControlCollection controlCollection = component as Control.ControlCollection;
                foreach (var control in controlCollection)
                {
                    TranslateComponent(control, blackList, culture, cache);
                }
            }
            else if (component is UltraToolbarsManager)
            {
                TranslateComponent((UltraToolbarsManager)component, blackList, culture, cache);
            }
            else if (component is ColumnsCollection)
            {
                TranslateComponent(component as ColumnsCollection, blackList, culture, cache);
            }
            else if (component is UltraLabel)
            {
                TranslateComponent(component as UltraLabel, blackList, culture, cache);
            }
            else if (component is Label)
            {
                TranslateComponent(component as Label, blackList, culture, cache);
            }
            else if (component is UltraButton)
            {
                TranslateComponent(component as UltraButton, blackList, culture, cache);
            }
            else if (component is Button)
            {
                TranslateComponent(component as Button, blackList, culture, cache);
            }
            else if (component is GroupBox)
            {
                TranslateComponent(component as GroupBox, blackList, culture, cache);
            }
            else if (component is UltraGroupBox)
            {
                TranslateComponent(component as UltraGroupBox, blackList, culture, cache);
            }
            else if (component is UltraTabControl)
            {
                TranslateComponent(component as UltraTabControl, blackList, culture, cache);
            }
            else if (component is UltraTab)
            {
                TranslateComponent(component as UltraTab, blackList, culture, cache);
            }
            else if (component is RadioButton)
            {
                TranslateComponent(component as RadioButton, blackList, culture, cache);
            }
            else if (component is Panel)
            {
                TranslateComponent(component as Panel, blackList, culture, cache);
            }
            else if (component is ScrollableUltraPanel)
            {
                TranslateComponent((ScrollableUltraPanel)component, blackList, culture, cache);
            }
            else if (component is TextBox)
            {
                TranslateComponent(component as TextBox, blackList, culture, cache);
            }
            else if (component is CheckedListBox)
            {
                TranslateComponent(component as CheckedListBox, blackList, culture, cache);
            }
            else if (component is UltraGrid)
            {
                TranslateComponent(component as UltraGrid, blackList, culture, cache);
            }
            else if (component is UltraNumericEditor)
            {
                TranslateComponent(component as UltraNumericEditor, blackList, culture);
            }
            else if (component is UltraCheckEditor)
            {
                TranslateComponent(component as UltraCheckEditor, blackList, culture, cache);
            }
            else if (component is CheckBox)
            {
                TranslateComponent(component as CheckBox, blackList, culture, cache);
            }
            else if (component is UltraOptionSet)
            {
                TranslateComponent(component as UltraOptionSet, blackList, culture, cache);
            }
            else if (component is Form)
            {
                TranslateComponent(component as Form, blackList, culture, cache);
            }
            else if (component is UserControl)
            {
                TranslateComponent(component as UserControl, blackList, culture, cache);
            }
            else if (component is UltraToolbarsDockArea ||
                        component is UltraTextEditor ||
                        component is UltraDateTimeEditor ||
                        component is ComboBox ||
                        component is UltraCombo ||
                        component is UltraColorPicker ||
                        component is AnimationControl ||
                        component is UltraPictureBox ||
                        component is UltraComboEditor ||
                        component is System.Windows.Forms.DataVisualization.Charting.Chart ||
                        component is SplitContainer ||
                        component is Control ||
                        component is TabControl)
            {
                // nicht von Translation betroffen
            }
            else
            {

                // Reached only by objects that are neither Controls nor one of the handled
                // Infragistics types; these are logged and skipped.
                AppUtils.Logger.Info("Translator: Für Komponente '" + component.GetType() + "' gibt es im Translator keinen passenden Typ");
            }
        }
        #region private methods to handle specific classes

        private static void TranslateComponent(Label component, List<Control> blackList, string culture, Dictionary<object, string> cache)
        {
            var translatedText = Translate(culture, component, cache);

            if (!string.IsNullOrEmpty(translatedText))
                component.Text = translatedText;
        }

        private static void TranslateComponent(Button component, List<Control> blackList, string culture, Dictionary<object, string> cache)
        {
            var translatedText = Translate(culture, component, cache);

            if (!string.IsNullOrEmpty(translatedText))
                component.Text = translatedText;
        }

        private static void TranslateComponent(GroupBox component, List<Control> blackList, string culture, Dictionary<object, string> cache)
        {
            var translatedText = Translate(culture, component, cache);

            if (!string.IsNullOrEmpty(translatedText))
                component.Text = translatedText;

            TranslateComponent(component.Controls, blackList, culture, cache);
        }

        private static void TranslateComponent(RadioButton component, List<Control> blackList, string culture, Dictionary<object, string> cache)
        {
            var translatedText = Translate(culture, component, cache);

            if (!string.IsNullOrEmpty(translatedText))
                component.Text = translatedText;
        }

        private static void TranslateComponent(Panel component, List<Control> blackList, string culture, Dictionary<object, string> cache)
        {
            TranslateComponent(component.Controls, blackList, culture, cache);
        }

        private static void TranslateComponent(ScrollableUltraPanel component, List<Control> blackList, string culture, Dictionary<object, string> cache)
        {
            TranslateComponent(component.ClientArea.Controls, blackList, culture, cache);
        }

        private static void TranslateComponent(TextBox component, List<Control> blackList, string culture, Dictionary<object, string> cache)
        {
            var translatedText = Translate(culture, component, cache);

            if (!string.IsNullOrEmpty(translatedText))
                component.Text = translatedText;
        }

        private static void TranslateComponent(CheckedListBox component, List<Control> blackList, string culture, Dictionary<object, string> cache)
        {
            var translatedText = Translate(culture, component, cache);

            if (!string.IsNullOrEmpty(translatedText))
                component.Text = translatedText;

            TranslateComponent(component.Controls, blackList, culture, cache);
        }

        private static void TranslateComponent(Form component, List<Control> blackList, string culture, Dictionary<object, string> cache)
        {
            var translatedText = Translate(culture, component, cache);

            if (!string.IsNullOrEmpty(translatedText))
                component.Text = translatedText;

            TranslateComponent(component.Controls, blackList, culture, cache);
        }

        private static void TranslateComponent(UserControl component, List<Control> blackList, string culture, Dictionary<object, string> cache)
        {
            TranslateComponent(component.Controls, blackList, culture, cache);
        }

        private static void TranslateComponent(CheckBox component, List<Control> blackList, string culture, Dictionary<object, string> cache)
        {
            var translatedText = Translate(culture, component, cache);

            if (!string.IsNullOrEmpty(translatedText))
                component.Text = translatedText;
        }

        private static void TranslateComponent(UltraToolbarsManager component, List<Control> blackList, string culture, Dictionary<object, string> cache)
        {
            foreach (ToolBase toolbar in component.Tools)
            {
            }
        }

        private static void TranslateComponent(ColumnsCollection component, List<Control> blackList, string culture, Dictionary<object, string> cache)
        {
            foreach (UltraGridColumn column in component)
            {
                // As in the other handlers, the caption is only overwritten when the lookup is
                // not empty, so a column with no cached key keeps its caption.
                var translatedText = Translate(culture, column, cache);

                if (!string.IsNullOrEmpty(translatedText))
                    column.Header.Caption = translatedText;
            }
        }

        private static void TranslateComponent(UltraLabel component, List<Control> blackList, string culture, Dictionary<object, string> cache)
        {
            var translatedText = Translate(culture, component, cache);

            if (!string.IsNullOrEmpty(translatedText))
                component.Text = translatedText;
        }

        private static void TranslateComponent(UltraButton component, List<Control> blackList, string culture, Dictionary<object, string> cache)
        {
            var translatedText = Translate(culture, component, cache);

            if (!string.IsNullOrEmpty(translatedText))
                component.Text = translatedText;
        }

        private static void TranslateComponent(UltraGroupBox component, List<Control> blackList, string culture, Dictionary<object, string> cache)
        {
            // The text is only assigned when the lookup is not empty, so an UltraGroupBox with no
            // cached key keeps its title.
            var translatedText = Translate(culture, component, cache);

            if (!string.IsNullOrEmpty(translatedText))
                component.Text = translatedText;

            TranslateComponent(component.Controls, blackList, culture, cache);
        }

        private static void TranslateComponent(UltraTabControl component, List<Control> blackList, string culture, Dictionary<object, string> cache)
        {
            foreach (UltraTab tab in component.Tabs)
            {

                var translatedText = Translate(culture, tab, cache);

                if (!string.IsNullOrEmpty(translatedText))
                    tab.Text = translatedText;

                // Each tab's page is visited here, and the control's own Controls collection is
                // visited again after the loop.
                TranslateComponent(tab.TabPage.Controls, blackList, culture, cache);
            }

            TranslateComponent(component.Controls, blackList, culture, cache);
        }

        private static void TranslateComponent(UltraTab component, List<Control> blackList, string culture, Dictionary<object, string> cache)
        {
            var translatedText = Translate(culture, component, cache);

            if (!string.IsNullOrEmpty(translatedText))
                component.Text = translatedText;

            TranslateComponent(component.TabPage.Controls, blackList, culture, cache);
        }

        private static void TranslateComponent(UltraGrid component, List<Control> blackList, string culture, Dictionary<object, string> cache)
        {
            // Grids whose text is empty or still starts with the designer-style "ultraGrid" name
            // are not looked up.
            if (component.Text.Length > 0 && !component.Text.StartsWith("ultraGrid"))
            {
                var translatedText = Translate(culture, component, cache);

                if (!string.IsNullOrEmpty(translatedText))
                    component.Text = translatedText;
            }

            for (int i = 0; i < component.DisplayLayout.Bands.Count; i++)
            {
                TranslateComponent(component.Controls, blackList, culture, cache);
            }
        }

        private static void TranslateComponent(UltraNumericEditor component, List<Control> blackList, string culture)
        {
            if (component.NullText.Length > 0)
            {
            }
        }

        private static void TranslateComponent(UltraCheckEditor component, List<Control> blackList, string culture, Dictionary<object, string> cache)
        {
            var translatedText = Translate(culture, component, cache);

            if (!string.IsNullOrEmpty(translatedText))
                component.Text = translatedText;
        }

        private static void TranslateComponent(UltraOptionSet component, List<Control> blackList, string culture, Dictionary<object, string> cache)
        {
            foreach (ValueListItem item in component.Items)
            {
            }
        }
        #endregion

        #endregion


        #region Translation with prefix
        /// <summary>
        /// Recursive function to translate a component and all controls inside.
        /// </summary>
        /// <param name="component">The component being processed.</param>
        /// <param name="translations">The ITranslations object used to perform the translations</param>
        public static void TranslateComponent(object component, string prefix, List<Control> blackList, ITranslations translations)
        {
            if (component is Control)
            {
                Control current = component as Control;
                if (blackList.Contains(current))
                    return;
            }

            // Without a translations source nothing can be looked up, so the whole subtree is
            // skipped.
            if (translations == null)
                return;

            if (component is Control.ControlCollection)
            {
                Control.ControlCollection controlCollection = component as Control.ControlCollection;
                foreach (var control in controlCollection)
                {
                    TranslateComponent(control, prefix, blackList, translations);
                }
            }
            else if (component is UltraToolbarsManager)
            {
                TranslateComponent(component as UltraToolbarsManager, prefix, blackList, translations);
            }
            else if (component is ColumnsCollection)
            {
                TranslateComponent(component as ColumnsCollection, prefix, blackList, translations);
            }
            else if (component is UltraLabel)
            {
                TranslateComponent(component as UltraLabel, prefix, blackList, translations);
            }
            else if (component is Label)
            {
                TranslateComponent(component as Label, prefix, blackList, translations);
            }
            else if (component is UltraButton)
            {
                TranslateComponent(component as UltraButton, prefix, blackList, translations);
            }
            else if (component is Button)
            {
                TranslateComponent(component as Button, prefix, blackList, translations);
            }
            else if (component is GroupBox)
            {
                TranslateComponent(component as GroupBox, prefix, blackList, translations);
            }
            else if (component is UltraGroupBox)
            {
                TranslateComponent(component as UltraGroupBox, prefix, blackList, translations);
            }
            else if (component is UltraTabControl)
            {
                TranslateComponent(component as UltraTabControl, prefix, blackList, translations);
            }
            else if (component is UltraTab)
            {
                TranslateComponent(component as UltraTab, prefix, blackList, translations);
            }
            else if (component is RadioButton)
            {
                TranslateComponent(component as RadioButton, prefix, blackList, translations);
            }
            else if (component is Panel)
            {
                TranslateComponent(component as Panel, prefix, blackList, translations);
            }
            else if (component is ScrollableUltraPanel)
            {
                TranslateComponent(component as ScrollableUltraPanel, prefix, blackList, translations);
            }
            else if (component is SplitterPanel)
            {
                TranslateComponent(component as SplitterPanel, prefix, blackList, translations);
            }
            else if (component is SplitContainer)
            {
                TranslateComponent(component as SplitContainer, prefix, blackList, translations);
            }
            else if (component is TextBox)
            {
                TranslateComponent(component as TextBox, prefix, blackList, translations);
            }
            else if (component is CheckedListBox)
            {
                TranslateComponent(component as CheckedListBox, prefix, blackList, translations);
            }
            else if (component is UltraGrid)
            {
                TranslateComponent(component as UltraGrid, prefix, blackList, translations);
            }
            else if (component is UltraNumericEditor)
            {
                TranslateComponent(component as UltraNumericEditor, prefix, blackList, translations);
            }
            else if (component is UltraCheckEditor)
            {
                TranslateComponent(component as UltraCheckEditor, prefix, blackList, translations);
            }
            else if (component is CheckBox)
            {
                TranslateComponent(component as CheckBox, prefix, blackList, translations);
            }
            else if (component is UltraOptionSet)
            {
                TranslateComponent(component as UltraOptionSet, prefix, blackList, translations);
            }
            else if (component is UltraCalendarCombo)
            {
                TranslateComponent(component as UltraCalendarCombo, prefix, blackList, translations);
            }
            else if (component is Form)
            {
                TranslateComponent(component as Form, prefix, blackList, translations);
            }
            else if (component is UserControl)
            {
                TranslateComponent(component as UserControl, prefix, blackList, translations);
            }
            else if (component is UltraToolbarsDockArea ||
                        component is UltraTextEditor ||
                        component is UltraDateTimeEditor ||
                        component is ComboBox ||
                        component is UltraCombo ||
                        component is UltraColorPicker ||
                        component is AnimationControl ||
                        component is UltraPictureBox ||
                        component is UltraComboEditor ||
                        component is UltraScrollBar ||
                        component.GetType().ToString() == "MarketManager.Ui.RichTextBoxEx" ||
                        component is System.Windows.Forms.DataVisualization.Charting.Chart ||
                        component.GetType().ToString() == "MarketManager.Ui.News.StoryHeader" ||
                        component.GetType().ToString() == "MarketManager.Ui.Quotelist.Grid.QuoteGrid" ||
                        component is SplitContainer ||
                        component is Control || //Wenn was von einem '"System.Windows.Forms.Control" abgeleitet ist-> rausfallen 
                        component is TabControl ||
                        component is Splitter ||
                        component is PictureBox)
            {
                //Kein Fehler..."nicht von Translation betroffen";              
            }
            else
            {
                AppUtils.Logger.Info("Translator: Für Komponente '" + component.GetType() + "' gibt es im Translator keinen passenden Typ");
            }
        }
        #region private methods to handle specific classes

        private static void TranslateComponent(Label component, string prefix, List<Control> blackList, ITranslations translations)
        {
            component.Text = Translation(component.Text, prefix, translations);
        }

        private static void TranslateComponent(Button component, string prefix, List<Control> blackList, ITranslations translations)
        {
            component.Text = Translation(component.Text, prefix, translations);
        }

        private static void TranslateComponent(GroupBox component, string prefix, List<Control> blackList, ITranslations translations)
        {
            component.Text = Translation(component.Text, prefix, translations);

            TranslateComponent(component.Controls, prefix, blackList, translations);
        }

        private static void TranslateComponent(RadioButton component, string prefix, List<Control> blackList, ITranslations translations)
        {
            component.Text = Translation(component.Text, prefix, translations);
        }

        private static void TranslateComponent(Panel component, string prefix, List<Control> blackList, ITranslations translations)
        {
            TranslateComponent(component.Controls, prefix, blackList, translations);
        }

        private static void TranslateComponent(ScrollableUltraPanel component, string prefix, List<Control> blackList, ITranslations translations)
        {
            TranslateComponent(component.ClientArea.Controls, prefix, blackList, translations);
        }

        private static void TranslateComponent(SplitterPanel component, string prefix, List<Control> blackList, ITranslations translations)
        {
            TranslateComponent(component.Controls, prefix, blackList, translations);
        }

        private static void TranslateComponent(SplitContainer component, string prefix, List<Control> blackList, ITranslations translations)
        {
            TranslateComponent(component.Controls, prefix, blackList, translations);
        }

        private static void TranslateComponent(TextBox component, string prefix, List<Control> blackList, ITranslations translations)
        {
            component.Text = Translation(component.Text, prefix, translations);
        }

        private static void TranslateComponent(CheckedListBox component, string prefix, List<Control> blackList, ITranslations translations)
        {
            component.Text = Translation(component.Text, prefix, translations);

            TranslateComponent(component.Controls, prefix, blackList, translations);
        }

        private static void TranslateComponent(Form component, string prefix, List<Control> blackList, ITranslations translations)
        {
            component.Text = Translation(component.Text, prefix, translations);

            TranslateComponent(component.Controls, prefix, blackList, translations);
        }

        private static void TranslateComponent(UserControl component, string prefix, List<Control> blackList, ITranslations translations)
        {
            TranslateComponent(component.Controls, prefix, blackList, translations);
        }

        private static void TranslateComponent(CheckBox component, string prefix, List<Control> blackList, ITranslations translations)
        {
            component.Text = Translation(component.Text, prefix, translations);
        }

        private static void TranslateComponent(UltraToolbarsManager component, string prefix, List<Control> blackList, ITranslations translations)
        {
            foreach (ToolBase toolbar in component.Tools)
            {
                // Both caption and tooltip go through the lookup, so a tool with an empty tooltip
                // still has an empty key looked up for it.
                toolbar.SharedProps.Caption = Translation(toolbar.SharedProps.Caption, prefix, translations);
                toolbar.SharedProps.ToolTipText = Translation(toolbar.SharedProps.ToolTipText, prefix, translations);
            }
        }

        private static void TranslateComponent(ColumnsCollection component, string prefix, List<Control> blackList, ITranslations translations)
        {
            foreach (UltraGridColumn column in component)
            {
                column.Header.Caption = Translation(column.Header.Caption, prefix, translations);
            }
        }

        private static void TranslateComponent(UltraLabel component, string prefix, List<Control> blackList, ITranslations translations)
        {
            component.Text = Translation(component.Text, prefix, translations);
        }

        private static void TranslateComponent(UltraButton component, string prefix, List<Control> blackList, ITranslations translations)
        {
            component.Text = Translation(component.Text, prefix, translations);
        }

        private static void TranslateComponent(UltraGroupBox component, string prefix, List<Control> blackList, ITranslations translations)
        {
            component.Text = Translation(component.Text, prefix, translations);
            TranslateComponent(component.Controls, prefix, blackList, translations);
        }

        private static void TranslateComponent(UltraTabControl component, string prefix, List<Control> blackList, ITranslations translations)
        {
            foreach (UltraTab tab in component.Tabs)
            {
                tab.Text = Translation(tab.Text, prefix, translations);
                // The whole control collection is translated again on every pass through the tab
                // loop, so with n tabs the children are processed n + 1 times. Translating the
                // same texts again relies on each lookup leaving already-translated text as it is.
                TranslateComponent(component.Controls, prefix, blackList, translations);
            }

            TranslateComponent(component.Controls, prefix, blackList, translations);
        }

        private static void TranslateComponent(UltraTab component, string prefix, List<Control> blackList, ITranslations translations)
        {
            component.Text = Translation(component.Text, prefix, translations);
            TranslateComponent(component.TabPage.Controls, prefix, blackList, translations);
        }

        private static void TranslateComponent(UltraGrid component, string prefix, List<Control> blackList, ITranslations translations)
        {
            if (component.Text.Length > 0 && !component.Text.StartsWith("ultraGrid"))
            {
                component.Text = Translation(component.Text, prefix, translations);
            }

            for (int i = 0; i < component.DisplayLayout.Bands.Count; i++)
            {
                for (int j = 0; j < component.DisplayLayout.Bands[i].Columns.Count; j++)
                {
                    // Hidden columns keep their captions; only visible headers are looked up.
                    if (component.DisplayLayout.Bands[i].Columns[j].Hidden == false)
                    {
                        //Überschriften
                        component.DisplayLayout.Bands[i].Columns[j].Header.Caption = Translation(component.DisplayLayout.Bands[i].Columns[j].Header.Caption, prefix, translations);
                    }
                }

                // This runs once for each band, so the grid's child controls are translated as
                // many times as there are bands.
                TranslateComponent(component.Controls, prefix, blackList, translations);
            }
        }

        private static void TranslateComponent(UltraNumericEditor component, string prefix, List<Control> blackList, ITranslations translations)
        {
            // An empty NullText is left as is, so no empty key is looked up.
            if (component.NullText.Length > 0)
            {
                component.NullText = Translation(component.NullText, prefix, translations);
            }
        }

        private static void TranslateComponent(UltraCheckEditor component, string prefix, List<Control> blackList, ITranslations translations)
        {
            component.Text = Translation(component.Text, prefix, translations);
        }

        private static void TranslateComponent(UltraOptionSet component, string prefix, List<Control> blackList, ITranslations translations)
        {
            foreach (ValueListItem item in component.Items)
            {
                item.DisplayText = Translation(item.DisplayText, prefix, translations);
            }
        }

        private static void TranslateComponent(UltraCalendarCombo component, string prefix, List<Control> blackList, ITranslations translations)
        {
            foreach (DateButton date in component.DateButtons)
            {
                date.Caption = Translation(date.Caption, prefix, translations);
            }
        }
        #endregion

        /// <summary>
        /// Translates a string for a given ITranslations object.
        /// </summary>
        /// <param name="controlText">The text to be translated.</param>
        /// <param name="translations">The ITranslations object to performs the translation.</param>
        /// <returns>The translated text.</returns>
        public static string Translation(string controlText, ITranslations translations)
        {
            return translations[controlText];
        }

        /// <summary>
        /// Translates a string using the application's translations.
        /// </summary>
        /// <param name="controlText">The text to be translated.</param>
        /// <returns>The translated text.</returns>
        public static string Translation(string controlText)
        {
            return Translation(controlText, AppUtils.Translations);
        }

        /// <summary>
        /// Translates a string from German into English or for a given ITranslations object.
        /// </summary>
        /// <param name="controlText">The text to be translated.</param>
        /// <param name="prefix">The string to be prefixed to the SQL-searched string.</param>
        /// <param name="translations">The ITranslations object to performs the translation.</param>
        /// <returns>The translated text.</returns>
        public static string Translation(string controlText, string prefix, ITranslations translations)
        {
            // The prefixed key is tried first. A lookup that returns its own key unchanged is
            // taken as a miss, and the plain text is looked up instead. With prefix "ORDER." and
            // text "Kurs", "ORDER.Kurs" is tried before "Kurs".
            string prefixedString = prefix + controlText;
            string value = translations[prefixedString];
            // This relies on the lookup returning the key itself when there is no entry; any other
            // fallback value would skip the second lookup.
            if (value == prefixedString)
                value = translations[controlText];
            return value;
        }
        #endregion
        /// <summary>
        /// Translates a string from German into English or for a given ITranslations object.
        /// </summary>
        /// <param name="controlText">The text to be translated.</param>
        /// <param name="prefix">The string to be prefixed to the SQL-searched string.</param>
        /// <returns>The translated text.</returns>
        public static string Translation(string controlText, string prefix)
        {
            return Translation(controlText, prefix, AppUtils.Translations);
        }

        /// <summary>
        /// Translates the specified Weekday
        /// </summary>
        /// <param name="dayOfWeek">The day of the week to be translates.</param>
        /// <returns>The translated text.</returns>
        public static string Translation(DayOfWeek dayOfWeek)
        {
            // The key is "UNIVERSAL." followed by the German day name, so for example Monday is
            // looked up as "UNIVERSAL.Montag" in the application's translations.
            string idString = "UNIVERSAL.";
            switch (dayOfWeek)
            {
                case DayOfWeek.Friday:
                    idString += "Freitag";
                    break;
                case DayOfWeek.Monday:
                    idString += "Montag";
                    break;
                case DayOfWeek.Saturday:
                    idString += "Samstag";
                    break;
                case DayOfWeek.Sunday:
                    idString += "Sonntag";
                    break;
                case DayOfWeek.Thursday:
                    idString += "Donnerstag";
                    break;
                case DayOfWeek.Tuesday:
                    idString += "Dienstag";
                    break;
                case DayOfWeek.Wednesday:
                    idString += "Mittwoch";
                    break;
            }
            return Translation(idString);
        }

        /// <summary>
        /// Recursive function to translate a component and all controls inside.
        /// </summary>
        /// <param name="component">The component being processed.</param>
        public static void TranslateComponent(object component)
        {
            TranslateComponent(component, string.Empty, new List<Control>());
        }

        /// <summary>
        /// Recursive function to translate a component and all controls inside.
        /// </summary>
        /// <param name="component">The component being processed.</param>
        /// <param name="prefix">The string to be prefixed to the SQL-searched string.</param>
        public static void TranslateComponent(object component, string prefix)
        {
            TranslateComponent(component, prefix, new List<Control>());
        }

        /// <summary>
        /// Recursive function to translate a component and all controls inside.
        /// </summary>
        /// <param name="component">The component being processed.</param>
        /// <param name="blackList">Black list of controls not to be translated.</param>
        public static void TranslateComponent(object component, List<Control> blackList)
        {
            TranslateComponent(component, string.Empty, blackList);
        }

        /// <summary>
        /// Recursive function to translate a component and all controls inside.
        /// </summary>
        /// <param name="component">The component being processed.</param>
        /// <param name="prefix">The string to be prefixed to the SQL-searched string.</param>
        /// <param name="blackList">Black list of controls not to be translated.</param>
        public static void TranslateComponent(object component, string prefix, List<Control> blackList)
        {
            TranslateComponent(component, prefix, blackList, AppUtils.Translations);
        }

        /// <summary>
        /// This method calls the registered translate method for the supplied controls collection
        /// </summary>
        /// <param name="controlCollection">The controls collection that need to be translated.</param>
        public static void TranslateTextControls(Control.ControlCollection controlCollection)
        {
            TranslateTextControls(controlCollection, string.Empty, new List<Control>());
        }

        /// <summary>
        /// This method calls the registered translate method for the supplied controls collection
        /// </summary>
        /// <param name="controlCollection">The controls collection that need to be translated.</param>
        /// <param name="translationPrefix">The string to be prefixed to the SQL-searched string.</param>
        public static void TranslateTextControls(Control.ControlCollection controlCollection, string translationPrefix)
        {
            TranslateTextControls(controlCollection, translationPrefix, new List<Control>());
        }

        /// <summary>
        /// This method calls the registered translate method for the supplied controls collection
        /// </summary>
        /// <param name="controlCollection">The controls collection that need to be translated.</param>
        /// <param name="blackList">Controls that must not be translated.</param>
        public static void TranslateTextControls(Control.ControlCollection controlCollection, List<Control> blackList)
        {
            TranslateTextControls(controlCollection, string.Empty, blackList);
        }

        /// <summary>
        /// This method calls the registered translate method for the supplied controls collection
        /// </summary>
        /// <param name="controlCollection">The controls collection that need to be translated.</param>
        /// <param name="translationPrefix">The string to be prefixed to the SQL-searched string.</param>
        /// <param name="blackList">Controls that must not be translated.</param>
        public static void TranslateTextControls(Control.ControlCollection controlCollection, string translationPrefix, List<Control> blackList)
        {
            TranslateTextControls(controlCollection, translationPrefix, blackList, AppUtils.Translations);
        }

        /// <summary>
        /// This method calls the registered translate method for the supplied controls collection
        /// </summary>
        /// <param name="controlCollection">The controls collection that need to be translated.</param>
        /// <param name="translationPrefix">The string to be prefixed to the SQL-searched string.</param>
        public static void TranslateTextControls(Control.ControlCollection controlCollection, string translationPrefix, List<Control> blackList, ITranslations translations)
        {
            foreach (Control control in controlCollection)
            {
                // Blacklisted controls and their whole subtree are skipped. Because
                // TranslateComponent already recurses into containers, the children of a container
                // are visited twice here, once through that call and once through this loop.
                if (!blackList.Contains(control))
                {
                    TranslateComponent(control, translationPrefix, blackList, translations);
                    TranslateTextControls(control.Controls, translationPrefix, blackList, translations);
                }
            }
        }

        #region substring exclusion

        /// <summary>
        /// Translates a string partially. It means that every word is translated but certain substrings are excluded from translation, like e.g. line breaks and carriage returns.
        /// Line breaks and carriage returns are the only exclusions for this method. Therefore, the default static RegularExpression property is used.
        /// </summary>
        /// <param name="textToBeTranslated">The text to be translated.</param>
        /// <param name="prefix">The string to be prefixed to the SQL-searched string.</param>
        /// <returns>The translated text</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static string TranslatePartially(string textToBeTranslated, string prefix)
        {
            // RemoveEmptyEntries drops empty pieces, so consecutive separators such as "\r\n" do
            // not yield empty keys to look up; the separators themselves are restored later from
            // the original text.
            string[] splitText = textToBeTranslated.Split(RegularExpressions.ToArray(), StringSplitOptions.RemoveEmptyEntries);
            return TranslateWithLists(textToBeTranslated, prefix, splitText);
        }

        /// <summary>
        /// Translates a string partially. It means that every word is translated but certain substrings are excluded from translation, like e.g. line breaks and carriage returns.
        /// </summary>
        /// <param name="textToBeTranslated">The text to be translated.</param>
        /// <param name="prefix">The string to be prefixed to the SQL-searched string.</param>
        /// <param name="listExclusions">The string contained in this List object is excluded from translation.</param>
        /// <returns>The translated text</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static string TranslatePartially(string textToBeTranslated, string prefix, List<string> listExclusions)
        {
            string[] splitText = textToBeTranslated.Split(listExclusions.ToArray(), StringSplitOptions.RemoveEmptyEntries);
            return TranslateWithLists(textToBeTranslated, prefix, splitText);
        }

        /// <summary>
        /// Translates a string partially. It means that every word is translated but certain substrings are excluded from translation, like e.g. line breaks and carriage returns.
        /// </summary>
        /// <param name="textToBeTranslated">The text to be translated.</param>
        /// <param name="prefix">The string to be prefixed to the SQL-searched string.</param>
        /// <param name="arrayListExclusions">The string contained in this ArrayList object is excluded from translation.</param>
        /// <returns>The translated text</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static string TranslatePartially(string textToBeTranslated, string prefix, ArrayList arrayListExclusions)
        {
            string[] splitText = textToBeTranslated.Split((string[])arrayListExclusions.ToArray(typeof(string)), StringSplitOptions.RemoveEmptyEntries);
            return TranslateWithLists(textToBeTranslated, prefix, splitText);
        }

        /// <summary>
        /// Translates a string partially. It means that every word is translated but certain substrings are excluded from translation, like e.g. line breaks and carriage returns.
        /// </summary>
        /// <param name="textToBeTranslated">The text to be translated.</param>
        /// <param name="prefix">The string to be prefixed to the SQL-searched string.</param>
        /// <param name="textsExcludedFromTranslation">An array of strings to define which substrings are to be excluded from translation.</param>
        /// <returns>The translated text</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static string TranslatePartially(string textToBeTranslated, string prefix, string[] textsExcludedFromTranslation)
        {
            string[] splitText = textToBeTranslated.Split(textsExcludedFromTranslation, StringSplitOptions.RemoveEmptyEntries);
            return TranslateWithLists(textToBeTranslated, prefix, splitText);
        }

        /// <summary>
        /// Translates a string partially. It means that every word is translated but certain substrings are excluded from translation, like e.g. line breaks and carriage returns.
        /// This method only takes on RegularExpression as exclusion.
        /// </summary>
        /// <param name="textToBeTranslated">The text to be translated.</param>
        /// <param name="prefix">The string to be prefixed to the SQL-searched string.</param>
        /// <param name="textExcludedFromTranslation">An string to define which substring is to be excluded from translation.</param>
        /// <returns>The translated text</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static string TranslatePartially(string textToBeTranslated, string prefix, string textExcludedFromTranslation)
        {
            // A single separator is wrapped into an array so it goes through the same split and
            // rebuild as the list overloads.
            string[] textsExcludedFromTranslation = new string[] { textExcludedFromTranslation };
            string[] splitText = textToBeTranslated.Split(textsExcludedFromTranslation, StringSplitOptions.RemoveEmptyEntries);
            return TranslateWithLists(textToBeTranslated, prefix, splitText);
        }

        /// <summary>
        /// Translates a string partially. It means that every word is translated but certain substrings are excluded from translation, like e.g. line breaks and carriage returns.
        /// This method only takes on RegularExpression as exclusion.
        /// </summary>
        /// <param name="textToBeTranslated">The text to be translated.</param>
        /// <param name="prefix">The string to be prefixed to the SQL-searched string.</param>
        /// <param name="charExcludedFromTranslation">The character to be excluded from translation.</param>
        /// <returns>The translated text</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static string TranslatePartially(string textToBeTranslated, string prefix, char charExcludedFromTranslation)
        {
            char[] charsExcludedFromTranslation = new char[] { charExcludedFromTranslation };
            string[] splitText = textToBeTranslated.Split(charsExcludedFromTranslation, StringSplitOptions.RemoveEmptyEntries);
            return TranslateWithLists(textToBeTranslated, prefix, splitText);
        }

        /// <summary>
        /// Translates a string partially. It means that every word is translated but certain substrings are excluded from translation, like e.g. line breaks and carriage returns.
        /// This method only takes on RegularExpression as exclusion.
        /// </summary>
        /// <param name="textToBeTranslated">The text to be translated.</param>
        /// <param name="prefix">The string to be prefixed to the SQL-searched string.</param>
        /// <param name="charsExcludedFromTranslation">The characters to define which substrings are to be excluded from translation.</param>
        /// <returns>The translated text</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static string TranslatePartially(string textToBeTranslated, string prefix, char[] charsExcludedFromTranslation)
        {
            string[] splitText = textToBeTranslated.Split(charsExcludedFromTranslation, StringSplitOptions.RemoveEmptyEntries);
            return TranslateWithLists(textToBeTranslated, prefix, splitText);
        }

        /// <summary>
        /// Supplementary method for the public TranslationPartially methods. This method contains the actual translation algorithm once the string
        /// to be translated has been split into SubStrings using any of the public methods.
        /// </summary>
        /// <param name="originalText">The original text to be translated.</param>
        /// <param name="prefix">The string to be prefixed to the SQL-searched string.</param>
        /// <param name="allSubStrings">The text contained in this string array is excluded from translation.</param>
        /// <returns>The finalized translation of the text.</returns>
        private static string TranslateWithLists(string originalText, string prefix, string[] allSubStrings)
        {
            StringBuilder translatedText = new StringBuilder();
            int startIndex = int.MinValue;
            int length = int.MinValue;
            string currentText = string.Empty;
            string nextText = string.Empty;
            string restOfText = string.Empty;
            int searchFrom = 0;

            if (allSubStrings.Length == 0)
                return originalText;

            //this copies the first characters to the translated text if they are relevant, e.g. carriage returns
            int indexOfFirstChar = originalText.IndexOf(allSubStrings[0]);
            if (indexOfFirstChar > 0)
                translatedText.Append(originalText.Substring(0, indexOfFirstChar));

            for (int i = 0; i < allSubStrings.Length; i++)
            {
                startIndex = 0;
                length = 0;

                //this loop iterates through all subStrings: usually either a word or a part of a word
                currentText = allSubStrings[i];
                translatedText.Append(Translation(currentText, prefix));

                //find the end of currentString. If text ends, break off
                startIndex = originalText.IndexOf(currentText, searchFrom);
                // When a piece ends exactly at the end of the original text there is no trailing
                // separator left to copy, so the loop stops here.
                if (startIndex + currentText.Length == originalText.Length)
                    break;
                startIndex += currentText.Length;

                //now we have to find where the original string portion begins. Even if this length is zero
                if (i < allSubStrings.Length - 1)
                {
                    nextText = allSubStrings[i + 1];
                    // The separator run between two pieces is the gap from the end of this piece
                    // to the start of the next one. For "Kurs\r\nWert", the piece "Kurs" ends at 4
                    // and "Wert" starts at 6, so the gap has length 2 and "\r\n" is copied
                    // unchanged.
                    length = originalText.IndexOf(nextText, startIndex) - startIndex;
                }
                else
                    length = originalText.Length - startIndex;

                restOfText = originalText.Substring(startIndex, length);
                translatedText.Append(restOfText);
                searchFrom = startIndex + length;
            }

            return translatedText.ToString();
        }

        #endregion
    }
}
