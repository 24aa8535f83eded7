/*
 * An empty user control whose constructor only runs its designer setup.
 */
using System.Windows.Forms;

namespace Galsato.DataAnalyticsXL.UI.Controls
{
    public partial class MessageListPanel : UserControl
    {
        public MessageListPanel()
        {
            InitializeComponent();
        }
    }
}
