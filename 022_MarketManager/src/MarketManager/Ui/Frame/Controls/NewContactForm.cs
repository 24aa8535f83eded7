using System.Collections.Generic;
using System.Windows.Forms;

using MarketManager.Ui.Look.Controls;

namespace MarketManager.Ui.Frame.Controls
{
    /// <summary>
    /// The contact form a control creator may offer (the program's own creator offers none):
    /// the dialog page whose entries are sent, and those entries.
    /// </summary>
    public class NewContactForm : UserControl, IConfigDialogControl
    {
        public object ContactData { get; set; }

        public void ButtonClicked(string buttonId)
        {
        }

        public void CheckChanged(bool isChecked)
        {
        }

        public ICollection<CustomButtonDefinition> ButtonCollection
        {
            get { return new CustomButtonDefinition[] { CustomButtonDefinition.Ok, CustomButtonDefinition.Cancel }; }
        }
    }

    /// <summary>
    /// The page that confirms a contact form's entries were sent.
    /// </summary>
    public class NewSendConfirmation : UserControl, IConfigDialogControl
    {
        public NewSendConfirmation(object contactData)
        {
            this.ContactData = contactData;
        }

        public object ContactData { get; private set; }

        public void ButtonClicked(string buttonId)
        {
        }

        public void CheckChanged(bool isChecked)
        {
        }

        public ICollection<CustomButtonDefinition> ButtonCollection
        {
            get { return new CustomButtonDefinition[] { CustomButtonDefinition.Ok }; }
        }
    }
}
