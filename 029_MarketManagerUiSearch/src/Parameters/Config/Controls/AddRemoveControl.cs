/*
 * A two-button user control that turns clicks on its add and remove buttons into AddClicked and
 * RemoveClicked events, raised with the control itself as sender, and lets the host enable each
 * button and set its image.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MarketManager.Ui.Search.Parameters.Config.Controls
{
  public partial class AddRemoveControl : UserControl
  {
    public AddRemoveControl()
    {
      InitializeComponent();
    }

    public event EventHandler AddClicked;

    public event EventHandler RemoveClicked;

    public bool AddEnabled
    {
      get { return this.butAdd.Enabled; }
      set { this.butAdd.Enabled = value; }
    }

    public bool RemoveEnabled
    {
      get { return this.butRemove.Enabled; }
      set { this.butRemove.Enabled = value; }
    }

    public void UpdateImages(Image navigation_Next, Image navigation_Previous)
    {
      this.butAdd.Appearance.Image = navigation_Next;
      this.butRemove.Appearance.Image = navigation_Previous;
    }

    /// <summary>
    /// Both buttons share this handler, and the sender picks which event to raise; a click from any
    /// other sender, or an event with no subscriber, raises nothing.
    /// </summary>
    private void button_Click(object sender, EventArgs e)
    {
      EventHandler handler = null;

      if (sender == this.butAdd)
      {
        handler = this.AddClicked;
      }
      else if (sender == this.butRemove)
      {
        handler = this.RemoveClicked;
      }

      if (handler != null)
      {
        handler(this, EventArgs.Empty);
      }
    }
  }
}
