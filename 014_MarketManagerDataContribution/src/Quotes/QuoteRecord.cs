/*
 * Pairs a list of field ids with a list of values for COM callers. The constructor allocates both
 * arrays at the given size, 10 by default. The setters adopt the caller's arrays as given, without
 * copying, and the getters return the arrays held, so changes on either side are shared. m_count
 * keeps the constructor's size even after the arrays are replaced.
 */
using System;
using System.Runtime.InteropServices;
using MarketManager.Data.Contribution.Core;

namespace MarketManager.Data.Contribution.Quotes
{
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    [Guid("F7F0C74D-BE9B-4925-A0A5-0A5EEEFB41D5")]
    [Serializable()]
    public class QuoteRecord : IQuoteRecord
    {
        public QuoteRecord() : this(10) { }
        public QuoteRecord(int count)
        {
            m_count = count;
            m_fieldIdList = new string[count];
            m_valueList = new object[count];
        }


        #region Private Member
        private int m_count = 0;

        private string[] m_fieldIdList = null;
        private object[] m_valueList = null;
        #endregion

        #region IQuoteRecord Members

        public void SetFieldList(ref string[] fieldList)
        {
            m_fieldIdList = fieldList;
        }

        public string[] GetFieldList()
        {
            return m_fieldIdList;
        }

        public void SetValueList(ref object[] valueList)
        {
            m_valueList = valueList;
        }

        public object[] GetValueList()
        {
            return m_valueList;
        }

        #endregion
    }
}
