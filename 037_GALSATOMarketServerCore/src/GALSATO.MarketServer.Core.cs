/*
 * Keeps a per-instrument cache of non-price market data and rebuilds full snapshot messages from
 * it, together with the byte-level field set, message body and message builder types it relies on.
 * A recap message replaces the cache with one encoded field set per permission selector. Later
 * updates are gathered into per-selector dictionaries of field id to bytes. Those are folded back
 * into the recap buffers in place, shifting the following bytes when a value changes length,
 * whenever a recap is generated or the cache is dumped. Field sets store each field as a 30 byte,
 * the id, a 28 byte and the data. Bodies split incoming bytes at 15…14 envelopes, and the builder
 * writes a 2 start byte, header fields, a 29 body marker and enveloped field sets. The cache's
 * shared state is guarded by locking the cache object itself.
 */
namespace GALSATO.MarketServer.Core
{
    /// <summary>
    /// Two-stage cache: m_CacheRecap holds the encoded field sets from the last recap, and
    /// m_CacheDelta holds fields from updates received since then. MergeDelta folds the second into
    /// the first.
    /// </summary>
    internal class NonPriceDataCache : IDataCache
    {
        private GALSATO.MarketServer.Core.Logging.ILog log = GALSATO.MarketServer.Core.Logging.LoggerFactory.GetLogger("NonPriceCache");
        /// <summary>
        /// Starts null. Reset, a recap, or a merge with reset gives it a fresh dictionary, and
        /// MergeDelta treats null as nothing to merge.
        /// </summary>
        private System.Collections.Generic.Dictionary<uint, FieldDataCache> m_CacheDelta;
        /// <summary>
        /// Shared by every UpdateRecap call, so its position belongs to the merge that is running.
        /// Merges run under the cache lock.
        /// </summary>
        private FieldDataSetIterator fdsiRecap = default(FieldDataSetIterator);
        /// <summary>
        /// One field set per selector. When a recap carries the same selector twice, the first set
        /// is kept.
        /// </summary>
        private System.Collections.Generic.Dictionary<uint, FastFieldDataSet> m_CacheRecap = new System.Collections.Generic.Dictionary<uint, FastFieldDataSet>();
        private galsatoPermission m_GlobalPermissions = null;
        private bool m_fComplete = false;
        private MarketTalkHeader m_RecapHeader = null;
        /// <summary>
        /// Header fields keyed by numeric id. A recap's header fills it, and every later update
        /// header is merged into it.
        /// </summary>
        private NumericFieldDataCache m_RecapHeaderDataField = new NumericFieldDataCache();
        private ulong m_ulMergeCount = 0L;
        /// <summary>
        /// Counts merges in which a value's new length differed and the following bytes had to be
        /// moved. DumpAsText reports it.
        /// </summary>
        private ulong m_ulShiftCount = 0L;
        private string m_strObjectName = "Unknown";
        /// <summary>
        /// Set only by UpdateCacheStatus. Reset does not clear it.
        /// </summary>
        private bool m_fBroadcast = false;

        //---
        public NonPriceDataCache() {}
        //---
        public bool Reset()
        {
            // The header, object name and broadcast flag survive this, so SecurityType and Request
            // keep reporting values from the last recap.
            m_CacheRecap = new System.Collections.Generic.Dictionary<uint, FastFieldDataSet>();
            m_CacheDelta = new System.Collections.Generic.Dictionary<uint, FieldDataCache>();
            m_ulMergeCount = 0;
            m_ulShiftCount = 0;
            m_GlobalPermissions = null;
            m_fComplete = false;
            return false;
        }

        //---
        public MarketTalk BuildBroadcastRecap(uint uServiceID)
        {
            return null;
        }

