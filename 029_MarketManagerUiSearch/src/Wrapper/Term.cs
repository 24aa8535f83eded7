/*
 * A single search condition of a field, an operator and a value, with an optional prefix, rendered
 * by ToString as the text used in a search query. Next lets terms be chained into a singly linked
 * sequence.
 */
using MarketManager.Data.Search;
using System;

namespace MarketManager.Ui.Search.Wrapper
{
  /// <summary>
  /// Marked serializable, so the whole Next chain is serialized along with a term.
  /// </summary>
  [Serializable]
  public class Term
  {

    //string für z. Bsp.: "<=", "<" ">", ">=", "=="
    #region Private Member

    private string field;
    private Operator op;
    private string value;
    private string prefix = String.Empty;

    /// <summary>
    /// The following term in the chain. Null marks the end.
    /// </summary>
    private Term next = null;

    #endregion Private Member

    #region Constructors

    /// <summary>
    /// An empty field and value with Operator.Unknown, which ToString renders as just the quoted
    /// empty value.
    /// </summary>
    public Term()
      : this("", Operator.Unknown, "")
    {
    }

    public Term(string field, Operator op, string value)
    {
      this.field = field;
      this.op = op;
      this.value = value;
      this.Next = null;
    }

    /// <summary>
    /// The prefix is placed inside the quotes before the value and is not escaped.
    /// </summary>
    public Term(string field, Operator op, string value, string prefix)
    {
      this.field = field;
      this.op = op;
      this.value = value;
      this.prefix = prefix;
      this.Next = null;
    }

    #endregion Constructors

    #region Public Member

    public string Field
    {
      get { return field; }
      set { field = value; }
    }

    public Operator Operator
    {
      get { return op; }
      set { op = value; }
    }

    public string Value
    {
      get { return value; }
      set { this.value = value; }
    }

    public Term Next
    {
      get { return next; }
      set { next = value; }
    }

    #endregion Public Member

    #region Private Methods

    /// <summary>
    /// For example, field "name", Contains, value "it's" and prefix "x" give name=='xit''s'.
    /// Unknown adds no operator, so field "a" with value "b" gives a'b'.
    /// </summary>
    public override string ToString()
    {
      string opString = string.Empty;

      switch (op)
      {
        case Operator.Contains:
          opString = "==";
          break;
        case Operator.GreaterEquals:
          opString = ">=";
          break;
        case Operator.Greater:
          opString = ">";
          break;
        case Operator.SmallerEquals:
          opString = "<=";
          break;
        case Operator.Smaller:
          opString = "<";
          break;
        case Operator.Unknown:
          opString = "";
          break;
        default:
          // Any Operator value not listed above makes ToString throw.
          throw new NotSupportedException(op + " Operator is not supported.");
      }

      // Einfache Hochkommata werden zu Doppelten: ' => ''
      // dies ist notwendig, da ein Suchwort sonst den
      // Suchstring zerstört.
      return (string.Format("{0}{1}'{2}'", field, opString, prefix + value.Replace("'", "''")));
    }

    #endregion Private Methods
  }
}
