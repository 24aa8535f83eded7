/*
 * Base holder of a string identifier and an untyped value, extended by ElementValueObj.
 */
namespace MineNex.Objects {
  public class ValueObj {
    private string id;
    private object value;

    public string Id { get { return id; } set { id = value; } }
    public object Value { get { return value; } set { this.value = value; } }
  }
}
