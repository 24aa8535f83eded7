/*
 * Describes the news search settings as three independent trees: Categories over SelectorGroup
 * over CategorySelector, and Languages and Providers, each over its selectors. Every language or
 * provider selector owns a mandatory and an optional wrapper table, and each wrapper holds
 * single-value rows whose element text lands in a _Text column. The constructor adds each table
 * before it is used as a parent in Nest, and the row classes walk these links through Children<T>
 * by table name. The language and provider branches are built step for step alike, so a change to
 * one usually calls for the same change in the other.
 */
using System.Data;

namespace MarketManager.Data.Xml.Schemes
{
    /// <summary>
    /// Typed DataSet of NewsSearchConfig.xml: the news categories (groups of selectors), and the
    /// language and provider selectors with the permissionable functions that gate them, e.g.
    /// &lt;Languages Name="..."&gt;&lt;LanguageSelector Id="de" Name="..."&gt;&lt;LanguageMandatoryPermissionableFunctions&gt;
    /// &lt;LanguageMandatoryPermissionableFunction&gt;2022&lt;/LanguageMandatoryPermissionableFunction&gt;...
    /// </summary>
    public class NewsSelectors : SchemeDataSet
    {
        public NewsSelectors()
            : base("NewsSelectors")
        {
            // Categories, Languages and Providers are the three roots: each is added on its own,
            // and the rest of its branch is nested beneath it in the lines that follow.
            Add(Categories);
            Nest(Categories, Add(SelectorGroup));
            // CategorySelector hangs under SelectorGroup, not directly under Categories, so
            // reaching a selector from a category takes two Children steps.
            Nest(SelectorGroup, Add(CategorySelector));
            Add(Languages);
            Nest(Languages, Add(LanguageSelector));
            // The mandatory and optional wrappers are both nested under LanguageSelector, so one
            // selector row can have either list, both or neither.
            Nest(LanguageSelector, Add(LanguageMandatoryPermissionableFunctions));
            Nest(LanguageMandatoryPermissionableFunctions, Add(LanguageMandatoryPermissionableFunction));
            Nest(LanguageSelector, Add(LanguageOptionalPermissionableFunctions));
            Nest(LanguageOptionalPermissionableFunctions, Add(LanguageOptionalPermissionableFunction));
            // The provider branch repeats the language branch: selector under Providers, then the
            // mandatory and optional wrappers, then their single-value rows.
            Add(Providers);
            Nest(Providers, Add(ProviderSelector));
            Nest(ProviderSelector, Add(ProviderMandatoryPermissionableFunctions));
            Nest(ProviderMandatoryPermissionableFunctions, Add(ProviderMandatoryPermissionableFunction));
            Nest(ProviderSelector, Add(ProviderOptionalPermissionableFunctions));
            Nest(ProviderOptionalPermissionableFunctions, Add(ProviderOptionalPermissionableFunction));
        }

        /// <summary>
        /// Name is the one string column of a Categories row; SelectorGroup, Languages and
        /// Providers use the same single-column form.
        /// </summary>
        public SchemeTable<CategoriesRow> Categories { get; } = new SchemeTable<CategoriesRow>("Categories", "Name");

        public SchemeTable<SelectorGroupRow> SelectorGroup { get; } = new SchemeTable<SelectorGroupRow>("SelectorGroup", "Name");

        /// <summary>
        /// Selector tables carry Id and Name as string columns, read back by the Id and Name
        /// getters of the row classes below.
        /// </summary>
        public SchemeTable<CategorySelectorRow> CategorySelector { get; } = new SchemeTable<CategorySelectorRow>("CategorySelector", "Id", "Name");

        public SchemeTable<LanguagesRow> Languages { get; } = new SchemeTable<LanguagesRow>("Languages", "Name");

        public SchemeTable<LanguageSelectorRow> LanguageSelector { get; } = new SchemeTable<LanguageSelectorRow>("LanguageSelector", "Id", "Name");

