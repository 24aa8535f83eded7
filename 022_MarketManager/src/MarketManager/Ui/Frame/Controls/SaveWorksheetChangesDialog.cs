/*
 * Shows a message in a label and offers five buttons: yes, yes to all, no, no to all and cancel.
 * When the host reports a click through ButtonClicked, the button's id is turned back into a
 * SaveWorksheetAnswer, and the caller reads the choice from Answer.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using MarketManager.Core;
using MarketManager.Ui.Look.Controls;

namespace MarketManager.Ui.Frame.Controls
{
    /// <summary>
    /// Asks whether a bookmark whose window or worksheet was changed is to be updated: yes or no
    /// for this one, for all that follow, or cancel; the answer is the button clicked.
    /// </summary>
    public class SaveWorksheetChangesDialog : UserControl, IConfigDialogControl
    {
        private readonly Label label = new Label();

        public SaveWorksheetChangesDialog(string text)
        {
            this.label.Dock = DockStyle.Fill;
            this.label.Text = text;
            this.Controls.Add(this.label);
            this.Size = new System.Drawing.Size(420, 80);
            // Answer starts as Cancel, so it stays Cancel unless ButtonClicked is called.
            this.Answer = SaveWorksheetAnswer.Cancel;
        }

        public SaveWorksheetAnswer Answer { get; private set; }

        public void ButtonClicked(string buttonId)
        {
            // Each id in ButtonCollection is an enum name, so "YesAll" parses back to
            // SaveWorksheetAnswer.YesAll. An id that is not an enum name throws ArgumentException.
            this.Answer = (SaveWorksheetAnswer)System.Enum.Parse(typeof(SaveWorksheetAnswer), buttonId);
        }

        public void CheckChanged(bool isChecked)
        {
        }

        public ICollection<CustomButtonDefinition> ButtonCollection
        {
            get
            {
                // A new array is built on every get. Yes and YesAll both map to DialogResult.Yes,
                // and No and NoAll both map to DialogResult.No, so only Answer tells the "all"
                // variants apart.
                return new CustomButtonDefinition[]
                {
                    new CustomButtonDefinition(SaveWorksheetAnswer.Yes.ToString(), AppUtils.Translations["UNIVERSAL.Ja"], DialogResult.Yes, DefaultAction.Accept),
                    new CustomButtonDefinition(SaveWorksheetAnswer.YesAll.ToString(), AppUtils.Translations["UNIVERSAL.JaAlle"], DialogResult.Yes),
                    new CustomButtonDefinition(SaveWorksheetAnswer.No.ToString(), AppUtils.Translations["UNIVERSAL.Nein"], DialogResult.No),
                    new CustomButtonDefinition(SaveWorksheetAnswer.NoAll.ToString(), AppUtils.Translations["UNIVERSAL.NeinAlle"], DialogResult.No),
                    new CustomButtonDefinition(SaveWorksheetAnswer.Cancel.ToString(), AppUtils.Translations["UNIVERSAL.Abbrechen"], DialogResult.Cancel, DefaultAction.Cancel)
                };
            }
        }
    }
}
