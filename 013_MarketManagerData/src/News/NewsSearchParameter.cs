/*
 * Keeps a singly linked chain of search terms. Each node holds a value and the operator that joins
 * it to the next node, so the last node's operator stays Unknown. All nodes of a chain share one
 * NewsSearchParameters owner, which is invalidated when a value or a link changes. Chains are
 * flattened into a string array of values and integer operator codes and rebuilt from it,
 * optionally keeping only selector IDs found in selector groups.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace MarketManager.Data.News
{
    public class NewsSearchParameter : ICloneable
    {
        private NewsSearchParameters parameters;
        private string value;
        private NewsSearchParameter next;
        /// <summary>
        /// Operator joining this node to next; Unknown while there is no follower.
        /// </summary>
        private LogicalOperator logicalOperator = LogicalOperator.Unknown;

        #region Constructors

        /// <summary>
        /// Deserialize builds its head node this way; Value stays null until it is set.
        /// </summary>
        internal NewsSearchParameter(NewsSearchParameters parameters)
        {
            this.parameters = parameters;
        }

        public NewsSearchParameter()
        {
        }

        public NewsSearchParameter(string value)
        {
            this.parameters = new NewsSearchParameters();
            this.Value = value;
        }

        #endregion

        #region Properties

        public string Value
        {
            get
            {
                return value;
            }
            // Null or empty values throw ArgumentOutOfRangeException, so only Reset leaves an
            // empty value.
            set
            {
                if (string.IsNullOrEmpty(value))
                    throw new ArgumentOutOfRangeException();

                this.value = value;

                InvalidateParameters();
            }
        }

        public NewsSearchParameter Next
        {
            get
            {
                return next;
            }
        }

        public NewsSearchParameter Last
        {
            get
            {
                NewsSearchParameter p = next;

                if (p == null)
                {
                    return this;
                }
                else
                {
                    while (p.next != null)
                        p = p.next;

                    return p;
                }
            }
        }

        public LogicalOperator Operator
        {
            get
            {
                return logicalOperator;
            }
            set
            {
                logicalOperator = value;
            }
        }

        #endregion

        #region Interface

        /// <summary>
        /// Pushes the owner recursively down every following node so the whole tail shares it.
        /// </summary>
        private NewsSearchParameters Parameters
        {
            set
            {
                parameters = value;

                if (next != null)
                    next.Parameters = value;
            }
        }
        private void InvalidateParameters()
        {
            if (parameters != null)
                parameters.Invalidate();
        }

        /// <summary>
        /// Attaches the node, together with any followers it has, after the last node of this chain
        /// rather than directly after this one. The operator is stored on that former last node, so
        /// A-And-&gt;B plus A.Append(C, Or) gives A-And-&gt;B-Or-&gt;C.
        /// </summary>
        public void Append(NewsSearchParameter parameter, LogicalOperator logicalOperator)
        {
            if (parameter == null)
                throw new ArgumentNullException("parameter");
            if (logicalOperator == LogicalOperator.Unknown)
                throw new ArgumentOutOfRangeException("logicalOperator");

            NewsSearchParameter last = this.Last;
            last.next = parameter;
            // Runs after linking so the new tail takes this chain's owner in place of its own.
            last.next.Parameters = this.parameters;
            last.logicalOperator = logicalOperator;

            InvalidateParameters();
        }

        public void Append(string value, LogicalOperator logicalOperator)
        {
            NewsSearchParameter parameter = new NewsSearchParameter(value);
            this.Append(parameter, logicalOperator);
        }

        /// <summary>
        /// Non-recursive removal with two or more followers detaches next first, then appends
        /// next.next directly after this node.
        /// </summary>
        public void Remove(bool recursive)
        {
            if (next != null)
            {
                // Dropping the whole tail clears the owner on the removed nodes and resets this
                // node's operator, as it no longer joins anything.
                if (recursive || next.next == null)
                {
                    next.Parameters = null;
                    next = null;

                    logicalOperator = LogicalOperator.Unknown;
                }
                else if (next.next != null)
                {
                    // Only next is cut out, and its follower is reattached with next's operator,
                    // so A-And->B-Or->C becomes A-Or->C.
                    NewsSearchParameter removed = next;
                    next = null;
                    Append(removed.next, removed.Operator);
                }
            }

            InvalidateParameters();
        }

        /// <summary>
        /// Remove already invalidates the owner; value is written directly because the setter
        /// rejects an empty string.
        /// </summary>
        public void Reset()
        {
            Remove(true);

            value = "";
            logicalOperator = LogicalOperator.Unknown;
        }

        /// <summary>
        /// Concatenates values and operator names with no separator, so A-And-&gt;B gives
        /// AAndBUnknown.
        /// </summary>
        public override string ToString()
        {
            NewsSearchParameter parameter = this;
            string s = "";

            while (parameter != null)
            {
                s += parameter.value + parameter.logicalOperator.ToString();
                parameter = parameter.next;
            }

            return s;
        }

        /// <summary>
        /// Writes the value and then the operator code for each node, stopping at a null value, so
        /// A-And-&gt;B becomes [A, 0, B, -1]. Returns null rather than an empty array when the head
        /// has no value.
        /// </summary>
        static internal string[] Serialize(NewsSearchParameter parameter)
        {
            List<string> serialization = new List<string>();

            while (parameter != null && parameter.Value != null)
            {
                serialization.Add(parameter.Value);
                serialization.Add(((int)parameter.Operator).ToString());

                parameter = parameter.Next;
            }

            if (serialization.Count > 0)
                return serialization.ToArray();

            return null;
        }

        static internal NewsSearchParameter DeserializeOnlyByMetadata(string[] serialization, NewsSearchParameters parent, NewsSelectorGroups.NewsSelectorGroup group)
        {
            return DeserializeOnlyByMetadata(serialization, parent, (object)group);
        }

        static internal NewsSearchParameter DeserializeOnlyByMetadata(string[] serialization, NewsSearchParameters parent, NewsSelectorGroups groups)
        {
            return DeserializeOnlyByMetadata(serialization, parent, (object)groups);
        }

        /// <summary>
        /// The first value position that holds a selector ID or "*" becomes the head. From two
        /// entries past it, every entry that is a selector ID is kept together with the entry
        /// before it as its operator. With selectors S1 and S2, [S1, 0, X, 1, S2, -1] becomes [S1,
        /// 1, S2].
        /// </summary>
        static private NewsSearchParameter DeserializeOnlyByMetadata(string[] serialization, NewsSearchParameters parent, object group)
        {
            List<string> serialization1 = new List<string>();
            int serialization2Start = serialization.Length;
            bool serialization2Found = false;
            for (int i = 0; !serialization2Found && i < serialization.Length; i += 2)
            {
                if (GetSelectorByID(group, serialization[i]) != null || serialization[i] == "*")
                {
                    serialization2Start = i;
                    serialization2Found = true;
                    serialization1.Add(serialization[i]);
                    break;
                }
            }

            // Steps by one entry at a time; if no head was found, it starts past the end and keeps
            // nothing.
            for (int i = serialization2Start + 2; i < serialization.Length; i++)
            {
                if (GetSelectorByID(group, serialization[i]) != null)
                {
                    serialization1.Add(serialization[i - 1]);
                    serialization1.Add(serialization[i]);
                }
            }

            // A lone wildcard head becomes an empty list, so Deserialize returns a node without a
            // value.
            if (serialization1.Count == 1 && serialization1[0] == "*")
                serialization1 = new List<string>();
            return Deserialize(serialization1.ToArray(), parent);
        }

        /// <summary>
        /// The head carries the parent owner; a null, empty or blank-headed array leaves it with a
        /// null value. Later entries are read as operator/value pairs, and pairs with an Unknown
        /// code are skipped, so the trailing -1 from Serialize adds no node.
        /// </summary>
        static internal NewsSearchParameter Deserialize(string[] serialization, NewsSearchParameters parent)
        {
            NewsSearchParameter parameters = new NewsSearchParameter(parent);

            if (serialization != null && serialization.Length > 0 && serialization[0] != "")
            {
                parameters.Value = serialization[0];
                NewsSearchParameter lastParameter = parameters;

                for (int i = 1; i < serialization.Length; i += 2)
                {
                    LogicalOperator logicalOperator = (LogicalOperator)int.Parse(serialization[i]);
                    if (logicalOperator != LogicalOperator.Unknown)
                    {
                        NewsSearchParameter parameter = new NewsSearchParameter(serialization[i + 1]);
                        lastParameter.Append(parameter, logicalOperator);
                        lastParameter = parameter;
                    }
                }
            }

            return parameters;
        }

        /// <summary>
        /// Linear search using Equals on each selector's Id; returns null when none matches.
        /// </summary>
        static internal NewsSelectorGroups.NewsSelectorGroup.NewsSelector GetSelectorByID(NewsSelectorGroups.NewsSelectorGroup group, string id)
        {
            foreach (NewsSelectorGroups.NewsSelectorGroup.NewsSelector selector in group)
            {
                if (selector.Id.Equals(id))
                    return selector;
            }
            return null;
        }

        static internal NewsSelectorGroups.NewsSelectorGroup.NewsSelector GetSelectorByID(NewsSelectorGroups groups, string id)
        {
            foreach (NewsSelectorGroups.NewsSelectorGroup group in groups)
            {
                foreach (NewsSelectorGroups.NewsSelectorGroup.NewsSelector selector in group)
                {
                    if (selector.Id.Equals(id))
                        return selector;
                }
            }
            return null;
        }

        /// <summary>
        /// Dispatches on the runtime type of group; any other type, or null, gives null.
        /// </summary>
        static internal NewsSelectorGroups.NewsSelectorGroup.NewsSelector GetSelectorByID(object group, string id)
        {
            if (group is NewsSelectorGroups.NewsSelectorGroup)
                return GetSelectorByID((NewsSelectorGroups.NewsSelectorGroup)group, id);
            else if (group is NewsSelectorGroups)
                return GetSelectorByID((NewsSelectorGroups)group, id);
            else
                return null;
        }

        /// <summary>
        /// Copies the values into a new chain with no owner. currentOp carries the operator stored
        /// on the previous source node, so each link keeps its original operator. A head with a
        /// null value yields an empty node, and its followers are not copied.
        /// </summary>
        public NewsSearchParameter Clone()
        {
            NewsSearchParameter newP = new NewsSearchParameter();
            if (value == null)
                return newP;

            newP.value = this.value;
            var currentOp = this.logicalOperator;
            NewsSearchParameter copy = next;
            while (copy != null)
            {
                newP.Append(copy.value, currentOp);
                currentOp = copy.Operator;
                copy = copy.next;
            }
            return newP;
        }

        object ICloneable.Clone()
        {
            return this.Clone();
        }

        #endregion

        #region IEnumerable<NewsSearchParameter> Members

        /// <summary>
        /// A public GetEnumerator lets foreach walk the chain without implementing IEnumerable.
        /// </summary>
        public IEnumerator<NewsSearchParameter> GetEnumerator()
        {
            return new NewsSearchParameterEnumerator(this);
        }

        #endregion

        #region Using Declarations

        /// <summary>
        /// These integers are what Serialize writes and Deserialize parses.
        /// </summary>
        public enum LogicalOperator
        {
            Unknown = -1,
            And = 0,
            Or = 1,
            Not = 2,
            AndNot = 3
        }

        #endregion


    }
}
