using System;
using System.Timers;

namespace GALSATO.MarketServer.Core {
	/// <summary>
	///EventArgs passed when handling Errors
	/// </summary>
	public class ErrorParsedEventArgs
	{
		/// <summary>
		/// m_strErrorMessage : c'ted error messages
		/// </summary>
		private	string	m_strErrorMessage;
        /// <summary>
        /// Raw bytes alongside the message text so a handler can inspect the exact input; may be
        /// null.
        /// </summary>
        private byte[]  m_ErrorBytes  = null;

		/// <summary>
		/// c'tor
		/// </summary>
		/// <param name="strErrorMessage"></param>
		/// <param name="bytesErrorBytes"></param>
		public ErrorParsedEventArgs(string strErrorMessage, byte[] bytesErrorBytes)
		{
			m_strErrorMessage	= strErrorMessage;
			m_ErrorBytes      = bytesErrorBytes;
		}

		/// <summary>
		/// GetErrorMessage : Returns the Error Message
		/// </summary>
		/// <returns></returns>
		public string GetErrorMessage()
		{
			return m_strErrorMessage;
		}

		/// <summary>
		/// GetErrorBytes : Returns the Byte Array of the error message
		/// </summary>
		/// <returns></returns>
		public byte[] GetErrorBytes()
		{
			return m_ErrorBytes;
		}

	}

	/// <summary>
	/// Plain carrier for a connection error text; the field is public and may be unset.
	/// </summary>
	public class ConnectionErrorEventArgs : EventArgs 
		{
			public string	errorMessage;
		}	
}
