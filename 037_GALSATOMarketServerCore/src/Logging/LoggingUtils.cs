/*
 * Turns raw bytes and MarketTalk messages into readable log text. LogBytes and the Dump overloads
 * write through a logger the caller passes in. LogRawProtocol and LogProtocol instead write to
 * files held in static StreamWriter fields. Each of those streams is opened on first use by a
 * Create method that deletes the old .old copy, renames the current file to .old and starts an
 * empty file. The public file writers carry MethodImplOptions.Synchronized, which on static
 * methods locks the class type, so concurrent messages are not interleaved. Exceptions inside
 * those writers are caught and dropped.
 */
using System;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.IO;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

namespace GALSATO.MarketServer.Core.Logging
{
    public class LoggingUtils
    {
        /// <summary>
        /// These are the inbound and outbound raw streams, opened by LogRawProtocol. If an open
        /// fails, the field stays null, the write that follows throws inside the try and is
        /// discarded, and the next call tries to open the stream again.
        /// </summary>
        static private System.IO.StreamWriter rawInStream = null;
        static private System.IO.StreamWriter rawOutStream = null;
        /// <summary>
        /// Stream for ProtocolDump.log, opened by LogProtocol in the same way and retried in the
        /// same way after a failure.
        /// </summary>
        static private System.IO.StreamWriter m_streamProto = null;
        /// <summary>
        /// Suffix of the rotated copy; each rotation deletes any previous copy first, so only one
        /// earlier generation is kept per file.
        /// </summary>
        static private string LAST_EXT = ".old";

        /// <summary>
        /// Logs data as hex lines of up to 30 bytes, between a start line giving the length and a
        /// finish line, all at the given severity and component. Example: 65 bytes gives three
        /// lines of 30, 30 and 5 bytes. A null array logs one notice and returns. Any exception is
        /// reported once through logger.Error under Component.None instead of being thrown.
        /// </summary>
        public static void LogBytes(ILog logger, Severity severity, Component component, byte[] data)
        {
            try {
                if ( data == null ) {
                    logger.Write("[Cannot dump NULL array]", severity, null, component);
                    return;
                }
                logger.Write("Will dump array of " + data.Length + " bytes now.", severity, null, component);

                int nChunkSize = 30;
                int i = 0;
                // The double division keeps the fraction, so Math.Ceiling counts a partial last
                // chunk; an empty array gives 0 chunks and only the framing lines.
                int nMaxChunks = (int) Math.Ceiling( (double) data.Length / (double) nChunkSize );
                for ( i = 0; i < nMaxChunks; i++ ) {
                    String strLogLine = "";

                    int k = 0;
                    for ( k = 0; k < nChunkSize; k++ ) {
                        int nIdx = i * nChunkSize + k;
                        if ( nIdx >= data.Length )
                            break;

                        byte b = data[nIdx];
                        // Each byte adds a space and two uppercase hex digits, so 10 becomes '
                        // 0A'.
                        strLogLine += String.Format(" {0,2:X2}", b);						
                    }
                    logger.Write(strLogLine, severity, null, component);
                }
                logger.Write("Finished dump of binary data.", severity, null, component);
            } catch (Exception e) {
                logger.Error("Internal error while dumping data: " + e.Message, e, Component.None);
            }
        }

