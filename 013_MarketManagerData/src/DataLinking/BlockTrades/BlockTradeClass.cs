/*
 * Describes a category for filtering block trades, with an id and a display text. A null id marks
 * the "all" category. GetClassAll builds that category with a translated label.
 */
using System;
using MarketManager.Data.Common;
using MarketManager.Core;

namespace MarketManager.Data.DataLinking.BlockTrades
{
  /// <summary>
  /// Represents a block trade class, filtering block trades by identifying instrument categories, e.g. class 'OPT'
  /// represents option block trades.
  /// </summary>
  public class BlockTradeClass
  {
    private string id;
    private string text;

    public BlockTradeClass()
    { }

    public BlockTradeClass(string id)
    {
      this.id = id;
      this.text = id;
    }

    public string Id
    {
      get { return id; }
      set { id = value; }
    }

    public string Text
    {
      // Without an explicit text, the id is shown.
      get { return text != null ? text : id; }
      set { text = value; }
    }

    public bool IsAll
    {
      get { return id == null; }
    }

    internal static BlockTradeClass GetClassAll()
    {
      BlockTradeClass allClasses = new BlockTradeClass();
      // Without translations, text stays null and Text falls back to the null id.
      if (AppUtils.Translations != null)
      {
        allClasses.text = AppUtils.Translations["DATA.BlockTradeClass_All"];
        if (String.IsNullOrEmpty(allClasses.text))
        {
          allClasses.text = "all";
        }
      }

      return allClasses;
    }
  }
}
