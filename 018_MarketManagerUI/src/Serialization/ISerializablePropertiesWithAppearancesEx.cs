/*
 * Gives internal code a write-only flag marking an object deserialized without appearances.
 */
namespace MarketManager.Ui.Serialization
{
	internal interface ISerializablePropertiesWithAppearancesEx
	{
		bool WasDeserializedWithoutAppearances { set; }
	}
}
