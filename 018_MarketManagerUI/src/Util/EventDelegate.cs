namespace Raldator.Util
{
    /// <summary>
    /// Handler of an event that passes its sender only.
    /// </summary>
    public delegate void EventDelegate<TSender>(TSender sender);

    /// <summary>
    /// Handler of an event that passes its sender and one argument.
    /// </summary>
    public delegate void EventDelegate<TSender, TArgs>(TSender sender, TArgs e);
}
