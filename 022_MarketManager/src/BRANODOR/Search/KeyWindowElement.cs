namespace BRANODOR.Search
{
    /// <summary>
    /// The element that the IKeyWindowElementList, -Collection and -Enumerator interfaces hold.
    /// No line reads its members.
    /// </summary>
    public class KeyWindowElement
    {
    }
}
