/*
 * Parses and rebuilds the delimited header of a market message. Each field is a 0x1E byte, a
 * decimal field id, a 0x1C byte and the field's data, which runs until the next 0x1E, 0x1D or 0x0E
 * byte or the end of the message. SetData walks the raw bytes in PreCacheHeaderFields, which
 * passes each field to FastPreCacheField. Recognised ids fill typed members and set bits in
 * fieldsinuse, and every other id is appended to m_Data. RenderTo and AsBytes write the typed
 * members back in a fixed order, guided by those bits and values, and then append m_Data
 * unchanged. FieldDataSetIterator is the cursor that GetField and Dump use to read fields back out
 * of a FastFieldDataSet.
 */
using System;
using System.Collections.Generic;
using System.Text;
using GALSATO.MarketServer.Core.Logging;

namespace GALSATO.MarketServer.Core
{
    public class MarketTalkHeader
    {
        /// <summary>
        /// Starts every field; the bytes after it, up to RECORD_DELIM, are the field id as decimal
        /// digits.
        /// </summary>
        private const char FIELD_DELIM = '\x1e';
        /// <summary>
        /// Separates a field id from its data.
        /// </summary>
        private const char RECORD_DELIM = '\x1c';
        /// <summary>
        /// One of three bytes, with FIELD_DELIM and 0x0E, that end a field's data during parsing
        /// and iteration.
        /// </summary>
        private const char GROUP_DELIM = '\x1d';

        private Logging.ILog log = LoggerFactory.GetLogger("MarketTalkHeader"); 
        /// <summary>
        /// Holds every parsed or set field whose id has no typed member here, in its wire layout.
        /// RenderTo and AsBytes append its bytes unchanged after the header fields, and GetField
        /// and Dump read from it.
        /// </summary>
        public FastFieldDataSet m_Data;
        /// <summary>
        /// Cursor over m_Data used by GetField; as a struct it is held by value. It is pointed at
        /// m_Data only by the copy constructor and at the end of a PreCacheHeaderFields pass that
        /// raised no exception. If SetField creates m_Data later, GetField does not see that new
        /// data set.
        /// </summary>
        FieldDataSetIterator m_fdsi;

        /// <summary>
        /// Always rendered, as the first field, whether or not it was parsed; no fieldsinuse bit
        /// tracks it.
        /// </summary>
        public int MessageType;

        /// <summary>
        /// Backing store for RequestID. A value of 0 means there is no request id, and it is then
        /// neither rendered nor dumped.
        /// </summary>
        private UInt32 m_RequestID = 0;

        /// <summary>
        /// Rendered only while inuse_serviceid is set, so assigning this field directly is not
        /// enough to emit it.
        /// </summary>
        public UInt32 ServiceID;
        /// <summary>
        /// Rendered only when inuse_request is set. After a parse it is also an input to UniqueKey.
        /// </summary>
        public String Request;
        /// <summary>
        /// Needs inuse_datarequesttype to be rendered. Parsing an Execute request also forces the
        /// response type to Recap.
        /// </summary>
        public enumDataRequestType DataRequestType;
        /// <summary>
        /// Stays 0 until parsed or set. It is rendered under inuse_sectype, and version-2 output
        /// remaps the values 17 and 18.
        /// </summary>
        public UInt16 SecurityType = 0;
        /// <summary>
        /// Backing store for DataResponseType.
        /// </summary>
        private enumDataResponseType m_drtDataResponseType;
        /// <summary>
        /// Backing store for UserData. Writing it directly skips the inuse_userdata bookkeeping,
        /// although rendering checks only whether the string is non-empty.
        /// </summary>
        public String m_UserData;
        /// <summary>
        /// Rendered as 'D' in the response-flag field. It shares the inuse_responseflags bit with
        /// m_fRecapComplete.
        /// </summary>
        public bool m_fResponseComplete = false;
        /// <summary>
        /// Rendered as 'C' in the response-flag field.
        /// </summary>
        public bool m_fRecapComplete = false;
        /// <summary>
        /// Has no fieldsinuse bit; it is rendered and dumped whenever it is non-null.
        /// </summary>
        public galsatoPermission GlobalPermission;

        /// <summary>
        /// Set by MarketServerCore.BuildUniqueKey from Request and DataRequestType once a parse
        /// completes without an exception.
        /// </summary>
        public String UniqueKey;

        /// <summary>
        /// Keeps track of which fields in the header are actually filled in with data.
        /// </summary>
        public HeaderFieldsInUse fieldsinuse;

        /// <summary>
        /// Indicates whether the header is valid.
        /// </summary>
        public bool Valid = false;

        /// <summary>
        /// Cache the header bytes to avoid rendering it repeatedly.
        /// </summary>
        public byte[] CachedBytes = null;

        /// <summary>
        /// Indicates which fields are active in a header.
        /// </summary>
        [FlagsAttribute]
        public enum HeaderFieldsInUse
        {
            /// <summary>
            /// Bits are OR-ed in as fields are parsed or set. Rendering tests the request, sectype,
            /// datarequesttype, dataresponsetype, responseflags and serviceid bits. Request id,
            /// user data and permission are emitted according to their values rather than their
            /// bits.
            /// </summary>
            inuse_none                = 0x00,
            inuse_request             = 0x01,
            inuse_dataresponsetype    = 0x02,
            inuse_serviceid           = 0x04,
            inuse_userdata            = 0x08,
            inuse_datarequesttype     = 0x10,
            inuse_sectype             = 0x20,
            inuse_requestid           = 0x40,
            inuse_responseflags       = 0x80,
            inuse_requestflags        = 0x100
        }

        /// <summary>
        /// Leaves every bit clear and Valid false. Until fields are set, rendering emits only the
        /// message type field with value 0.
        /// </summary>
        public MarketTalkHeader()
        {

        }


        /// <summary>
        /// Parses nLen bytes starting at pSrc; that memory must stay readable for the whole call.
        /// </summary>
        public unsafe MarketTalkHeader(byte* pSrc, int nLen)
        {
            SetData(pSrc, nLen);
        }


        public MarketTalkHeader( MarketTalkHeader mth )
        {
            // A new FastFieldDataSet is filled from the source's data bytes, so later AddField
            // calls on either header do not reach the other's data set.
            if (mth.m_Data != null)
            {
                m_Data = new FastFieldDataSet();
                m_Data.SetData(mth.m_Data.Data, 0, mth.m_Data.DataLength);
                // Re-points the cursor at the new set. Without this step the copy's GetField would
                // have no data set and would return null.
                m_fdsi.SetFieldDataSet(m_Data);
            }
            // Several of these assignments go through property setters that set or clear
            // fieldsinuse bits. fieldsinuse is copied wholesale afterwards, so the copy ends up
            // with exactly the source's bits.
            MessageType = mth.MessageType;
            Request = mth.Request;
            RequestID = mth.RequestID;
            DataRequestType = mth.DataRequestType;
            DataResponseType = mth.DataResponseType;
            SecurityType = mth.SecurityType;
            ServiceID = mth.ServiceID;
            UserData = mth.UserData;
            if (mth.GlobalPermission != null)
            {
                // Rebuilt from its string form, so the copy owns a separate galsatoPermission
                // object.
                GlobalPermission = new galsatoPermission(mth.GlobalPermission.AsString());
            }
            else
            {
                GlobalPermission = null;
            }
            UniqueKey = mth.UniqueKey;
            fieldsinuse = mth.fieldsinuse;
            m_fResponseComplete = mth.m_fResponseComplete;
            m_fRecapComplete = mth.m_fRecapComplete;
            // CachedBytes is left null, so the copy's first render builds its header from the
            // copied members.
            Valid = mth.Valid;
        }