        //---
        public bool UpdateCacheData(MarketTalk mtUpdate)
        {
            // Taken on the same object as GenerateRecap and MergeDelta, so an update cannot
            // interleave with a merge or a recap build.
            lock (this)
            {
                // Every message overwrites the name, and the last one wins. GenerateRecap writes
                // it into the recap as field 8.
                m_strObjectName = mtUpdate.Request;

                // A recap replaces the whole cache. Any other response type is treated as an
                // incremental update.
                if (mtUpdate.DataResponseType == enumDataResponseType.Recap)
                {
                    m_RecapHeader = new MarketTalkHeader(mtUpdate.Header);
                    if (mtUpdate.Header.m_Data != null)
                    {
                        // The header cache is rebuilt only when the recap carries header data.
                        // Otherwise the fields from the earlier header remain.
                        m_RecapHeaderDataField = new NumericFieldDataCache();
                        m_RecapHeaderDataField.ProcessUpdate(mtUpdate.Header.m_Data);
                    }
                    // Both caches are replaced, so updates that arrived before this recap are
                    // discarded, not merged.
                    m_CacheRecap = new System.Collections.Generic.Dictionary<uint, FastFieldDataSet>();
                    m_CacheDelta = new System.Collections.Generic.Dictionary<uint, FieldDataCache>();
                    for (System.Collections.Generic.LinkedListNode<FastFieldDataSet> ll = mtUpdate.Body.m_listBody.First;
                        ll != null; ll = ll.Next)
                    {
                        FastFieldDataSet ffd = ll.Value;
                        // The body bytes are loaded into a new field set through SetData instead
                        // of keeping the incoming object in the cache.
                        FastFieldDataSet cachedFFD = new FastFieldDataSet();
                        cachedFFD.SetData(ll.Value.Data, 0, (int)ll.Value.DataLength);
                        // A missing permission becomes selector "0", so every recap entry has a
                        // key.
                        if (ffd.Permission == null)
                        {
                            cachedFFD.Permission = new galsatoSelectorPermission("0");
                        }
                        else
                        {
                            cachedFFD.Permission = new galsatoSelectorPermission(ffd.Permission.Selector, ffd.Permission.Quality);
                        }
                        try
                        {
                            // Duplicate selectors keep the first set. For example, selectors 5, 7,
                            // 5 give two entries, and the third set is dropped with a debug log.
                            if (m_CacheRecap.ContainsKey(cachedFFD.Permission.Selector))
                            {
                                log.Debug("Update recap cache for " + mtUpdate.Request + " dropping fields with selector " + cachedFFD.Permission.AsString(), GALSATO.MarketServer.Core.Logging.Component.Update);
                                continue;
                            }
                            m_CacheRecap.Add(cachedFFD.Permission.Selector, cachedFFD);
                        }
                        catch (System.Exception e)
                        {
                            log.Error("NonPriceDataCache Exception : " + mtUpdate.Request + ": " + e.Message, e, GALSATO.MarketServer.Core.Logging.Component.Update);
                        }
                    }
                    // IsComplete stays false until the first recap reaches this point.
                    m_GlobalPermissions = new galsatoPermission(mtUpdate.Permission);
                    m_fComplete = true;
                }
                else
                {
                    // Header fields from updates are merged even before any recap has arrived.
                    if (m_RecapHeaderDataField != null)
                    {
                        m_RecapHeaderDataField.ProcessUpdate(mtUpdate.Header.m_Data);
                    }
                    // The header has already been merged when a bodiless update returns here.
                    if (mtUpdate.Body == null)
                    {
                        return false;
                    }
                    for (System.Collections.Generic.LinkedListNode<FastFieldDataSet> ll = mtUpdate.Body.m_listBody.First;
                        ll != null; ll = ll.Next)
                    {
                        FieldDataCache fdc = null;
                        FastFieldDataSet ffd = ll.Value;
                        // The missing permission is filled in on the incoming field set itself,
                        // which changes the caller's message, so that the selector lookup below
                        // has a key.
                        if (ll.Value != null && ll.Value.Permission == null)
                        {
                            ll.Value.Permission = new galsatoSelectorPermission("0");
                        }
                        // Linear scan for the delta entry whose key matches this set's selector.
                        // At most one key can match.
                        foreach (System.Collections.Generic.KeyValuePair<uint, FieldDataCache> kvp in m_CacheDelta)
                        {
                            if (kvp.Key == ll.Value.Permission.Selector)
                            {
                                fdc = kvp.Value;
                            }
                        }
                        if (fdc == null)
                        {
                            if (ll.Value.Permission == null)
                            {
                                ll.Value.Permission = new galsatoSelectorPermission("0");
                            }
                            // A selector seen for the first time in updates gets its own delta
                            // entry. Its quality comes from the message-level permission, not from
                            // the field set.
                            fdc = new FieldDataCache();
                            fdc.Permission = new galsatoSelectorPermission(ll.Value.Permission.Selector, mtUpdate.Permission.Quality);
                            m_CacheDelta.Add(fdc.Permission.Selector, fdc);
                        }
                        if (ll.Value != null)
                        {
                            // Fields accumulate here until MergeDelta copies them into the recap
                            // buffer for this selector.
                            fdc.ProcessUpdate(ll.Value);
                        }
                        else
                        {
                            log.Debug("FieldDataSet NULL for " + mtUpdate.Request, GALSATO.MarketServer.Core.Logging.Component.Update);
                        }
                    }
                }
                // Both branches report false, so callers get no signal from the result.
                return false;
            }
        }

        //---
        public bool UpdateCacheStatus(MarketServerRequestStatus mtStatus)
        {
            // The flag is raised only by an Ok status whose permission has AllPerm set.
            if (mtStatus.Status == enumRequestStatus.Ok && mtStatus.Permission != null)
            {
                if (mtStatus.Permission.AllPerm)
                {
                    m_fBroadcast = true;
                }
            }
            return false;
        }

        //---
        public MarketTalk GenerateRecap(MarketServerRequestID rid, uint uServiceID)
        {
            // Becomes the suffix of field 75, giving "C" for other request types and "CD" for a
            // recap request.
            string detail = "";
            lock (this)
            {
                // Updates alone cannot produce a recap: a stored recap header and at least one
                // recap field set are both required.
                if (m_RecapHeader == null)
                {
                    return null;
                }
                if (m_CacheRecap == null || m_CacheRecap.Count == 0)
                {
                    return null;
                }
                // Pending updates are folded in first, and the delta is then emptied, so the recap
                // reflects every update received so far.
                MergeDelta(true);
                MarketTalkBuilder mtb = new MarketTalkBuilder();
                // Moves the write position back to just after the start byte written by the
                // constructor.
                mtb.StartMessage();
                mtb.AddField(1, 3);
                mtb.AddField(8, m_strObjectName);
                mtb.AddField(73, MarketTalkUtils.EnumToMarketServerDataRequest(rid.DataRequestType));
                mtb.AddField(74, 'R');
                mtb.AddField(11, uServiceID.ToString());
                mtb.AddField(5, m_RecapHeader.SecurityType.ToString());
                // Field 10 carries the permission string from the last recap, or "0" when none has
                // been stored.
                mtb.AddField(10, m_GlobalPermissions == null ? "0" : m_GlobalPermissions.AsString());
                if (rid.DataRequestType == enumDataRequestType.Recap)
                {
                    detail += "D";
                }
                mtb.AddField(75, "C" + detail);
                // User data is echoed back only when it is present.
                if (!string.IsNullOrEmpty(rid.UserData))
                {
                    mtb.AddField(7, rid.UserData);
                }

                if (m_RecapHeaderDataField != null)
                {

                    // Header fields cached from the recap and later updates follow the fixed
                    // fields, written with their stored bytes.
                    foreach (int fid in m_RecapHeaderDataField.m_dictData.Keys)
                    {
                        mtb.AddField(fid, m_RecapHeaderDataField.m_dictData[fid]);
                    }
                }

                // Each selector's field set is written after the body marker as a 15…14 envelope
                // that starts with its own field 10 permission.
                mtb.StartBody();
                foreach (System.Collections.Generic.KeyValuePair<uint, FastFieldDataSet> kvp in m_CacheRecap)
                {
                    // False means the set has no data buffer. It is skipped, and a warning is
                    // logged.
                    bool result = mtb.AddBodyDataSet(kvp.Value);
                    if (!result)
                    {
                        log.Warn("Recap contains no fields for instrument " + m_strObjectName, GALSATO.MarketServer.Core.Logging.Component.Publisher);
                    }
                }
                // Writes nothing. The end byte is appended when the builder's DataBytes is first
                // read.
                mtb.EndBody();
                try
                {
                    return new MarketTalk(mtb);
                }
                catch (System.Exception e)
                {
                    log.Error("GenerateRecap Exception creating markettalk message: " + e.Message + " : " + m_strObjectName, e, GALSATO.MarketServer.Core.Logging.Component.Publisher);

                }
                return null;
            }
        }

