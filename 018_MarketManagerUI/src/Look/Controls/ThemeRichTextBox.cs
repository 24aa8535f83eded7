/*
 * Standard rich text box that only adds a settable HasMonospacedFont flag.
 */
using System.Windows.Forms;

namespace MarketManager.Ui.Look.Controls
{
  public class ThemeRichTextBox : RichTextBox, IMonospacedFont
  {
    public bool HasMonospacedFont { get; set; }
  }
}
