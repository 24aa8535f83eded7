namespace MarketManager.Data.Alert
{
    using System;

    /// <summary>
    /// Type of alert item. Controls comparison function used when determining whether alert needs to be triggered.
    /// </summary>
    public enum AlertItemType
    {
        /// <summary>
        /// Compare the field's value numerically to the constant value
        /// </summary>
        Numeric,

        /// <summary>
        /// Alphanumerically compare the field's value to the constant value
        /// </summary>
        Text,

        /// <summary>
        /// Pinned at 99, apart from the implicit 0 and 1, so new comparison kinds can follow Text
        /// without changing it.
        /// </summary>
        Undefined = 99,
    }

    /// <summary>
    /// Values are explicit, so reordering members does not change them.
    /// </summary>
    public enum ClientAlertStateEnum
    {
        /// <summary>
        ///  alert has been triggered (low alert value)
        /// </summary>
        TriggerdLow = 0,

        /// <summary>
        /// alert has been triggered (high alert value)
        /// </summary>
        TriggerdHigh = 1,

        /// <summary>
        /// alert has been triggered but and acknowledged by the client
        /// </summary>
        None = 2,

        /// <summary>
        /// alert has not been sent to server yet
        /// </summary>
        NotSaved = 3,

        /// <summary>
        /// alert is inactive
        /// </summary>
        InActive = 4,
    }

    /// <summary>
    /// A different FieldType exists in GenericServers.Messages with other values; qualify the
    /// namespace when both are in scope.
    /// </summary>
    [Serializable]
    public enum FieldType
    {
        Undefined = 0,

        Numeric = 1,

        Text = 2,
    }
}
