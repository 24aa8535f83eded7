/*
 * Describes one dialog button and supplies the usual OK, Cancel, Yes and No buttons with
 * translated captions, along with ready-made sets of them. Each static property builds a new
 * definition on every access and translates its text at that moment. The sets wrap new definitions
 * in read-only collections whose order is the order the buttons appear in.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using MarketManager.Core;

namespace MarketManager.Ui.Look.Controls
{
    /// <summary>
    /// A button of a dialog's button panel: its id (handed to IConfigDialogControl.ButtonClicked),
    /// its text, the dialog result it closes the dialog with and the key action it answers.
    /// </summary>
    public class CustomButtonDefinition
    {
        /// <summary>
        /// Protected so derived definitions can change the caption while Text stays read-only here.
        /// </summary>
        protected string text;

        public CustomButtonDefinition(string id, string text, DialogResult result, DefaultAction defaultAction)
        {
            this.Id = id;
            this.text = text;
            this.Result = result;
            this.DefaultAction = defaultAction;
        }

        /// <summary>
        /// Leaves DefaultAction at None, so the button becomes neither AcceptButton nor
        /// CancelButton.
        /// </summary>
        public CustomButtonDefinition(string id, string text, DialogResult result)
            : this(id, text, result, DefaultAction.None)
        {
        }

        /// <summary>
        /// Also uses DialogResult.None as the result.
        /// </summary>
        public CustomButtonDefinition(string id, string text)
            : this(id, text, DialogResult.None)
        {
        }

        public string Id { get; private set; }

        public string Text
        {
            get { return this.text; }
        }

        public DialogResult Result { get; private set; }

        public DefaultAction DefaultAction { get; private set; }

        static string Translate(string key, string fallback)
        {
            var translations = AppUtils.Translations;
            // The fallback applies only when no translation table is loaded; otherwise whatever
            // the table returns for the key is used.
            return translations != null ? translations[key] : fallback;
        }

        public static CustomButtonDefinition Ok
        {
            // A new instance on every access, so callers never share one definition and the
            // caption follows the current translations.
            get { return new CustomButtonDefinition("ok", Translate("UNIVERSAL.OK", "OK"), DialogResult.OK, DefaultAction.Accept); }
        }

        public static CustomButtonDefinition Cancel
        {
            get { return new CustomButtonDefinition("cancel", Translate("UNIVERSAL.Abbrechen", "Cancel"), DialogResult.Cancel, DefaultAction.Cancel); }
        }

        public static CustomButtonDefinition Yes
        {
            get { return new CustomButtonDefinition("yes", Translate("UNIVERSAL.Ja", "Yes"), DialogResult.Yes, DefaultAction.Accept); }
        }

        public static CustomButtonDefinition No
        {
            // No carries DefaultAction.None, so a Yes/No set has no CancelButton and only Yes
            // answers the accept key.
            get { return new CustomButtonDefinition("no", Translate("UNIVERSAL.Nein", "No"), DialogResult.No, DefaultAction.None); }
        }

        /// <summary>
        /// The usual sets of buttons, in the order they are shown.
        /// </summary>
        public static class Sets
        {
            public static ICollection<CustomButtonDefinition> OkCancel
            {
                // A ReadOnlyCollection over a new array: callers cannot add or remove buttons, and
                // each call yields fresh definitions.
                get { return new ReadOnlyCollection<CustomButtonDefinition>(new[] { Ok, Cancel }); }
            }

            public static ICollection<CustomButtonDefinition> YesNo
            {
                get { return new ReadOnlyCollection<CustomButtonDefinition>(new[] { Yes, No }); }
            }

            public static ICollection<CustomButtonDefinition> YesNoCancel
            {
                get { return new ReadOnlyCollection<CustomButtonDefinition>(new[] { Yes, No, Cancel }); }
            }
        }
    }
}