        /// <summary>
        /// Pins abSrc so the pointer overload can parse from nStartIdx. Indexing abSrc[nStartIdx]
        /// throws IndexOutOfRangeException when nStartIdx is outside the array, including for an
        /// empty array. nLen is not checked against the array length.
        /// </summary>
        public bool SetData(byte[] abSrc, int nStartIdx, int nLen)
        {
            unsafe
            {
                fixed (byte* pPin = &abSrc[nStartIdx])
                {
                    return SetData(pPin, nLen);
                }
            }
        }



        /// <summary>
        /// Clears only the fieldsinuse bits before parsing. Typed members, completion flags,
        /// GlobalPermission and m_Data keep their earlier values unless the new bytes overwrite
        /// them, and unrecognised fields are added to any existing m_Data. Valid becomes true and
        /// true is returned whatever PreCacheHeaderFields found.
        /// </summary>
        public unsafe bool SetData(byte* pSrc, int nLen)
        {
            fieldsinuse = HeaderFieldsInUse.inuse_none;

            PreCacheHeaderFields(pSrc, nLen);

            Valid = true;
            return true;
        }


        /// <summary>
        /// For replacing a single field
        /// Currently unimplemented; always returns -1.
        /// </summary>
        /// <param name="nFieldID"></param>
        /// <param name="strData"></param>
        /// <param name="abDest"></param>
        /// <param name="nWriteIndex"></param>
        /// <returns></returns>
        public int RenderField(int nFieldID, String strData, byte[] abDest, int nWriteIndex)
        {
            return -1;
        }

        /// <summary>
        /// Renders with version-1 permission and security type text.
        /// </summary>
        public int RenderTo(byte[] dest, int nDestStartIdx, int nLen)
        {
            return RenderTo(dest, nDestStartIdx, nLen, false);
        }

        public int RenderTo(byte[] dest, int nDestStartIdx, int nLen, bool fVersion2)
        {
            // With a cached header, the cached bytes are copied as they are and the current m_Data
            // is appended. fVersion2 and nLen are not consulted on this path. -1 is returned
            // unless nDestStartIdx plus the cached length is strictly less than dest.Length.
            if (CachedBytes != null)
            {

                if (!((nDestStartIdx + CachedBytes.Length) < dest.Length))
                {
                    log.Warn("Potential buffer overflow detected!!!", Logging.Component.None);
                    return -1;
                }
                else
                {

                    Array.Copy(CachedBytes, 0, dest, nDestStartIdx, CachedBytes.Length);
                    int nRetLen = CachedBytes.Length;

                    if (m_Data != null)
                    {
                        // m_Data goes straight after the cached header, and the return value
                        // counts both parts.
                        Array.Copy(m_Data.Data, 0, dest, nDestStartIdx + CachedBytes.Length, m_Data.DataLength);
                        nRetLen += m_Data.DataLength;
                    }


                    return nRetLen;
                }
            }

            // Each field is written as FIELD_DELIM, numeric id, RECORD_DELIM and text value, in a
            // fixed order that the message type always opens.
            StringBuilder str = new StringBuilder(128);


            str.AppendFormat("{0}{1}{2}{3}", FIELD_DELIM, MTProtocol.VMT_FID_MESSAGE_TYPE, RECORD_DELIM, MessageType.ToString());

            if ((fieldsinuse & HeaderFieldsInUse.inuse_request) > 0)
            {
                str.AppendFormat("{0}{1}{2}{3}", FIELD_DELIM, MTProtocol.VMT_FID_OBJECTNAME, RECORD_DELIM, Request);
            }

            if (GlobalPermission != null)
            {
                // Version-2 output takes the permission text from AsStringV2.
                str.AppendFormat("{0}{1}{2}{3}", FIELD_DELIM, MTProtocol.VMT_FID_PERMISSION, RECORD_DELIM, fVersion2 ? GlobalPermission.AsStringV2() : GlobalPermission.AsString());
            }

            // Emitted by value, not by bit: any non-zero RequestID is written.
            if (RequestID != 0)
            {
                str.AppendFormat("{0}{1}{2}{3}", FIELD_DELIM, MTProtocol.VMT_FID_REQUEST_ID, RECORD_DELIM, RequestID.ToString());
            }

            if ((fieldsinuse & HeaderFieldsInUse.inuse_sectype) > 0)
            {
                if (fVersion2)
                {                    
                    // Version-2 output maps 17 to "8" and 18 to "1"; every other value, and all
                    // version-1 output, uses the number as is. For example, SecurityType 17
                    // renders as "8" with fVersion2 and as "17" without it.
                    if (SecurityType == 17)
                    {
                        str.AppendFormat("{0}{1}{2}{3}", FIELD_DELIM, MTProtocol.VMT_FID_SECURITYTYPE, RECORD_DELIM, "8");
                    }
                    else if (SecurityType == 18)
                    {
                        str.AppendFormat("{0}{1}{2}{3}", FIELD_DELIM, MTProtocol.VMT_FID_SECURITYTYPE, RECORD_DELIM, "1");
                    }
                    else
                    {
                        str.AppendFormat("{0}{1}{2}{3}", FIELD_DELIM, MTProtocol.VMT_FID_SECURITYTYPE, RECORD_DELIM, SecurityType.ToString());
                    }
                }
                else
                {
                    str.AppendFormat("{0}{1}{2}{3}", FIELD_DELIM, MTProtocol.VMT_FID_SECURITYTYPE, RECORD_DELIM, SecurityType.ToString());
                }
            }

            if ((fieldsinuse & HeaderFieldsInUse.inuse_datarequesttype) > 0)
            {
                // Recap becomes 'R', RecapAndUpdates 'U' and Execute 'X'. Any other value goes
                // through EnumToMarketServerDataRequest.
                if ( DataRequestType == enumDataRequestType.Recap )
                {
                    str.AppendFormat("{0}{1}{2}{3}", FIELD_DELIM, MTProtocol.VMT_FID_DATA_REQUEST_TYPE, RECORD_DELIM, 'R');
                }
                else if (DataRequestType == enumDataRequestType.RecapAndUpdates)
                {
                    str.AppendFormat("{0}{1}{2}{3}", FIELD_DELIM, MTProtocol.VMT_FID_DATA_REQUEST_TYPE, RECORD_DELIM, 'U');
                }
                else if (DataRequestType != enumDataRequestType.Execute)
                {
                    str.AppendFormat("{0}{1}{2}{3}", FIELD_DELIM, MTProtocol.VMT_FID_DATA_REQUEST_TYPE, RECORD_DELIM, MarketTalkUtils.EnumToMarketServerDataRequest(DataRequestType));
                }
                else // Execute
                {
                    str.AppendFormat("{0}{1}{2}{3}", FIELD_DELIM, MTProtocol.VMT_FID_DATA_REQUEST_TYPE, RECORD_DELIM, 'X');
                    
                    // Execute responses are always recaps
                    fieldsinuse |= HeaderFieldsInUse.inuse_dataresponsetype;
                    // Rendering changes the header here. The response type becomes Recap, and
                    // RecapComplete sets inuse_responseflags. Because those sections come later in
                    // the same pass, this output also carries response type 'R' and a 'C' response
                    // flag.
                    DataResponseType = enumDataResponseType.Recap;
                    RecapComplete = true;
                }
            }


            if ((fieldsinuse & HeaderFieldsInUse.inuse_dataresponsetype) > 0)
            {
                // Any response type other than Recap, PartialRecap included, is written as 'U'.
                if (DataResponseType == enumDataResponseType.Recap)
                {
                    str.AppendFormat("{0}{1}{2}{3}", FIELD_DELIM, MTProtocol.VMT_FID_DATA_RESPONSE_TYPE, RECORD_DELIM, 'R');
                }
                else
                {
                    str.AppendFormat("{0}{1}{2}{3}", FIELD_DELIM, MTProtocol.VMT_FID_DATA_RESPONSE_TYPE, RECORD_DELIM, 'U');
                }

            }

            if ((fieldsinuse & HeaderFieldsInUse.inuse_responseflags) > 0)
            {
                // Builds "D", "C", "DC" or an empty value from the two completion flags. The field
                // is still written with an empty value when both flags are false but the bit is
                // set.
                String strResponseFlags = "";
                if (m_fResponseComplete)
                {
                    strResponseFlags += 'D';
                }
                if (m_fRecapComplete)
                {
                    strResponseFlags += 'C';
                }

                str.AppendFormat("{0}{1}{2}{3}", FIELD_DELIM, MTProtocol.VMT_FID_DATA_RESPONSE_FLAG, RECORD_DELIM, strResponseFlags);
            }

            if ((fieldsinuse & HeaderFieldsInUse.inuse_serviceid) > 0)
            {
                str.AppendFormat("{0}{1}{2}{3}", FIELD_DELIM, MTProtocol.VMT_FID_SERVICEID, RECORD_DELIM, ServiceID);
            }

            // Checked by value: a null or empty UserData is skipped whatever inuse_userdata says.
            if (!String.IsNullOrEmpty(UserData))
            {
                str.AppendFormat("{0}{1}{2}{3}", FIELD_DELIM, MTProtocol.VMT_FID_USERDATA, RECORD_DELIM, UserData);
            }

            byte[] bRet = MarketServerCore.MarketServerEncoding.GetBytes(str.ToString());
            int nDataSize = bRet.Length;

            // nLen is the room available from nDestStartIdx, and the header bytes plus m_Data must
            // fit in it. Otherwise -1 is returned and dest is untouched. Example: 40 header bytes
            // and 25 bytes of m_Data need nLen of at least 65.
            if (m_Data != null)
            {
                nDataSize += m_Data.DataLength;
            }

            if (nDataSize > nLen)
            {
                return -1;
            }
            else
            {

                // The header goes first and m_Data follows immediately after its encoded bytes.
                bRet.CopyTo(dest, nDestStartIdx);

                if (m_Data != null)
                {
                    Array.Copy(m_Data.Data, 0, dest, nDestStartIdx + bRet.Length, m_Data.DataLength);
                }

                return nDataSize;
            }

        }