        /// <summary>
        /// log4net variant: writes banner, header and body with the log4net method that matches
        /// severity. Only DEBUG, INFO, WARN and ERROR have a branch, so FATAL gives no output.
        /// Aliases such as Severity.Warning share WARN's value and take its branch. A null message
        /// is reported at Info whatever the severity.
        /// </summary>
        public static void Dump( log4net.ILog log, Severity severity, MarketTalk mt ) {
            if ( mt == null ) {
                log.Info( "[Cannot dump NULL MarketTalk object]" );
                return;
            }
            if( severity == Severity.DEBUG) {
                log.Debug( "[=== Dump MarketTalk message ===]" );
                log.Debug( DumpHeader( mt ) );
                log.Debug( DumpBody( mt ) );
            }
            if( severity == Severity.INFO) {
                log.Info( "[=== Dump MarketTalk message ===]" );
                log.Info( DumpHeader( mt ) );
                log.Info( DumpBody( mt ) );
            }
            if( severity == Severity.WARN) {
                log.Warn( "[=== Dump MarketTalk message ===]" );
                log.Warn( DumpHeader( mt ) );
                log.Warn( DumpBody( mt ) );
            }
            if( severity == Severity.ERROR) {
                log.Error( "[=== Dump MarketTalk message ===]" );
                log.Error( DumpHeader( mt ) );
                log.Error( DumpBody( mt ) );
            }
        }

        /// <summary>
        /// Writes banner, header and body as three separate entries at the given severity under
        /// Component.None; a null message is reported at Info instead.
        /// </summary>
        public static void Dump( ILog log, Severity severity, MarketTalk mt ) {
            if ( mt == null ) {
                log.Info( "[Cannot dump NULL MarketTalk object]", Component.None );
                return;
            }
            log.Write( "[=== Dump MarketTalk message ===]", severity, null, Component.None );
            log.Write( DumpHeader( mt ), severity, null, Component.None );
            log.Write( DumpBody( mt ), severity, null, Component.None );
        }

        public static void Dump( ILog log, Severity severity, MarketTalkHeader mtHeader ) {
            log.Write( DumpHeader( mtHeader ), severity, null, Component.None );
        }

        public static void Dump( ILog log, Severity severity, MarketTalkBody mtBody ) {
            log.Write( DumpBody( mtBody ), severity, null, Component.None );
        }


        /// <summary>
        /// Logs one raw message into the inbound or outbound file: a timestamp line with direction,
        /// byte count and endpoint, then a hex dump of 32 bytes per line, flushed per message. The
        /// first call tries to open both files whatever its direction, so both are rotated
        /// together; a null array returns only after that.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void LogRawProtocol( string endpointName, bool isInbound, byte [] data, int startIdx, int endIdx ) {
            try {
                if ( rawInStream == null ) {
                    CreateRawInFile();
                }
                if ( rawOutStream == null ) {
                    CreateRawOutFile();
                }

                if ( data == null )
                    return;

                if ( isInbound ) {
                    rawInStream.WriteLine( DateTime.Now.ToShortDateString() + " " + 
                        DateTime.Now.ToLongTimeString() + " <-- Received " +
                        data.Length + " bytes from [" + endpointName + "]" );
                    rawInStream.WriteLine( HexDump( data, 32 ) );					
                    rawInStream.Flush();
                } else {
                    rawOutStream.WriteLine( DateTime.Now.ToShortDateString() + " " + 
                        DateTime.Now.ToLongTimeString() + " --> Sent " +
                        data.Length + " bytes to [" + endpointName + "]" );
                    rawOutStream.Write( HexDump( data, 32 ) );					
                    rawOutStream.Flush();

                }
            }
            catch( Exception e ) { 				
            }
        }

