/*
 * Keeps a two-way mapping between master names and their aliases: a forward table from each name
 * to its alias list and a reverse table from each alias back to its name, both guarded by one
 * lock. Adding resolves the given name through existing aliases, folds any aliases of the new
 * alias into the master, and detaches the alias from an earlier master before raising AliasAdded.
 * Lookups return array copies, the input itself, or null, depending on the method.
 */
using System;
using System.Collections.Generic;
using MarketManager.Data;

namespace MarketManager.Data.Fields
{
  public class NameAliases
  {
    public event EventHandler<AliasAddedEventArgs> AliasAdded;

    public class AliasAddedEventArgs : EventArgs
    {
      private readonly string name;
      private readonly string alias;

      public AliasAddedEventArgs(string name, string alias)
      {
        this.name = name;
        this.alias = alias;
      }
      public string Name
      {
        get { return name; }
      }
      public string Alias
      {
        get { return alias; }
      }
    }

    private delegate void OnAliasAddedDelegate(AliasAddedEventArgs e);
    private OnAliasAddedDelegate onAliasAddedDelegate;

    /// <summary>
    /// Nothing happens without subscribers. Off the UI thread the event is queued; otherwise it is
    /// raised synchronously, inside Add's lock.
    /// </summary>
    private void OnAliasAdded(AliasAddedEventArgs e)
    {
      if (AliasAdded != null)
      {
        if (UiThreadHelper.HasInstance && UiThreadHelper.Instance.InvokeRequired)
        {
          UiThreadHelper.Instance.BeginInvoke(onAliasAddedDelegate, new object[] { e });
        }
        else
        {
          OnAliasAddedInternal(e);
        }
      }
    }
    private void OnAliasAddedInternal(AliasAddedEventArgs e)
    {
      AliasAdded(this, e);
    }

    private Dictionary<string, List<string>> nameAliasesTable = new Dictionary<string, List<string>>();
    private Dictionary<string, string> aliasNameTable = new Dictionary<string,string>();

    private object dictionariesLock = new object();

    internal NameAliases()
    {
      onAliasAddedDelegate = OnAliasAddedInternal;
    }

    /// <summary>
    /// If name is itself an alias, the pair is redirected to its master. For example, when B maps
    /// to A, Add("B", "C") files C under A.
    /// </summary>
    private void AddInternal(string name, string alias)
    {
      string realName;
      if (aliasNameTable.TryGetValue(name, out realName))
      {
        AddInternal(realName, alias);
      }
      else
      {
        List<string> aliases;
        if (!nameAliasesTable.TryGetValue(name, out aliases))
        {
          aliases = new List<string>();
          nameAliasesTable.Add(name, aliases);
        }
        // If alias was a master, its aliases move under name. For example, with Y holding [Z],
        // Add("X", "Y") leaves X holding [Z, Y] and removes Y's own entry.
        foreach (string a in GetAliases(alias))
        {
          aliasNameTable[a] = name;
          aliases.Add(a);
        }
        nameAliasesTable.Remove(alias);
        string oldName;
        List<string> oldAliases;
        // An alias belongs to one master at a time, so it is removed from a different earlier
        // owner's list before being reassigned.
        if (aliasNameTable.TryGetValue(alias, out oldName) && oldName != name
          && nameAliasesTable.TryGetValue(oldName, out oldAliases))
        {
          oldAliases.Remove(alias);
        }
        // The Contains check keeps a repeated Add of the same pair from listing the alias twice.
        if (!aliases.Contains(alias))
        {
          aliases.Add(alias);
        }
        aliasNameTable[alias] = name;
        OnAliasAdded(new AliasAddedEventArgs(name, alias));
      }
    }
    public void Add(string name, string alias)
    {
      lock (dictionariesLock)
      {
        AddInternal(name, alias);
      }
    }
    /// <summary>
    /// Only master names are removed. Passing an alias finds no forward entry and changes nothing.
    /// </summary>
    public void Remove(string name)
    {
      lock (dictionariesLock)
      {
        foreach (string a in GetAliases(name))
        {
          aliasNameTable.Remove(a);
        }
        nameAliasesTable.Remove(name);
      }
    }
    public bool ContainsName(string name)
    {
      return nameAliasesTable.ContainsKey(name);
    }
    /// <summary>
    /// The caller gets a copy. Unknown names and plain aliases yield an empty array.
    /// </summary>
    public string[] GetAliases(string name)
    {
      List<string> aliases;
      lock (dictionariesLock)
      {
        if (nameAliasesTable.TryGetValue(name, out aliases))
        {
          return aliases.ToArray();
        }
      }
      return new string[0];
    }
    /// <summary>
    /// Scans the forward table under the lock and returns the input itself when no master lists
    /// it.
    /// </summary>
    public string GetNameFromAlias(string name)
    {
      string realName = name;
      lock (dictionariesLock)
      {
      // The first matching master in dictionary enumeration order wins.
      foreach (string masterAlias in nameAliasesTable.Keys)
      {
        foreach (string alias in nameAliasesTable[masterAlias])
        {
          if (alias == name)
          {
            realName = masterAlias;
            return realName;
          }
        }
      }
      }
        return realName;

    }
    /// <summary>
    /// With A holding [B, C], the result is [A, B, C]. An unknown name yields just [name].
    /// </summary>
    public string[] GetNameAndAliases(string name)
    {
      lock (dictionariesLock)
      {
        List<string> aliases;
        if (nameAliasesTable.TryGetValue(name, out aliases))
        {
          string[] results = new string[aliases.Count + 1];
          results[0] = name;
          aliases.CopyTo(results, 1);
          return results;
        }
      }
      return new string[] { name };
    }
    /// <summary>
    /// Unmapped aliases give null here, whereas GetNameFromAlias echoes the input back.
    /// </summary>
    public string GetName(string alias)
    {
      lock (dictionariesLock)
      {
        string name;
        if (aliasNameTable.TryGetValue(alias, out name))
        {
          return name;
        }
      }
      return null;
    }
    /// <summary>
    /// At most one prefix is stripped, and the delayed prefix is checked first. A null lookup stays
    /// null.
    /// </summary>
    public string GetNameUndelayed(string alias)
    {
      const string intraday = "/E";
      string name = GetName(alias);
      if (name != null && name.StartsWith(FieldServer.DelayedPrefix))
      {
        name = name.Substring(FieldServer.DelayedPrefix.Length);
      }
      else if (name != null && name.StartsWith(intraday))
      {
        name = name.Substring(intraday.Length);
      }
      return name;
    }
  }
}
