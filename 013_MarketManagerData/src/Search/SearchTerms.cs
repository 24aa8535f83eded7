/*
 * Models search conditions as a list of typed terms. Each term has a name, an operator and a value
 * stored as object, and a subclass for each value type fixes ValueType and exposes a typed Value.
 * SearchTermList groups the terms and builds them through one Add overload per supported value
 * type. It also carries an internal search field and an internal string value that only
 * SetInternalValue changes. Code that holds only SearchTermBase can read ValueType to know which
 * subclass, and so which cast, applies.
 */
using System;
using System.Collections.Generic;
using MarketManager.Data.Fields;

namespace MarketManager.Data.Search
{
    /// <summary>
    /// represents a read-only list of search terms
    /// </summary>
    /// <remarks>
    /// For technical reasons this list was named 'SearchTermList' not 'SearchTerms'
    /// instead of using plural (SearchTerms) we use singular (SearchTerm)
    /// </remarks>
    public class SearchTermList : List<SearchTermBase>
    {
        private SearchField internalSearchField = SearchField.Unknown;
        public SearchField InternalSearchField
        {
            get { return internalSearchField; }
            set { internalSearchField = value; }
        }

        /// <summary>
        /// this value is not user-level accessible, it is for API searches
        /// its value is not serialized or persisted in Marketmanager ((s)extproperties
        /// </summary>
        private string internalValue;
        public string InternalValue
        {
            get { return internalValue; }
        }

        /// <summary>
        /// Replaces any earlier value; the InputValue overload below stores the text from its
        /// ToString.
        /// </summary>
        public void SetInternalValue(string value)
        {
            internalValue = value;
        }

        public void SetInternalValue(InputValue value)
        {
            SetInternalValue(value.ToString());
        }

        /// <summary>
        /// The overload matching the value's type picks the term subclass, so an int argument
        /// becomes a SearchTermInt. Terms with the same name are kept as separate entries.
        /// </summary>
        public void Add(string name, Operator op, string value)
        {
            SearchTermString searchTerm = new SearchTermString();
            searchTerm.Name = name;
            searchTerm.Operator = op;
            searchTerm.Value = value;

            base.Add(searchTerm);
        }

        public void Add(string name, Operator op, int value)
        {
            SearchTermInt searchTerm = new SearchTermInt();
            searchTerm.Name = name;
            searchTerm.Operator = op;
            searchTerm.Value = value;

            base.Add(searchTerm);
        }
        public void Add(string name, Operator op, double value)
        {
            SearchTermDouble searchTerm = new SearchTermDouble();
            searchTerm.Name = name;
            searchTerm.Operator = op;
            searchTerm.Value = value;

            base.Add(searchTerm);
        }
        public void Add(string name, Operator op, DateTime value)
        {
            SearchTermDate searchTerm = new SearchTermDate();
            searchTerm.Name = name;
            searchTerm.Operator = op;
            searchTerm.Value = value;

            base.Add(searchTerm);
        }

    }

    public abstract class SearchTermBase
    {
        private Type valueType;
        private string name;
        private Operator op;
        /// <summary>
        /// Boxed object shared by all subclasses; it stays null until a subclass Value setter runs.
        /// </summary>
        private object value;

        public Type ValueType
        {
            get { return this.valueType; }
            protected set { this.valueType = value; }
        }

        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        public Operator Operator
        {
            get { return this.op; }
            set { this.op = value; }
        }

        /// <summary>
        /// Protected, so outside code reads the value only through a subclass's typed property.
        /// </summary>
        protected object Value
        {
            get { return this.value; }
            set { this.value = value; }
        }
    }

    public class SearchTermString : SearchTermBase
    {
        public SearchTermString()
        {
            this.ValueType = typeof(string);
        }
        public new string Value
        {
            get { return (string)base.Value; }
            set { base.Value = value; }
        }
    }

    public class SearchTermInt : SearchTermBase
    {
        public SearchTermInt()
        {
            this.ValueType = typeof(int);
        }
        public new int Value
        {
            // Unboxes the stored object, so reading before any assignment throws
            // NullReferenceException. The double and date terms behave the same way, while the
            // string term returns null instead.
            get { return (int)base.Value; }
            set { base.Value = value; }
        }
    }

    public class SearchTermDouble : SearchTermBase
    {
        public SearchTermDouble()
        {
            this.ValueType = typeof(double);
        }
        public new double Value
        {
            get { return (double)base.Value; }
            set { base.Value = value; }
        }
    }

    public class SearchTermDate : SearchTermBase
    {
        public SearchTermDate()
        {
            this.ValueType = typeof(DateTime);
        }
        public new DateTime Value
        {
            get { return (DateTime)base.Value; }
            set { base.Value = value; }
        }
    }
}
