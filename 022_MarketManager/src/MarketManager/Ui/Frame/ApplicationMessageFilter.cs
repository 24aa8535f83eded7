/*
 * Application-wide message filter that raises WmKeyup with the key code and the target window
 * handle for the two key-up messages it checks, and never consumes a message.
 */
using System;
using System.Windows.Forms;

namespace MarketManager.Ui.Frame
{
    public class ApplicationMessageFilter : IMessageFilter
	{
		public delegate void WmKeyupDelegate(int keyCode, IntPtr hWnd);

		public event WmKeyupDelegate WmKeyup;


		public bool PreFilterMessage(ref Message m)
		{
			if (m.Msg == 0x0101 || m.Msg == 0x0105)
			{
				if (WmKeyup != null)
				{
					WmKeyup(m.WParam.ToInt32(), m.HWnd);
				}
			}
			// Returning false lets every message continue to its window.
			return false;
		}
	}
}
