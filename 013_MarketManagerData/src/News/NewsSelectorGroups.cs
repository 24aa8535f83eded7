/*
 * Builds a three-level tree of news search choices: NewsSelectorGroups holds named
 * NewsSelectorGroup lists, each of which holds NewsSelector entries with an id and a display name.
 * NewsSelectorList fills the tree once from the configuration XML: category groups come from the
 * first Categories row, language and provider selectors each form a single group, and provider
 * code groups come from a second Categories row. Language and provider selectors receive
 * permission rows through SetData first, and Add keeps a selector only if the current user holds
 * the required permissions; rejected selectors are dropped silently. Parent links are set on
 * insertion, and each NewsSelectorList getter sorts its collection by name in place before
 * returning it.
 */
using System;
using System.Collections.Generic;
using System.IO;

using MarketManager.Core;
using MarketManager.Data;
using MarketManager.Data.Xml.Schemes;

namespace MarketManager.Data.News
{
	public class NewsSelectorGroups : IEnumerable<NewsSelectorGroups.NewsSelectorGroup>
	{
		public class NewsSelectorGroup : IEnumerable<NewsSelectorGroup.NewsSelector>
		{
			public class NewsSelector
			{
				#region constructor
				
				/// <summary>
				/// Null and empty ids both throw ArgumentNullException; a name may be empty, since
				/// the loader passes "" when a row has no name.
				/// </summary>
				internal NewsSelector(string id, string name)
				{
					if(string.IsNullOrEmpty(id)) {
						throw new ArgumentNullException("id");
					}
					
					this.id = id;
					this.name = name;
				}
				#endregion
				
				#region properties
				public string Id {
					get {
						return id;
					}
				}

				public string Name {
					get {
						return name;
					}
				}
				public NewsSelectorGroup Parent {
					get {
						return parent;
					}
				}
				
				NewsSelectors.LanguageMandatoryPermissionableFunctionsRow[]
				LanguageMandatoryPermissionableFunctionsRows { get { return languageMandatoryPermissionableFunctions; } }
				
				NewsSelectors.LanguageOptionalPermissionableFunctionsRow[]
				LanguageOptionalPermissionableFunctionsRows { get { return languageOptionalPermissionableFunctions; } }

				NewsSelectors.ProviderMandatoryPermissionableFunctionsRow[]
				ProviderMandatoryPermissionableFunctionsRows { get { return providerMandatoryPermissionableFunctions; } }
				
				NewsSelectors.ProviderOptionalPermissionableFunctionsRow[]
				ProviderOptionalPermissionableFunctionsRows { get { return providerOptionalPermissionableFunctions; } }
				#endregion

				
				#region methods
				/// <summary>
				/// Must run before the selector is added to a group, because InsertInto evaluates
				/// permissions at that moment and never again; the language and provider overloads
				/// fill separate fields, and the loader gives each selector only one kind.
				/// </summary>
				internal void SetData(
					NewsSelectors.LanguageMandatoryPermissionableFunctionsRow[] mandatoryPermissions,
					NewsSelectors.LanguageOptionalPermissionableFunctionsRow[] optionalPermissions)
				{
					this.languageMandatoryPermissionableFunctions = mandatoryPermissions;
					this.languageOptionalPermissionableFunctions = optionalPermissions;
				}

				internal void SetData(
					NewsSelectors.ProviderMandatoryPermissionableFunctionsRow[] mandatoryPermissions,
					NewsSelectors.ProviderOptionalPermissionableFunctionsRow[] optionalPermissions)
				{
					this.providerMandatoryPermissionableFunctions = mandatoryPermissions;
					this.providerOptionalPermissionableFunctions = optionalPermissions;
				}

				/// <summary>
				/// A selector that fails the permission check is not stored, and its Parent stays
				/// null; no error is raised.
				/// </summary>
				internal void InsertInto(NewsSelectorGroup selectorGroup)
				{
					if(IsUserPermissioned()) {
						this.parent = selectorGroup;
						selectorGroup.selectors.Add(this);
					}
				}

