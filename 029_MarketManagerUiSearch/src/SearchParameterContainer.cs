/*
 * Keeps one display group of search parameters and the order they are shown in. Create builds it
 * from a build-file row by looking up each listed parameter id in a shared dictionary. Current
 * works out the display order the first time it is needed: parameters named in the user's display
 * config move to the front, in config order, and get flagged as in user config, while the rest
 * keep build order and lose that flag. When the config list raises Changed, the cached order is
 * dropped and the container raises its own Changed, so the next indexer, Count, IndexOf or
 * enumeration rebuilds it.
 */
using System;
using System.Collections.Generic;


using Raldator.Util;
using Raldator.Gdi;
using MarketManager.Core;
using MarketManager.Data.Metadata;



namespace MarketManager.Ui.Search
{
    internal class SearchParameterContainer : IEnumerable<SearchParameterBase>
    {
        /// <summary>
        /// IsHead and IsFooter test the container id against these prefixes.
        /// </summary>
        const string headIdPrefix = "HEAD_";
        const string footerIdPrefix = "FOOTER_";

        public event EventHandler Changed;
        void OnChanged()
        {
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }
        /// <summary>
        /// Searchparameter accsss by index
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public SearchParameterBase this[int index]
        {
            // The index counts positions in the user-sorted order from Current, not build order,
            // so the same index can return a different parameter after the user config changes; an
            // out-of-range index throws from the list.
            get
            {

                List<SearchParameterBase> current = Current;



                if (current != null)
                    return current[index];

                return null;
            }
            
        }

        string permissionableFunction = null;

        public string PermissionableFunction
        {
            get { return this.permissionableFunction; }
        }
        #region member
        SecTypeContainer parent;
        string id = null;
        string name = null;
        List<SearchParameterBase> parameters = null;
        StringList sort = null;
        List<SearchParameterBase> current = null;
        #endregion

        #region setup
        /// <summary>
        /// Name may be null, in which case Text falls back to the id. The parameters are copied
        /// into a new list, so later changes to the caller's sequence do not reach the container.
        /// The sort list is the user display config stored under this container's id.
        /// </summary>
        SearchParameterContainer(SecTypeContainer parent, string id, string name, IEnumerable<SearchParameterBase> parameters)
        {
            if (parent == null)
                throw new ArgumentNullException("parent");
            if (string.IsNullOrEmpty(id))
                throw new ArgumentNullException("id");
            this.parent = parent;
            this.id = id;
            this.name = name;
            if (parameters != null)
                this.parameters = new List<SearchParameterBase>(parameters);
            else
                this.parameters = new List<SearchParameterBase>();
            this.sort = SearchParameters.UserConfig.GetDisplayConfigUser(this.id);
            this.sort.Changed += new EventHandler(sort_Changed);
        }

        SearchParameterContainer(SecTypeContainer parent, string id, string name, IEnumerable<SearchParameterBase> parameters, string permissionableFunction)
            : this(parent, id, name, parameters)
        {
            this.permissionableFunction = permissionableFunction;
        }

        /// <summary>
        /// Parameter ids from every DisplayGroup row under the top group are collected into one
        /// flat list, in row order. An id missing from allParameters is logged and skipped, not
        /// thrown. The name falls back to the row id when empty, and the permission function is
        /// passed only when its column is not null. A null row yields null.
        /// </summary>
        public static SearchParameterContainer Create(SecTypeContainer parent, MarketManager.Ui.Search.Xml_Schema.SearchParameterBuild.TopDisplayGroupRow row, Dictionary<string, SearchParameterBase> allParameters)
        {
            if (row != null)
            {
                List<SearchParameterBase> list = new List<SearchParameterBase>();
                foreach (MarketManager.Ui.Search.Xml_Schema.SearchParameterBuild.DisplayGroupRow child in row.GetDisplayGroupRows())
                {
                    foreach (MarketManager.Ui.Search.Xml_Schema.SearchParameterBuild.ParameterIdRow field in child.GetParameterIdRows())
                    {
                        SearchParameterBase parameter;
                        if (allParameters.TryGetValue(field.Id, out parameter))
                            list.Add(parameter);

                        else
                            AppUtils.Logger.Info("SearchParameterContainer: Key nicht gefunden für Parameter '" + field.Id + "'.");
                    }
                }
                // hier wird das Objekt mit der id der Buildfiledeklaration erzeugt:
                SearchParameterContainer container = null;


                if (!row.IsPermissionableFunctionNull())
                {
                    container = new SearchParameterContainer(parent, row.Id, !string.IsNullOrEmpty(row.Name) ? row.Name : row.Id, list, row.PermissionableFunction);
                }
                else
                {
                    container = new SearchParameterContainer(parent, row.Id, !string.IsNullOrEmpty(row.Name) ? row.Name : row.Id, list);
                }
              
              
                return container;
            }
            return null;
        }

