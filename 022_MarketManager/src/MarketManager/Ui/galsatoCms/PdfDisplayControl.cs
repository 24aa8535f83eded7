using System.Windows.Forms;

namespace MarketManager.Ui.galsatoCms
{
    /// <summary>
    /// Stand-in: the PDF viewer of the larger program, which no file of the first commit holds.
    /// An empty window keeping the instrument; its margin dialog is never confirmed, so MainForm
    /// opens no PIB document.
    /// </summary>
    public class PdfDisplayControl : UserControl
    {
        public PdfDisplayControl()
        {
        }

        public PdfDisplayControl(PdfType pdfType)
        {
        }

        public string Instrument { get; set; }

        public static DialogResult InternalShowSelectMargingDialogForm(string instrument, ref double margin)
        {
            return DialogResult.Cancel;
        }
    }
}
