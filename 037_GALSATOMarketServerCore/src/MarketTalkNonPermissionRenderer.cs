/*
 * Serialises a MarketTalk message into a caller-supplied byte buffer framed by ASCII control
 * characters. The frame is STX, then the header rendered by MarketTalkHeader, then one GS before
 * the first body set. Each data set follows as SI, an optional permission block, its raw bytes and
 * SO, and ETX closes the message. SetProtocolVersion picks the V1 or V2 layout through a flag on
 * the instance, so it must run before RenderTo to affect the output. For V2 clients, NEWS- and
 * SEARCH data responses have their first data set rebuilt. Any exception is logged with a dump of
 * the message and returns -1.
 */
using log4net;
using System;
using GALSATO.MarketServer.Core.Logging;

namespace GALSATO.MarketServer.Core
{
    public class MarketTalkNonPermissionRenderer : IMarketTalkPermissionRenderer
    {
        //Note: have to keep this private, since logger name is used for filtering !
        private Logging.ILog log = Logging.LoggerFactory.GetLogger("MTNonPermRenderer");

        /// <summary>
        /// Set by SetProtocolVersion and read on every RenderTo; nothing in this class sets it back
        /// to false.
        /// </summary>
        bool m_fV2Client = false;

        /// <summary>
        /// Renders a MarketTalk packet (header and body) into the destination buffer.
        /// Returns the number of bytes written, or -1 if the buffer would overflow.
        /// </summary>
        /// <param name="mtHeader"></param>
        /// <param name="mtBody"></param>
        /// <param name="abDest"></param>
        /// <param name="nStartIdx"></param>
        /// <param name="nDestLength"></param>
        /// <returns></returns>
        public int RenderTo(MarketTalkHeader mtHeader, MarketTalkBody mtBody, ref byte[] abDest, int nStartIdx, int nDestLength)
        {
            try
            {
                // Write cursor into abDest; the returned length is its distance from nStartIdx.
                int i = nStartIdx;
                bool fFirstDS = true;

                abDest[i++] = 0x02;           // STX start of MarketTalk packet

                // The header's RenderTo returns the number of bytes it wrote, which moves the
                // cursor past the header.
                i += mtHeader.RenderTo(abDest, i, nDestLength, m_fV2Client); //start rendering message size in at byte 1

                //V2Mod - BEGIN
                if (m_fV2Client && mtHeader.MessageType == MTProtocol.VMT_MSG_DATA_RESPONSE)
                {
                    if (mtHeader.Request.StartsWith("NEWS-") || mtHeader.Request.StartsWith("SEARCH"))
                    {
                        if(mtBody != null && mtBody.m_listBody != null && mtBody.m_listBody.Count>0)
                        {
                            string sTag = "";
                            string sVal = "";
                            FieldDataSetIterator fdi = new FieldDataSetIterator();
                            // Only the first data set is examined, and the rebuilt body holds just
                            // that one set, so any further sets in the original body are not
                            // rendered.
                            fdi.SetFieldDataSet(mtBody.m_listBody.First.Value);

                            FastFieldDataSet fds = new FastFieldDataSet();
                            string sSyn = "";
                            string sKeyCode = "";
                            while (fdi.GetNextField(ref sTag, ref sVal))
                            {
                                // Field 5 is held back so it can be re-added last, field 41 is
                                // both kept and remembered, and every other field is copied
                                // unchanged.
                                switch (sTag)
                                {
                                    case "5":
                                        sSyn = sVal;
                                        break;
                                    case "41":
                                        sKeyCode = sVal;
                                        fds.AddField(sTag, sVal);
                                        break;
                                    default:
                                        fds.AddField(sTag, sVal);
                                        break;
                                }
                            }
                            // For example, field 41 "ABC" and field 5 "Headline" become field 5
                            // "ABC:Headline". With no field 41 the result is ":Headline", and the
                            // end-of-search marker passes through without a prefix.
                            if (sSyn != "- END OF SEARCH -")
                            {
                                fds.AddField("5", sKeyCode + ":" + sSyn);
                            }
                            else {
                                fds.AddField("5", sSyn);
                            }

                            // Without this copy the new set would have a null permission, and the
                            // permission block below would be skipped.
                            fds.Permission = mtBody.m_listBody.First.Value.Permission; // copy the permission over
                            MarketTalkBody bodyNew = new MarketTalkBody();
                            bodyNew.AddBodyDataSet(fds);
                            mtBody = bodyNew;
                        }
                    }
                }
                //V2Mod - END
                if (mtBody != null)
                {
                    foreach (FastFieldDataSet fds in mtBody.m_listBody)
                    {
                        if (fFirstDS)
                        {
                            abDest[i++] = 0x1D;   // 29   <GS>
                            fFirstDS = false;
                        }

                        // Each data set opens with SI and closes with SO after its data bytes.
                        abDest[i++] = 0x0F;   // 15 <SI>

                        //Add permissions here
                        //<GS><SI><RS>10<FS>0;0;0;2;2;2<GS> --> if in V1
                        //<GS><SI><RS>10<FS>0;0;0;2;2;2;-32;-32;;,BASIC<GS> --> if in V2


                        if (fds.Permission != null)
                            {
                                // Builds RS, the number 10 as text, FS and then the V1 or V2
                                // permission string, matching the examples above. It is encoded
                                // with the server's shared encoding and followed by GS.
                                string strFields = string.Format("{0}{1}{2}{3}", (char)0x1E, 10,
                                                                 (char)0x1C,
                                                                 m_fV2Client
                                                                     ? fds.Permission.AsStringV2()
                                                                     : fds.Permission.AsString());
                                i += MarketServerCore.MarketServerEncoding.GetBytes(strFields, 0, strFields.Length, abDest, i);
                                abDest[i++] = 0x1D; // <GS>
                            }

                        // Data bytes are copied only if they end before the array's end. Otherwise
                        // the whole render returns -1, and bytes already written stay in the
                        // buffer.
                        if (i + fds.DataLength < abDest.Length)
                        {
                            System.Array.Copy(fds.Data, 0, abDest, i, fds.DataLength);
                            i += fds.DataLength;
                        }
                        else
                        {
                            log.Warn("Potential buffer overflow detected. Dropping message!",
                                      Component.None);
                            return -1;
                        }

                        abDest[i++] = 0x0E; // SO
                    }
                }
                    // ETX is written even when there is no body, so an empty message is STX, the
                    // header and ETX.
                    abDest[i++] = 0x03;           // 3 for ETX end of MarketTalk packet

                return i - nStartIdx;
            }
            catch (Exception ex)
            {
                // Any write past the end of abDest, such as a separator byte, raises an exception
                // that lands here and also returns -1.
                log.Warn(
                    "RenderTo(): Buffer Overflow Exception. Rendering " + mtHeader.Request + ", startIdx=" + nStartIdx +
                    ", DestLength=" + nDestLength + ", abDest=" + abDest.Length + ": " + ex.Message, Component.Subscriber);
                // The dump has its own guard, so a failure while logging the message cannot escape
                // the method.
                try
                {
                    LoggingUtils.Dump(log, Severity.INFO, mtHeader);
                    LoggingUtils.Dump(log, Severity.INFO, mtBody);
                }
                catch (Exception ex2)
                {
                    log.Error("Exception dumping message :" + ex2.Message, ex2, Component.None);
                }
                return -1;
            }
        }

        public bool SetProtocolVersion(int nVersion)
        {
            // Only 100 selects the V2 layout; any other value leaves the current mode unchanged,
            // and the call always returns true.
            if (nVersion == 100)
            {
                m_fV2Client = true;
            }

            return true;
        }
    }
}
