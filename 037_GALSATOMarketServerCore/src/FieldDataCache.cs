/*
 * Keeps a copy of the latest bytes for each named field seen in incoming field data sets, keyed by
 * field name. ProcessUpdate walks the update's fields through one reused iterator and copies each
 * field's bytes out of the set's shared data buffer, so the cache owns its own arrays. The
 * permission is taken from the first update that arrives.
 */
using System;
using System.Collections.Generic;

namespace GALSATO.MarketServer.Core
{
    internal class FieldDataCache
    {
        public galsatoSelectorPermission Permission;

        /// <summary>
        /// Maps each field name to its current value bytes; fields that are absent from an update
        /// keep their earlier values.
        /// </summary>
        public Dictionary<string, byte[]> m_dictData = new Dictionary<string, byte[]>();

        private FieldDataSetIterator m_fdi = new FieldDataSetIterator();

        public FieldDataCache()
        {
        }

        public bool ProcessUpdate( FastFieldDataSet fds )
        {
            if (fds == null)
                return false;

            string sName = "";
            int nIdx = 0;
            int nLen = 0;

            m_fdi.SetFieldDataSet(fds);

            //lazy initialization of permissions for now.
            //it always gets initialized when it is null.
            if (Permission == null)
            {
                // This runs only while Permission is null, so later updates never change the
                // stored selector or quality.
                Permission = new galsatoSelectorPermission();

                Permission.Selector = fds.Permission.Selector;
                Permission.Quality = fds.Permission.Quality;
            }

            m_fdi.SetFirstField();

            while (m_fdi.GetNextField(ref sName, ref nIdx, ref nLen))
            {
                byte[] data = null;

                m_dictData.TryGetValue(sName, out data);

                if (data == null)
                {
                    byte[] newData = new byte[nLen];

                    Array.Copy(fds.Data, nIdx, newData, 0, nLen);

                    m_dictData[sName] = newData;
                }
                else
                {
                    // An array of the same length is overwritten in place. For example, a 4-byte
                    // field updated with 4 bytes reuses its array, while an update with 6 bytes
                    // gets a new one.
                    if (nLen == data.Length)
                    {
                        Array.Copy(fds.Data, nIdx, data, 0, nLen);
                    }
                    else
                    {
                        byte[] newData = new byte[nLen];

                        Array.Copy(fds.Data, nIdx, newData, 0, nLen);

                        m_dictData[sName] = newData;
                    }
                }
            }

            // Returns true once the update's fields have been merged into the cache.
            return true;
        }
    }

}