				/// <summary>
				/// Trims the name and maps it to a PermissionableFunction by exact, case-sensitive
				/// enum name; an unknown name or a missing permissions instance yields false rather
				/// than an exception.
				/// </summary>
				bool IsUserPermissioned(string function)
				{
					bool userPermissioned = false;
					function = function.Trim();
					if(Enum.IsDefined(typeof(DataCore.Permissions.PermissionableFunction), function)) {
						DataCore.Permissions.PermissionableFunction pf =
						(DataCore.Permissions.PermissionableFunction)
							Enum.Parse(typeof(DataCore.Permissions.PermissionableFunction), function);
						if(DataCore.Permissions.Instance != null) {
							userPermissioned = DataCore.Permissions.Instance.IsPermissioned(pf);
						}
					}
					return userPermissioned;
				}

				/// <summary>
				/// Language constraints take precedence: provider rows are examined only when both
				/// language arrays are null. Within a kind, only the first container row is read. A
				/// non-empty mandatory list requires every function (AND, starting from true), and
				/// the optional list is then ignored. Otherwise, a non-empty optional list needs
				/// any one function (OR, starting from false). With neither, the result is true.
				/// Example: mandatory {X, Y} with the user holding only X gives false; optional {X,
				/// Y} with only Y gives true.
				/// </summary>
				bool IsUserPermissioned()
				{
					bool userPermissioned = false;
					bool hasIsoLanguageConstraints =
						LanguageMandatoryPermissionableFunctionsRows != null
						|| LanguageOptionalPermissionableFunctionsRows != null;
					
					bool hasProviderConstraints =
						ProviderMandatoryPermissionableFunctionsRows != null
						|| ProviderOptionalPermissionableFunctionsRows != null;
					
					// Entered even when the language arrays are non-null but empty; that case
					// reaches the final else and returns true without looking at provider rows.
					if(hasIsoLanguageConstraints) {
						bool mandatoryConstraints =
							LanguageMandatoryPermissionableFunctionsRows != null
							&& LanguageMandatoryPermissionableFunctionsRows.Length > 0
							&& LanguageMandatoryPermissionableFunctionsRows[0].
								GetLanguageMandatoryPermissionableFunctionRows().Length > 0;
						
						bool optionalConstraints =
							LanguageOptionalPermissionableFunctionsRows != null
							&& LanguageOptionalPermissionableFunctionsRows.Length > 0
							&& LanguageOptionalPermissionableFunctionsRows[0].
								GetLanguageOptionalPermissionableFunctionRows().Length > 0;
						
						if(mandatoryConstraints) {
							NewsSelectors.LanguageMandatoryPermissionableFunctionRow[] rows =
								LanguageMandatoryPermissionableFunctionsRows[0].
									GetLanguageMandatoryPermissionableFunctionRows();
							
							userPermissioned = true;
							foreach(NewsSelectors.LanguageMandatoryPermissionableFunctionRow row in rows) {
								bool localPermission = IsUserPermissioned(
									row.LanguageMandatoryPermissionableFunction_Text.Trim());
								
								userPermissioned &= localPermission;
							}
						} else if(optionalConstraints) {
							userPermissioned = false;
							foreach(NewsSelectors.LanguageOptionalPermissionableFunctionRow row in
								LanguageOptionalPermissionableFunctionsRows[0].
									GetLanguageOptionalPermissionableFunctionRows())
							{
								// The text is passed untrimmed here, but the single-argument
								// overload trims it before parsing.
								userPermissioned |=
									IsUserPermissioned(row.LanguageOptionalPermissionableFunction_Text);
							}
						} else {
							userPermissioned = true;
						}
					} else {
						if(hasProviderConstraints) {
							bool mandatoryConstraints =
								ProviderMandatoryPermissionableFunctionsRows != null
								&& ProviderMandatoryPermissionableFunctionsRows.Length > 0
								&& ProviderMandatoryPermissionableFunctionsRows[0].
									GetProviderMandatoryPermissionableFunctionRows().Length > 0;
							
							bool optionalConstraints =
								ProviderOptionalPermissionableFunctionsRows != null
								&& ProviderOptionalPermissionableFunctionsRows.Length > 0
								&& ProviderOptionalPermissionableFunctionsRows[0].
									GetProviderOptionalPermissionableFunctionRows().Length > 0;
							
							if(mandatoryConstraints) {
								NewsSelectors.ProviderMandatoryPermissionableFunctionRow[] rows =
									ProviderMandatoryPermissionableFunctionsRows[0].
										GetProviderMandatoryPermissionableFunctionRows();
								
								userPermissioned = true;
								foreach(NewsSelectors.ProviderMandatoryPermissionableFunctionRow row in rows)
								{
									bool localPermission = IsUserPermissioned(
										row.ProviderMandatoryPermissionableFunction_Text.Trim());
									
									userPermissioned &= localPermission;
								}
							} else if(optionalConstraints) {
								userPermissioned = false;
								foreach(NewsSelectors.ProviderOptionalPermissionableFunctionRow row in
									ProviderOptionalPermissionableFunctionsRows[0].
										GetProviderOptionalPermissionableFunctionRows())
								{
									userPermissioned |=
										IsUserPermissioned(row.ProviderOptionalPermissionableFunction_Text.Trim());
								}
							} else {
								userPermissioned = true;
							}
						} else {
							// Selectors that never had SetData called, such as the category and
							// provider code selectors in the loader, land here and are always
							// kept.
							userPermissioned = true;
						}
					}
					return userPermissioned;
				}
				#endregion
				
