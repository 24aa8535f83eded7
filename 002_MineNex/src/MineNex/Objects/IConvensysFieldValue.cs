/*
 * Contract for a named field value that renders itself as text.
 */
namespace MineNex.Objects
{
    public interface IConvensysFieldValue
    {
        string GetStringValue();

        string Name { get; set; }
    }
}