        //--- 
        private bool MergeDelta(bool fResetDelta)
        {
            // Monitor locks are re-entrant, so GenerateRecap and the dump methods can call this
            // while already holding the cache lock.
            lock (this)
            {
                FastFieldDataSet ffd = null;
                if (m_CacheDelta == null)
                {
                    return true;
                }
                //
                // Check for new permissions and add if needed
                //
                foreach (System.Collections.Generic.KeyValuePair<uint, FieldDataCache> kvp in m_CacheDelta)
                {
                    ffd = null;
                    // Linear search for the recap set with the same selector key.
                    foreach (System.Collections.Generic.KeyValuePair<uint, FastFieldDataSet> kvp2 in m_CacheRecap)
                    {
                        if (kvp.Key == kvp2.Key)
                        {
                            ffd = kvp2.Value;
                            break;
                        }
                    }
                    // A selector that has appeared only in updates gets a new empty recap set with
                    // the delta entry's selector and quality.
                    if (ffd == null)
                    {
                        ffd = new FastFieldDataSet();
                        ffd.Permission = new galsatoSelectorPermission(kvp.Value.Permission.Selector, kvp.Value.Permission.Quality);
                        m_CacheRecap.Add(ffd.Permission.Selector, ffd);
                    }
                    // Existing fields are rewritten in place, and fields the recap lacks are
                    // appended.
                    UpdateRecap(ffd, kvp.Value);
                }
            }
            // With false, the delta entries stay and are applied again on the next merge. That
            // only rewrites the same values.
            if (fResetDelta)
            {
                m_CacheDelta = new System.Collections.Generic.Dictionary<uint, FieldDataCache>();
            }
            return true;
        }

        //---
        private int UpdateRecap(FastFieldDataSet fdsDest, FieldDataCache fdsSrc)
        {
            // Returns how many destination fields were visited plus how many new fields were
            // appended.
            string key = "";
            int nCurrIdx = 0;
            int nCurrLength = 0;
            int n_Count = 0;
            // Records keys already present in the destination, so the second loop appends only
            // fields the recap did not have.
            System.Collections.Generic.HashSet<string> seenKeys = new System.Collections.Generic.HashSet<string>();
            // GetNextField yields each field's key together with the offset and length of its
            // value within fdsDest.Data.
            fdsiRecap.SetFieldDataSet(fdsDest);
            while (fdsiRecap.GetNextField(ref key, ref nCurrIdx, ref nCurrLength))
            {
                seenKeys.Add(key);
                byte[] bNewData = null;
                // A key with no update leaves bNewData null, and the field is left untouched.
                fdsSrc.m_dictData.TryGetValue(key, out bNewData);
                if (bNewData != null)
                {
                    // Same length: the new bytes overwrite the old value directly, and no other
                    // field moves.
                    if (bNewData.Length == (int)nCurrLength)
                    {
                        System.Array.Copy(bNewData, 0, fdsDest.Data, nCurrIdx, nCurrLength);
                    }
                    else
                    {
                        // Space needed is larger -
                        if (bNewData.Length > nCurrLength)
                        {
                            // Growth keeps existing bytes at the same offsets, so nCurrIdx and the
                            // iterator stay valid after a reallocation.
                            fdsDest.AdjustDataBufferSz(bNewData.Length);
                        }
                        //
                        // Fields not in order - need to shift all remaining fields
                        // left or right by  delta
                        //
                        // New Strategy
                        //
                        // (1) work out delta
                        // (2) Adjust buffer size by delta
                        // (3) move iterator to current field
                        // (4) iterate through remaining fields
                        // (5) shift data relative to current field by delta
                        // (6) copy our record into current field
                        //
                        int delta = bNewData.Length - nCurrLength;
                        // Example: a 3-byte value at offset 10, a 5-byte new value and DataLength
                        // 40 give delta 2. Bytes 13–39 move to 15–41, DataLength becomes 42, and
                        // the new value fills 10–14. A shorter value gives a negative delta and
                        // moves the tail left.
                        System.Array.Copy(fdsDest.Data, nCurrIdx + nCurrLength,
                            fdsDest.Data, nCurrIdx + nCurrLength + delta, fdsDest.DataLength - nCurrIdx - nCurrLength);
                        fdsDest.DataLength += delta;
                        // The iterator is moved by the same delta so that it resumes at the next
                        // field's new position.
                        fdsiRecap.ShiftIterator(delta);
                        System.Array.Copy(bNewData, 0, fdsDest.Data, nCurrIdx, bNewData.Length);
                        this.m_ulShiftCount++;
                    }
                }
                n_Count++;
            }
            // Update fields the recap did not contain are appended at the end, with the key
            // re-encoded to bytes.
            foreach (var kvpNew in fdsSrc.m_dictData)
            {
                if (!seenKeys.Contains(kvpNew.Key) && kvpNew.Value != null)
                {
                    byte[] bFieldId = MarketServerCore.MarketServerEncoding.GetBytes(kvpNew.Key);
                    fdsDest.AddField(bFieldId, 0, bFieldId.Length, kvpNew.Value, 0, kvpNew.Value.Length);
                    n_Count++;
                }
            }
            return n_Count;
        }