				#region member data
				string id;
				string name;
				NewsSelectorGroup parent;
				
				NewsSelectors.LanguageMandatoryPermissionableFunctionsRow[]
				languageMandatoryPermissionableFunctions;
				NewsSelectors.LanguageOptionalPermissionableFunctionsRow[]
				languageOptionalPermissionableFunctions;

				NewsSelectors.ProviderMandatoryPermissionableFunctionsRow[]
				providerMandatoryPermissionableFunctions;
				NewsSelectors.ProviderOptionalPermissionableFunctionsRow[]
				providerOptionalPermissionableFunctions;
				#endregion
			}
			#region constructor
			
			internal NewsSelectorGroup(string name)
			{
				this.name = name;
			}
			#endregion
			
			#region properties
			/// <summary>
			/// Indexes only the selectors that passed the permission check, in their current sort
			/// order; an out-of-range index throws from List.
			/// </summary>
			public NewsSelector this[int index] {
				get {
					return this.selectors[index];
				}
			}
			
			public string Name {
				get {
					return name;
				}
			}

			public NewsSelectorGroups Parent {
				get {
					return parent;
				}
			}
			
			public int Count {
				get {
					return selectors.Count;
				}
			}			
			#endregion
			
			#region methods
			internal void InsertInto(NewsSelectorGroups groups)
			{
				this.parent = groups;
				groups.groups.Add(this);
			}

			/// <summary>
			/// Delegates to the selector so that its permission check decides whether it is stored.
			/// </summary>
			internal void Add(NewsSelector selector)
			{
				selector.InsertInto(this);
			}
			
			/// <summary>
			/// Compares names with string.CompareTo, which is culture-sensitive; passing false
			/// negates each result to reverse the order. List.Sort is not stable, so selectors with
			/// equal names may swap places.
			/// </summary>
			internal void Sort(bool ascending)
			{
				selectors.Sort(
					 delegate(NewsSelector lhs, NewsSelector rhs)
					 {
					 	int modifier = ascending ? 1 : -1;
					 	
						return lhs.Name.CompareTo(rhs.Name) * modifier;
					 }
				);
			}
			#endregion

			#region IEnumerable<NewsSelector> Members
			public IEnumerator<NewsSelector> GetEnumerator()
			{
				return ((IEnumerable<NewsSelector>)selectors).GetEnumerator();
			}
			#endregion
			
			#region IEnumerable Members
			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
			{
				return ((System.Collections.IEnumerable)selectors).GetEnumerator();
			}
			#endregion

			#region member data
			private string name;
			private NewsSelectorGroups parent;
			private List<NewsSelector> selectors = new List<NewsSelector>();
			#endregion
		}
		#region constructor
		
		internal NewsSelectorGroups(string name)
		{ this.name = name; }
		#endregion
		
		#region properties
		public NewsSelectorGroup this[int index] {
			get {
				return this.groups[index];
			}
		}