        //------------------------------
        // HexDump()
        // dumps byte array in pretty hex arrangement ...
        // control chars are shown as middle dot
        //
        static String HexDump( byte[] bytes, int bytesPerLine = 16 ) {
            // Null yields a placeholder, and an empty array yields an empty string because the
            // loop below never runs.
            if ( bytes == null )
                return "<null>";
            int bytesLength = bytes.Length;

            char[] hexChars = "0123456789ABCDEF".ToCharArray();

            // Each line holds an 8-digit hex offset, three spaces, and two hex digits plus a space
            // per byte with one extra space after every eighth byte. Two more spaces follow, then
            // one character per byte.
            int firstHexColumn =
                  8                   // 8 characters for the address
                + 3;                  // 3 spaces                        

            // For 32 bytes per line this is 11 + 96 + (31 / 8 = 3) + 2 = 112, so characters start
            // at index 112; for 16 it is 11 + 48 + 1 + 2 = 62.
            int firstCharColumn = firstHexColumn
                + bytesPerLine * 3       // - 2 digit for the hexadecimal value and 1 space
                + (bytesPerLine - 1) / 8 // - 1 extra space every 8 characters from the 9th
                + 2;                  // - 2 extra spaces 

            int lineLength = firstCharColumn
                + bytesPerLine           // - characters to show the ascii value
                + Environment.NewLine.Length; // Carriage return and line feed (should normally be 2)

            char[] line = (new String(' ', lineLength - 2) + Environment.NewLine).ToCharArray();
            int expectedLines = (bytesLength + bytesPerLine - 1) / bytesPerLine;
            StringBuilder result = new StringBuilder(expectedLines * lineLength);

            for ( int i = 0; i < bytesLength; i += bytesPerLine ) {
                // Offset of the line's first byte as eight hex digits, high nibble first; with 32
                // bytes per line the third line shows 00000040.
                line[0] = hexChars[(i >> 28) & 0xF];
                line[1] = hexChars[(i >> 24) & 0xF];
                line[2] = hexChars[(i >> 20) & 0xF];
                line[3] = hexChars[(i >> 16) & 0xF];
                line[4] = hexChars[(i >> 12) & 0xF];
                line[5] = hexChars[(i >> 8) & 0xF];
                line[6] = hexChars[(i >> 4) & 0xF];
                line[7] = hexChars[(i >> 0) & 0xF];

                int hexColumn = firstHexColumn;
                int charColumn = firstCharColumn;

                for ( int j = 0; j < bytesPerLine; j++ ) {
                    // Before bytes 9, 17, 25 and so on of a line, the hex column moves one extra
                    // place, using the spaces reserved by (bytesPerLine - 1) / 8.
                    if ( j > 0 && (j & 7) == 0 ) 
                        hexColumn++;
                    // Slots past the data on the last line are blanked, so characters from the
                    // previous line, still in the reused buffer, do not show.
                    if ( i + j >= bytesLength ) {
                        line[hexColumn] = ' ';
                        line[hexColumn + 1] = ' ';
                        line[charColumn] = ' ';
                    } else {
                        byte b = bytes[i + j];
                        line[hexColumn] = hexChars[(b >> 4) & 0xF];
                        line[hexColumn + 1] = hexChars[b & 0xF];
                        // Apart from the dot for values below 32, every byte is cast straight to
                        // char, so values of 128 and up appear as Latin-1 characters.
                        line[charColumn] = (b < 32 ? (char) 183 : (char) b);
                    }
                    hexColumn += 3;
                    charColumn++;
                }
                result.Append( line );
            }
            return result.ToString();
        }

        // Log rotation
        //-------------------------------------
        static private bool CreateRawInFile() {
            String strFilename = @"log" + System.IO.Path.DirectorySeparatorChar + @"Protocol.raw.in.bin";

            // Any open stream is closed first so its handle does not block the rename below.
            if ( rawInStream != null ) {
                rawInStream.Close();
                rawInStream = null;
            }

            try {
                // Rotate the file
                if ( File.Exists( strFilename ) ) {
                    if ( File.Exists( strFilename + LAST_EXT ) ) {
                        File.Delete( strFilename + LAST_EXT );
                    }
                    File.Move( strFilename, strFilename + LAST_EXT );
                }
            } catch ( Exception e ) {
                // Failed to move previous files away ..
                return false;
            }

            // Then create a new file ...
            try {
                // false means overwrite rather than append; a failure here also returns false and
                // leaves the field null.
                rawInStream = new StreamWriter( strFilename, false );
            } catch ( Exception f ) {
                return false;
            }

            return true;
        }

