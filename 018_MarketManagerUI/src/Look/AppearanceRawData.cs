/*
 * Keeps per-theme raw appearance strings keyed by theme name, with the dictionary created on the
 * first non-empty write. The indexer returns null for an unknown theme, and setting null or empty
 * removes the entry instead of storing it. SerializationData exposes the map as Pair values for
 * serialization and returns null rather than an empty array. Its setter replaces the whole map and
 * throws on a repeated theme name, because entries are added rather than assigned.
 */
using System;
using System.Collections.Generic;

namespace MarketManager.Ui.Look
{
  public class AppearanceRawData
  {
    [Serializable]
    public struct Pair
    {
      string theme;
      string data;

      public Pair(string theme, string data)
      {
        this.theme = theme;
        this.data = data;
      }

      public string Theme
      {
        get { return theme; }
        set { theme = value; }
      }

      public string Data
      {
        get { return data; }
        set { data = value; }
      }
    }

    Dictionary<string, string> data = null;

    internal string this[Theme theme]
    {
      get
      {
        if (theme == null)
          throw new ArgumentNullException("theme");
        
        string value = null;
        if (data != null)
          data.TryGetValue(theme.Name, out value);
        return value;
      }
      set
      {
        if (theme == null)
          throw new ArgumentNullException("theme");
        if (string.IsNullOrEmpty(value))
        {
          if (data != null)
            data.Remove(theme.Name);
        }
        else
        {
          if (data == null)
            data = new Dictionary<string, string>();
          data[theme.Name] = value;
        }
      }
    }

    public Pair[] SerializationData
    {
      get
      {
        // Pair order follows dictionary enumeration, so it should not be relied on.
        if (data != null && data.Count > 0)
          return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(data, p => new Pair(p.Key, p.Value)));
        else
          return null;
      }
      set
      {
        if (value != null && value.Length > 0)
        {
          data = new Dictionary<string, string>();
          foreach (Pair pair in value)
            data.Add(pair.Theme, pair.Data);
        }
        else
          data = null;
      }
    }

    internal bool Contains(string themeName)
    {
      if (data != null)
        return data.ContainsKey(themeName);

      return false;
    }

    internal void Remove(string themeName)
    {
      if (data != null)
        data.Remove(themeName);
    }
  }
}
