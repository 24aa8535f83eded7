using System;

namespace MarketManager.Ui.Frame.Controls
{
    /// <summary>
    /// Interface for a control converter.
    /// </summary>
	public interface IControlConverter
	{
        /// <summary>
        /// This method is used to create a control from a desired type name.
        /// </summary>
        /// <param name="typeName">The type name to create from.</param>
        /// <param name="serialization">Initialization information from the control we want to create.</param>
        /// <returns>The new created control.</returns>
		ISerializableControl CreateControl(string typeName, string serialization);
        /// <summary>
        /// This method is used to create a control from a desired type.
        /// </summary>
        /// <param name="newControlType">The type to create from.</param>
        /// <param name="serialization">Initialization information from the control we want to create.</param>
        /// <returns>The new created control.</returns>
        ISerializableControl CreateControl(Type newControlType, string serialization);
	}
}