        /// <summary>
        /// The wrapper table gets no columns of its own; its rows group the function rows of one
        /// selector.
        /// </summary>
        public SchemeTable<LanguageMandatoryPermissionableFunctionsRow> LanguageMandatoryPermissionableFunctions { get; } = new SchemeTable<LanguageMandatoryPermissionableFunctionsRow>("LanguageMandatoryPermissionableFunctions");

        /// <summary>
        /// MappingType.SimpleContent puts the element's text into this column rather than an
        /// attribute, so
        /// &lt;LanguageMandatoryPermissionableFunction&gt;2022&lt;/LanguageMandatoryPermissionableFunction&gt;
        /// gives a row whose _Text is "2022".
        /// </summary>
        public SchemeTable<LanguageMandatoryPermissionableFunctionRow> LanguageMandatoryPermissionableFunction { get; } = new SchemeTable<LanguageMandatoryPermissionableFunctionRow>("LanguageMandatoryPermissionableFunction").Column("LanguageMandatoryPermissionableFunction_Text", typeof(string), MappingType.SimpleContent);

        public SchemeTable<LanguageOptionalPermissionableFunctionsRow> LanguageOptionalPermissionableFunctions { get; } = new SchemeTable<LanguageOptionalPermissionableFunctionsRow>("LanguageOptionalPermissionableFunctions");

        /// <summary>
        /// Built like the mandatory table above; only the table and column names differ, and those
        /// names are what the getters must use.
        /// </summary>
        public SchemeTable<LanguageOptionalPermissionableFunctionRow> LanguageOptionalPermissionableFunction { get; } = new SchemeTable<LanguageOptionalPermissionableFunctionRow>("LanguageOptionalPermissionableFunction").Column("LanguageOptionalPermissionableFunction_Text", typeof(string), MappingType.SimpleContent);

        public SchemeTable<ProvidersRow> Providers { get; } = new SchemeTable<ProvidersRow>("Providers", "Name");

        public SchemeTable<ProviderSelectorRow> ProviderSelector { get; } = new SchemeTable<ProviderSelectorRow>("ProviderSelector", "Id", "Name");

        /// <summary>
        /// Same layout as the language wrapper tables, grouping
        /// ProviderMandatoryPermissionableFunction rows under one ProviderSelector.
        /// </summary>
        public SchemeTable<ProviderMandatoryPermissionableFunctionsRow> ProviderMandatoryPermissionableFunctions { get; } = new SchemeTable<ProviderMandatoryPermissionableFunctionsRow>("ProviderMandatoryPermissionableFunctions");

        /// <summary>
        /// As with the language function tables, the value comes from element text through
        /// SimpleContent, not from an attribute.
        /// </summary>
        public SchemeTable<ProviderMandatoryPermissionableFunctionRow> ProviderMandatoryPermissionableFunction { get; } = new SchemeTable<ProviderMandatoryPermissionableFunctionRow>("ProviderMandatoryPermissionableFunction").Column("ProviderMandatoryPermissionableFunction_Text", typeof(string), MappingType.SimpleContent);

        public SchemeTable<ProviderOptionalPermissionableFunctionsRow> ProviderOptionalPermissionableFunctions { get; } = new SchemeTable<ProviderOptionalPermissionableFunctionsRow>("ProviderOptionalPermissionableFunctions");

        public SchemeTable<ProviderOptionalPermissionableFunctionRow> ProviderOptionalPermissionableFunction { get; } = new SchemeTable<ProviderOptionalPermissionableFunctionRow>("ProviderOptionalPermissionableFunction").Column("ProviderOptionalPermissionableFunction_Text", typeof(string), MappingType.SimpleContent);

        public class CategoriesRow : SchemeRow
        {
            internal CategoriesRow(DataRowBuilder builder) : base(builder) { }

            public string Name { get { return Get<string>("Name"); } }
            /// <summary>
            /// IsNameNull lets a caller detect a missing Name before reading it through Get; the
            /// same pair appears on every row that has a Name.
            /// </summary>
            public bool IsNameNull() { return Null("Name"); }
            /// <summary>
            /// Looks up children by the table name "SelectorGroup" used when the table was created,
            /// so this string must match that name exactly.
            /// </summary>
            public SelectorGroupRow[] GetSelectorGroupRows() { return Children<SelectorGroupRow>("SelectorGroup"); }
        }

