/*
 * Named ASCII control characters in both char and byte form, so string code and raw socket code
 * can share the same values. The admin console frames each request and each reply between STX and
 * ETX, and it separates a reply's header from its body with GS.
 */
namespace GALSATO.MarketServer.Core
{
	public class ASCII
	{
		public const char ASCII_SOH = (char)0x01;
		public const char ASCII_STX = (char)0x02;
		public const char ASCII_ETX = (char)0x03;
		public const char ASCII_SO = (char)0x0E;
		public const char ASCII_SI = (char)0x0F;
		public const char ASCII_ETB = (char)0x17;
		public const char ASCII_FS = (char)0x1C;
		public const char ASCII_GS = (char)0x1D;
		public const char ASCII_RS = (char)0x1E;
		public const char ASCII_US = (char)0x1F;

		public const byte bASCII_SOH = (byte)0x01;
		public const byte bASCII_STX = (byte)0x02;
		public const byte bASCII_ETX = (byte)0x03;
		public const byte bASCII_SO = (byte)0x0E;
		public const byte bASCII_SI = (byte)0x0F;
		public const byte bASCII_ETB = (byte)0x17;
		public const byte bASCII_FS = (byte)0x1C;
		public const byte bASCII_GS = (byte)0x1D;
		public const byte bASCII_RS = (byte)0x1E;
		public const byte bASCII_US = (byte)0x1F;

		/// <summary>
		/// ESC is defined only in byte form.
		/// </summary>
		public const byte bASCII_ESC = (byte)0x1B;
	}
}