        static private bool CreateRawOutFile() {
            String strFilename = @"log" + System.IO.Path.DirectorySeparatorChar + @"Protocol.raw.out.bin";

            if ( rawOutStream != null ) {
                rawOutStream.Close();
                rawOutStream = null;
            }

            try {
                // Rotate the file
                if ( File.Exists( strFilename ) ) {
                    if ( File.Exists( strFilename + LAST_EXT ) ) {
                        File.Delete( strFilename + LAST_EXT );
                    }
                    File.Move( strFilename, strFilename + LAST_EXT );
                }
            } catch ( Exception e ) {
                // Failed to move previous files away ..
                return false;
            }

            // Then create a new file ...
            try {
                rawOutStream = new StreamWriter( strFilename, false );
            } catch ( Exception f ) {
                return false;
            }

            return true;
        }

        static private string DumpHeader( MarketTalkHeader mtHeader ) {
            StringBuilder sbResult = new StringBuilder();
            sbResult.AppendFormat( "--Start Of Header\r" );
            sbResult.Append( mtHeader.Dump() );
            sbResult.Append( "--End Of Header\r" );

            return sbResult.ToString();
        }

        static private string DumpHeader( MarketTalk mt ) {
            return DumpHeader( mt.Header );
        }		

        static private string DumpBody( MarketTalk mt ) {
            return DumpBody( mt.Body );
        }
        /// <summary>
        /// Each FastFieldDataSet in m_listBody becomes one DumpFields block on its own line; the
        /// body markers end in a line feed, unlike the header's carriage return.
        /// </summary>
        static private string DumpBody( MarketTalkBody mtBody ) {
            StringBuilder sbResult = new StringBuilder();
            sbResult.AppendFormat( "--Start Of Body\n" );
            if ( mtBody != null ) {
                foreach ( FastFieldDataSet fds in mtBody.m_listBody ) {
                    sbResult.AppendLine( DumpFields( "FieldDataSet--", fds ) );
                }
            }
            sbResult.Append( "--End Of Body\n" );

            return sbResult.ToString();
        }
        /// <summary>
        /// Renders one field set: its permission via AsString, or 'null', then every name=value
        /// pair, then an end marker carrying strMessage. Pairs are joined with no separator, so
        /// fields A=1 and B=2 give A=1B=2. A null set yields a single fieldcount 0 note.
        /// </summary>
        static private string DumpFields( string strMessage, FastFieldDataSet fds ) {

            StringBuilder sbResult = new StringBuilder();

            string strFieldName = "";
            string strFieldValue = "";

            if ( fds == null ) {
                return "\n" + strMessage + " fieldcount 0\r";
            }

            sbResult.AppendFormat( "\r[FieldSet] : perm {0}\r", fds.Permission == null ? "null" : fds.Permission.AsString() );

            ArrayList fieldlist = new ArrayList();
            FieldDataSetIterator fieldIter;
            fieldIter = new FieldDataSetIterator();
            // The iterator is bound to fds and set to the first field before the loop.
            // GetNextField fills the two ref strings each round, and the loop ends when it returns
            // false.
            fieldIter.SetFieldDataSet( fds );
            fieldIter.SetFirstField();
            while ( fieldIter.GetNextField( ref strFieldName, ref strFieldValue ) ) {
                sbResult.AppendFormat("{0}={1}", strFieldName, strFieldValue);
            }
            sbResult.Append( "--End " + strMessage );

            return sbResult.ToString();
        }