        public class SelectorGroupRow : SchemeRow
        {
            internal SelectorGroupRow(DataRowBuilder builder) : base(builder) { }

            public string Name { get { return Get<string>("Name"); } }
            public bool IsNameNull() { return Null("Name"); }
            /// <summary>
            /// Returns the selectors of this group; together with GetSelectorGroupRows it forms the
            /// two-step path from a category to its selectors.
            /// </summary>
            public CategorySelectorRow[] GetCategorySelectorRows() { return Children<CategorySelectorRow>("CategorySelector"); }
        }

        public class CategorySelectorRow : SchemeRow
        {
            internal CategorySelectorRow(DataRowBuilder builder) : base(builder) { }

            public string Name { get { return Get<string>("Name"); } }
            public bool IsNameNull() { return Null("Name"); }
            /// <summary>
            /// Id has no null check beside it, unlike Name, which has IsNameNull.
            /// </summary>
            public string Id { get { return Get<string>("Id"); } }
        }

        public class LanguagesRow : SchemeRow
        {
            internal LanguagesRow(DataRowBuilder builder) : base(builder) { }

            public string Name { get { return Get<string>("Name"); } }
            public bool IsNameNull() { return Null("Name"); }
            public LanguageSelectorRow[] GetLanguageSelectorRows() { return Children<LanguageSelectorRow>("LanguageSelector"); }
        }

        public class LanguageSelectorRow : SchemeRow
        {
            internal LanguageSelectorRow(DataRowBuilder builder) : base(builder) { }

            public string Name { get { return Get<string>("Name"); } }
            public bool IsNameNull() { return Null("Name"); }
            public string Id { get { return Get<string>("Id"); } }
            /// <summary>
            /// The result is an array of wrapper rows, so the function values are gathered by
            /// visiting each wrapper and calling GetLanguageMandatoryPermissionableFunctionRows on
            /// it.
            /// </summary>
            public LanguageMandatoryPermissionableFunctionsRow[] GetLanguageMandatoryPermissionableFunctionsRows() { return Children<LanguageMandatoryPermissionableFunctionsRow>("LanguageMandatoryPermissionableFunctions"); }
            public LanguageOptionalPermissionableFunctionsRow[] GetLanguageOptionalPermissionableFunctionsRows() { return Children<LanguageOptionalPermissionableFunctionsRow>("LanguageOptionalPermissionableFunctions"); }
        }

        public class LanguageMandatoryPermissionableFunctionsRow : SchemeRow
        {
            internal LanguageMandatoryPermissionableFunctionsRow(DataRowBuilder builder) : base(builder) { }

            /// <summary>
            /// Each returned row holds one function value in
            /// LanguageMandatoryPermissionableFunction_Text.
            /// </summary>
            public LanguageMandatoryPermissionableFunctionRow[] GetLanguageMandatoryPermissionableFunctionRows() { return Children<LanguageMandatoryPermissionableFunctionRow>("LanguageMandatoryPermissionableFunction"); }
        }

        public class LanguageMandatoryPermissionableFunctionRow : SchemeRow
        {
            internal LanguageMandatoryPermissionableFunctionRow(DataRowBuilder builder) : base(builder) { }

            /// <summary>
            /// Reads the column mapped as SimpleContent, that is, the element's own text.
            /// </summary>
            public string LanguageMandatoryPermissionableFunction_Text { get { return Get<string>("LanguageMandatoryPermissionableFunction_Text"); } }
        }

        public class LanguageOptionalPermissionableFunctionsRow : SchemeRow
        {
            internal LanguageOptionalPermissionableFunctionsRow(DataRowBuilder builder) : base(builder) { }

            /// <summary>
            /// Works like the mandatory getter above, over the optional function rows of this
            /// wrapper.
            /// </summary>
            public LanguageOptionalPermissionableFunctionRow[] GetLanguageOptionalPermissionableFunctionRows() { return Children<LanguageOptionalPermissionableFunctionRow>("LanguageOptionalPermissionableFunction"); }
        }