        /// <summary>
        /// Version-1 header followed by m_Data.
        /// </summary>
        public byte[] AsBytes()
        {            
            return AsBytes(false, true);
        }

        /// <summary>
        /// Returns header bytes only, without m_Data, which is the form RenderTo expects in
        /// CachedBytes because RenderTo appends m_Data itself. It does not assign CachedBytes.
        /// </summary>
        public byte[] CacheBytes(bool fVersion2)
        {
            return AsBytes(fVersion2, false);
        }

        /// <summary>
        /// Same field order and rules as RenderTo, except for the data request type. Here
        /// RecapAndUpdates has no fixed 'U' branch and goes to EnumToMarketServerDataRequest with
        /// every other type that is neither Recap nor Execute. fCacheNonStatic decides whether
        /// m_Data is appended.
        /// </summary>
        public byte[] AsBytes(bool fVersion2, bool fCacheNonStatic)
        {
            StringBuilder str = new StringBuilder();

            str.AppendFormat("{0}{1}{2}{3}", FIELD_DELIM, MTProtocol.VMT_FID_MESSAGE_TYPE, RECORD_DELIM, MessageType.ToString());

            if ((fieldsinuse & HeaderFieldsInUse.inuse_request) > 0)
            {
                str.AppendFormat("{0}{1}{2}{3}", FIELD_DELIM, MTProtocol.VMT_FID_OBJECTNAME, RECORD_DELIM, Request);
            }

            if (GlobalPermission != null)
            {
                str.AppendFormat("{0}{1}{2}{3}", FIELD_DELIM, MTProtocol.VMT_FID_PERMISSION, RECORD_DELIM, fVersion2 ? GlobalPermission.AsStringV2() : GlobalPermission.AsString());
            }

            if (RequestID != 0)
            {
                str.AppendFormat("{0}{1}{2}{3}", FIELD_DELIM, MTProtocol.VMT_FID_REQUEST_ID, RECORD_DELIM, RequestID);
            }

            if ((fieldsinuse & HeaderFieldsInUse.inuse_sectype) > 0)
            {
                if (fVersion2)
                {
                    if (SecurityType == 17)
                    {
                        str.AppendFormat("{0}{1}{2}{3}", FIELD_DELIM, MTProtocol.VMT_FID_SECURITYTYPE, RECORD_DELIM, "8");
                    }
                    else if (SecurityType == 18)
                    {
                        str.AppendFormat("{0}{1}{2}{3}", FIELD_DELIM, MTProtocol.VMT_FID_SECURITYTYPE, RECORD_DELIM, "1");
                    }
                    else
                    {
                        str.AppendFormat("{0}{1}{2}{3}", FIELD_DELIM, MTProtocol.VMT_FID_SECURITYTYPE, RECORD_DELIM, SecurityType.ToString());
                    }
                }
                else
                {
                    str.AppendFormat("{0}{1}{2}{3}", FIELD_DELIM, MTProtocol.VMT_FID_SECURITYTYPE, RECORD_DELIM, SecurityType.ToString());
                }
            }

            if ((fieldsinuse & HeaderFieldsInUse.inuse_datarequesttype) > 0)
            {
                if (DataRequestType == enumDataRequestType.Recap)
                {
                    str.AppendFormat("{0}{1}{2}{3}", FIELD_DELIM, MTProtocol.VMT_FID_DATA_REQUEST_TYPE, RECORD_DELIM, 'R');
                }
                else if (DataRequestType == enumDataRequestType.Execute)
                {
                    str.AppendFormat("{0}{1}{2}{3}", FIELD_DELIM, MTProtocol.VMT_FID_DATA_REQUEST_TYPE, RECORD_DELIM, 'X');
                    
                    // Execute responses are always recaps
                    fieldsinuse |= HeaderFieldsInUse.inuse_dataresponsetype;
                    // As in RenderTo, an Execute request switches the response type to Recap and
                    // sets RecapComplete during rendering, so the later sections emit them.
                    DataResponseType = enumDataResponseType.Recap;
                    RecapComplete = true;
                }
                else
                {
                    str.AppendFormat("{0}{1}{2}{3}", FIELD_DELIM, MTProtocol.VMT_FID_DATA_REQUEST_TYPE, RECORD_DELIM, MarketTalkUtils.EnumToMarketServerDataRequest(DataRequestType));
                }
            }


            if ((fieldsinuse & HeaderFieldsInUse.inuse_dataresponsetype) > 0)
            {
                if (DataResponseType == enumDataResponseType.Recap)
                {
                    str.AppendFormat("{0}{1}{2}{3}", FIELD_DELIM, MTProtocol.VMT_FID_DATA_RESPONSE_TYPE, RECORD_DELIM, 'R');
                }
                else
                {
                    str.AppendFormat("{0}{1}{2}{3}", FIELD_DELIM, MTProtocol.VMT_FID_DATA_RESPONSE_TYPE, RECORD_DELIM, 'U');
                }

            }

            if ((fieldsinuse & HeaderFieldsInUse.inuse_responseflags) > 0)
            {
                String strResponseFlags = "";
                if (m_fResponseComplete)
                {
                    strResponseFlags += 'D';
                }
                if (m_fRecapComplete)
                {
                    strResponseFlags += 'C';
                }

                str.AppendFormat("{0}{1}{2}{3}", FIELD_DELIM, MTProtocol.VMT_FID_DATA_RESPONSE_FLAG, RECORD_DELIM, strResponseFlags);
            }

            if ((fieldsinuse & HeaderFieldsInUse.inuse_serviceid) > 0)
            {
                str.AppendFormat("{0}{1}{2}{3}", FIELD_DELIM, MTProtocol.VMT_FID_SERVICEID, RECORD_DELIM, ServiceID);
            }

            if (!String.IsNullOrEmpty(UserData))
            {
                str.AppendFormat("{0}{1}{2}{3}", FIELD_DELIM, MTProtocol.VMT_FID_USERDATA, RECORD_DELIM, UserData);
            }

            // The result array is sized from the StringBuilder's character count, plus m_Data's
            // length when it is appended.
            int DatalenTotal = str.Length;

            // The non-short-circuit & evaluates both operands. m_Data is appended only when it
            // exists and fCacheNonStatic is true.
            if ((m_Data != null) & (fCacheNonStatic))
            {
                DatalenTotal += m_Data.DataLength;
            }

            byte[] bToRet = MarketServerCore.MarketServerEncoding.GetBytes(str.ToString());
            byte[] bRet = new byte[DatalenTotal];
            bToRet.CopyTo(bRet, 0);

            if ((m_Data != null) & (fCacheNonStatic))
            {
                // m_Data is placed right after the encoded header bytes.
                Array.Copy(m_Data.Data, 0, bRet, bToRet.Length, m_Data.DataLength);
            }

            return bRet;
        }