        // Protocol 'Level I' Dump
        // One MarketTalk object is dumped including header and raw bytes.
        // Log-File: ProtocolDump.log
        //
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void LogProtocol( string endpointName, bool inboundDirection, MarketTalk mt ) {
            if ( mt == null )
                return;

            try {
                // If CreateProtocolFile fails, the stream stays null, the WriteLine below throws
                // into the catch, and the next call tries again.
                if ( m_streamProto == null ) {
                    CreateProtocolFile();
                }

                StringBuilder logEntry = new StringBuilder(1024);
                string strTimeStamp = TimeServer.TimeStamp;
                string msgName = "MESSAGE:UNKNOWN";
                switch ( mt.MessageType ) {
                    case MTProtocol.VMT_MSG_LOGON_REQUEST:  			 msgName = "VMT_MSG_LOGON_REQUEST"; break;
                    case MTProtocol.VMT_MSG_LOGOFF_REQUEST:  			 msgName = "VMT_MSG_LOGOFF_REQUEST"; break;
                    case MTProtocol.VMT_MSG_DATA_REQUEST:  			 msgName = "VMT_MSG_DATA_REQUEST"; break;
                    case MTProtocol.VMT_MSG_RELEASE_REQUEST:  		 msgName = "VMT_MSG_RELEASE_REQUEST"; break;
                    case MTProtocol.VMT_MSG_HEARTBEAT_REQUEST:		 msgName = "VMT_MSG_HEARTBEAT_REQUEST"; break;
                    case MTProtocol.VMT_MSG_CONTRIB_REQUEST:			 msgName = "VMT_MSG_CONTRIB_REQUEST"; break;

                    case MTProtocol.VMT_MSG_LOGON_RESPONSE:			 msgName = "VMT_MSG_LOGON_RESPONSE"; break;
                    case MTProtocol.VMT_MSG_LOGOFF_RESPONSE:			 msgName = "VMT_MSG_LOGOFF_RESPONSE"; break;
                    case MTProtocol.VMT_MSG_DATA_RESPONSE:			 msgName = "VMT_MSG_DATA_RESPONSE"; break;
                    case MTProtocol.VMT_MSG_DATA_STATUS_RESPONSE:		 msgName = "VMT_MSG_DATA_STATUS_RESPONSE"; break;
                    case MTProtocol.VMT_MSG_RELEASE_RESPONSE:			 msgName = "VMT_MSG_RELEASE_RESPONSE"; break;
                    case MTProtocol.VMT_MSG_HEARTBEAT_RESPONSE:		 msgName = "VMT_MSG_HEARTBEAT_RESPONSE"; break;
                    case MTProtocol.VMT_MSG_SERVICE_STATUS:			 msgName = "VMT_MSG_SERVICE_STATUS"; break;
                    case MTProtocol.VMT_MSG_REJECT:					 msgName = "VMT_MSG_REJECT"; break;
                    case MTProtocol.VMT_MSG_BROADCAST:				 msgName = "VMT_MSG_BROADCAST"; break;
                }

                if ( inboundDirection ) {
                    logEntry.AppendLine( strTimeStamp + " <-- Received " + msgName + " from [" + endpointName + "]" );
                } else {
                    logEntry.AppendLine( strTimeStamp + " --> Sent " + msgName + " to [" + endpointName + "]\r" );
                }
                logEntry.AppendLine( DumpHeader( mt ) );
                logEntry.AppendLine( ByteString( mt.AsBytes() ) );
                logEntry.AppendLine( "" );
                m_streamProto.WriteLine( logEntry.ToString() );
                m_streamProto.Flush();
            } catch ( Exception e ) { 
            }

        }

