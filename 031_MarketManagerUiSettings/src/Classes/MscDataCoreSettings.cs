/*
 * Reads and writes the MscDataCore port through MscDataCoreHelper, with -1 marking that no valid
 * port is known.
 */
using MarketManager.Core.Util.MscDataCore;
using System.Windows.Forms;

namespace MarketManager.Ui.Settings.Classes
{
	internal class MscDataCoreSettings : ISetting
	{
		public const int DefaultPort = 9000;

		private const int invalidPort = -1;
		private int port = invalidPort;

		public int Port
		{
			get { return port; }
			set { port = value; }
		}

		#region ISettings implementation

		public void ReadSettings()
		{
			// If the helper cannot supply a port, the field is reset to -1 so that SaveSettings
			// writes nothing.
			if (!MscDataCoreHelper.GetPort(out port))
				port = invalidPort;
		}

		public bool SaveSettings()
		{
			// The helper's result is returned. It is false when the port is still -1.
			if (port != invalidPort)
				return MscDataCoreHelper.SetPort(port);

			return false;
		}

		#endregion
	}
}
