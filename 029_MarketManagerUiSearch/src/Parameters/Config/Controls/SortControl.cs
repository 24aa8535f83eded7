/*
 * Four stacked buttons, first, up, down and last, each raising its own event with this control as
 * sender; the control moves nothing itself. Their images are set from outside through
 * UpdateImages.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.Misc;

namespace MarketManager.Ui.Search.Parameters.Config.Controls
{
  /// <summary>
  /// Four-button strip (first, up, down, last) beside ConfigControl's selected list. Like
  /// AddRemoveControl it only raises events; ConfigControl moves the selection.
  /// </summary>
  public class SortControl : UserControl
  {
    private readonly UltraButton butFirst = new UltraButton();
    private readonly UltraButton butUp = new UltraButton();
    private readonly UltraButton butDown = new UltraButton();
    private readonly UltraButton butLast = new UltraButton();

    public SortControl()
    {
      // First and up sit at the top, down and last at the bottom.
      InitializeButton(this.butFirst, "butFirst", 0, AnchorStyles.Top);
      InitializeButton(this.butUp, "butUp", 26, AnchorStyles.Top);
      InitializeButton(this.butDown, "butDown", 52, AnchorStyles.Bottom);
      InitializeButton(this.butLast, "butLast", 78, AnchorStyles.Bottom);
      this.Name = "SortControl";
      this.Size = new Size(26, 104);
    }

    public event EventHandler FirstClicked;

    public event EventHandler UpClicked;

    public event EventHandler DownClicked;

    public event EventHandler LastClicked;

    /// <summary>
    /// The images come in the order first, last, down, up, which differs from the layout, so
    /// callers must pass them in that order.
    /// </summary>
    public void UpdateImages(Image first, Image last, Image down, Image up)
    {
      this.butFirst.Appearance.Image = first;
      this.butLast.Appearance.Image = last;
      this.butDown.Appearance.Image = down;
      this.butUp.Appearance.Image = up;
    }

    private void InitializeButton(UltraButton button, string name, int top, AnchorStyles anchor)
    {
      // Left and Right always join the given anchor, so each button keeps the control's width.
      button.Anchor = anchor | AnchorStyles.Left | AnchorStyles.Right;
      button.Location = new Point(0, top);
      button.Name = name;
      button.Size = new Size(26, 26);
      button.Click += new EventHandler(this.button_Click);
      this.Controls.Add(button);
    }

    private void button_Click(object sender, EventArgs e)
    {
      // The event is copied to a local before the null test, so a handler removed in between can't
      // make it null at the call; a click with no subscriber does nothing.
      EventHandler handler = null;

      if (sender == this.butFirst)
      {
        handler = this.FirstClicked;
      }
      else if (sender == this.butUp)
      {
        handler = this.UpClicked;
      }
      else if (sender == this.butDown)
      {
        handler = this.DownClicked;
      }
      else if (sender == this.butLast)
      {
        handler = this.LastClicked;
      }

      if (handler != null)
      {
        // The sender is this control, not the button.
        handler(this, EventArgs.Empty);
      }
    }
  }
}
