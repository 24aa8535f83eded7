#region Using Directives

using System;
using System.Xml.Serialization;

#endregion

namespace MarketManager.Ui.Serialization
{
	/// <summary>
	/// This interface is for more complex scenarios where overrides of standard XMLAttributes are required
	/// </summary>
	public interface ISerializableWithAttributeOverrides : ISerializableProperties
	{
		/// <summary>
		/// The stored version decides which deserialization overrides are applied.
		/// </summary>
		string Version { get; set; }

		XmlAttributeOverrides GetSerializationOverrides();
		/// <summary>
		/// Takes the version of the stored data, so older formats can be mapped on load.
		/// </summary>
		XmlAttributeOverrides GetDeserializationOverrides(string version);
	}
}
