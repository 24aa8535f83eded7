/*
 * Holds the CSV settings shared by CsvReader and CsvWriter: file encoding, field separator, header
 * flag, comment-line prefix and the formats for time stamps and numbers. The defaults are ASCII,
 * semicolon separators, no header, and German-culture date and number formats. A file therefore
 * reads back with the same layout it was written with, unless a caller changes these properties in
 * between.
 */
using System;
using System.Text;
using System.Globalization;

namespace Raldator.Common.Data.Util.IO
{
	public class CsvBase
	{
		#region Fields

		[Obsolete]
		protected CultureInfo cultureInfo = new CultureInfo("de-DE");

		protected Encoding encoding = Encoding.ASCII;
		
		protected string separator = ";";

		protected bool hasHeader = false;

		/// <summary>
		/// Null turns off comment-line skipping; otherwise CsvReader skips every line that starts
		/// with this text.
		/// </summary>
		protected string ignoreString = null;
		
		/// <summary>
		/// No property exposes this, so the first column is always read and written as
		/// day.month.year hours:minutes:seconds.
		/// </summary>
		protected string dateTimeFormatString = "dd.MM.yyyy HH:mm:ss";

		protected DateTimeFormatInfo dateTimeFormatInfo = new CultureInfo("de-DE").DateTimeFormat;

		protected NumberFormatInfo numberFormatInfo = new CultureInfo("de-DE").NumberFormat;
		#endregion

		#region Constructors

		protected CsvBase()
		{
		}

		#endregion

		#region Properties
		
		[Obsolete]
		public CultureInfo CultureInfo
		{
			get
			{
				return this.cultureInfo;
			}
			set
			{
				this.cultureInfo = value;
			}
		}
		
		public Encoding Encoding
		{
			get
			{
				return this.encoding;
			}
			set
			{
				this.encoding = value;
			}
		}
		
		public string Separator
		{
			get
			{
				return this.separator;
			}
			set
			{
				this.separator = value;
			}
		}

		public bool HasHeader
		{
			get
			{
				return this.hasHeader;
			}
			set
			{
				this.hasHeader = value;
			}
		}

		public string IgnoreString
		{
			get
			{
				return this.ignoreString;
			}
			set
			{
				this.ignoreString = value;
			}
		}
		
		public DateTimeFormatInfo DateTimeFormatInfo
		{
			get
			{
				return this.dateTimeFormatInfo;
			}
			set
			{
				this.dateTimeFormatInfo = value;
			}
		}

		public NumberFormatInfo NumberFormatInfo
		{
			get
			{
				return this.numberFormatInfo;
			}
			set
			{
				this.numberFormatInfo = value;
			}
		}
		#endregion
	}
}