        //---
        public string DumpXML()
        {
            // Merges and clears pending updates first, so a dump consumes the delta just as a
            // recap build would.
            MergeDelta(true);
            FieldDataSetIterator fdsi = new FieldDataSetIterator();
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            int n_FieldCount = 0;
            string key = "";
            string val = "";

            lock (this)
            {
                foreach (System.Collections.Generic.KeyValuePair<uint, FastFieldDataSet> kvp in m_CacheRecap)
                {
                    FastFieldDataSet fds = kvp.Value;
                    sb.AppendFormat("<fieldgroup permissions=\"xxxbbb\">", fds.Permission == null ? "0" : fds.Permission.AsString());

                    fdsi.SetFieldDataSet(fds);
                    // The string overload yields each field's key and value as text.
                    while (fdsi.GetNextField(ref key, ref val))
                    {
                        sb.AppendFormat("<field name=\"{0,4}\" data=\"{1}\"/>\r", key, val);
                        n_FieldCount++;
                    }
                    sb.Replace("xxxbbb", n_FieldCount.ToString());
                }
                sb.Append("</fieldgroup>");
                return (sb.ToString());
            }
        }

        //---
        public string DumpAsText()
        {
            // Counted before the merge, because the merge replaces the delta with an empty
            // dictionary.
            int n_DeltaFieldCount = 0;
            if (m_CacheDelta != null)
            {
                foreach (uint ui in m_CacheDelta.Keys)
                {
                    n_DeltaFieldCount += m_CacheDelta[ui].m_dictData.Count;
                }
            }

            MergeDelta(true);
            FieldDataSetIterator fdsi = new FieldDataSetIterator();
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            int n_FieldCount = 0;
            string key = "";
            string val = "";
            string permission2 = "";
            lock (this)
            {
                // The aaabbb and aaaccc markers are filled in after the loop, once the totals are
                // known.
                sb.AppendFormat("Global Permissions [{0}] calc[aaabbb]\n", m_GlobalPermissions == null ? "NULL" : m_GlobalPermissions.AsString());
                sb.AppendFormat("Total Field Count  [aaaccc]\n");
                sb.AppendFormat("Merge Count        [{0}]        Shift Count[{1}] DeltaFields [{2}]\n", m_ulMergeCount, m_ulShiftCount, n_DeltaFieldCount);
                sb.AppendFormat("Flags : Complete[{0}] Broadcast[{1}]\n", IsComplete().ToString(),
                    m_fBroadcast.ToString());
                if (m_RecapHeaderDataField != null)
                {
                    sb.AppendFormat("Header Fields : Count [{0}]\n", m_RecapHeaderDataField.m_dictData.Count);
                    if (m_RecapHeaderDataField != null)
                    {

                        foreach (int fid in m_RecapHeaderDataField.m_dictData.Keys)
                        {
                            sb.AppendFormat("[{0,4}] [{1}]\r", fid, MarketServerCore.MarketServerEncoding.GetString(m_RecapHeaderDataField.m_dictData[fid]));
                        }
                    }
                }
                foreach (System.Collections.Generic.KeyValuePair<uint, FastFieldDataSet> kvp in m_CacheRecap)
                {
                    FastFieldDataSet fds = kvp.Value;
                    int recapFieldCount = 0;
                    string pstr = fds.Permission == null ? "NULL" : fds.Permission.AsString();
                    // Each group's marker is replaced before the next group appends its own, so
                    // every group receives its own count.
                    sb.AppendFormat("\n[fieldgroup] fieldcount[xxxbbb] permissions[{0}]\n\n", pstr);
                    // Permission strings are concatenated as they are. Trim removes commas only at
                    // the two ends of the result.
                    permission2 += pstr;

                    fdsi.SetFieldDataSet(fds);
                    while (fdsi.GetNextField(ref key, ref val))
                    {
                        // Lines end with a bare carriage return, not a newline.
                        sb.AppendFormat("[{0,4}] [{1}]\r", key, val);
                        n_FieldCount++;
                        recapFieldCount++;
                    }
                    sb.Replace("xxxbbb", recapFieldCount.ToString());
                }
                sb.Replace("aaabbb", permission2.Trim(new char[1] { ',' }));
                sb.Replace("aaaccc", n_FieldCount.ToString());

                sb.Append("\n\n");
                return (sb.ToString());
            }
        }

        //---
        public bool IsComplete()
        {
            return m_fComplete;
        }

        //---
        public galsatoPermission GlobalPermission
        {
            get { return m_GlobalPermissions; }
        }
        //---
        public bool Broadcast
        {
            get { return m_fBroadcast; }
        }
        //---
        public uint SecurityType
        {
            get
            {
                if (m_RecapHeader != null)
                    return m_RecapHeader.SecurityType;
                return 0;
            }
        }
        //---
        public string Request
        {
            get { return m_strObjectName; }
        }
    }

    //---
    internal class NumericFieldDataCache
    {
        public galsatoSelectorPermission Permission;
        /// <summary>
        /// Values are arrays owned by this cache. Incoming bytes are copied out, not referenced.
        /// </summary>
        public System.Collections.Generic.Dictionary<int, byte[]> m_dictData = new System.Collections.Generic.Dictionary<int, byte[]>();
        private FieldDataSetIterator m_fdi = new FieldDataSetIterator();
        public NumericFieldDataCache()
        {

        }

