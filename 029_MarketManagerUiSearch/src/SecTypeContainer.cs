/*
 * Holds the parameter containers for one sec type, built from a schema row, and answers lookups
 * over them. Create makes the instance first and then fills its container list, so each child
 * container can be given this instance as its parent. Parameters flattens every container in
 * order. GetSearchParameterAfterSelectedParameter walks the same order to find the active
 * parameters that follow a given one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using static MarketManager.Ui.Search.Xml_Schema.SearchParameterBuild;

namespace MarketManager.Ui.Search
{
    internal class SecTypeContainer
    {
        private SearchParameters parent;
        private String name = null;
        private List<SearchParameterContainer> searchParameterContainer = new List<SearchParameterContainer>();

        /// <summary>
        /// Private, so instances come only from Create. An empty name is rejected like a null one.
        /// The list is stored by reference, not copied.
        /// </summary>
        private SecTypeContainer(SearchParameters parent, string name, List<SearchParameterContainer> searchParameterContainers)
        {
            if (parent == null) throw new ArgumentNullException("parent");
            if (String.IsNullOrEmpty(name)) throw new ArgumentNullException("name");
            if (searchParameterContainers == null) throw new ArgumentNullException("searchParameterContainers");

            this.parent = parent;
            this.name = name;
            this.searchParameterContainer = searchParameterContainers;
        }

        public SearchParameters Parent { get { return this.parent; } }
        public String Name { get { return this.name; } }
        public List<SearchParameterContainer> SearchParameterContainer { get { return this.searchParameterContainer; } }
        /// <summary>
        /// Builds a new list on each read by appending every container's parameters in container
        /// order, so changing the returned list does not change the containers.
        /// </summary>
        public IEnumerable<SearchParameterBase> Parameters
        {
            get
            {
                List<SearchParameterBase> l = new List<SearchParameterBase>();
                foreach (SearchParameterContainer spc in this.searchParameterContainer )
                {
                        l.AddRange(spc);
                }
                return l;
            }
        }

        public static SecTypeContainer Create(SearchParameters parent, SecTypeRow row,
            Dictionary<string, SearchParameterBase> allParameters)
        {
            if (row != null)
            {
                List<SearchParameterContainer> topContainers = new List<SearchParameterContainer>();
                // The instance takes topContainers before it is filled, because each child
                // container needs it as its parent. Containers added to the list afterwards still
                // appear in the instance.
                SecTypeContainer stc = new SecTypeContainer(parent, row.Name, topContainers);
                foreach (TopDisplayGroupRow topRow in row.GetTopDisplayGroupRows())
                {
                    SearchParameterContainer spt = MarketManager.Ui.Search.SearchParameterContainer.Create(stc, topRow, allParameters);
                    // A null result from the child factory is skipped, so rows that yield no
                    // container leave no gap.
                    if (spt != null)
                    {
                        topContainers.Add(spt); ;
                    }
                }

                return stc;
            }
            return null;
        }

        /// <summary>
        /// Uses a case-sensitive ordinal match on Name. Returns true on the first hit and false for
        /// an empty list.
        /// </summary>
        public bool ContainsSearchParameterContainer(string name)
        {
            foreach (MarketManager.Ui.Search.SearchParameterContainer spc in searchParameterContainer)
            {
                if (spc.Name.Equals(name))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Linear search that returns the first container with this exact Name, or null if none
        /// matches.
        /// </summary>
        public  SearchParameterContainer GetSearchParameterContainer(string name)
        {
            foreach (MarketManager.Ui.Search.SearchParameterContainer spc in searchParameterContainer)
            {
                if (spc.Name.Equals(name))
                {
                    return spc;
                }
            }
            return null;
        }


        /// <summary>
        /// Same search as by name, but compares Id.
        /// </summary>
        public SearchParameterContainer GetSearchParameterContainerById(string id)
        {
            foreach (MarketManager.Ui.Search.SearchParameterContainer spc in searchParameterContainer)
            {
                if (spc.Id.Equals(id))
                {
                    return spc;
                }
            }
            return null;
        }

        /// <summary>
        /// The selected parameter itself is never added, and nothing is collected until its Id has
        /// been seen. Example: head A holds p1 and p2, and B holds p3 (active) and p4 (inactive).
        /// Selecting p1 gives [p3]. p2 is left out because A is a head container, and p4 is left
        /// out because it is inactive. An Id that is never found gives an empty list.
        /// </summary>
        public List<SearchParameterBase> GetSearchParameterAfterSelectedParameter(SearchParameterBase searchParameter)
        {
            List<SearchParameterBase> SPA = new List<SearchParameterBase>();
            bool isItFirstElement = false;
            foreach (SearchParameterContainer spc in this.searchParameterContainer)
            {
                for (int x = 0; x < spc.Count; x++)
                {
                    SearchParameterBase sp = spc[x];
                    if (!isItFirstElement)
                    {
                        if (sp.Id == searchParameter.Id)
                        {
                            isItFirstElement = true;
                        }
                    }
                    else
                    {
                        if (!spc.IsHead)
                        {
                            if (sp.IsActive)
                            {
                                SPA.Add(sp);
                            }
                        }
                    }
                }
            }

            return SPA;
        }
    }
}