        /// <summary>
        /// Scans fields from pSrc to the last byte, pSrc + nLen - 1, and returns how many were
        /// passed to FastPreCacheField; fields with empty data are skipped and not counted. An
        /// exception ends the scan and returns the count so far, without computing UniqueKey or
        /// pointing m_fdsi at m_Data.
        /// </summary>
        private unsafe int PreCacheHeaderFields(byte* pSrc, int nLen)
        {
            int nReturn = 0;
            byte* pzFieldIDStart, pzFieldIDEnd;
            byte* pzMessageEnd = pSrc + (nLen - 1);
            byte* pzByte = pSrc;
            int nFieldID;

            try
            {
                while (pzByte <= pzMessageEnd)
                {
                    // When the cursor already sits on FIELD_DELIM, no search is needed. Otherwise
                    // MyIndexOf looks ahead for the next one, which also steps past a GROUP_DELIM
                    // or 0x0E byte that ended the previous field.
                    if (*pzByte == FIELD_DELIM)
                    {
                        pzFieldIDStart = pzByte;
                    }
                    else
                    {
                        // find field id start
                        pzFieldIDStart = MarketServerCore.MyIndexOf(pzByte, (byte)FIELD_DELIM, (int)(pzMessageEnd - pzByte) - 1);
                    }

                    if (pzFieldIDStart == null)
                    {
                        break;
                    }

                    // find field ID end
                    pzFieldIDEnd = MarketServerCore.MyIndexOf(pzFieldIDStart + 1, (byte)RECORD_DELIM, (int)(pzMessageEnd - pzFieldIDStart));

                    if (pzFieldIDEnd == null)
                    {
                        // Ok to have an empty message with no data - just need to make sure that the 
                        // last character isn't a FIELD_DELIM
                        break;
                    }

                    pzByte = (pzFieldIDEnd + 1);
                    // The field id is the decimal text between FIELD_DELIM and RECORD_DELIM. For
                    // example, bytes 1E '1' '2' 1C give id 12 from a two-byte span.
                    nFieldID = MarketServerCore.ConvertToInt(pzFieldIDStart + 1, (int)(pzFieldIDEnd - pzFieldIDStart) - 1);

                    // pzByte stays on the terminating byte, so the next pass starts on it or
                    // searches onward from it. A field id that ends at the last byte leaves pzByte
                    // past pzMessageEnd, which ends the loop.
                    if ((pzByte > pzMessageEnd) || (*pzByte == '\x0e') || (*pzByte == GROUP_DELIM) || (*pzByte == FIELD_DELIM))
                    {
                        // Field data is zero length - skip the field
                        continue;
                    }

                    // find field data end
                    bool fDelimiterFound = false;
                    // The scan examines only bytes before pzMessageEnd; the last byte is handled
                    // by the branches below.
                    while (!fDelimiterFound && (pzByte < pzMessageEnd))
                    {
                        if ((*pzByte == '\x0e') || (*pzByte == GROUP_DELIM) || (*pzByte == FIELD_DELIM))
                        {
                            fDelimiterFound = true;
                        }
                        pzByte++;
                    }

                    // Example: RECORD_DELIM at offset 2, data "ABC" at 3..5 and a terminator at 6.
                    // The loop leaves pzByte at 7, one past the terminator, so the length is 7 - 2
                    // - 2 = 3. pzByte then steps back onto the terminator for the next pass.
                    if (fDelimiterFound)
                    {
                        FastPreCacheField(nFieldID, pzFieldIDEnd + 1, (int)(pzByte - pzFieldIDEnd) - 2);
                        pzByte--;
                    }
                    else if (*pzByte != '\x03')
                    {
                        // With no terminator before the last byte, the last byte belongs to the
                        // data unless it is 0x03. With data at 3..5 and 5 the last byte, the
                        // length is 5 - 2 = 3, and pzByte moves past the end so the loop finishes.
                        FastPreCacheField(nFieldID, pzFieldIDEnd + 1, (int)(pzByte - pzFieldIDEnd));
                        pzByte++;
                    }
                    else
                    {
                        // A last byte of 0x03 is left out of the data. With it at 6 and data at
                        // 3..5, the length is 6 - 2 - 1 = 3, and pzByte stays on that byte.
                        FastPreCacheField(nFieldID, pzFieldIDEnd + 1, (int)(pzByte - pzFieldIDEnd) - 1);
                    }

                    nReturn++;
                }
            }
            catch (Exception)
            {
                return nReturn;
            }

            UniqueKey = MarketServerCore.BuildUniqueKey(Request, DataRequestType);

            if (m_Data != null)
            {
                // Points the GetField cursor at m_Data and rewinds it.
                m_fdsi.SetFieldDataSet(m_Data);
            }

            return nReturn;
        }