        /// <summary>
        /// Returns false only for a null set. Otherwise every field in the set is inserted or
        /// overwritten by id, and true is returned.
        /// </summary>
        public bool ProcessUpdate(FastFieldDataSet fds)
        {
            int nFieldId = 0;
            int nFieldOffset = 0;
            int nFieldLength = 0;
            if (fds == null)
            {
                return false;
            }

            this.m_fdi.SetFieldDataSet(fds);
            // Permission is taken from the first set processed. Later sets do not change it, and a
            // set without one gives selector "0".
            if (Permission == null)
            {
                if (fds.Permission != null)
                {
                    Permission = new galsatoSelectorPermission();
                    Permission.Selector = fds.Permission.Selector;
                    Permission.Quality = fds.Permission.Quality;
                }
                else
                {
                    Permission = new galsatoSelectorPermission("0");
                }
            }
            // Starts from the first field even if the iterator was left partway through an earlier
            // set.
            m_fdi.SetFirstField();
            while (m_fdi.GetNextField(ref nFieldId, ref nFieldOffset, ref nFieldLength))
            {
                byte[] exisData = null;
                m_dictData.TryGetValue(nFieldId, out exisData);
                if (exisData == null)
                {
                    //
                    // New Field - add it
                    //
                    byte[] newData = new byte[nFieldLength];
                    System.Array.Copy(fds.Data, nFieldOffset, newData, 0, nFieldLength);

                    m_dictData[nFieldId] = newData;
                }
                else
                {
                    //
                    // Update Field
                    //
                    if (nFieldLength == exisData.Length)
                    {
                        System.Array.Copy(fds.Data, nFieldOffset, exisData, 0, nFieldLength);
                    }
                    else
                    {
                        byte[] newData = new byte[nFieldLength];
                        System.Array.Copy(fds.Data, nFieldOffset, newData, 0, nFieldLength);
                        m_dictData[nFieldId] = newData;
                    }
                }
            }
            return true;
        }
    }

    //---
    public partial class FastFieldDataSet
    {
        public galsatoSelectorPermission Permission;
        /// <summary>
        /// Capacity is BufferLength, and only the first DataLength bytes hold fields.
        /// </summary>
        public byte[] Data;

        public int DataLength = 0;
        public int BufferLength = 0;

        /// <summary>
        /// Extra capacity added to every allocation so that small appends do not reallocate each
        /// time.
        /// </summary>
        public const int DEFAULT_OVERALLOCATION_SZ = 256;

        //---
        public unsafe bool SetData(byte[] abSrc, int nStartIdx, int nLen)
        {
            if (abSrc == null)
            {
                return false;
            }
            // The source is pinned at the start index, and the pointer overload loads nLen bytes
            // from there.
            fixed (byte* d = &abSrc[nStartIdx])
            {
                return SetData(d, nLen);
            }
        }

        //---
        public void AdjustDataBufferSz(int nRequiredLength)
        {
            // The first allocation leaves the set empty, with room for the request plus the spare
            // space.
            if (Data == null)
            {
                DataLength = 0;
                BufferLength = nRequiredLength + DEFAULT_OVERALLOCATION_SZ;
                Data = new byte[nRequiredLength + DEFAULT_OVERALLOCATION_SZ];
                return;
            }
            // The test also reserves one extra byte. For example, BufferLength 300, DataLength 280
            // and a 30-byte request give 311, which is more than 300. The buffer is reallocated to
            // 586 with the used bytes at the same offsets.
            if ((DataLength + 1 + nRequiredLength) > BufferLength)
            {
                byte[] abOrig_Data = Data;
                Data = new byte[BufferLength + nRequiredLength + DEFAULT_OVERALLOCATION_SZ];
                BufferLength = BufferLength + nRequiredLength + DEFAULT_OVERALLOCATION_SZ;
                System.Array.Copy(abOrig_Data, Data, (int)DataLength);
            }
        }

        //---
        public bool AddField(int nFieldId, string strData)
        {
            string sFieldId = nFieldId.ToString();

            byte[] bFieldIdBytes = MarketServerCore.MarketServerEncoding.GetBytes(sFieldId);
            byte[] bData = MarketServerCore.MarketServerEncoding.GetBytes(strData);

            return AddField(bFieldIdBytes, 0, bFieldIdBytes.Length, bData, 0, bData.Length);
        }

        //---
        public bool AddField(byte[] bFieldId, int nStartFieldIdIdx, int nFieldIdLength, byte[] bData, int nStartDataIdx, int nDataLength)
        {
            // Layout is a 30 byte, the id, a 28 byte, then the data. For example, id "22" with
            // data "abc" gives 30,'2','2',28,'a','b','c', which is 7 bytes, or 1+2+1+3.
            int nRequiredLength = 1 + nFieldIdLength + 1 + nDataLength;
            AdjustDataBufferSz(nRequiredLength);
            Data[DataLength++] = 30;
            System.Array.Copy(bFieldId, nStartFieldIdIdx, Data, DataLength, nFieldIdLength);
            DataLength += nFieldIdLength;
            Data[DataLength++] = 28;
            System.Array.Copy(bData, nStartDataIdx, Data, DataLength, nDataLength);
            DataLength += nDataLength;
            return true;
        }

        //---
        public unsafe bool AddField(int nFieldId, byte* pData, int nDataLength)
        {
            string sFieldId = nFieldId.ToString();
            byte[] bFieldIdBytes = MarketServerCore.MarketServerEncoding.GetBytes(sFieldId);
            int nRequiredLength = 1 + bFieldIdBytes.Length + 1 + nDataLength;
            AdjustDataBufferSz(nRequiredLength);
            Data[DataLength++] = 30;
            System.Array.Copy(bFieldIdBytes, 0, Data, DataLength, bFieldIdBytes.Length);
            DataLength += bFieldIdBytes.Length;
            Data[DataLength++] = 28;

            // Pins the write position so the unmanaged copy can target the managed buffer, after
            // space has been reserved above.
            fixed (byte* tgt = &Data[DataLength])
            {
                MarketServerCore.MyCopy(pData, tgt, nDataLength);
            }
            DataLength += nDataLength;
            return true;
        }

        //---
        public void AddField(string strFieldId, string strFieldData)
        {
            byte[] bFieldId = MarketServerCore.MarketServerEncoding.GetBytes(strFieldId);
            byte[] bData = MarketServerCore.MarketServerEncoding.GetBytes(strFieldData);
            AddField(bFieldId, 0, bFieldId.Length, bData, 0, bData.Length);
        }
    }
    //---
    public class MarketTalkBody
    {
        /// <summary>
        /// Field sets in the order they were parsed or added. StreamTo and GetField follow this
        /// order.
        /// </summary>
        public System.Collections.Generic.LinkedList<FastFieldDataSet> m_listBody = new System.Collections.Generic.LinkedList<FastFieldDataSet>();
        /// <summary>
        /// Both SetData overloads set this to true, even when parsing threw and was only logged.
        /// </summary>
        public bool Valid = false;

