namespace MarketManager.Core.Util.Status
{
    public enum StatusType
    {
        /// <summary>
        /// Default and Info both have the value 0, so they are equal and cannot be told apart.
        /// </summary>
        Default,
        Info = 0,
        Error = 1,
        /// <summary>
        /// A completed action (e.g. a heading saved).
        /// </summary>
        Success = 2
    }

    public interface IStatusListener
    {
        void WriteLine(StatusType statusType, string line);
    }
}
