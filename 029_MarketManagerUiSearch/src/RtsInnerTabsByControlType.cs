/*
 * Keeps a process-wide registry of inner tab lists, keyed by control type, and looks up a tab's
 * name or translated name by control type and id. Both name lookups go through
 * GetListByControlType and return null when the control type has no list or no tab has that id.
 */
using System.Collections.Generic;


namespace MarketManager.Ui.Search
{
  static class RtsInnerTabsByControlType
  {
    /// <summary>
    /// Replaceable through the Tabs setter, so every lookup sees whichever dictionary was assigned
    /// last.
    /// </summary>
    static Dictionary<ControlType, List<RtsInnerTab>> tabs = new Dictionary<ControlType, List<RtsInnerTab>>();

    public static List<RtsInnerTab> GetListByControlType(ControlType controlType)
    {
      // Scans the entries in order instead of indexing the dictionary, and returns null rather
      // than throwing when no key matches.
      foreach (KeyValuePair<ControlType, List<RtsInnerTab>> pair in tabs)
      {
        if (pair.Key == controlType)
        {
          return pair.Value;
        }
      }
      return null;
    }

    public static Dictionary<ControlType, List<RtsInnerTab>> Tabs
    {
      get { return RtsInnerTabsByControlType.tabs; }
      set { RtsInnerTabsByControlType.tabs = value; }
    }

    public static string GetNameById(ControlType controlType, string id)
    {
      List<RtsInnerTab> innerTabs = GetListByControlType(controlType);
      if (innerTabs == null)
      {
        return null;
      }
      foreach (RtsInnerTab rtsInnerTab in innerTabs)
      {
        // Ids are compared as strings, and the first tab with that id wins.
        if(rtsInnerTab.Id == id)
        {
          return rtsInnerTab.Name;
        }
      }
      return null;
    }

    public static string GetTranslatedNameById(ControlType controlType, string id)
    {
      List<RtsInnerTab> innerTabs = GetListByControlType(controlType);
      if (innerTabs == null)
      {
        return null;
      }
      foreach (RtsInnerTab rtsInnerTab in innerTabs)
      {
        if (rtsInnerTab.Id == id)
        {
          return rtsInnerTab.TranslatedName;
        }
      }
      return null;
    }

  }
}
