/*
 * Turns the static build file into live search parameters and serves as their hub. Create makes
 * one parameter per build row, stores each in the shared allParameters dictionary, subscribes to
 * its events and groups the parameters per security type in SecTypeContainers. Clones registered
 * later join their type's set through GetParameters. Parameter events are raised again with this
 * object as sender, and terms come in through ApplySerializedTerms and go out through GetAllTerms.
 * The build file and the user's display configuration are cached statically and shared by every
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using MarketManager.Core;
using MarketManager.Data;
using MarketManager.Data.Metadata;
using MarketManager.Data.Search;
using MarketManager.Data.Web.XmlInterface;
using MarketManager.Ui.Search.Certificates.Serialize;
using MarketManager.Ui.Search.Wrapper;
using MarketManager.Ui.Search.Xml_Schema;

namespace MarketManager.Ui.Search
{
    /// <summary>
    /// The search parameters of the detail search, built from the build file
    /// (<see cref="SearchParameterBuild"/>): per security type a <see cref="SecTypeContainer"/>
    /// holding its display groups. It hands on the parameters' value and enabling changes, applies
    /// saved terms, collects the terms of a search and updates the select boxes' filters from
    /// the metadata of a search result.
    /// </summary>
    internal class SearchParameters : IDisposable
    {
        #region event args
        /// <summary>
        /// Carries the parameter whose value changed, since this object, not the parameter, raises
        /// the event.
        /// </summary>
        public class SearchParametersValueEventArgs : EventArgs
        {
            public readonly SearchParameterBase Parameter;
            public SearchParametersValueEventArgs(SearchParameterBase parameter) { Parameter = parameter; }
        }

        public class SearchParametersEnabledEventArgs : EventArgs
        {
            public readonly SearchParameterBase Parameter;
            /// <summary>
            /// The cause passed on unchanged from the parameter's EnabledChanged event.
            /// </summary>
            public readonly EnablingCause ChangeCause;
            public SearchParametersEnabledEventArgs(SearchParameterBase parameter, EnablingCause changeCause)
            {
                Parameter = parameter;
                ChangeCause = changeCause;
            }
        }
        #endregion

        #region user configuration
        /// <summary>
        /// Which parameters each display group shows, in which order: the build file's defaults
        /// (ParameterId rows marked Default) and the user's choice, kept in the user directory.
        /// </summary>
        public class DisplayConfiguration
        {
            /// <summary>
            /// UserConfig combines this name with the user directory.
            /// </summary>
            public const string FileName = "searchdisplayconfig_user_settings.xml";

            /// <summary>
            /// Keyed by top display group id: every Default parameter id of all its display groups,
            /// in build order; a top group id repeated under another security type replaces the
            /// earlier list.
            /// </summary>
            private readonly Dictionary<string, StringList> defaults = new Dictionary<string, StringList>();
            /// <summary>
            /// Also keyed by top display group id; filled from the file and by
            /// GetDisplayConfigUser.
            /// </summary>
            private readonly Dictionary<string, StringList> user = new Dictionary<string, StringList>();
            private readonly string filePath;

            public DisplayConfiguration(SearchParameterBuild build, string filePath)
            {
                this.filePath = filePath;
                foreach (SearchParameterBuild.SecTypeRow secType in build.SecType)
                    foreach (SearchParameterBuild.TopDisplayGroupRow top in secType.GetTopDisplayGroupRows())
                    {
                        List<string> ids = new List<string>();
                        foreach (SearchParameterBuild.DisplayGroupRow group in top.GetDisplayGroupRows())
                            foreach (SearchParameterBuild.ParameterIdRow parameter in group.GetParameterIdRows())
                                if (parameter.Default)
                                    ids.Add(parameter.Id);
                        defaults[top.Id] = new StringList(ids);
                    }
                // With no path or no file, only the defaults apply; a file that fails to load is
                // logged, and groups read before the failure stay in user.
                if (filePath != null && File.Exists(filePath))
                {
                    try
                    {
                        foreach (XElement group in XDocument.Load(filePath).Root.Elements("DisplayGroup"))
                            user[(string)group.Attribute("Id")] = new StringList(group.Elements("ParameterId").Select(id => id.Value));
                    }
                    catch (Exception ex)
                    {
                        AppUtils.Logger.Info("SearchParameters: display configuration '" + filePath + "' not read: " + ex.Message);
                    }
                }
            }

            public string FilePath
            {
                get { return filePath; }
            }

            public StringList GetDisplayConfigDefault(string id)
            {
                StringList list;
                // An unknown id gets a new empty list that is not stored, so changes to it are not
                // kept.
                return defaults.TryGetValue(id, out list) ? list : new StringList();
            }

            /// <summary>
            /// The user's list of the group; until the user changes it, a copy of the default.
            /// </summary>
            public StringList GetDisplayConfigUser(string id)
            {
                StringList list;
                if (!user.TryGetValue(id, out list))
                {
                    // A copy, so changes made to the user's list never alter the defaults; it is
                    // stored, so later calls return this same instance and Save writes it.
                    list = new StringList(GetDisplayConfigDefault(id));
                    user[id] = list;
                }
                return list;
            }

            public void Save()
            {
                // Without a user directory nothing is written.
                if (filePath == null)
                    return;
                XElement root = new XElement("DisplayConfig");
                // Writes every list in user, including default copies created only by reading, in
                // the same DisplayConfig, DisplayGroup and ParameterId shape the constructor
                // reads.
                foreach (KeyValuePair<string, StringList> pair in user)
                    root.Add(new XElement("DisplayGroup", new XAttribute("Id", pair.Key), pair.Value.Select(id => new XElement("ParameterId", id))));
                try
                {
                    // Creates the user directory if it is missing; any failure is logged, not
                    // thrown to the caller.
                    Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                    new XDocument(root).Save(filePath);
                }
                catch (Exception ex)
                {
                    AppUtils.Logger.Info("SearchParameters: display configuration '" + filePath + "' not saved: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Shared by all instances; Build loads it once and never reloads it.
        /// </summary>
        private static SearchParameterBuild build;
        private static DisplayConfiguration userConfig;

        private static SearchParameterBuild Build
        {
            get
            {
                if (build == null)
                    build = SearchParameterBuild.Load();
                return build;
            }
        }

        /// <summary>
        /// The configuration of the user logged on: read again when the user directory changes.
        /// </summary>
        public static DisplayConfiguration UserConfig
        {
            get
            {
                // Without settings the path is null, which gives a configuration with defaults
                // only, whose Save writes nothing.
                string directory = AppUtils.Settings != null ? AppUtils.Settings.GetDirectory(Core.Settings.Directory.User) : null;
                string filePath = directory != null ? Path.Combine(directory, DisplayConfiguration.FileName) : null;
                // A different path, such as another user's directory, replaces the cached object
                // and rereads from disk; changes not saved in the old object are gone from the
                // cache.
                if (userConfig == null || userConfig.FilePath != filePath)
                    userConfig = new DisplayConfiguration(Build, filePath);
                return userConfig;
            }
        }
        #endregion

        public event EventHandler<SearchParametersValueEventArgs> ValueChanged;
        public event EventHandler<SearchParametersEnabledEventArgs> ParameterEnabledChanged;
        public event EventHandler<SearchParameterSingleSelect.BindingInnerTabChangeEventArgs> InnerTabBindingChange;
        public event EventHandler OnParametersChange;
        public event EventHandler AfterMetadataFiltersUpdate;
        public event EventHandler Initialized;

        /// <summary>
        /// One container for each security type that Create could build.
        /// </summary>
        private readonly Dictionary<MetadataConsumer, SecTypeContainer> dataStructure = new Dictionary<MetadataConsumer, SecTypeContainer>();
        /// <summary>
        /// Parameters by id; this one dictionary instance is handed to every parameter and clone as
        /// AllParameters.
        /// </summary>
        private readonly Dictionary<string, SearchParameterBase> allParameters = new Dictionary<string, SearchParameterBase>();
        /// <summary>
        /// Clones are kept only here, never in allParameters.
        /// </summary>
        private readonly List<SearchParameterBase> clones = new List<SearchParameterBase>();
        private bool isInitialized = false;

        public Dictionary<MetadataConsumer, SecTypeContainer> DataStructure
        {
            get { return dataStructure; }
        }

        public bool IsInitialized
        {
            get { return isInitialized; }
        }

        /// <summary>
        /// Creates every parameter of the build file and the containers of each security type,
        /// then raises Initialized.
        /// </summary>
        public void Create()
        {
            // A row that fails, through an unknown type or security type, a bad internal search
            // field or an id already taken, is logged and skipped; with a taken id the new
            // parameter is neither stored nor subscribed.
            foreach (SearchParameterBuild.ParameterRow row in Build.Parameter)
            {
                try
                {
                    SearchParameterBase parameter = CreateParameter(row);
                    parameter.AllParameters = allParameters;
                    allParameters.Add(parameter.Id, parameter);
                    Register(parameter);
                }
                catch (Exception ex)
                {
                    AppUtils.Logger.Info("SearchParameters: parameter '" + row.Id + "' not created: " + ex.Message);
                }
            }
            foreach (SearchParameterBuild.SecTypeRow row in Build.SecType)
            {
                // This parse is not inside a try: a SecType name outside MetadataConsumer throws
                // out of Create, leaving IsInitialized false and Initialized not raised.
                MetadataConsumer secType = (MetadataConsumer)Enum.Parse(typeof(MetadataConsumer), row.Name);
                // A null container leaves the type without an entry, so GetParameters gives it
                // only its clones.
                SecTypeContainer container = SecTypeContainer.Create(this, row, allParameters);
                if (container != null)
                    dataStructure[secType] = container;
            }
            // A criterion is active (offered in the panel) unless it selects from values that the
            // finders' metadata doesn't hold for it.
            foreach (SearchParameterBase parameter in allParameters.Values)
            {
                ISearchParameterSelect select = parameter as ISearchParameterSelect;
                parameter.IsActive = select == null || select.Metadata == null || select.Metadata.Count > 0;
            }
            // Set before the event, so handlers already see IsInitialized as true.
            isInitialized = true;
            if (Initialized != null)
                Initialized(this, EventArgs.Empty);
        }

        private static SearchParameterBase CreateParameter(SearchParameterBuild.ParameterRow row)
        {
            // Throws on an unknown security type name; Create catches it.
            MetadataConsumer secType = (MetadataConsumer)Enum.Parse(typeof(MetadataConsumer), row.SecType);
            // The name falls back to the id, and a missing field becomes an empty string.
            string name = row.Name ?? row.Id;
            string field = row.Field ?? string.Empty;
            SearchParameterBase parameter;
            switch (row.Type)
            {
                case "Bool": parameter = new SearchParameterBool(row.Id, name, field, secType); break;
                case "Text": parameter = new SearchParameterText(row.Id, name, field, secType); break;
                case "Underlying": parameter = new SearchParameterUnderlying(row.Id, name, field, secType); break;
                case "Function": parameter = new SearchParameterFunction(row.Id, name, field, secType); break;
                case "LabelWithPageLink": parameter = new SearchParameterLabelWithPageLink(row.Id, name, field, secType); break;
                // Each select kind gets a new metadata object for its security type and field.
                case "SingleSelect": parameter = new SearchParameterSingleSelect(row.Id, name, field, new SearchParameterMetadata(secType, field, null), secType); break;
                case "MultiSelect": parameter = new SearchParameterMultiSelect(row.Id, name, field, new SearchParameterMetadata(secType, field, null), secType); break;
                case "TwoSingleSelects": parameter = new SearchParameterTwoSingleSelects(row.Id, name, field, new SearchParameterMetadata(secType, field, null), secType); break;
                case "IntRange": parameter = new SearchParameterIntRange(row.Id, name, field, SearchParameterInputType.NumericRange, row.LowerValueName, row.HigherValueName, secType, row.Unit); break;
                case "DoubleRange": parameter = new SearchParameterDoubleRange(row.Id, name, field, SearchParameterInputType.NumericRange, row.LowerValueName, row.HigherValueName, secType, row.Unit); break;
                case "DateTimeRange": parameter = new SearchParameterDateTimeRange(row.Id, name, field, row.LowerValueName, row.HigherValueName, secType, row.Unit); break;
                // Create catches this and skips the row.
                default: throw new ArgumentOutOfRangeException("Type", row.Type, "unknown parameter type");
            }
            // A parameter with an internal search field becomes special, and ApplySerializedTerms
            // matches it by that field instead of by its Fields.
            if (!string.IsNullOrEmpty(row.InternalSearchField))
            {
                parameter.InternalSearchField = (SearchField)Enum.Parse(typeof(SearchField), row.InternalSearchField);
                parameter.IsSpecialParameter = true;
            }
            return parameter;
        }

        #region parameter events
        private void Register(SearchParameterBase parameter)
        {
            parameter.ValueChanged += parameter_ValueChanged;
            parameter.EnabledChanged += parameter_EnabledChanged;
            // Only single selects pass on inner tab bindings.
            if (parameter is SearchParameterSingleSelect)
                ((SearchParameterSingleSelect)parameter).BindingInnerTabChange += parameter_BindingInnerTabChange;
        }

        private void UnRegister(SearchParameterBase parameter)
        {
            // Removing a handler that isn't attached changes nothing, so a second UnRegister has
            // no effect.
            parameter.ValueChanged -= parameter_ValueChanged;
            parameter.EnabledChanged -= parameter_EnabledChanged;
            if (parameter is SearchParameterSingleSelect)
                ((SearchParameterSingleSelect)parameter).BindingInnerTabChange -= parameter_BindingInnerTabChange;
        }

        private void parameter_ValueChanged(object sender, EventArgs e)
        {
            // Raised again with this object as sender and the parameter in the event args.
            if (ValueChanged != null)
                ValueChanged(this, new SearchParametersValueEventArgs((SearchParameterBase)sender));
        }

        private void parameter_EnabledChanged(object sender, EnabledChangedEventArgs e)
        {
            if (ParameterEnabledChanged != null)
                ParameterEnabledChanged(this, new SearchParametersEnabledEventArgs((SearchParameterBase)sender, e.ChangeCause));
        }

        private void parameter_BindingInnerTabChange(object sender, SearchParameterSingleSelect.BindingInnerTabChangeEventArgs e)
        {
            // Unlike the other forwarded events, this one keeps the parameter as sender.
            if (InnerTabBindingChange != null)
                InnerTabBindingChange(sender, e);
        }

        /// <summary>
        /// A duplicate made in the window (a second range of one criterion) takes part in the
        /// search like the parameter it copies.
        /// </summary>
        public void RegisterClone(SearchParameterBase clone)
        {
            // The clone shares allParameters but isn't added to it, so GetSearchParamterByKey
            // never returns it; it joins searches through GetParameters by its SearchType.
            clone.AllParameters = allParameters;
            clones.Add(clone);
            Register(clone);
        }

        public void UnRegisterClone(SearchParameterBase clone)
        {
            UnRegister(clone);
            // Removing a clone that isn't listed changes nothing.
            clones.Remove(clone);
        }
        #endregion

        /// <summary>
        /// The parameters of one security type, duplicates included.
        /// </summary>
        private List<SearchParameterBase> GetParameters(MetadataConsumer secType)
        {
            // Container parameters come first, then the type's clones in registration order; each
            // call builds a new list.
            List<SearchParameterBase> result = new List<SearchParameterBase>();
            SecTypeContainer container;
            if (dataStructure.TryGetValue(secType, out container))
                result.AddRange(container.Parameters);
            foreach (SearchParameterBase clone in clones)
                if (clone.SearchType == secType)
                    result.Add(clone);
            return result;
        }

        public SearchParameterBase GetSearchParamterByKey(string key)
        {
            return GetSearchParamterByKey(key, allParameters);
        }

        public static SearchParameterBase GetSearchParamterByKey(string key, Dictionary<string, SearchParameterBase> parameters)
        {
            SearchParameterBase parameter;
            // TryGetValue leaves null for an unknown key, so the method returns null rather than
            // throwing.
            parameters.TryGetValue(key, out parameter);
            return parameter;
        }

        /// <summary>
        /// Resets every parameter of the type; with all, its duplicates too.
        /// </summary>
        public void ResetContainer(MetadataConsumer secType)
        {
            // Leaves the clones' values as they are.
            ResetContainer(secType, false);
        }

        public void ResetContainer(MetadataConsumer secType, bool all)
        {
            SecTypeContainer container;
            if (dataStructure.TryGetValue(secType, out container))
                foreach (SearchParameterBase parameter in container.Parameters)
                    parameter.Reset();
            if (all)
                foreach (SearchParameterBase clone in clones)
                    if (clone.SearchType == secType)
                        clone.Reset();
        }

        /// <summary>
        /// Gives each saved term group to the parameter of the type whose field it names (for
        /// a special parameter: whose internal search field it names) and enables that parameter.
        /// </summary>
        public void ApplySerializedTerms(IEnumerable<LinkedTerms> terms, MetadataConsumer secType)
        {
            if (terms == null)
                return;
            // Each term group goes to the first matching parameter in this order, so container
            // parameters come before clones.
            List<SearchParameterBase> parameters = GetParameters(secType);
            foreach (LinkedTerms linkedTerms in terms)
            {
                // A group with no first term or no head is skipped.
                if (!linkedTerms.MoveFirst() || linkedTerms.Head == null)
                    continue;
                string field = linkedTerms.Head.Field;
                foreach (SearchParameterBase parameter in parameters)
                {
                    // Example: two groups on the same field both go to the first parameter with
                    // that field, the second after the first; a group that matches no parameter is
                    // dropped without notice.
                    bool matches = parameter.IsSpecialParameter
                        ? parameter.InternalSearchField == linkedTerms.InternalSearchField
                        : parameter.Fields.Exists(f => f.SearchField == field);
                    if (matches)
                    {
                        parameter.SetTerm(linkedTerms);
                        // Also marks the parameter active, so GetAllTerms includes it even when
                        // inactive parameters are left out.
                        parameter.IsActive = true;
                        parameter.SetEnabling(true, EnablingCause.byValueChange);
                        break;
                    }
                }
            }
            // Raised once after all groups, even when none matched; a null terms argument returns
            // before it.
            if (OnParametersChange != null)
                OnParametersChange(this, EventArgs.Empty);
        }

        public void ApplySerializedCertificateTerms(List<SpecificSearchSerializableElement> elements)
        {
            if (elements == null)
                return;
            foreach (SpecificSearchSerializableElement element in elements)
                ApplySerializedTerms(element.LinkedTerms, MetadataConsumer.Certificate);
        }

        public ReadOnlyCollection<LinkedTerms> GetAllTerms(MetadataConsumer secType)
        {
            // Includes inactive parameters.
            return GetAllTerms(secType, true);
        }

        /// <summary>
        /// The terms of the type's enabled parameters; without includeInactive only of those
        /// shown as active.
        /// </summary>
        public ReadOnlyCollection<LinkedTerms> GetAllTerms(MetadataConsumer secType, bool includeInactive)
        {
            List<LinkedTerms> result = new List<LinkedTerms>();
            foreach (SearchParameterBase parameter in GetParameters(secType))
                if (includeInactive || parameter.IsActive)
                    result.AddRange(parameter.GetTerm());
            return result.AsReadOnly();
        }

        /// <summary>
        /// The terms of the type's parameters other than the given ones (the query that asks
        /// the metadata of a select box as if it were not set).
        /// </summary>
        public ReadOnlyCollection<LinkedTerms> GetTermBySecType(MetadataConsumer secType, List<SearchParameterBase> except)
        {
            List<LinkedTerms> result = new List<LinkedTerms>();
            foreach (SearchParameterBase parameter in GetParameters(secType))
                if (except == null || !except.Contains(parameter))
                    result.AddRange(parameter.GetTerm());
            return result.AsReadOnly();
        }

        public List<SearchParameterBase> GetAllParametersWithTerm(MetadataConsumer secType)
        {
            List<SearchParameterBase> result = new List<SearchParameterBase>();
            foreach (SearchParameterBase parameter in GetParameters(secType))
                if (parameter.GetTerm().Count > 0)
                    result.Add(parameter);
            return result;
        }

        public void UpdateFilters(MetadataConsumer secType, Dictionary<string, SearchMetadataEntries> metadata)
        {
            // No forced update and no black list.
            UpdateFilters(secType, metadata, false, null);
        }

        public void UpdateFilters(MetadataConsumer secType, Dictionary<string, SearchMetadataEntries> metadata, bool forceUpdate)
        {
            UpdateFilters(secType, metadata, forceUpdate, null);
        }

        /// <summary>
        /// Narrows each select box of the type to the entries the result's metadata holds for
        /// its key; the parameters named in blackList keep their filter.
        /// </summary>
        public void UpdateFilters(MetadataConsumer secType, Dictionary<string, SearchMetadataEntries> metadata, bool forceUpdate, List<string> blackList)
        {
            // Null metadata returns before AfterMetadataFiltersUpdate is raised; otherwise the
            // event fires even when no filter changed.
            if (metadata == null)
                return;
            foreach (SearchParameterBase parameter in GetParameters(secType))
            {
                ISearchParameterSelect select = parameter as ISearchParameterSelect;
                // blackList holds parameter ids, not metadata keys.
                if (select == null || select.Metadata == null || (blackList != null && blackList.Contains(parameter.Id)))
                    continue;
                string key = select.Metadata.Id;
                // Only the metadata id is trimmed: " Currency " finds the dictionary key
                // "Currency", but a dictionary key with blanks is never found.
                CorrectMetadataKey(ref key);
                SearchMetadataEntries entries;
                // A select box whose key is missing keeps its current filter.
                if (metadata.TryGetValue(key, out entries))
                    select.Metadata.SetFilter(entries, forceUpdate);
            }
            if (AfterMetadataFiltersUpdate != null)
                AfterMetadataFiltersUpdate(this, EventArgs.Empty);
        }

        /// <summary>
        /// Metadata keys are the field names without surrounding blanks.
        /// </summary>
        public static void CorrectMetadataKey(ref string metadataKey)
        {
            if (metadataKey != null)
                metadataKey = metadataKey.Trim();
        }

        /// <summary>
        /// A group without a permissionable function is open to everyone; one that names a
        /// function nobody declares is closed.
        /// </summary>
        public static bool HasUserPermission(string permissionableFunction)
        {
            if (string.IsNullOrEmpty(permissionableFunction))
                return true;
            DataCore.Permissions.PermissionableFunction function;
            // A name that isn't a PermissionableFunction, or a missing permissions instance,
            // denies access.
            if (!Enum.TryParse(permissionableFunction, out function) || DataCore.Permissions.Instance == null)
                return false;
            return DataCore.Permissions.Instance.IsPermissioned(function);
        }

        /// <summary>
        /// Fills the inner result tabs per control type from the build file.
        /// </summary>
        public static void LoadSearchResultInnerTabs()
        {
            Dictionary<ControlType, List<RtsInnerTab>> tabs = new Dictionary<ControlType, List<RtsInnerTab>>();
            foreach (SearchParameterBuild.InnerTabRow row in Build.InnerTab)
            {
                // An unknown control type name throws to the caller.
                ControlType controlType = (ControlType)Enum.Parse(typeof(ControlType), row.ControlType);
                List<RtsInnerTab> list;
                if (!tabs.TryGetValue(controlType, out list))
                    tabs.Add(controlType, list = new List<RtsInnerTab>());
                // Tabs keep build order within each control type; a missing name falls back to the
                // id.
                list.Add(new RtsInnerTab(row.Id, row.Name ?? row.Id));
            }
            // Replaces the whole table, so afterwards control types without rows have no entry.
            RtsInnerTabsByControlType.Tabs = tabs;
        }

        public void Dispose()
        {
            // Unhooks every parameter and clone, so their events no longer reach this object;
            // clones and containers are emptied, while allParameters is kept.
            foreach (SearchParameterBase parameter in allParameters.Values)
                UnRegister(parameter);
            foreach (SearchParameterBase clone in clones)
                UnRegister(clone);
            clones.Clear();
            dataStructure.Clear();
        }
    }
}
