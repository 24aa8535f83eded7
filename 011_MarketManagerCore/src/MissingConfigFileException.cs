using System;

namespace MarketManager.Core
{
	/// <summary>
	/// <para>Exception that is thrown when no config file exists.</para>
	/// </summary>
	public class MissingConfigFileException 
		: ConfigFileException
	{
		public MissingConfigFileException( string path, string message, Exception innerException ) : base( path, message, innerException ){}
		public MissingConfigFileException( string path, string message ) : base( path, message ){}
		/// <summary>
		/// Supplies a fixed "File not found." message so callers need only the path.
		/// </summary>
		public MissingConfigFileException( string path ) : base( path, "File not found." ){}
	}
}