        /// <summary>
        /// String counterpart of FastPreCacheField, used by SetField. Values go through Convert, so
        /// non-numeric text for a numeric field throws FormatException or OverflowException, which
        /// becomes false and leaves that member unchanged. The request id bit comes only from the
        /// RequestID setter, and a response type of 'R' sets m_fRecapComplete without touching
        /// inuse_responseflags.
        /// </summary>
        private bool PreCacheField(int nFieldID, String strData)
        {

            try
            {
                switch (nFieldID)
                {
                    case MTProtocol.VMT_FID_MESSAGE_TYPE:

                        // The message type sets no fieldsinuse bit.
                        MessageType = Convert.ToInt32(strData);
                        break;
                    case MTProtocol.VMT_FID_OBJECTNAME:
                        Request = strData;
                        fieldsinuse |= HeaderFieldsInUse.inuse_request;
                        break;
                    case MTProtocol.VMT_FID_USERDATA:
                        UserData = strData;
                        fieldsinuse |= HeaderFieldsInUse.inuse_userdata;
                        break;
                    case MTProtocol.VMT_FID_SERVICEID:
                        ServiceID = Convert.ToUInt32(strData);
                        fieldsinuse |= HeaderFieldsInUse.inuse_serviceid;
                        break;
                    case MTProtocol.VMT_FID_PERMISSION:
                        // Permission has no bit; a non-null value is what makes it render.
                        GlobalPermission = new galsatoPermission(strData);
                        break;
                    case MTProtocol.VMT_FID_SECURITYTYPE:
                        SecurityType = Convert.ToUInt16(strData);
                        fieldsinuse |= HeaderFieldsInUse.inuse_sectype;
                        break;

                    case MTProtocol.VMT_FID_REQUEST_ID:
                        // The RequestID setter sets inuse_requestid for non-zero values and clears
                        // it for zero.
                        RequestID = Convert.ToUInt32(strData);                        
                        break;

                    case MTProtocol.VMT_FID_DATA_REQUEST_TYPE:
                        fieldsinuse |= HeaderFieldsInUse.inuse_datarequesttype;
                        // Only the first character decides. An empty strData throws here, and
                        // false is returned after inuse_datarequesttype has already been set.
                        switch (strData[0])
                        {
                            case 'R': DataRequestType = enumDataRequestType.Recap; break;
                            case 'B': DataRequestType = enumDataRequestType.Updates; break;
                            case 'U': DataRequestType = enumDataRequestType.RecapAndUpdates; break;
                            case 'X':
                                // Execute fixes the response type to Recap and, through
                                // RecapComplete, also sets inuse_responseflags.
                                DataRequestType = enumDataRequestType.Execute;
                                fieldsinuse |= HeaderFieldsInUse.inuse_dataresponsetype;
                                DataResponseType = enumDataResponseType.Recap;
                                RecapComplete = true;
                                break;
                            default: DataRequestType = enumDataRequestType.NotDefined;  break;
                        }
                        break;

                    case MTProtocol.VMT_FID_DATA_RESPONSE_FLAG:
                        fieldsinuse |= HeaderFieldsInUse.inuse_responseflags;
                        // Every character is examined. 'D' and 'C' set the completion flags, and
                        // 'E', 'N', 'U' and any other character have no effect. The flags are only
                        // set here, never cleared.
                        for( int i = 0; i < strData.Length; i++ )
                        {
                            switch( strData[i] )
                            {
                                case 'D':
                                    m_fResponseComplete = true;
                                    break;
                                case 'C':
                                    m_fRecapComplete = true;
                                    break;
                                case 'E':
                                    break;
                                case 'N': // Fall thru
                                case 'U': // Fall thru
                                break;
                            }
                        }
                        break;

                    case MTProtocol.VMT_FID_DATA_RESPONSE_TYPE:
                        fieldsinuse |= HeaderFieldsInUse.inuse_dataresponsetype;
                        // 'P' maps to PartialRecap. Any other letter leaves DataResponseType
                        // unchanged while its bit is still set.
                        switch (strData[0])
                        {
                            case 'R':
                                DataResponseType = enumDataResponseType.Recap;
                                m_fRecapComplete = true;
                                break;
                            case 'U':
                                DataResponseType = enumDataResponseType.Update;
                                break;
                            case 'P':
                                DataResponseType = enumDataResponseType.PartialRecap;
                                break;
                        }
                        break;
                    
                    default:
                        // Any other id goes into m_Data, which is created on first use.
                        if (m_Data == null)
                        {
                            m_Data = new FastFieldDataSet();
                        }
                        m_Data.AddField(nFieldID, strData);
                        break;

                }
            }
            catch (Exception)
            {
                return false;
            }

           
            return true;
        }