        public class LanguageOptionalPermissionableFunctionRow : SchemeRow
        {
            internal LanguageOptionalPermissionableFunctionRow(DataRowBuilder builder) : base(builder) { }

            /// <summary>
            /// Holds the element text of one optional function element, mapped the same way as the
            /// mandatory value.
            /// </summary>
            public string LanguageOptionalPermissionableFunction_Text { get { return Get<string>("LanguageOptionalPermissionableFunction_Text"); } }
        }

        public class ProvidersRow : SchemeRow
        {
            internal ProvidersRow(DataRowBuilder builder) : base(builder) { }

            public string Name { get { return Get<string>("Name"); } }
            public bool IsNameNull() { return Null("Name"); }
            /// <summary>
            /// Returns the provider selectors of this Providers row, each with its own Id, Name and
            /// wrappers.
            /// </summary>
            public ProviderSelectorRow[] GetProviderSelectorRows() { return Children<ProviderSelectorRow>("ProviderSelector"); }
        }

        public class ProviderSelectorRow : SchemeRow
        {
            internal ProviderSelectorRow(DataRowBuilder builder) : base(builder) { }

            public string Name { get { return Get<string>("Name"); } }
            public bool IsNameNull() { return Null("Name"); }
            public string Id { get { return Get<string>("Id"); } }
            /// <summary>
            /// As for languages, functions are reached through the wrapper rows, two Children steps
            /// below the selector.
            /// </summary>
            public ProviderMandatoryPermissionableFunctionsRow[] GetProviderMandatoryPermissionableFunctionsRows() { return Children<ProviderMandatoryPermissionableFunctionsRow>("ProviderMandatoryPermissionableFunctions"); }
            public ProviderOptionalPermissionableFunctionsRow[] GetProviderOptionalPermissionableFunctionsRows() { return Children<ProviderOptionalPermissionableFunctionsRow>("ProviderOptionalPermissionableFunctions"); }
        }

        public class ProviderMandatoryPermissionableFunctionsRow : SchemeRow
        {
            internal ProviderMandatoryPermissionableFunctionsRow(DataRowBuilder builder) : base(builder) { }

            /// <summary>
            /// Each returned row carries one function value, read through
            /// ProviderMandatoryPermissionableFunction_Text.
            /// </summary>
            public ProviderMandatoryPermissionableFunctionRow[] GetProviderMandatoryPermissionableFunctionRows() { return Children<ProviderMandatoryPermissionableFunctionRow>("ProviderMandatoryPermissionableFunction"); }
        }

        public class ProviderMandatoryPermissionableFunctionRow : SchemeRow
        {
            internal ProviderMandatoryPermissionableFunctionRow(DataRowBuilder builder) : base(builder) { }

            /// <summary>
            /// Element text mapped as SimpleContent, as in the language function rows.
            /// </summary>
            public string ProviderMandatoryPermissionableFunction_Text { get { return Get<string>("ProviderMandatoryPermissionableFunction_Text"); } }
        }

        public class ProviderOptionalPermissionableFunctionsRow : SchemeRow
        {
            internal ProviderOptionalPermissionableFunctionsRow(DataRowBuilder builder) : base(builder) { }

            /// <summary>
            /// Lists the optional function rows of this wrapper, the same way the mandatory getter
            /// does.
            /// </summary>
            public ProviderOptionalPermissionableFunctionRow[] GetProviderOptionalPermissionableFunctionRows() { return Children<ProviderOptionalPermissionableFunctionRow>("ProviderOptionalPermissionableFunction"); }
        }

        public class ProviderOptionalPermissionableFunctionRow : SchemeRow
        {
            internal ProviderOptionalPermissionableFunctionRow(DataRowBuilder builder) : base(builder) { }

            /// <summary>
            /// Element text of one optional provider function element.
            /// </summary>
            public string ProviderOptionalPermissionableFunction_Text { get { return Get<string>("ProviderOptionalPermissionableFunction_Text"); } }
        }
    }
}
