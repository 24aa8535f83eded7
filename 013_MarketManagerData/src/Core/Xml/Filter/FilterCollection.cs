using System;
using System.Collections.Generic;
using Raldator.Common.Data;

namespace MarketManager.Core.Xml.Filter
{
    /// <summary>
    /// The filters of a data link. Text form: the filters' texts joined by '|', e.g.
    /// "VOL,0,10000000|PRI,2.2,3.2|TIME,09:00:00,17:30:00".
    /// </summary>
    public class FilterCollection : List<FilterBase>, IDisposable
    {
        private const char separator = '|';

        /// <summary>Raised when Fill has replaced the filters.</summary>
        public event EventHandler Changed;

        public void Fill(string text, IDataValueMapping valueMapping)
        {
            Clear();
            if (!string.IsNullOrEmpty(text))
            {
                foreach (string filterText in text.Split(separator))
                {
                    FilterBase filter = FilterBase.Parse(filterText, valueMapping);
                    if (filter != null)
                        Add(filter);
                }
            }
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }

        public override string ToString()
        {
            return string.Join(separator.ToString(), ConvertAll(filter => filter.ToString()).ToArray());
        }

        public void Dispose()
        {
            Clear();
        }
    }
}
