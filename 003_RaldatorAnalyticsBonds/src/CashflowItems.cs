using System;
using System.Collections;

namespace Raldator.Analytics.Bonds
{
  /// <summary>
  ///   <para>
  ///   Class representing a collection of CashflowItems.
  ///   </para>
  /// </summary>
  public class CashflowItems
  {
    #region Variables

    protected ArrayList cashflowItems = null;

    #endregion
    
    #region Constructors

    /// <summary>
    ///   <para>
    ///   Creates an instance of a CashflowItems.
    ///   </para>
    /// </summary>
    public CashflowItems()
    {
      cashflowItems = new ArrayList();
    }
    

    #endregion
    
    #region Indexers and Properties

    /// <summary>
    ///   <para>
    ///   Provides access to the cash flow items in the collection via index.
    ///   </para>
    /// </summary>
    /// <returns>The cash flow item with the specified index.</returns>
    public CashflowItem this[int index]
    {
      get
      {
        // Only the upper bound is checked: an index past the end yields null, but a negative index
        // still reaches ArrayList and throws ArgumentOutOfRangeException.
        if (index < cashflowItems.Count)
          return (CashflowItem) cashflowItems[index];
        return null;
      }
    }
    
    /// <summary>
    ///   <para>
    ///   Provides access to the number of cash flow items in the collection.
    ///   </para>
    /// </summary>
    /// <returns>Get the number of cash flow items.</returns>
    public int Count
    {
      get
      {
        return cashflowItems.Count;
      }
    }
    
    /// <summary>
    ///   <para>
    ///   Provides access to the first cash flow item in the collection.
    ///   </para>
    /// </summary>
    /// <returns>Get the first cash flow item.</returns>
    public CashflowItem FirstCashflowItem
    {
      get
      {
        // Both first and last accessors return null on an empty collection, so callers must test
        // for null before reading dates or values.
        if (cashflowItems.Count > 0)
          return (CashflowItem) cashflowItems[0];
        return null;
      }
    }
    
    /// <summary>
    ///   <para>
    ///   Provides access to the last cash flow item in the collection.
    ///   </para>
    /// </summary>
    /// <returns>Get the last cash flow item.</returns>
    public CashflowItem LastCashflowItem
    {
      get
      {
        if (cashflowItems.Count > 0)
          return (CashflowItem) cashflowItems[cashflowItems.Count-1];
        return null;
      }
    }

    #endregion


    #region Methods

    /// <summary>
    ///   <para>
    ///   Adds a new cash flow item.
    ///   </para>
    /// </summary>
    /// <param name="cashflowItem">The cashflow item to add.</param>
   public void Add(CashflowItem cashflowItem)
   {
     // Items are stored in insertion order and duplicates or null are accepted; ordering by date
     // is the caller's responsibility.
     cashflowItems.Add(cashflowItem);
   }
    
    
    /// <summary>
    ///   <para>
    ///   Removes all cash flow items.
    ///   </para>
    /// </summary>
    public void Clear()
    {
      cashflowItems.Clear();
    }

    #endregion
  }
}