        /// <summary>
        /// Wraps header and body in a new MarketTalk and logs it through the overload above. The
        /// lock taken by Synchronized is re-entrant on the same thread, so the nested call does not
        /// block.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void LogProtocol( string endpointName, bool inboundDirection, MarketTalkHeader mtHeader, MarketTalkBody mtBody ) {
            MarketTalk mt = new MarketTalk();
            mt.Header = mtHeader;
            mt.Body = mtBody;
            LogProtocol( endpointName, inboundDirection, mt );
        }

        /// <summary>
        /// Renders bytes for the protocol dump after a count line. Printable bytes gather into a
        /// run, which is written as its own line when a listed control byte follows or the run
        /// passes 100 characters. Each listed control byte is written as a bracketed name, but FS
        /// (28) and RS (30) are added into the run instead. Example: bytes 65, 66, 2, 67 give the
        /// line AB, then &lt;STX&gt;C[End].
        /// </summary>
        static string ByteString( byte[] data ) {
            string sRetPrintable = "";
            string sRetControl = "";
            StringBuilder sRet = new StringBuilder(1024);

            sRet.Append( "Dump Bytes : count[" + data.GetLength(0).ToString() + "]\r[start]\r");
            int upper = data.GetLength(0);
            for(int i = 0;i < upper; i++) {
                byte b = data[i];
                bool doFlush = false;
                switch( b ) {
                    case 3: sRetControl += "<ETX>"; break;
                    case 2: sRetControl += "<STX>"; break;
                    case 28: sRetPrintable += "<FS>"; break;
                    case 29: sRetControl += "<GS>"; break;
                    case 30: sRetPrintable += "<RS>"; break;
                    case 31: sRetControl += "<US>"; break;
                    case 15: sRetControl += "<SI>"; break;
                    case 14: sRetControl += "<SO>"; break;
                    case 1: sRetControl += "<SO>"; break;
                    default: 
                        sRetPrintable += Convert.ToChar(b).ToString();
                        break;
                }

                // A run longer than 100 characters is flushed, so long printable stretches are
                // split into lines of 101 to 104 characters.
                if ( sRetPrintable.Length > 100 ) 
                    doFlush = true;
                if ( sRetControl.Length > 0 )
                    doFlush = true;

                if ( doFlush && sRetPrintable.Length > 0 ) {
                    sRet.AppendLine( sRetPrintable );
                    sRetPrintable = "";				
                }
                if ( sRetControl.Length > 0 ) {
                    sRet.Append( sRetControl );
                    sRetControl = "";				
                }
            }
            if ( sRetPrintable.Length > 0 ) {
                sRet.Append( sRetPrintable );
            }
            sRet.AppendLine( "[End]" );

            return sRet.ToString();
        }

        /// <summary>
        /// Opens ProtocolDump.log in MarketServerCore.Config.LogDirectory with the same .old
        /// rotation as the raw files. Each failure is reported to System.Diagnostics.Trace and
        /// returns false, with the stream left null.
        /// </summary>
        static private bool CreateProtocolFile() {
            string strDirectory = MarketServerCore.Config.LogDirectory;
            String strFilename = strDirectory + System.IO.Path.DirectorySeparatorChar + @"ProtocolDump.log";

            if ( m_streamProto != null ) {
                // Close out active stream prior to rename
                m_streamProto.Close();
                m_streamProto = null;
            }	

            // Touch file to be sure we can open in append mode. 
            // (Wouldn't be able to move a locked file).
            try {
                // AppendText also creates the file when it is missing, so the existence check
                // below then finds it and the rotation runs.
                StreamWriter fTest = File.AppendText( strFilename );
                fTest.Close();		
            } catch ( Exception e ) {
                Trace.WriteLine( "MSA: Failed to open protocoldump output '" + strFilename + "': " + e.Message );
                m_streamProto = null;
                return false;
            }

            // Move previous file down to the old file ...
            try {
                if ( File.Exists( strFilename ) ) {
                    if ( File.Exists( strFilename + LAST_EXT ) ) {
                        File.Delete( strFilename + LAST_EXT );
                    }
                    File.Move( strFilename, strFilename + LAST_EXT );
                }
            } catch ( Exception e2 ) {
                // Failed to move previous files away ..
                Trace.WriteLine( "MSA: Failed to move ProtocolDump file: " + e2.Message );
                return false;
            }

            // Then create a new file ...
            try {
                m_streamProto = new StreamWriter( strFilename, false );	
                return true;
            } catch ( Exception e3 ) {
                Trace.WriteLine( "MSA: Failed to open ProtoclDump file '" + strFilename + "': " + e3.Message );
                return false;
            }
        }
    }
}