		public string Name {
			get {
				return name;
			}
		}
		
		public int Count {
			get {
				return groups.Count;
			}
		}			
		#endregion
		
		#region methods
		internal void Add(NewsSelectorGroup group)
		{
			group.InsertInto(this);
		}
		
		/// <summary>
		/// Inner selectors are always sorted ascending whatever the flag says; only the order of
		/// the groups themselves follows ascending.
		/// </summary>
		internal void Sort(bool ascending)
		{
			foreach(NewsSelectorGroup group in this) {
				group.Sort(true);
			}
			
			groups.Sort(
				 delegate(NewsSelectorGroup lhs, NewsSelectorGroup rhs)
				 {
				 	int modifier = ascending ? 1 : -1;
				 	
					return lhs.Name.CompareTo(rhs.Name) * modifier;
				 }
			);
		}
		#endregion

		#region IEnumerable<NewsSelectorGroup> Members
		public IEnumerator<NewsSelectorGroup> GetEnumerator()
		{
			return ((IEnumerable<NewsSelectorGroup>)groups).GetEnumerator();
		}
		#endregion
		
		#region IEnumerable Members
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return ((System.Collections.IEnumerable)groups).GetEnumerator();
		}
		#endregion

		#region member data
		string name;
		List<NewsSelectorGroup> groups = new List<NewsSelectorGroup>();
		#endregion
	}

	/// <summary>
	/// Each getter hands out the same shared instance, so the in-place sort done on one read also
	/// changes what earlier callers hold.
	/// </summary>
	public class NewsSelectorList
	{
		const string newsSelectorsFile = "NewsSearchConfig.xml";
		
		internal NewsSelectorList()
		{
			NewsSelectors newsSelectors = new NewsSelectors();
			NewsSelectorGroups.NewsSelectorGroup.NewsSelector selector = null;

			var filename = Path.Combine(AppUtils.Settings.GetDirectory(Settings.Directory.Config), newsSelectorsFile);

            // Any failure inside, including a missing file or a row cast that does not match, is
            // rethrown as CorruptedConfigFileException naming the file, with the original as inner
            // exception.
            try {
				newsSelectors.ReadXml(filename);
				if(newsSelectors.Categories.Rows.Count > 0) {
					NewsSelectors.CategoriesRow rowCategory = (NewsSelectors.CategoriesRow)newsSelectors.Categories.Rows[0];
					// Only the first Categories row becomes categories; its own name is used as
					// is, while group and selector names are looked up in the translations with
					// the NEWS.CATEGORIES_ prefix.
					categories = new NewsSelectorGroups(rowCategory.IsNameNull() ? "" : rowCategory.Name);
					foreach(NewsSelectors.SelectorGroupRow rowSelectorGroup in rowCategory.GetSelectorGroupRows()) {
						NewsSelectorGroups.NewsSelectorGroup selectorGroup =
							new NewsSelectorGroups.NewsSelectorGroup(
								rowSelectorGroup.IsNameNull() ? "" : AppUtils.Translations["NEWS.CATEGORIES_" + rowSelectorGroup.Name]);
						categories.Add(selectorGroup);

						foreach(NewsSelectors.CategorySelectorRow rowSelector in rowSelectorGroup.GetCategorySelectorRows()) {
							selectorGroup.Add(new NewsSelectorGroups.NewsSelectorGroup.NewsSelector
							                  (
													rowSelector.Id,
													rowSelector.IsNameNull() ? "" : AppUtils.Translations["NEWS.CATEGORIES_" + rowSelector.Name]));
						}
					}
				}
				// When a table has no rows, the matching field stays null, unlike providerCodes,
				// which starts as an empty collection.
				if(newsSelectors.Languages.Rows.Count > 0) {
                    NewsSelectors.LanguagesRow rowLanguage = (NewsSelectors.LanguagesRow)newsSelectors.Languages.Rows[0];
					languages = new NewsSelectorGroups.NewsSelectorGroup(
						rowLanguage.IsNameNull() ? "" : AppUtils.Translations[rowLanguage.Name]);

					foreach(NewsSelectors.LanguageSelectorRow rowLanguageSelector in rowLanguage.GetLanguageSelectorRows()) {
						selector = new NewsSelectorGroups.NewsSelectorGroup.NewsSelector
							(
								rowLanguageSelector.Id,
								rowLanguageSelector.IsNameNull() ? "" : AppUtils.Translations[rowLanguageSelector.Name]
							);
						// Permission rows are attached before Add, because Add decides immediately
						// whether the user may see this selector.
						selector.SetData(
							rowLanguageSelector.GetLanguageMandatoryPermissionableFunctionsRows(),
							rowLanguageSelector.GetLanguageOptionalPermissionableFunctionsRows());
						
						languages.Add(selector);
					}
				}
				if(newsSelectors.Providers.Rows.Count > 0) {
                    NewsSelectors.ProvidersRow rowProvider = (NewsSelectors.ProvidersRow)newsSelectors.Providers.Rows[0];
					providers = new NewsSelectorGroups.NewsSelectorGroup(
						rowProvider.IsNameNull() ? "" : AppUtils.Translations[rowProvider.Name]);

					foreach(NewsSelectors.ProviderSelectorRow rowProviderSelector in rowProvider.GetProviderSelectorRows()) {
						selector = new NewsSelectorGroups.NewsSelectorGroup.NewsSelector
							(
								rowProviderSelector.Id,
								rowProviderSelector.IsNameNull() ? "" : AppUtils.Translations[rowProviderSelector.Name]
							);
						selector.SetData(
							rowProviderSelector.GetProviderMandatoryPermissionableFunctionsRows(),
							rowProviderSelector.GetProviderOptionalPermissionableFunctionsRows());
						
						providers.Add(selector);
					}
				}
				// A second Categories row, if present, becomes providerCodes; its names are
				// translated without the NEWS.CATEGORIES_ prefix, and no permission data is set,
				// so every selector is kept.
				if(newsSelectors.Categories.Rows.Count > 1) {
					NewsSelectors.CategoriesRow rowCategory = (NewsSelectors.CategoriesRow)newsSelectors.Categories.Rows[1];
					providerCodes = new NewsSelectorGroups(rowCategory.IsNameNull() ? "" : rowCategory.Name);
					foreach(NewsSelectors.SelectorGroupRow rowSelectorGroup in rowCategory.GetSelectorGroupRows()) {
						NewsSelectorGroups.NewsSelectorGroup selectorGroup =
							new NewsSelectorGroups.NewsSelectorGroup(
								rowSelectorGroup.IsNameNull() ? "" : AppUtils.Translations[rowSelectorGroup.Name]);
						providerCodes.Add(selectorGroup);

						foreach(NewsSelectors.CategorySelectorRow rowSelector in rowSelectorGroup.GetCategorySelectorRows()) {
							selectorGroup.Add(
								new NewsSelectorGroups.NewsSelectorGroup.NewsSelector(
									rowSelector.Id,
									rowSelector.IsNameNull() ? "" : AppUtils.Translations[rowSelector.Name]));
						}
					}
				}
			} catch(Exception e) {
				throw new CorruptedConfigFileException(filename, "Failed to interpret news selectors file.", e);
			}
		}

		#region properties
		/// <summary>
		/// Sorts in place ascending on every read, including the inner selectors, then returns the
		/// shared instance.
		/// </summary>
		public NewsSelectorGroups Categories {
			get {
				categories.Sort(true);
				return categories;
			}
		}
		
		public NewsSelectorGroups.NewsSelectorGroup Languages {
			get {
				languages.Sort(true);
				return languages;
			}
		}
		
		public NewsSelectorGroups.NewsSelectorGroup Providers {
			get {
				providers.Sort(true);
				return providers;
			}
		}
		
		public NewsSelectorGroups ProviderCodes {
			get {
				providerCodes.Sort(true);
				return providerCodes;
			}
		}
		#endregion

		#region member data
		NewsSelectorGroups categories;
		NewsSelectorGroups providerCodes = new NewsSelectorGroups("");
		NewsSelectorGroups.NewsSelectorGroup languages;
		NewsSelectorGroups.NewsSelectorGroup providers;
		#endregion
	}
}
