// Stand-in for Infragistics.Win.EmbeddableTextBox and EmbeddableTextBoxWithUIPermissions: the text box the library's
// editors take their typed input in (here the WinForms TextBox of each editor).
using System.Windows.Forms;

namespace Infragistics.Win
{
    public class EmbeddableTextBox : TextBox
    {
    }

    public class EmbeddableTextBoxWithUIPermissions : EmbeddableTextBox
    {
    }
}