        private static GALSATO.MarketServer.Core.Logging.ILog log = GALSATO.MarketServer.Core.Logging.LoggerFactory.GetLogger("MTBody");

        public MarketTalkBody()
        {
        }

        //---
        public MarketTalkBody(byte[] abSrc, int nStartIdx, int nLen)
        {
            SetData(abSrc, nStartIdx, nLen);
        }

        public unsafe MarketTalkBody(byte* pSrc, int nLen)
        {
            SetData(pSrc, nLen);
        }

        //---
        public MarketTalkBody(MarketTalkBody mtb)
        {
            // Copying null gives an empty body. Each permission is rebuilt as a new object.
            if (mtb == null)
            {
                return;
            }

            foreach (FastFieldDataSet ffd in mtb.m_listBody)
            {
                FastFieldDataSet newFfd = new FastFieldDataSet();
                newFfd.SetData(ffd.Data, 0, ffd.DataLength);
                newFfd.Permission = ffd.Permission == null ? null : new galsatoSelectorPermission(ffd.Permission.Selector, ffd.Permission.Quality);
                m_listBody.AddLast(newFfd);
            }
        }

        //---
        public unsafe bool SetData(byte[] abSrc, int nStartIdx, int nLen)
        {
            try
            {
                // A leading 15 means a sequence of enveloped chunks. Any other first byte turns
                // the whole range into a single field set.
                if (abSrc[nStartIdx] == 15)
                {
                    //
                    // Handle one or more chunks surrounded by IS,IE
                    //
                    fixed (byte* pBase = &abSrc[nStartIdx], pEnd = &abSrc[nStartIdx + nLen - 1])
                    {
                        byte* idx = pBase, pStart, pLast;

                        // Each 15 opens a chunk that runs to the next 14, and both markers are
                        // kept in the chunk. For example, 15 a b 14 x 15 c 14 gives two sets, and
                        // the x between chunks is skipped. A final chunk with no 14 is dropped.
                        while (idx <= pEnd)
                        {
                            if (*idx == 15)
                            {
                                pStart = idx++;
                                while (idx <= pEnd && *idx != 14)
                                {
                                    idx++;
                                }
                                if (idx > pEnd)
                                {
                                    break;
                                }
                                pLast = idx;
                                int len = (int)(pLast - pStart) + 1;
                                FastFieldDataSet ffds = new FastFieldDataSet();
                                ffds.SetData(pStart, len);
                                m_listBody.AddLast(ffds);
                            }
                            idx++;
                        }
                    }
                    Valid = true;
                    return true;

                }
                FastFieldDataSet bffd = new FastFieldDataSet();
                bffd.SetData(abSrc, nStartIdx, nLen);
                m_listBody.AddLast(bffd);
            }
            catch (System.Exception e)
            {
                // A zero length or out-of-range index throws while addresses are taken. The
                // exception is logged, and the body is still marked valid.
                log.Error("Exception: " + e.Message, e, GALSATO.MarketServer.Core.Logging.Component.None);
            }
            Valid = true;
            return true;
        }

        //---
        public unsafe bool SetData(byte* pBodyIdx, int nLen)
        {
            try
            {
                // Same chunking as the array overload. nLen must be at least 1 for pEnd to point
                // inside the data.
                if (*pBodyIdx == 15)
                {
                    //
                    // Handle one or more chunks surrounded by IS,IE
                    //
                    byte* pEnd = &pBodyIdx[nLen - 1];
                    byte* pIdx = pBodyIdx;
                    while (pIdx <= pEnd)
                    {
                        if (*pIdx == 15)
                        {
                            byte* pBase = pIdx++;
                            while (pIdx <= pEnd && *pIdx != 14)
                            {
                                pIdx++;
                            }
                            if (pIdx > pEnd)
                            {
                                break;
                            }
                            byte* pLast = pIdx;
                            int len = (int)(pLast - pBase + 1);
                            FastFieldDataSet cffds = new FastFieldDataSet();
                            cffds.SetData(pBase, len);
                            m_listBody.AddLast(cffds);
                        }
                        pIdx++;
                    }

                    Valid = true;
                    return true;
                }

                FastFieldDataSet dffd = new FastFieldDataSet();
                dffd.SetData(pBodyIdx, nLen);
                m_listBody.AddLast(dffd);
            }
            catch (System.Exception e)
            {
                log.Error("Exception: " + e.Message, e, GALSATO.MarketServer.Core.Logging.Component.None);
            }
            Valid = true;
            return true;
        }

        //---
        public FastFieldDataSet AddBodyDataSet(galsatoSelectorPermission vp)
        {
            // Appends an empty set with the given permission and returns it for the caller to
            // fill.
            lock (this)
            {
                FastFieldDataSet ffd = new FastFieldDataSet();
                ffd.Permission = vp;
                m_listBody.AddLast(ffd);
                return ffd;
            }
        }

        //---
        public bool AddBodyDataSet(FastFieldDataSet fds)
        {
            lock (this)
            {
                m_listBody.AddLast(fds);
                return true;
            }
        }

