using System;

namespace MarketManager.Core
{
	/// <summary>
	/// <para>Exception that is thrown when invalid or corrupted config file is loaded.</para>
	/// </summary>
	public class CorruptedConfigFileException 
		: ConfigFileException
	{
		/// <summary>
		/// Keeps the underlying parse or read error as the inner exception.
		/// </summary>
		public CorruptedConfigFileException( string path, string message, Exception innerException ) 
			: base( path, message, innerException ){}
		/// <summary>
		/// Used when there is no underlying exception to carry.
		/// </summary>
		public CorruptedConfigFileException( string path, string message ) : base( path, message ){}
	}
}