        /// <summary>
        /// Handles one parsed field of nLen bytes at pData and returns false if any conversion
        /// throws. Text values are built with the String(sbyte*, int, int) constructor, and numbers
        /// come from MarketServerCore's digit converters.
        /// </summary>
        private unsafe bool FastPreCacheField(int nFieldID, byte* pData, int nLen)
        {
            // Address of the last data byte; it bounds the response-flag loop below.
            byte* pLast = &pData[nLen - 1];
            try
            {
                switch (nFieldID)
                {
                    case MTProtocol.VMT_FID_MESSAGE_TYPE:
                        // The message type sets no fieldsinuse bit.
                        MessageType = MarketServerCore.ConvertToInt(pData, nLen);
                        break;
                    case MTProtocol.VMT_FID_OBJECTNAME:
                        Request = new String((sbyte*) pData, 0, nLen);
                        fieldsinuse |= HeaderFieldsInUse.inuse_request;
                        break;
                    case MTProtocol.VMT_FID_REQUEST_ID:
                        RequestID = MarketServerCore.ConvertToUInt(pData, nLen);
                        // The RequestID setter runs first and clears inuse_requestid for a value
                        // of 0. This line then sets the bit in every case.
                        fieldsinuse |= HeaderFieldsInUse.inuse_requestid;
                        break;
                    case MTProtocol.VMT_FID_SERVICEID:
                        ServiceID = MarketServerCore.ConvertToUInt(pData, nLen);
                        fieldsinuse |= HeaderFieldsInUse.inuse_serviceid;
                        break;
                    case MTProtocol.VMT_FID_PERMISSION:
                        GlobalPermission = new galsatoPermission(new String((sbyte*) pData, 0, nLen));
                        break;
                    case MTProtocol.VMT_FID_SECURITYTYPE:
                        // The cast keeps the low 16 bits in an unchecked context; for example,
                        // 65537 becomes 1.
                        SecurityType = (ushort)MarketServerCore.ConvertToUInt(pData, nLen); ;
                        fieldsinuse |= HeaderFieldsInUse.inuse_sectype;
                        break;
                    case MTProtocol.VMT_FID_DATA_REQUEST_TYPE:
                        fieldsinuse |= HeaderFieldsInUse.inuse_datarequesttype;
                        // Only the first data byte decides the request type.
                        switch ((char) *pData)
                        {
                            case 'R': DataRequestType = enumDataRequestType.Recap; break;
                            case 'B': DataRequestType = enumDataRequestType.Updates; break;
                            case 'U': DataRequestType = enumDataRequestType.RecapAndUpdates; break;
                            case 'X': 
                                // Execute fixes the response type to Recap and, through
                                // RecapComplete, sets inuse_responseflags.
                                DataRequestType = enumDataRequestType.Execute; 
                                fieldsinuse |= HeaderFieldsInUse.inuse_dataresponsetype;
                                DataResponseType = enumDataResponseType.Recap;
                                RecapComplete = true;
                                break;
                            default: DataRequestType = enumDataRequestType.NotDefined; break;
                        }
                        break;

                    case MTProtocol.VMT_FID_DATA_RESPONSE_FLAG:
                        fieldsinuse |= HeaderFieldsInUse.inuse_responseflags;
                        // Walks each byte from pData to pLast. As in PreCacheField, only 'D' and
                        // 'C' have any effect.
                        while (pData <= pLast)
                        {
                            switch ((char)*pData++)
                            {
                                case 'D':
                                    m_fResponseComplete = true;
                                    break;
                                case 'C':
                                    m_fRecapComplete = true;
                                    break;
                                case 'E':
                                    break;
                                case 'N': // Fall thru
                                case 'U': // Fall thru
                                break;
                            }
                        }
                        break;

                    case MTProtocol.VMT_FID_DATA_RESPONSE_TYPE:
                        fieldsinuse |= HeaderFieldsInUse.inuse_dataresponsetype;
                        switch ((char)*pData)
                        {
                            case 'R': 
                                DataResponseType = enumDataResponseType.Recap;
                                // Unlike PreCacheField, this goes through the RecapComplete
                                // property, which also sets inuse_responseflags. A parsed 'R'
                                // response type therefore adds a 'C' response flag on the next
                                // render.
                                RecapComplete = true;
                                break;
                            case 'U': DataResponseType = enumDataResponseType.Update; break;
                            case 'P': DataResponseType = enumDataResponseType.PartialRecap; break;
                        }
                        break;

                    case MTProtocol.VMT_FID_USERDATA:
                        // The UserData setter sets inuse_userdata when the text is non-empty.
                        UserData = new String((sbyte*) pData, 0, nLen);
                        break;
                    
                    default:
                        if (m_Data == null)
                        {
                            m_Data = new FastFieldDataSet();
                        }
                        // Raw bytes are appended to m_Data, which is created on first use.
                        m_Data.AddField(nFieldID, pData, nLen);
                        break;
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Stores an integer as its decimal text (for example 17 becomes "17") through the same
        /// routing as parsed fields.
        /// </summary>
        public void SetField(int nFieldID, int nData)
        {
            PreCacheField(nFieldID, nData.ToString());
        }

        /// <summary>
        /// Routes through PreCacheField, whose false result is ignored here. CachedBytes is not
        /// cleared, so a render that uses the cache does not reflect the new value.
        /// </summary>
        public void SetField(int nFieldID, string strData)
        {
            PreCacheField(nFieldID, strData);
        }

        /// <summary>
        /// Searches only m_Data, since header fields with typed members never land there. It
        /// rewinds the shared m_fdsi cursor and returns the first matching field's text, or null.
        /// Each id text goes through Convert.ToInt32, so a non-numeric id throws out of this
        /// method.
        /// </summary>
        public string GetField(int nSearchFieldId)
        {
            string strFieldID = "";
            string strFieldData = "";

            m_fdsi.SetFirstField();
            while (m_fdsi.GetNextField(ref strFieldID, ref strFieldData))
            {
                int nFieldId = Convert.ToInt32(strFieldID);
                if (nSearchFieldId == nFieldId)
                {
                    return strFieldData;
                }
            }

            return null;
        }


        public string Dump()
        {
            StringBuilder strDump = new StringBuilder();
            string sFieldId = "";
            string sFieldData = "";

            // Each line is "[id]name : value" ending in a carriage return. The id is padded to
            // width 2 and the name is right-aligned in 30 characters; for example, id 5 appears as
            // "[ 5]".
            strDump.AppendFormat("[{0,2}]{1,30} : {2}\r", MTProtocol.VMT_FID_MESSAGE_TYPE, MarketTalkUtils.MarketServerHeaderFieldName(MTProtocol.VMT_FID_MESSAGE_TYPE.ToString()), MessageType.ToString());

            if ((fieldsinuse & HeaderFieldsInUse.inuse_request) == HeaderFieldsInUse.inuse_request)
            {
                strDump.AppendFormat("[{0,2}]{1,30} : {2}\r", MTProtocol.VMT_FID_OBJECTNAME, MarketTalkUtils.MarketServerHeaderFieldName(MTProtocol.VMT_FID_OBJECTNAME.ToString()), Request);
            }

            if ((fieldsinuse & HeaderFieldsInUse.inuse_datarequesttype) == HeaderFieldsInUse.inuse_datarequesttype)
            {
                // Only RecapAndUpdates and Execute get their own label. Every other request type,
                // Updates and NotDefined included, is shown as "RECAP".
                if (DataRequestType == enumDataRequestType.RecapAndUpdates)
                {
                    strDump.AppendFormat("[{0,2}]{1,30} : {2}\r", MTProtocol.VMT_FID_DATA_REQUEST_TYPE, MarketTalkUtils.MarketServerHeaderFieldName(MTProtocol.VMT_FID_DATA_REQUEST_TYPE.ToString()), "RECAPANDUPDATES");
                }
                else if (DataRequestType == enumDataRequestType.Execute)
                {
                    strDump.AppendFormat("[{0,2}]{1,30} : {2}\r", MTProtocol.VMT_FID_DATA_REQUEST_TYPE, MarketTalkUtils.MarketServerHeaderFieldName(MTProtocol.VMT_FID_DATA_REQUEST_TYPE.ToString()), "EXECUTE");
                }
                else
                {
                    strDump.AppendFormat("[{0,2}]{1,30} : {2}\r", MTProtocol.VMT_FID_DATA_REQUEST_TYPE, MarketTalkUtils.MarketServerHeaderFieldName(MTProtocol.VMT_FID_DATA_REQUEST_TYPE.ToString()), "RECAP");
                }
            }

            if (GlobalPermission != null)
            {
                strDump.AppendFormat("[{0,2}]{1,30} : {2}\r", MTProtocol.VMT_FID_PERMISSION, MarketTalkUtils.MarketServerHeaderFieldName(MTProtocol.VMT_FID_PERMISSION.ToString()), GlobalPermission.AsString());
            }

            if ((fieldsinuse & HeaderFieldsInUse.inuse_sectype) > 0)
            {
                strDump.AppendFormat("[{0,2}]{1,30} : {2}\r", MTProtocol.VMT_FID_SECURITYTYPE, MarketTalkUtils.MarketServerHeaderFieldName(MTProtocol.VMT_FID_SECURITYTYPE.ToString()), SecurityType.ToString());
            }

            if ((fieldsinuse & HeaderFieldsInUse.inuse_dataresponsetype) > 0)
            {
                // Only Update is labelled "UPDATE"; Recap and PartialRecap both show "RECAP".
                if (DataResponseType == enumDataResponseType.Update)
                {
                    strDump.AppendFormat("[{0,2}]{1,30} : {2}\r", MTProtocol.VMT_FID_DATA_RESPONSE_TYPE, MarketTalkUtils.MarketServerHeaderFieldName(MTProtocol.VMT_FID_DATA_RESPONSE_TYPE.ToString()), "UPDATE");
                }
                else
                {
                    strDump.AppendFormat("[{0,2}]{1,30} : {2}\r", MTProtocol.VMT_FID_DATA_RESPONSE_TYPE, MarketTalkUtils.MarketServerHeaderFieldName(MTProtocol.VMT_FID_DATA_RESPONSE_TYPE.ToString()), "RECAP");
                }
            }


            if (RequestID != 0)
            {
                strDump.AppendFormat("[{0,2}]{1,30} : {2}\r", MTProtocol.VMT_FID_REQUEST_ID, MarketTalkUtils.MarketServerHeaderFieldName(MTProtocol.VMT_FID_REQUEST_ID.ToString()), RequestID);
            }

            if ((fieldsinuse & HeaderFieldsInUse.inuse_responseflags) > 0)
            {
                // The completion flags are appended as text after the label. With only
                // RecapComplete set the line reads " RECAP_COMPLETE", and with neither set the
                // line is simply ended.
                strDump.AppendFormat("[{0,2}]{1,30} : ", MTProtocol.VMT_FID_DATA_RESPONSE_FLAG, MarketTalkUtils.MarketServerHeaderFieldName(MTProtocol.VMT_FID_DATA_RESPONSE_FLAG.ToString()));
                if (m_fResponseComplete)
                {
                    strDump.AppendFormat("RESPONE_COMPLETE");
                }
                if (m_fRecapComplete)
                {
                    strDump.AppendFormat(" RECAP_COMPLETE\r");
                }
                else
                {
                    strDump.AppendFormat("\r");
                }
            }

            if ((fieldsinuse & HeaderFieldsInUse.inuse_serviceid) > 0)
            {
                strDump.AppendFormat("[{0,2}]{1,30} : {2}\r", MTProtocol.VMT_FID_SERVICEID, MarketTalkUtils.MarketServerHeaderFieldName(MTProtocol.VMT_FID_SERVICEID.ToString()), ServiceID);
            }

            if (!String.IsNullOrEmpty(UserData))
            {
                strDump.AppendFormat("[{0,2}]{1,30} : {2}\r", MTProtocol.VMT_FID_USERDATA, MarketTalkUtils.MarketServerHeaderFieldName(MTProtocol.VMT_FID_USERDATA.ToString()), UserData);
            }

            // A local iterator lists m_Data, so the shared m_fdsi position used by GetField does
            // not move. When m_Data is null the loop does not run.
            FieldDataSetIterator fdsi = new FieldDataSetIterator();
            fdsi.SetFieldDataSet(m_Data); fdsi.SetFirstField();
            while (fdsi.GetNextField(ref sFieldId, ref sFieldData))
            {
                string strFieldName = MarketTalkUtils.MarketServerHeaderFieldName(sFieldId);
                strDump.AppendFormat("[{0,2}]{1,30} : {2}\r", sFieldId, strFieldName, sFieldData);
            }

            return strDump.ToString();
        }

        /// <summary>
        /// ResponseComplete and RecapComplete share the inuse_responseflags bit. Setting either to
        /// true sets the bit, and setting either to false clears it even while the other is true,
        /// which drops the whole response-flag field from rendering.
        /// </summary>
        public bool ResponseComplete
        {
            get { return m_fResponseComplete; }
            set {
                m_fResponseComplete = value; 
                if( value )
                {
                    fieldsinuse |= HeaderFieldsInUse.inuse_responseflags;
                }
                else
                {
                    fieldsinuse &= ~HeaderFieldsInUse.inuse_responseflags;
                }
            }
        }

        public bool RecapComplete
        {
            get { return m_fRecapComplete; }
            set
            {
                m_fRecapComplete = value; 
                if( value )
                {
                    fieldsinuse |= HeaderFieldsInUse.inuse_responseflags;
                }
                else
                {
                    fieldsinuse &= ~HeaderFieldsInUse.inuse_responseflags;
                }
            }
        }

        /// <summary>
        /// Every assignment, including the copy constructor's, marks inuse_dataresponsetype; this
        /// property offers no way to unmark it.
        /// </summary>
        public enumDataResponseType DataResponseType
        {
            get { return m_drtDataResponseType; }
            set
            {
                m_drtDataResponseType = value;
                fieldsinuse |= HeaderFieldsInUse.inuse_dataresponsetype;
            }
        }

        /// <summary>
        /// The bit follows the value: a non-zero id sets inuse_requestid and zero clears it.
        /// </summary>
        public UInt32 RequestID
        {
            get 
            {
                return m_RequestID; 
            }
            set 
            {
                m_RequestID = value;
                if ( m_RequestID != 0 )
                {
                    fieldsinuse |= HeaderFieldsInUse.inuse_requestid;
                }
                else
                {
                    fieldsinuse &= ~HeaderFieldsInUse.inuse_requestid;
                }
            }
        }

        /// <summary>
        /// Null or empty text clears inuse_userdata; any other text sets it.
        /// </summary>
        public string UserData
        {
            get { return m_UserData; }
            set
            {
                m_UserData = value; 
                
                if( String.IsNullOrEmpty( m_UserData ) )
                {
                    fieldsinuse &= ~HeaderFieldsInUse.inuse_userdata;
                }
                else
                {
                    fieldsinuse |= HeaderFieldsInUse.inuse_userdata;
                }
            }
        }
    }

    /// <summary>
    /// Cursor over the wire-format bytes of a FastFieldDataSet. As a struct it is copied by value,
    /// so each copy keeps its own position.
    /// </summary>
    public struct FieldDataSetIterator
    {
        private const char FIELD_DELIM = '\x1e';
        private const char RECORD_DELIM = '\x1c';
        private const char GROUP_DELIM = '\x1d';

        /// <summary>
        /// Offset where the next search starts. After a field is read, it rests on the byte that
        /// ended that field's data, or on DataLength.
        /// </summary>
        int m_nByteIdx;
        FastFieldDataSet m_fds;

        /// <summary>
        /// Sets the data set and rewinds. With a null fds, every GetNextField returns false.
        /// </summary>
        public void SetFieldDataSet(FastFieldDataSet fds)
        {
            m_fds = fds;
            SetFirstField();
        }

        /// <summary>
        /// After Reset, GetNextField returns false until SetFieldDataSet is called again.
        /// </summary>
        public void Reset()
        {
            m_fds = null;
            m_nByteIdx = 0;
        }

        public void SetFirstField()
        {
            m_nByteIdx = 0;
        }

        /// <summary>
        /// Copies the next field's id and data bytes to index 0 of the caller's arrays, which must
        /// already be long enough. A copy that does not fit throws, which becomes false with the
        /// cursor unmoved.
        /// </summary>
        public bool GetNextField(ref Byte[] abFieldID, ref Byte[] abFieldData)
        {


            if (m_fds == null)
            {
                return false;
            }

            try
            {
                if (m_nByteIdx >= m_fds.DataLength)
                {
                    return false;
                }

                int iFieldIDEnd, iFieldIDLen, iFieldDataLen, iFieldDataEnd;
                int iFieldIDStart;

                // Fast path when the cursor already rests on a FIELD_DELIM.
                if (m_fds.Data[m_nByteIdx] == FIELD_DELIM)
                {
                    iFieldIDStart = m_nByteIdx;
                }
                else
                {
                    // find next field id start
                    iFieldIDStart = MarketServerCore.MyIndexOf(m_fds.Data, (byte)FIELD_DELIM, m_nByteIdx, m_fds.DataLength - m_nByteIdx);
                }


                if (iFieldIDStart != -1)
                {
                    // find field id end
                    iFieldIDEnd = MarketServerCore.MyIndexOf(m_fds.Data, (byte)RECORD_DELIM, iFieldIDStart, m_fds.DataLength - (iFieldIDStart));

                    // Data runs from just after RECORD_DELIM up to the next FIELD_DELIM,
                    // GROUP_DELIM or 0x0E byte, or up to DataLength.
                    iFieldDataEnd = iFieldIDEnd + 1;
                    while (iFieldDataEnd < m_fds.DataLength)
                    {
                        if (    (m_fds.Data[iFieldDataEnd] == FIELD_DELIM) 
                             || (m_fds.Data[iFieldDataEnd] == GROUP_DELIM) 
                             || (m_fds.Data[iFieldDataEnd] == '\x0e') )
                        {
                            break;
                        }
                        iFieldDataEnd++;
                    }

                    // Example: FIELD_DELIM at 0, RECORD_DELIM at 3 and a terminator at 6 give an
                    // id length of 3 - 0 - 1 = 2 and a data length of 6 - 3 - 1 = 2.
                    iFieldIDLen   = (iFieldIDEnd - iFieldIDStart) - 1;
                    iFieldDataLen = (iFieldDataEnd - iFieldIDEnd) - 1;

                    System.Array.Copy(m_fds.Data, (iFieldIDStart + 1),  abFieldID,   0, iFieldIDLen);
                    System.Array.Copy(m_fds.Data, (iFieldIDEnd + 1),    abFieldData, 0, iFieldDataLen);


                    // The cursor rests on the terminator. A FIELD_DELIM there is taken directly on
                    // the next call, while a GROUP_DELIM or 0x0E makes the next call search for
                    // the following FIELD_DELIM.
                    m_nByteIdx = iFieldDataEnd;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same walk as the byte-array overload, but id and data are decoded into new strings with
        /// MarketServerEncoding, so no caller buffer sizes matter.
        /// </summary>
        public bool GetNextField(ref String strFieldID, ref String strFieldData)
        {
            if (m_fds == null)
            {
                return false;
            }

            try
            {
                if (m_nByteIdx >= m_fds.DataLength)
                {
                    return false;
                }


                int iFieldIDEnd;
                int iFieldIDStart;

                if (m_fds.Data[m_nByteIdx] == FIELD_DELIM)
                {
                    iFieldIDStart = m_nByteIdx;

                }
                else
                {
                    // find next field id start
                    iFieldIDStart = MarketServerCore.MyIndexOf(m_fds.Data, (byte)FIELD_DELIM, m_nByteIdx, m_fds.DataLength - m_nByteIdx);
                }

                if (iFieldIDStart != -1)
                {
                    // find field id end
                    iFieldIDEnd = MarketServerCore.MyIndexOf(m_fds.Data, (byte)RECORD_DELIM, iFieldIDStart, m_fds.DataLength - (iFieldIDStart));

                    int iFieldDataEnd = iFieldIDEnd + 1;
                    while (iFieldDataEnd < m_fds.DataLength)
                    {
                        if (    (m_fds.Data[iFieldDataEnd] == FIELD_DELIM) 
                             || (m_fds.Data[iFieldDataEnd] == GROUP_DELIM) 
                             || (m_fds.Data[iFieldDataEnd] == '\x0e'))
                        {
                            break;
                        }
                        iFieldDataEnd++;
                    }

                    strFieldID = MarketServerCore.MarketServerEncoding.GetString(m_fds.Data, (iFieldIDStart + 1), (iFieldIDEnd - iFieldIDStart) - 1);
                    strFieldData = MarketServerCore.MarketServerEncoding.GetString(m_fds.Data, (iFieldIDEnd + 1), (iFieldDataEnd - iFieldIDEnd) - 1);

                    m_nByteIdx = iFieldDataEnd;

                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Next field as its id (text or number) and the offset and length of its data in the
        /// data set, so that a caller can copy or overwrite the value in place.
        /// </summary>
        public bool GetNextField(ref String strFieldID, ref int nDataIdx, ref int nDataLen)
        {
            // Both position overloads share NextFieldPosition and differ only in how they turn the
            // id bytes into a value.
            int nIdStart = 0, nIdLen = 0;
            if (!NextFieldPosition(ref nIdStart, ref nIdLen, ref nDataIdx, ref nDataLen))
                return false;
            // Only the id is decoded; the value stays in place at nDataIdx for nDataLen bytes.
            strFieldID = MarketServerCore.MarketServerEncoding.GetString(m_fds.Data, nIdStart, nIdLen);
            return true;
        }

        public bool GetNextField(ref int nFieldID, ref int nDataIdx, ref int nDataLen)
        {
            int nIdStart = 0, nIdLen = 0;
            if (!NextFieldPosition(ref nIdStart, ref nIdLen, ref nDataIdx, ref nDataLen))
                return false;
            unsafe
            {
                fixed (byte* p = &m_fds.Data[nIdStart])
                {
                    // The id is read as decimal digits straight from the pinned bytes, without
                    // creating a string.
                    nFieldID = MarketServerCore.ConvertToInt(p, nIdLen);
                }
            }
            return true;
        }

        /// <summary>
        /// Always searches for FIELD_DELIM with MyIndexOf and returns false when no RECORD_DELIM
        /// follows. The outputs and the cursor change only on success. Example: Data 1E '1' '2' 1C
        /// 'A' 'B' 1E with the cursor at 0 gives nIdStart 1, nIdLen 2, nDataIdx 4 and nDataLen 2,
        /// and leaves the cursor at 6.
        /// </summary>
        private bool NextFieldPosition(ref int nIdStart, ref int nIdLen, ref int nDataIdx, ref int nDataLen)
        {
            if (m_fds == null || m_nByteIdx >= m_fds.DataLength)
                return false;
            int iFieldIDStart = MarketServerCore.MyIndexOf(m_fds.Data, (byte)FIELD_DELIM, m_nByteIdx, m_fds.DataLength - m_nByteIdx);
            if (iFieldIDStart == -1)
                return false;
            int iFieldIDEnd = MarketServerCore.MyIndexOf(m_fds.Data, (byte)RECORD_DELIM, iFieldIDStart, m_fds.DataLength - iFieldIDStart);
            if (iFieldIDEnd == -1)
                return false;
            int iFieldDataEnd = iFieldIDEnd + 1;
            // A terminator right after RECORD_DELIM yields nDataLen 0; the empty field is
            // reported, not skipped.
            while (iFieldDataEnd < m_fds.DataLength && m_fds.Data[iFieldDataEnd] != FIELD_DELIM
                   && m_fds.Data[iFieldDataEnd] != GROUP_DELIM && m_fds.Data[iFieldDataEnd] != '\x0e')
            {
                iFieldDataEnd++;
            }
            nIdStart = iFieldIDStart + 1;
            nIdLen = iFieldIDEnd - iFieldIDStart - 1;
            nDataIdx = iFieldIDEnd + 1;
            nDataLen = iFieldDataEnd - iFieldIDEnd - 1;
            m_nByteIdx = iFieldDataEnd;
            return true;
        }

        /// <summary>
        /// Moves the cursor by nShift with no range check. A negative value moves it back, and a
        /// cursor at or beyond DataLength ends iteration.
        /// </summary>
        public void ShiftIterator(int nShift)
        {
            m_nByteIdx += nShift;
        }
    } // Class
} // Namespace