        /// <summary>
        /// Only the cache is cleared here; the IsInUserConfig flags stay as they are until
        /// something reads Current again.
        /// </summary>
        void sort_Changed(object sender, EventArgs e)
        {
            this.current = null;
            this.OnChanged();
        }

        /// <summary>
        /// Linear search for the first parameter whose id matches exactly by ordinal comparison; on
        /// no match it returns false with parameter set to null.
        /// </summary>
        static bool TryGet (List<SearchParameterBase> parameters, string id, out SearchParameterBase parameter)
        {
            parameter = null;
            for (int i = 0; i < parameters.Count; ++i)
            {
                SearchParameterBase p = parameters[i];
                if (p.Id == id)
                {
                    parameter = p;
                    break;
                }
            }
            return (parameter != null);
        }
        #endregion

        #region properties
        public SecTypeContainer Parent
        {
            get { return this.parent; }
        }

        public string Id
        {
            get { return this.id; }
        }

        public string Name
        {
            get { return this.name; }
        }

        public string Text
        {
            get
            {
                if (!string.IsNullOrEmpty(this.name))
                    return Translator.Translation(this.name, "RTS_");
                else
                    return this.id;
            }
        }

        public bool IsHead
        {
            get { return this.id.StartsWith(headIdPrefix); }
        }

        public bool IsFooter
        {
            get { return this.id.StartsWith(footerIdPrefix); }
        }

        List<SearchParameterBase> Current
        {
            get
            {
                // Example: build order A,B,C,D with config [C,A]. Walking the config backwards
                // moves A to the front (A,B,C,D), then C (C,A,B,D), so configured ids lead in
                // config order. Config ids not in this container are ignored.
                if (this.current == null)
                {
                    this.current = new List<SearchParameterBase>(this.parameters);
                    if (this.current.Count > 0)
                    {


                        foreach (SearchParameterBase value in this.parameters)
                        {
                            // Every flag is cleared first so a parameter removed from the config
                            // loses the flag. Each change goes through IsInUserConfig, which can
                            // raise VisibilityChanged and passes the value on to the parameter's
                            // duplicate.
                            value.IsInUserConfig = false;
                        }
                        if (this.sort != null)
                        {
                            for (int i = this.sort.Count - 1; i >= 0; --i)
                            {
                                SearchParameterBase parameter;
                                if (TryGet(this.current, this.sort[i], out parameter))
                                {
                                    this.current.Remove(parameter);
                                    this.current.Insert(0, parameter);
                                    parameter.IsInUserConfig = true;
                                }
                            }
                        }
                    }
                }
                return this.current;
            }
        }


        public int Count
        {
            get
            {
                List<SearchParameterBase> current = this.Current;
                if (current != null)
                    return current.Count;
                return 0;
            }
        }
        #endregion

        /// <summary>
        /// Returns the position in the sorted order, or -1 if absent, and builds the order if it is
        /// not cached.
        /// </summary>
        public int IndexOf(SearchParameterBase parameter)
        {
            return this.Current.IndexOf(parameter);
        }


        /// <summary>
        /// Searches the build list, so the result does not depend on the user's order; the
        /// comparison is exact and a null id gives false.
        /// </summary>
        public bool ContainsSearchParamters(string id)
        {
            foreach (SearchParameterBase value in this.parameters)
            {
                if (value.Id.Equals(id))
                {
                    return true;
                }

            }

            return false;
        }

        public SearchParameterBase GetSearchParameterBase(string id)
        {
            foreach (SearchParameterBase value in this.parameters)
            {
                if (value.Id.Equals(id))
                {
                    return value;
                }

            }
            return null;
        }

        #region IEnumerable<SearchParameterBase> Members
        /// <summary>
        /// Enumerates the cached list itself; a config change during enumeration replaces the cache
        /// rather than changing that list, so the running enumerator keeps the old order.
        /// </summary>
        public IEnumerator<SearchParameterBase> GetEnumerator()
        {
            List<SearchParameterBase> current = this.Current;
            if (current != null)
                return current.GetEnumerator();
            return new List<SearchParameterBase>().GetEnumerator();
        }
        #endregion

        #region IEnumerable Members
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
        #endregion

    }
}
