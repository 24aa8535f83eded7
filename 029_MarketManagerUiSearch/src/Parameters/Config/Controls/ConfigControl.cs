/*
 * Lets the user pick and order a subset of entries: lvwOut lists the unchosen entries in
 * DataAdapter order, and lvwIn lists the chosen ones in the order of userConfig, a list of entry
 * keys. Each list view row's Key is the entry's position in DataAdapter.All written as a string,
 * and the handlers map a row back to its Item through it. Initialize must run before any button is
 * used. After that, the add, remove and sort handlers edit userConfig and both list views
 * together, so that row i of lvwIn matches userConfig[i]. The list given to Initialize is kept by
 * reference and edited in place, so the caller reads the result from it.
 */
using Infragistics.Win;
using Infragistics.Win.UltraWinListView;
using MarketManager.Ui.Look;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace MarketManager.Ui.Search.Parameters.Config.Controls
{
  public partial class ConfigControl : UserControl
  {
    #region fields
    private DataAdapter dataAdapter;
    /// <summary>
    /// Ordered keys of the chosen entries; the sort handlers rely on index i here being row i of
    /// lvwIn.
    /// </summary>
    private List<string> userConfig = null;
    #endregion

    #region Constructor
    public ConfigControl(string keyForLabelAvaiableParameters, string keyForLabelSelectedParameters)
    {
      InitializeComponent();

      this.ultraLabelAvaiableParameters.Text = Translator.Translation(keyForLabelAvaiableParameters);
      this.ultraLabelSelectedParameters.Text = Translator.Translation(keyForLabelSelectedParameters);
    }
    #endregion

    #region public methods
    public void UpdateAppearanceInformations(IConfigAppearance configAppearance, Image navigation_FirstUp, Image navigation_LastDown, Image navigation_PreviousDown, Image navigation_NextUp, Image navigation_Next, Image navigation_Previous)
    {
      this.lvwIn.ConfigAppearance = configAppearance;
      this.lvwOut.ConfigAppearance = configAppearance;

      this.sortControl.UpdateImages(navigation_FirstUp, navigation_LastDown, navigation_PreviousDown, navigation_NextUp);
      this.addRemoveControl.UpdateImages(navigation_Next, navigation_Previous);
    }
    #endregion

    #region private methods
    private ConfigControl.Item GetItem(int index)
    {
      return this.dataAdapter[index];
    }

    private bool IsKeyIn(string key)
    {
      return this.userConfig.Contains(key);
    }

    /// <summary>
    /// Maps a position in DataAdapter.All to its key and looks that key up in userConfig; both
    /// lookups are linear scans.
    /// </summary>
    private bool IsIdIn(int id)
    {
      return this.IsKeyIn(this.dataAdapter.All[id].Key);
    }

    private static UltraListViewItem GetListViewItem(int id, string name)
    {
      UltraListViewItem result = new UltraListViewItem(name);

      result.Key = id.ToString();

      return result;
    }

    private static void AddListViewItem(UltraListView listView, int id, string name)
    {
      listView.Items.Add(id.ToString(), name);
    }

    /// <summary>
    /// Keeps lvwOut in DataAdapter order: the insert position counts the entries before id that are
    /// not in userConfig. Example: All is A,B,C,D, userConfig is B, and id is 2. A counts (1) and B
    /// is skipped, so C goes in at 1 and lvwOut A,D becomes A,C,D. An id past the end inserts
    /// nothing.
    /// </summary>
    private void InsertListViewItemIntoOut(int id)
    {
      int i = 0;
      List<Item> all = this.dataAdapter.All;

      for (int j = 0; j < all.Count; j++)
      {
        if (j == id)
        {
          this.lvwOut.Items.Insert(i, GetListViewItem(id, all[id].Name));

          break;
        }

        if (!IsIdIn(j))
        {
          i++;
        }
      }
    }
    #endregion

    #region internal methods
    internal void Initialize(DataAdapter dataAdapter, List<string> userConfig)
    {
      if (dataAdapter == null)
      {
        throw new ArgumentNullException("dataAdapter");
      }

      if (userConfig == null)
      {
        throw new ArgumentNullException("userConfig");
      }

      this.dataAdapter = dataAdapter;
      this.userConfig = userConfig;

      // Drops keys the adapter does not know. The i-- makes the loop recheck the slot the next key
      // slid into, so for x,bad,y it still checks y after bad is removed.
      for (int i = 0; i < this.userConfig.Count; i++)
      {
        if (!this.dataAdapter.Contains(this.userConfig[i]))
        {
          this.userConfig.RemoveAt(i);
          i--;
        }
      }

      // Clearing removes the rows added in InitializeComponent and any rows left from an earlier
      // call.
      this.lvwOut.Items.Clear();
      this.lvwIn.Items.Clear();

      List<Item> all = this.dataAdapter.All;
      // Chosen entries are held with their ids so that the next pass can add them in userConfig
      // order instead of DataAdapter order.
      Dictionary<Item, int> items = new Dictionary<Item, int>();

      for (int i = 0; i < all.Count; i++)
      {
        if (IsIdIn(i))
        {
          items.Add(all[i], i);
        }
        else
        {
          AddListViewItem(this.lvwOut, i, all[i].Name);
        }
      }

      // Each key adds the first collected entry with that key, so a key listed twice gets two
      // rows.
      for (int i = 0; i < userConfig.Count; i++)
      {
        string key = userConfig[i];

        foreach (KeyValuePair<Item, int> item in items)
        {
          if (item.Key.Key == key)
          {
            AddListViewItem(this.lvwIn, item.Value, item.Key.Name);

            break;
          }
        }
      }
    }
    #endregion

    #region event Handler
    private void lvwOut_ItemSelectionChanged(object sender, ItemSelectionChangedEventArgs e)
    {
      this.addRemoveControl.AddEnabled = this.lvwOut.SelectedItems.Count > 0;
    }

    private void lvwIn_ItemSelectionChanged(object sender, ItemSelectionChangedEventArgs e)
    {
      // Remove and the whole sort control follow the selection in lvwIn.
      this.addRemoveControl.RemoveEnabled = this.sortControl.Enabled = this.lvwIn.SelectedItems.Count > 0;
    }

    /// <summary>
    /// Orders rows by the userConfig position that GetSelectedItems stores in Tag; a null row, or a
    /// Tag that is not an int, counts as -1.
    /// </summary>
    private static int Compare(UltraListViewItem lhs, UltraListViewItem rhs)
    {
      int lhsIndex = (lhs != null && lhs.Tag is int ? (int)lhs.Tag : -1);
      int rhsIndex = (rhs != null && rhs.Tag is int ? (int)rhs.Tag : -1);

      return lhsIndex - rhsIndex;
    }

    /// <summary>
    /// Copies the selection so that callers can remove and reinsert rows while looping. With sort
    /// set, each row's Tag gets its position in userConfig, taken before any move. Rows are then
    /// ordered top first, or bottom first when descending is set. Callers clear the tags afterwards
    /// with RemoveSortTags.
    /// </summary>
    private List<UltraListViewItem> GetSelectedItems(UltraListView listView, bool sort, bool descending)
    {
      List<UltraListViewItem> result = new List<UltraListViewItem>();

      foreach (UltraListViewItem listViewItem in listView.SelectedItems)
      {
        result.Add(listViewItem);
      }

      if (sort)
      {
        List<Item> all = this.dataAdapter.All;

        foreach (UltraListViewItem listViewItem in result)
        {
          int id;

          if (int.TryParse(listViewItem.Key, out id))
          {
            listViewItem.Tag = this.userConfig.IndexOf(all[id].Key);
          }
        }

        result.Sort(Compare);

        if (descending)
        {
          result.Reverse();
        }
      }

      return result;
    }

    private static void RemoveSortTags(List<UltraListViewItem> listViewItems)
    {
      foreach (UltraListViewItem listViewItem in listViewItems)
      {
        listViewItem.Tag = null;
      }
    }

    /// <summary>
    /// Each selected entry is appended to userConfig and to the end of lvwIn, then removed from
    /// lvwOut; rows whose Key is not a number are skipped.
    /// </summary>
    private void addRemoveControl_AddClicked(object sender, EventArgs e)
    {
      foreach (UltraListViewItem listViewItem in GetSelectedItems(this.lvwOut, false, false))
      {
        int id;

        if (int.TryParse(listViewItem.Key, out id))
        {
          Item item = this.dataAdapter[id];

          this.userConfig.Add(item.Key);
          AddListViewItem(this.lvwIn, id, item.Name);

          this.lvwOut.Items.Remove(listViewItem);
        }
      }
    }

    private void addRemoveControl_RemoveClicked(object sender, EventArgs e)
    {
      foreach (UltraListViewItem listViewItem in GetSelectedItems(this.lvwIn, false, false))
      {
        int id;

        if (int.TryParse(listViewItem.Key, out id))
        {
          Item item = this.dataAdapter[id];

          // The key leaves userConfig before the insert, so rows already moved back in this loop
          // count toward the insert position. Remove drops only the first occurrence of the key.
          this.userConfig.Remove(item.Key);
          InsertListViewItemIntoOut(id);

          this.lvwIn.Items.Remove(listViewItem);
        }
      }
    }

    /// <summary>
    /// Rows come bottom first and each moves to the top of both lists, so the block keeps its
    /// order. Example: with A,B,C,D and B and D selected, D gives D,A,B,C, then B gives B,D,A,C.
    /// </summary>
    private void sortControl_FirstClicked(object sender, EventArgs e)
    {
      List<UltraListViewItem> selectedItems = GetSelectedItems(this.lvwIn, true, true);

      if (selectedItems.Count > 0)
      {
        foreach (UltraListViewItem listViewItem in selectedItems)
        {
          int id;

          if (int.TryParse(listViewItem.Key, out id))
          {
            string key = this.dataAdapter[id].Key;

            this.userConfig.Remove(key);
            this.userConfig.Insert(0, key);

            this.lvwIn.Items.Remove(listViewItem);
            this.lvwIn.Items.Insert(0, listViewItem);
          }
        }

        // Reselects the moved rows after they were removed and reinserted.
        foreach (UltraListViewItem listViewItem in selectedItems)
        {
          this.lvwIn.SelectedItems.Add(listViewItem, false);
        }
      }

      // Tags are cleared on every path, including an empty selection.
      RemoveSortTags(selectedItems);
    }

    private void sortControl_UpClicked(object sender, EventArgs e)
    {
      List<UltraListViewItem> selectedItems = GetSelectedItems(this.lvwIn, true, false);

      if (selectedItems.Count > 0)
      {
        UltraListViewItem listViewItem = selectedItems[0];
        int id;

        if (int.TryParse(listViewItem.Key, out id))
        {
          string key = this.dataAdapter[id].Key;
          int index = this.userConfig.IndexOf(key);

          // Nothing moves if the topmost selected row is already first. Otherwise rows go top
          // first, each to one slot above its stored position. Example: A,B,C,D with B and D
          // selected gives B,A,C,D, then B,A,D,C.
          if (index > 0)
          {
            foreach (UltraListViewItem oneItem in selectedItems)
            {
              int oneId;

              if (int.TryParse(oneItem.Key, out oneId))
              {
                int oneIndex = (int)oneItem.Tag - 1;
                string oneKey = this.dataAdapter[oneId].Key;

                this.userConfig.Remove(oneKey);
                this.userConfig.Insert(oneIndex, oneKey);

                this.lvwIn.Items.Remove(oneItem);
                this.lvwIn.Items.Insert(oneIndex, oneItem);
              }
            }

            foreach (UltraListViewItem oneItem in selectedItems)
            {
              this.lvwIn.SelectedItems.Add(oneItem, false);
            }
          }
        }
      }

      RemoveSortTags(selectedItems);
    }

    private void sortControl_DownClicked(object sender, EventArgs e)
    {
      List<UltraListViewItem> selectedItems = GetSelectedItems(this.lvwIn, true, true);

      if (selectedItems.Count > 0)
      {
        UltraListViewItem listViewItem = selectedItems[0];
        int id;

        if (int.TryParse(listViewItem.Key, out id))
        {
          string key = this.dataAdapter[id].Key;
          int index = this.userConfig.LastIndexOf(key);

          // Nothing moves if the bottommost selected row is already last. Otherwise rows go bottom
          // first, each to one slot below its stored position. Example: A,B,C,D with A and C
          // selected gives A,B,D,C, then B,A,D,C.
          if (index < (this.userConfig.Count - 1))
          {
            foreach (UltraListViewItem oneItem in selectedItems)
            {
              int oneId;

              if (int.TryParse(oneItem.Key, out oneId))
              {
                int oneIndex = (int)oneItem.Tag + 1;
                string oneKey = this.dataAdapter[oneId].Key;

                this.userConfig.Remove(oneKey);
                this.userConfig.Insert(oneIndex, oneKey);

                this.lvwIn.Items.Remove(oneItem);
                this.lvwIn.Items.Insert(oneIndex, oneItem);
              }
            }

            foreach (UltraListViewItem oneItem in selectedItems)
            {
              this.lvwIn.SelectedItems.Add(oneItem, false);
            }
          }
        }
      }

      RemoveSortTags(selectedItems);
    }

    /// <summary>
    /// Rows come top first and each is appended at the end, so the block keeps its order. Example:
    /// A,B,C,D with A and C selected gives B,C,D,A, then B,D,A,C.
    /// </summary>
    private void sortControl_LastClicked(object sender, EventArgs e)
    {
      List<UltraListViewItem> selectedItems = GetSelectedItems(this.lvwIn, true, false);

      if (selectedItems.Count > 0)
      {
        foreach (UltraListViewItem listViewItem in selectedItems)
        {
          int id;

          if (int.TryParse(listViewItem.Key, out id))
          {
            string key = this.dataAdapter[id].Key;

            this.userConfig.Remove(key);
            this.userConfig.Add(key);

            this.lvwIn.Items.Remove(listViewItem);
            this.lvwIn.Items.Add(listViewItem);
          }
        }

        foreach (UltraListViewItem listViewItem in selectedItems)
        {
          this.lvwIn.SelectedItems.Add(listViewItem, false);
        }
      }

      RemoveSortTags(selectedItems);
    }
    #endregion
    #region DataAdapter
    /// <summary>
    /// Holds the entries in a fixed order; each entry's position in All is the row id used
    /// throughout the control.
    /// </summary>
    internal class DataAdapter
    {
      private List<Item> all = new List<Item>();

      public DataAdapter(IEnumerable<MarketManager.Data.Web.XmlInterface.SearchMetadataEntry> all)
      {
        if (all == null)
        {
          throw new ArgumentNullException("all");
        }

        foreach (MarketManager.Data.Web.XmlInterface.SearchMetadataEntry metadataEntry in all)
        {
          this.all.Add(new Item(metadataEntry.Key, metadataEntry.Name));
        }
      }

      /// <summary>
      /// Uses each parameter's Id as the key and its Text as the name.
      /// </summary>
      public DataAdapter(IEnumerable<SearchParameterBase> all)
      {
        if (all == null)
        {
          throw new ArgumentNullException("all");
        }

        foreach (SearchParameterBase param in all)
        {
          this.all.Add(new Item(param.Id, param.Text));
        }
      }

      public Item this[int index]
      {
        get { return this.all[index]; }
      }

      public List<Item> All
      {
        get { return this.all; }
      }

      /// <summary>
      /// A linear scan that returns the first entry with an equal key, or -1 if none matches.
      /// </summary>
      public int IndexOf(string key)
      {
        for (int i = 0; i < this.all.Count; i++)
        {
          if (this.all[i].Key == key)
          {
            return i;
          }
        }

        return -1;
      }

      public bool Contains(string key)
      {
        return this.IndexOf(key) > -1;
      }
    }
    #endregion
    #region Item
    /// <summary>
    /// An immutable key and name pair with no equality override, so the Dictionary in Initialize
    /// keys on the object itself.
    /// </summary>
    internal class Item
    {
      public readonly string Key;
      public readonly string Name;

      public Item(string key, string name)
      {
        this.Key = key;
        this.Name = name;
      }
    }
    #endregion
  }
}
