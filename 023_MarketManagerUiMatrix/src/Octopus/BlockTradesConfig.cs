/*
 * Holds one block-trades data selection made of a market id, a security type and a class id. It
 * can be filled through the three-argument constructor or the properties, and it renders as
 * comma-separated text in which null strings appear as the word "null".
 */
using System;
using System.Xml.Serialization;
using MarketManager.Data.Common;

namespace MarketManager.Ui.Matrix.Octopus
{
	#region class BlockTradesConfig

	/// <summary>
	/// Configuration of Tables used by the content elements of the Control
	/// </summary>
	[Serializable()]
	public class BlockTradesConfig
	{
		#region construction

		private string marketId			= null;
		/// <summary>
		/// With the default constructor both strings stay null and the type starts at
		/// SecType.Unknown until a property is set.
		/// </summary>
		private SecType secType		= SecType.Unknown;
		private string classId			= null;
	
		/// <summary>
		/// Default Constructor
		/// </summary>
		public BlockTradesConfig()
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public BlockTradesConfig(string marketId, SecType secType, string classId)
		{
			this.marketId = marketId;
			this.secType = secType;
			this.classId = classId;
		}
		#endregion

		#region properties

		public string MarketId
		{
			get { return marketId; }
			set { marketId = value; }
		}

		public SecType SecType
		{
			get { return secType; }
			set { secType = value; }
		}

		public string ClassId
		{
			get { return classId; }
			set { classId = value; }
		}
		
		private static string GetText(string value)
		{
			// Prints a literal "null" so a missing id is visible in the text. For example, a null
			// market id with class id "ABC" gives text that starts with "null, " and ends with ",
			// ABC".
			return value == null ? "null" : value;
		}
		
		public override string ToString()
		{
			return GetText(this.MarketId) + ", " + this.secType.ToString() + ", " + GetText(this.ClassId);
		}

		#endregion
	}
	#endregion
}