        //---
        public bool RemoveBodyDataSet(FastFieldDataSet fds)
        {
            lock (this)
            {
                // Both the check and the removal scan the list, and only the first matching node
                // is removed.
                if (m_listBody.Contains(fds))
                {
                    m_listBody.Remove(fds);
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        //---
        public galsatoPermission BuildGlobalPermissions()
        {
            // Permissions are joined with a leading comma, so two sets with "A" and "B" give
            // ",A,B". Sets without a permission are skipped, and an empty body gives "".
            string ps = "";

            if (m_listBody == null)
            {
                log.Warn("Internal error: m_listBody is null!", GALSATO.MarketServer.Core.Logging.Component.None);
                return new galsatoPermission("");
            }
            foreach (FastFieldDataSet fds in m_listBody)
            {
                if (fds.Permission == null) continue;

                ps = ps + "," + fds.Permission.AsString();
            }
            return (new galsatoPermission(ps));
        }

        //---
        public int StreamTo(byte[] dest, int ndestIdx, int nDestLen, bool fUseEnvelope)
        {
            // Returns the index just past the last byte written. The caller must size dest, for
            // example with ByteLength.
            int ndx = ndestIdx;

            foreach (FastFieldDataSet fds in m_listBody)
            {
                //
                // Write envelope start if using - record identifier,permissions
                //
                if (fUseEnvelope)
                {
                    // An enveloped set is written as 15, then, when a permission exists, 30 "10"
                    // 28 permission 29, then the raw data, then 14.
                    dest[ndx++] = 15;
                    if (fds.Permission != null)
                    {
                        string s = string.Format("{0}{1}{2}{3}{4}",
                             '\u001E', 10,
                             '\u001C', fds.Permission.AsString(),
                             '\u001D');
                        byte[] fieldBytes = MarketServerCore.MarketServerEncoding.GetBytes(s);
                        fieldBytes.CopyTo(dest, ndx);
                        ndx += fieldBytes.Length;
                    }
                }
                // The set's bytes are copied as they are, including any markers they already
                // contain.
                System.Array.Copy(fds.Data, 0, dest, ndx, (int)fds.DataLength);
                ndx += fds.DataLength;
                if (fUseEnvelope)
                {
                    try
                    {
                        dest[ndx++] = 14;
                    }
                    catch (System.Exception)
                    {
                    }
                }
            }
            return ndx;
        }

        //---
        public string GetField(int nSearchFieldId)
        {
            // The overloads that take a default return it when no field matches. The others return
            // null.
            return GetField(nSearchFieldId.ToString());
        }

        //---
        public string GetField(int nSearchFieldId, string strDefaultValue)
        {
            string s = GetField(nSearchFieldId.ToString());
            if (s == null)
            {
                return strDefaultValue;
            }
            return s;
        }

        //---
        public string GetField(string strSearchFieldId, string strDefaultValue)
        {
            string s = GetField(strSearchFieldId);
            if (s == null)
            {
                return strDefaultValue;
            }
            return s;
        }

        //---
        public string GetField(string strFID)
        {
            // The match ignores case because both sides are upper-cased. The first match across
            // the sets, in list order, is returned.
            string strSearchFieldId = strFID.ToUpper();
            string strFound = "";
            string strData = "";
            FieldDataSetIterator fdsi;
            fdsi = new FieldDataSetIterator();
            foreach (FastFieldDataSet ffds in m_listBody)
            {
                fdsi.SetFieldDataSet(ffds);
                fdsi.SetFirstField();
                while (fdsi.GetNextField(ref strFound, ref strData))
                {
                    if (strSearchFieldId == strFound.ToUpper())
                    {
                        return strData;
                    }
                }
            }
            return null;
        }

        //---
        public int Count
        {
            get { return m_listBody.Count; }
        }

        //---
        public int ByteLength(bool fUseEnvelope)
        {
            int n = 0;

            // An empty body measures zero bytes.
            if (m_listBody.Count == 0)
            {
                return 0;
            }
            System.Collections.Generic.LinkedListNode<FastFieldDataSet> ll = m_listBody.First;
            do
            {
                // In the enveloped form, a set with a permission adds 7 bytes plus the permission
                // text (15, 30, two id digits, 28, 29 and 14), and a set without one adds 2 (15
                // and 14).
                n += ((int)ll.Value.DataLength) + (ll.Value.Permission == null ?
                    (fUseEnvelope ? 2 : 0) :
                    (ll.Value.Permission.AsString().Length + 7));
                ll = ll.Next;
            }
            while (ll != null);
            return n;
        }
    }

    //---
    public class MarketTalkBuilder
    {
        public const int DEFAULT_INCREMENT_BUFFER_SZ = 128;
        public const int DEFAULT_INITIAL_BUFFER_SZ = 128;

        /// <summary>
        /// The next write position. The constructor resets it to 1 through StartMessage.
        /// </summary>
        public int DataLength = 0;
        public galsatoPermission Permmission;

        private byte[] m_DataBytes;

        private int m_BufferLength = 0;
        /// <summary>
        /// Makes sure the end byte is appended only once, by the first DataBytes read.
        /// </summary>
        private bool m_fMessageEnded = false;
        private int m_IncrementBufferSize = DEFAULT_INCREMENT_BUFFER_SZ;

        //---
        public MarketTalkBuilder() : this(DEFAULT_INITIAL_BUFFER_SZ, DEFAULT_INCREMENT_BUFFER_SZ) { }

        /// <summary>
        /// DataLength is briefly the buffer size, and StartMessage then resets it to 1.
        /// </summary>
        public MarketTalkBuilder(int nInitialBufferSize, int nIncrementBufferSize)
        {
            DataLength = nInitialBufferSize;
            m_BufferLength = nInitialBufferSize;
            m_IncrementBufferSize = nIncrementBufferSize;
            m_DataBytes = new byte[nInitialBufferSize];
            StartMessage();
        }

        /// <summary>
        /// The new capacity is the current capacity plus the request plus one, plus the increment.
        /// For example, capacity 128 and a 10-byte request give 139 + 128 = 267, and the written
        /// bytes keep their offsets.
        /// </summary>
        private void AdjustDataBufferSz(int nRequiredLength)
        {
            int reqSize = m_BufferLength + nRequiredLength + 1 /* space for FS***/;
            if (reqSize >= m_BufferLength)
            {
                byte[] abOrig_Data = m_DataBytes;
                m_DataBytes = new byte[reqSize + m_IncrementBufferSize];
                m_BufferLength = reqSize + m_IncrementBufferSize;
                System.Array.Copy(abOrig_Data, m_DataBytes, (int)DataLength);
            }
        }

        //---
        public void StartMessage()
        {
            // Any bytes already written are discarded by moving the position back to 1.
            DataLength = 1;
            m_DataBytes[0] = 2;
        }

        //---
        public void EndMessage()
        {
            m_DataBytes[DataLength] = 3;
            DataLength++;
            m_fMessageEnded = true;
        }

        //---
        public void StartBody()
        {
            // Writes without a growth check. It relies on the spare increment that each
            // reallocation leaves, or on the initial buffer.
            m_DataBytes[DataLength] = 29;
            DataLength++;
        }

        public void EndBody()
        {
            return;
        }

        //---
        public void StartEnvelope(galsatoPermission vp)
        {
            // With a null permission only the 15 opening byte is written. Otherwise a field 10
            // with the permission and a 29 marker follow it.
            m_DataBytes[DataLength] = 15;
            DataLength++;
            if (vp != null)
            {
                string ps = vp.AsString();
                AddField(10, vp.AsString());
                m_DataBytes[DataLength] = 29;
                DataLength++;
            }
            return;
        }

        //---
        public void StartEnvelope(galsatoSelectorPermission vp)
        {
            m_DataBytes[DataLength] = 15;
            DataLength++;
            if (vp != null)
            {
                string ps = vp.AsString();
                AddField(10, vp.AsString());
                m_DataBytes[DataLength] = 29;
                DataLength++;
            }
            return;
        }

        //---
        public void EndEnvelope()
        {
            m_DataBytes[DataLength] = 14;
            DataLength++;
        }
        //---
        public bool AddField(int nFieldId, string strData)
        {
            string sFieldId = nFieldId.ToString();

            byte[] bFieldIdBytes = MarketServerCore.MarketServerEncoding.GetBytes(sFieldId);
            byte[] bData = MarketServerCore.MarketServerEncoding.GetBytes(strData);

            return AddField(bFieldIdBytes, 0, bFieldIdBytes.Length, bData, 0, bData.Length);
        }

        //---
        public bool AddField(byte[] bFieldId, int nStartFieldIdIdx, int nFieldIdLength, byte[] bData, int nStartDataIdx, int nDataLength)
        {
            // Same field layout as FastFieldDataSet: 30, id, 28, data.
            int nRequiredLength = 1 + nFieldIdLength + 1 + nDataLength;
            AdjustDataBufferSz(nRequiredLength);
            m_DataBytes[DataLength++] = 30;
            System.Array.Copy(bFieldId, nStartFieldIdIdx, m_DataBytes, DataLength, nFieldIdLength);
            DataLength += nFieldIdLength;
            m_DataBytes[DataLength++] = 28;
            System.Array.Copy(bData, nStartDataIdx, m_DataBytes, DataLength, nDataLength);
            DataLength += nDataLength;
            return true;
        }

        //---
        public bool AddField(int nFieldId, int nData)
        {
            byte[] bFieldId = MarketServerCore.MarketServerEncoding.GetBytes(nFieldId.ToString());
            byte[] bData = MarketServerCore.MarketServerEncoding.GetBytes(nData.ToString());
            return AddField(bFieldId, 0, bFieldId.Length, bData, 0, bData.Length);
        }

        //---
        public bool AddField(int nFieldId, char chData)
        {
            byte[] bFieldId = MarketServerCore.MarketServerEncoding.GetBytes(nFieldId.ToString());
            byte[] bData = new byte[1];
            // The character is cast to a single byte, so only its low 8 bits are kept.
            bData[0] = (byte)chData;
            return AddField(bFieldId, 0, bFieldId.Length, bData, 0, bData.Length);
        }

        //---
        public bool AddField(string strFieldId, string strData)
        {
            byte[] bFieldId = MarketServerCore.MarketServerEncoding.GetBytes(strFieldId);
            byte[] bData = MarketServerCore.MarketServerEncoding.GetBytes(strData);
            return AddField(bFieldId, 0, bFieldId.Length, bData, 0, bData.Length);
        }

        public bool AddField(int nFieldId, byte[] bData)
        {
            byte[] bFieldId = MarketServerCore.MarketServerEncoding.GetBytes(nFieldId.ToString());
            return AddField(bFieldId, 0, bFieldId.Length, bData, 0, bData.Length);
        }

        /// <summary>
        /// Appends the raw set without an envelope or permission. Its result is always false and
        /// says nothing about success.
        /// </summary>
        public bool AddDataSet(FastFieldDataSet fds)
        {
            int nLength = (int)fds.DataLength;
            AdjustDataBufferSz(nLength);
            System.Array.Copy(fds.Data, 0, m_DataBytes, DataLength, (int)fds.DataLength);
            DataLength += (int)fds.DataLength;
            return false;
        }

        //---
        public bool AddBodyDataSet(FastFieldDataSet fds)
        {
            // Output is 15, field 10 with the permission (or "0"), 29, the data, then 14. For
            // example, permission "5" with 4 data bytes adds 1 + 6 + 1 + 4 + 1 = 13 bytes.
            string permStr = "0";
            if (fds.Data == null)
            {
                return false;
            }
            if (fds.Permission != null)
            {
                permStr = fds.Permission.AsString();
            }
            int nRequiredLength = 1 + permStr.Length + 2 + fds.DataLength + 1;
            AdjustDataBufferSz(nRequiredLength);
            m_DataBytes[DataLength++] = 15;
            AddField(10, permStr);
            m_DataBytes[DataLength++] = 29;
            System.Array.Copy(fds.Data, 0, m_DataBytes, DataLength, (int)fds.DataLength);
            DataLength += (int)fds.DataLength;

            m_DataBytes[DataLength++] = 14;
            return true;
        }

        //---
        public byte[] DataBytes
        {
            // WI-1776 - Possible duplication of ETX char in an a MarketTalk packet
            get
            {
                // The returned array is the whole backing buffer, and only its first DataLength
                // bytes are the message.
                if (!m_fMessageEnded)
                    EndMessage();
                return m_DataBytes;
            }
        }
    }
}
