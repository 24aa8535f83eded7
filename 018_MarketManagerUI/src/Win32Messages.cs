/*
 * Collects Windows message identifiers as integer constants, for comparing against incoming
 * message codes in message handling. Instances cannot be created, so only the constants are used.
 */
namespace MarketManager.Ui
{
	/// <summary>
	/// Summary description for Win32Messages.
	/// </summary>
	public class Win32Messages
	{
		public const int WM_ACTIVATE = 0x6;

		/// <summary>
		/// The mouse-button constants below come in down, up and double-click triples for the left,
		/// right and middle buttons.
		/// </summary>
		public const int WM_PARENTNOTIFY = 0x0210;

		public const int WM_RBUTTONDBLCLK = 0x0206;
		public const int WM_RBUTTONDOWN = 0x0204;
		public const int WM_RBUTTONUP = 0x0205;

		public const int WM_LBUTTONDBLCLK = 0x0203;
		public const int WM_LBUTTONDOWN = 0x0201;
		public const int WM_LBUTTONUP = 0x0202;

		public const int WM_MBUTTONDBLCLK = 0x0209;
		public const int WM_MBUTTONDOWN = 0x0207;
		public const int WM_MBUTTONUP = 0x0208;

		/// <summary>
		/// The WM_NC constants are the same button messages for the non-client area of a window,
		/// such as the title bar and border.
		/// </summary>
		public const int WM_NCLBUTTONDOWN = 0x00A1;
		public const int WM_NCLBUTTONUP = 0x00A2;
		public const int WM_NCLBUTTONDBLCLK = 0x00A3;

		public const int WM_NCRBUTTONDOWN = 0x00A4;
		public const int WM_NCRBUTTONUP = 0x00A5;
		public const int WM_NCRBUTTONDBLCLK = 0x00A6;

		public const int WM_NCMBUTTONDOWN = 0x00A7;
		public const int WM_NCMBUTTONUP = 0x00A8;
		public const int WM_NCMBUTTONDBLCLK = 0x00A9;

		public const int WM_SIZE = 0x0005;
		public const int WM_MOVE = 0x0003;
		public const int WM_KEYDOWN = 0x0100;
		public const int WM_SYSKEYDOWN = 0x0104;

		public const int WM_MOUSEMOVE = 0x0200;
		public const int MM_X = 0xC176;

		public const int WM_TIMER = 0x0113;
        public const int WM_X2 = 0x0118;

	    public const int WM_ACTIVATEAPP = 0x1C;

        /// <summary>
        /// A private constructor stops anyone from creating this class, which holds only constants.
        /// </summary>
        private Win32Messages()
		{ }

	}
}
