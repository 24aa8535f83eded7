using System;
using System.Collections.Generic;
using System.Text;

using log4net;

using System.Management;

namespace GALSATO.MarketServer.Core
{
    /// <summary>
    /// Abstraction of MarketTalk Iterator
    /// </summary>
    public struct MarketTalkIterator
    {
        /// <summary>
        /// Variable for referring to the associated MarketTalk Object
        /// </summary>
        public MarketTalk mtf;

        /// <summary>
        /// used to store the index
        /// </summary>
        LinkedListNode<FastFieldDataSet> m_nIdxFds;

        /// <summary>
        /// points to the byte
        /// </summary>
        int m_nByteIdx;


        /// <summary>
        /// Shifts the pointer for the MarketTalk Iterator to the first field
        /// </summary>
        public void SetFirstBodyField()
        {
            // This must be called before the first GetNextBodyField, because the node starts null
            // and would end the iteration at once.
            m_nIdxFds = mtf.Body.m_listBody.First;
            m_nByteIdx = 0;
        }


        /// <summary>
        /// Retrieves the field ID and field data from the next body field
        /// </summary>
        /// <param name="abFieldID">Retrieved field ID as a byte array</param>
        /// <param name="abFieldData">Retrieved field data as a byte array</param>
        /// <param name="nFieldIDLen">Retrieved field ID length</param>
        /// <param name="nFieldDataLen">Retrieved field data length</param>
        public bool GetNextBodyField(ref byte[] abFieldID, ref byte[] abFieldData,
            ref int nFieldIDLen, ref int nFieldDataLen)
        {
            // Any exception, including destination arrays too small for Array.Copy, is reported as
            // false, the same as the end of the message.
            try
            {
                if (m_nIdxFds == null) { return false; }

                // A buffer that has been fully read hands over to the next node, so a field never
                // spans two buffers.
                if (m_nByteIdx >= m_nIdxFds.Value.DataLength)
                {
                    m_nIdxFds = m_nIdxFds.Next;
                    m_nByteIdx = 0;
                    if (m_nIdxFds == null) { return false; } //reached end of msg
                }
                FastFieldDataSet fds = m_nIdxFds.Value;

                int nIdx0, nIdx1, nIdx1t, nIdx2;
                if (fds.Data[m_nByteIdx] == (byte)30) { nIdx0 = m_nByteIdx; }
                else { nIdx0 = MarketServerCore.MyIndexOf(fds.Data,
                                (byte)30, m_nByteIdx, fds.DataLength - m_nByteIdx); }
                if (nIdx0 == -1)
                {
                    // With no 30 marker in the rest of this buffer, the remainder is skipped, and
                    // the search recurses into the next node once per such buffer.
                    m_nIdxFds = m_nIdxFds.Next;
                    m_nByteIdx = 0;
                    return GetNextBodyField(ref abFieldID, ref abFieldData,
                            ref nFieldIDLen, ref nFieldDataLen);
                }

                nIdx1 = MarketServerCore.MyIndexOf(fds.Data,
                            (byte)28, nIdx0, fds.DataLength - nIdx0);
                nIdx1t = nIdx1 + 1;

                while (nIdx1t < fds.DataLength)
                {
                    // The value ends at the next 30 or 29, or at a 14, which is also treated as a
                    // terminator; otherwise it runs to the end of the buffer.
                    if (!(fds.Data[nIdx1t] != (byte)30 &&
                            fds.Data[nIdx1t] != (byte)29)
                            || fds.Data[nIdx1t] == (byte)14)
                    {
                        break;
                    }
                    ++nIdx1t;
                }
                nIdx2 = nIdx1t;

                nFieldIDLen = (nIdx1 - nIdx0 - 1);
                nFieldDataLen = (nIdx2 - nIdx1 - 1);

                // The ID copy starts after the 30 marker, so the byte-array ID excludes that
                // marker; for [30,'A','B',28,'x','y',30] the ID length is 2 and the data length is
                // 2.
                Array.Copy(fds.Data, nIdx0 + 1, abFieldID, 0, nFieldIDLen);
                Array.Copy(fds.Data, nIdx1 + 1, abFieldData, 0, nFieldDataLen);

                // Resume at the terminator, so the next call finds its 30 marker there directly
                // without searching.
                m_nByteIdx = nIdx2; //shift the pointer
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// Retrieves the field ID and field data from the next body field
        /// </summary>
        /// <param name="strFieldID">Retrieved field ID as a string</param>
        /// <param name="strFieldData">Retrieved field data as a string</param>
        public bool GetNextBodyField(ref string strFieldID, ref string strFieldData)
        {
            try
            {
                if (m_nIdxFds == null) { return false; }

                if (m_nByteIdx >= m_nIdxFds.Value.DataLength)
                {
                    m_nIdxFds = m_nIdxFds.Next;
                    m_nByteIdx = 0;
                    if (m_nIdxFds == null) { return false; }
                }
                FastFieldDataSet fds = m_nIdxFds.Value;

                int nIdx0, nIdx1, nIdx1t, nIdx2;
                if (fds.Data[m_nByteIdx] == (byte)30)
                {
                    nIdx0 = m_nByteIdx;
                }
                else
                {
                    nIdx0 = MarketServerCore.MyIndexOf(fds.Data,
                                (byte)30, m_nByteIdx, fds.DataLength - m_nByteIdx);
                }
                if (nIdx0 == -1)
                {
                    m_nIdxFds = m_nIdxFds.Next;
                    m_nByteIdx = 0;
                    return GetNextBodyField(ref strFieldID, ref strFieldData);
                }

                nIdx1 = MarketServerCore.MyIndexOf(fds.Data, (byte)28, nIdx0,
                                                    fds.DataLength - nIdx0);
                nIdx1t = nIdx1 + 1;

                while (nIdx1t < fds.DataLength)
                {
                    // A 14 byte also ends the value, so a 14 inside the data would cut it short.
                    if (!(fds.Data[nIdx1t] != (byte)30 &&
                        fds.Data[nIdx1t] != (byte)29)
                        || fds.Data[nIdx1t] == (byte)14)
                    {//either '30' or '29' follows this, so we're done
                        break;
                    }
                    ++nIdx1t;
                }
                nIdx2 = nIdx1t;

                // Like the byte-array overload, this skips the 30 marker, so the same bytes give
                // an ID of "AB" and data of "xy".
                strFieldID = MarketServerCore.MarketServerEncoding.GetString(fds.Data, nIdx0 + 1, nIdx1 - nIdx0 - 1);
                strFieldData = MarketServerCore.MarketServerEncoding.GetString(fds.Data, nIdx1 + 1, nIdx2 - nIdx1 - 1);

                m_nByteIdx = nIdx2; //shift the pointer
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }
    }
}
