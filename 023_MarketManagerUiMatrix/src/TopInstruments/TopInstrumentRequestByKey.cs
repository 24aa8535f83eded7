/*
 * Serializable settings object for a "top instruments" request, holding a key, type, field and
 * operator names, an interval, a factor and a list of query parameters. String settings start
 * empty and numbers start at zero. GetQuery joins the parameter list into a single filter string,
 * and the deserialization hook from ISerializableProperties does nothing.
 */
using System.Collections.Generic;
using System;
using MarketManager.Data;

namespace MarketManager.Ui.Matrix.TopInstruments
{
    [Serializable]
    public class TopInstrumentRequestByKey : ISerializableProperties
    {
        private string key = string.Empty;
        private string primaryField = string.Empty;
        private string secondaryField = string.Empty;
        private string secondaryOperator = string.Empty;
        private string sortField = string.Empty;
        private string type = string.Empty;
        private int secondaryInterval = 0;
        private int factor = 0;
        /// <summary>
        /// Starts as an empty list so GetQuery returns an empty string by default; the setter
        /// accepts null, after which GetQuery throws when reading Count.
        /// </summary>
        private List<TopInstrumentQueryParameter> topInstrumentQueryParameter = new List<TopInstrumentQueryParameter>();
       
        public TopInstrumentRequestByKey()
        {
            
        }

        public List<TopInstrumentQueryParameter> TopInstrumentQueryParameterList
        {
            get { return topInstrumentQueryParameter; }
            set
            {
                topInstrumentQueryParameter = value;
            }
        }

        public string Type
        {
            get { return type; }
            set
            {
                type = value;
            }
        }

        public string Key
        {
            get { return key; }
            set
            {
                key = value;
            }
        }

        public string PrimaryField
        {
            get { return primaryField; }
            set
            {
                primaryField = value;
            }
        }

        public string SecondaryField
        {
            get { return secondaryField; }
            set
            {
                secondaryField = value;
            }
        }

        public string SecondaryOperator
        {
            get { return secondaryOperator; }
            set
            {
                secondaryOperator = value;
            }
        }
        
        public string SortField
        {
            get { return sortField; }
            set
            {
                sortField = value;
            }
        }

        public int SecondaryInterval
        {
            get { return secondaryInterval; }
            set
            {
                secondaryInterval = value;
            }
        }

        public int Factor
        {
            get { return factor; }
            set
            {
                factor = value;
            }
        }
             
        public string GetQuery()
        {
            string query = string.Empty;
            for (int i = 0; i < topInstrumentQueryParameter.Count; i++)
            {
                // Each term is key, operator, then the value wrapped in single quotes, with no
                // escaping of the value.
                query = query + topInstrumentQueryParameter[i].Key + topInstrumentQueryParameter[i].TiOperator +"'"+ topInstrumentQueryParameter[i].Value+"'";
                // Adds "&&" between terms but not after the last: parameters (Price, ">", 10) and
                // (Volume, "<", 5) give Price>'10'&&Volume<'5'.
                if (i != topInstrumentQueryParameter.Count - 1)
                {
                    query = query + "&&";
                }
            }
            return query;
        }

        public void OnDeserializationCompleted()
        {
            
        }
    }

}
