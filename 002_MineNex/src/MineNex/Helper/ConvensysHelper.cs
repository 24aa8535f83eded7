/*
 * Loads field definitions and field translations from a web service with protobuf-encoded POST
 * requests, then turns XML elements into flat value strings keyed by those definitions.
 * Construction runs both requests synchronously: Initialize calls InitFieldDefinitions and then
 * InitFieldTranslations. Each builds a header via GetRequestHeader, sends it through
 * ExecuteRequest and decodes the reply with ProcessResponse. The results fill fieldDefinitions,
 * kennzahlenDefinitions and fieldNames, and two flags record whether each request succeeded. The
 * public converters then read element text and attributes and emit strings of the form
 * CONVENSYS_<FieldId>[_suffix]#<type>#<value>, which GetTranslation can label by FieldId.
 */
using MineNex.ConvensysUtils;
using MineNex.Exceptions;
using Raldator.DataCore.RequestData.ProtoBuf.V2.Convensys;
using log4net;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Threading;
using System.Xml.Linq;

namespace MineNex.Helper
{
    public class ConvensysHelper
    {
        #region Laufzeitvariablen
        //Logger
        private static readonly ILog logger = LogManager.GetLogger("ConvensysHelper");

        /// <summary>
        /// Field definitions keyed by FieldId. Stays null unless the definition reply carried at
        /// least one fieldMap entry. GetTranslation falls back to the Path of an entry here when no
        /// translation exists.
        /// </summary>
        private Dictionary<String, ConvensysFieldMapEntryMessage> fieldDefinitions = null;
        /// <summary>
        /// Same shape as fieldDefinitions but filled from the kennzahlenMap part of the same reply.
        /// GetTranslation consults it second, after fieldDefinitions.
        /// </summary>
        private Dictionary<String, ConvensysFieldMapEntryMessage> kennzahlenDefinitions = null;
        /// <summary>
        /// Display names keyed by FieldId from the translation reply; null if the reply carried no
        /// translation list.
        /// </summary>
        private Dictionary<String, String> fieldNames = null;
        private String url;
        /// <summary>
        /// Null unless the proxy constructor was used; requests then keep the default proxy of
        /// WebRequest.
        /// </summary>
        private IWebProxy proxy = null;
        /// <summary>
        /// Set by InitFieldDefinitions and true only when the request and decoding finished without
        /// an exception, even if the reply held no entries.
        /// </summary>
        private bool fieldDefinitionsAvailable = false;
        private bool fieldNamesAvailable = false;
        #endregion

        #region Member
        public Dictionary<String, ConvensysFieldMapEntryMessage> FieldDefinitions
        {
            get
            {
                return fieldDefinitions;
            }
            set
            {
                fieldDefinitions = value;
            }
        }


        public Dictionary<String, ConvensysFieldMapEntryMessage> KennzahlenDefinitions
        {
            get
            {
                return kennzahlenDefinitions;
            }
            set
            {
                kennzahlenDefinitions = value;
            }
        }


        public Dictionary<String, String> FieldNames
        {
            get
            {
                return fieldNames;
            }
            set
            {
                fieldNames = value;
            }
        }

        public bool FieldDefinitionsAvailable
        {
            get
            {
                return fieldDefinitionsAvailable;
            }
        }


        public bool FieldNamesAvailable
        {
            get
            {
                return fieldNamesAvailable;
            }
        }
        #endregion

        #region Ctor
        /// <summary>
        /// Performs both network requests before returning, so construction blocks on the service.
        /// Request failures are logged and leave the dictionaries null rather than throwing.
        /// </summary>
        public ConvensysHelper(IWebProxy proxy, String url, String user, String password, String locale)
        {
            this.proxy = proxy;
            this.url = url;

            Initialize(user, password, locale);
        }


        /// <summary>
        /// Leaves proxy null, so both requests go through the default proxy.
        /// </summary>
        public ConvensysHelper(String url, String user, String password, String locale)
        {
            this.url = url;

            Initialize(user, password, locale);
        }

        #endregion

        #region Methods
        /// <summary>
        /// Definitions are loaded first, then translations. Each dictionary is only created when
        /// its part of the reply is present, so callers must expect null dictionaries after a
        /// failed or empty reply.
        /// </summary>
        private void Initialize(String user, String password, String locale)
        {
            logger.Info("Initializing ConvensysHelper with url " + this.url);

            // get list of definitions
            ConvensysFieldMapMessage cFMM = InitFieldDefinitions(user, password);
            // InitFieldDefinitions returns an empty message on failure, so these null and count
            // checks, not exceptions, decide whether the dictionaries are built.
            if (cFMM != null && cFMM.fieldMap != null && cFMM.fieldMap.Count > 0)
            {
                FieldDefinitions = new Dictionary<String, ConvensysFieldMapEntryMessage>();
                foreach (ConvensysFieldMapEntryMessage fDef in cFMM.fieldMap)
                {
                    // Dictionary.Add throws on a repeated FieldId and nothing here catches it, so
                    // a duplicate in the reply makes the constructor throw.
                    FieldDefinitions.Add(fDef.FieldId, fDef);
                }
                logger.Info("Initiaize(): " + FieldDefinitions.Count + " fielddefinitions added.");
            }
            if (cFMM != null && cFMM.kennzahlenMap != null && cFMM.kennzahlenMap.Count > 0)
            {
                KennzahlenDefinitions = new Dictionary<String, ConvensysFieldMapEntryMessage>();
                foreach (ConvensysFieldMapEntryMessage kDef in cFMM.kennzahlenMap)
                {
                    KennzahlenDefinitions.Add(kDef.FieldId, kDef);
                }
                logger.Info("Initiaize(): " + KennzahlenDefinitions.Count + " kennzahlendefinitions added.");
            }


            // get fieldTranslations
            ConvensysFieldTranslationMessage cFTM = InitFieldTranslations(user, password, locale);
            // Unlike the definitions, an empty translation list still creates an empty dictionary.
            // GetTranslation then logs a missing translation per field instead of a missing table.
            if (cFTM != null && cFTM.fieldTranslations != null)
            {
                fieldNames = new Dictionary<String, String>();
                foreach (ConvensysFieldTranslationEntryMessage fTrans in cFTM.fieldTranslations)
                {
                    fieldNames.Add(fTrans.FieldId, fTrans.FieldName);
                }
                logger.Info("Initiaize(): " + fieldNames.Count + " fieldtranslations added.");
            }
        }

        /// <summary>
        /// Unlike FieldDefinitionsAvailable, this is false when the request succeeded but returned
        /// no entries.
        /// </summary>
        public bool HasFieldDefinitions()
        {
            return FieldDefinitions != null && FieldDefinitions.Count > 0;
        }

        /// <summary>
        /// Probes a URL with a blocking request and does not depend on any instance state.
        /// </summary>
        public static bool ServerAvailable(String url)
        {
            try
            {
                HttpWebRequest convensysRequest = WebRequest.Create(url) as HttpWebRequest;
                // The timeout is in milliseconds and covers the whole GetResponse call.
                convensysRequest.Timeout = 30000;
                using (HttpWebResponse convensysResponse = convensysRequest.GetResponse() as HttpWebResponse)
                {
                    // GetResponse throws a WebException for error statuses, so this branch sees
                    // only non-error codes other than OK, for example 204.
                    if (convensysResponse.StatusCode != HttpStatusCode.OK)
                    {
                        logger.Error("ServerAvailable() : Error locating server at " + url + ", Status: " + convensysResponse.StatusCode);
                        return false;
                    }
                    return true;
                }
            }
            catch (WebException e)
            {
                // Only a failed connection counts as unavailable. Any other WebException,
                // including a timeout or an error status such as 404, returns true.
                if (e.Status.Equals(WebExceptionStatus.ConnectFailure))
                {
                    logger.Error(String.Format("ServerAvailable() : Error testing connection to web service at \"{0}\":\r\n{1}", url, e));
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                logger.Error(String.Format("ServerAvailable() : Error testing connection to server at \"{0}\":\r\n{1}", url, e));
                return false;
            }
        }

        /// <summary>
        /// Builds a field map request for WEB access and posts it to /CONVENSYS_FIELDMAP.STATIC,
        /// then decodes the protobuf reply. On any exception it returns the empty message created
        /// up front.
        /// </summary>
        private ConvensysFieldMapMessage InitFieldDefinitions(String user, String password)
        {
            logger.Info("InitFieldDefinitions() : Initializing FieldDefinitions");

            ConvensysFieldMapMessage cFMMessage = new ConvensysFieldMapMessage();

            ConvensysFieldMapRequestMessage fieldMapRequest = new ConvensysFieldMapRequestMessage();
            fieldMapRequest.header = GetRequestHeader(user, password);
            fieldMapRequest.ConvensysFieldMapAccess = ConvensysFieldMapAccess.WEB;

            // The header from GetRequestHeader leaves sourceTarget unset, so it is filled in here
            // after creation.
            fieldMapRequest.header.sourceTarget = Raldator.DataCore.RequestData.ProtoBuf.V2.SourceTargetType.CONVENSYS;

            logger.Info("InitFieldDefinitions() : Starting Request for fielddefinitions: " + this.url + "/CONVENSYS_FIELDMAP.STATIC");
            // The base url is concatenated directly, so a trailing slash in url yields "//" in the
            // request path.
            HttpWebRequest fmapRequest = (HttpWebRequest)WebRequest.Create(this.url + "/CONVENSYS_FIELDMAP.STATIC");

            fmapRequest.Method = "POST";
            if (proxy != null)
            {
                fmapRequest.Proxy = proxy;
            }

            // Serialisation happens before the try block, so an error here escapes this method and
            // the constructor.
            MemoryStream stream = new MemoryStream();
            Serializer.Serialize(stream, fieldMapRequest);
            byte[] requestData = stream.ToArray();
            try
            {
                // Any failure while sending, reading, decompressing or decoding lands in the catch
                // below.
                byte[] mResponse = ExecuteRequest(fmapRequest, requestData);
                stream.Close();
                logger.Info("InitFieldDefinitions() : Processing response for fielddefinitions.");
                cFMMessage = ProcessResponse<ConvensysFieldMapMessage>("PROTO", mResponse);

                // Reached only when ExecuteRequest and decoding both succeeded.
                fieldDefinitionsAvailable = true;
            }
            catch (Exception ex)
            {
                fieldDefinitionsAvailable = false;
                logger.Error("InitFieldDefinitions() : Error while requesting fielddefinitions using " + this.url + "/CONVENSYS_FIELDMAP.STATIC: " + ex.Message, ex);
            }

            return cFMMessage;
        }

        private ConvensysFieldTranslationMessage InitFieldTranslations(String user, String password)
        {
            return InitFieldTranslations(user, password, Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName);
        }

        /// <summary>
        /// Follows the same flow as InitFieldDefinitions against
        /// /CONVENSYS_FIELDTRANSLATIONS.STATIC, with a locale added to the request.
        /// </summary>
        private ConvensysFieldTranslationMessage InitFieldTranslations(String user, String password, String locale)
        {
            logger.Info("InitFieldTranslations() : Initializing FieldTranslations");

            ConvensysFieldTranslationMessage cFTMessage = new ConvensysFieldTranslationMessage();
            ConvensysFieldTranslationRequestMessage fieldMapRequest = new ConvensysFieldTranslationRequestMessage();
            fieldMapRequest.header = GetRequestHeader(user, password);
            fieldMapRequest.ConvensysFieldTranslationAccess = ConvensysFieldTranslationAccess.WEB;

            // A null or empty locale falls back to the two-letter code of the current thread
            // culture, for example "de" under a German culture.
            if (String.IsNullOrEmpty(locale))
            {
                locale = Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName;
            }
            fieldMapRequest.Locale = locale;

            fieldMapRequest.header.sourceTarget =
                Raldator.DataCore.RequestData.ProtoBuf.V2.SourceTargetType.CONVENSYS;

            logger.Info("InitFieldTranslations() : Starting Request for fieldtranslations: " + this.url + "/CONVENSYS_FIELDTRANSLATIONS.STATIC");
            HttpWebRequest fmapRequest = (HttpWebRequest)WebRequest.Create(this.url + "/CONVENSYS_FIELDTRANSLATIONS.STATIC");

            fmapRequest.Method = "POST";
            if (proxy != null)
            {
                fmapRequest.Proxy = proxy;
            }
            MemoryStream stream = new MemoryStream();
            Serializer.Serialize(stream, fieldMapRequest);
            byte[] requestData = stream.ToArray();
            try
            {
                byte[] mResponse = ExecuteRequest(fmapRequest, requestData);
                stream.Close();
                logger.Info("InitFieldTranslations() : Processing response for fieldtranslations.");
                cFTMessage = ProcessResponse<ConvensysFieldTranslationMessage>("PROTO", mResponse);
                fieldNamesAvailable = true;
            }
            catch (Exception ex)
            {
                fieldNamesAvailable = false;
                logger.Error(("InitFieldTranslations() : Error while requesting fieldtranslations using " + this.url + "/CONVENSYS_FIELDTRANSLATIONS.STATIC: " + ex.StackTrace));
            }

            return cFTMessage;
        }


        /// <summary>
        /// Only the PROTO format is decoded. The bytes are copied into a stream and rewound,
        /// because Deserialize reads from the current position and would otherwise start at the
        /// end.
        /// </summary>
        private static T ProcessResponse<T>(string inputFormat, byte[] input)
        {
            T result = default(T);
            switch (inputFormat)
            {
                case "PROTO":
                    MemoryStream stream = new MemoryStream();
                    stream.Write(input, 0, input.Length);
                    stream.Seek(0, SeekOrigin.Begin);
                    result = Serializer.Deserialize<T>(stream);
                    stream.Close();
                    stream.Dispose();
                    break;
                case "JSON":
                    break;
                case "XML":
                    break;
            }
            return result;
        }


        /// <summary>
        /// Creates a header that carries the credentials plus an authToken derived from the local
        /// date.
        /// </summary>
        private static Raldator.DataCore.RequestData.ProtoBuf.V2.RequestHeaderMessage GetRequestHeader(String user, String password)
        {
            Raldator.DataCore.RequestData.ProtoBuf.V2.RequestHeaderMessage header = new Raldator.DataCore.RequestData.ProtoBuf.V2.RequestHeaderMessage();
            header.password = password;
            header.user = user;

            // Die auftrennung des Auth-Tokens in soll nur eine scheinbare Sicherheit vortäuschen,
            // das spätere zusammenrechnen sollte beim Analysten ein Dejavu auslösen.


            long h = 328;
            // Uses local time, so the token changes with the local day and month.
            DateTime jetztd = System.DateTime.Now;

            // h ends as 428 minus day minus month; with Day + Month = 18, h = 410.
            h = h - (jetztd.Day) - (jetztd.Month);
            h += 100;

            // Each half XORs h with a fixed value. For h = 410 this gives r1 = 477 and r2 = 460,
            // so the token is "477.460".
            long r1 = 71 ^ h;
            long r2 = 86 ^ h;

            string hs = r1 + "." + r2;
            header.authToken = hs;

            return header;
        }

        /// <summary>
        /// Sends postData, reads the whole reply into memory and returns it decompressed according
        /// to the Content-Encoding of the response.
        /// </summary>
        private static byte[] ExecuteRequest(HttpWebRequest request, byte[] postData)
        {
            // Because gzip and deflate are advertised by hand, the reply may arrive compressed.
            // HttpWebRequest does not decompress it unless AutomaticDecompression is set, so the
            // decoding below is done manually.
            request.Headers.Add(HttpRequestHeader.AcceptEncoding, "gzip, deflate");

            // With postData, the method is forced to POST. Without it, only ContentLength is set
            // to zero, and the method the caller chose is kept.
            if (postData != null)
            {
                request.ContentLength = postData.Length;
                request.ContentType = "text/xml";
                request.Method = "POST";
                Stream stream = request.GetRequestStream();
                stream.Write(postData, 0, postData.Length);
                stream.Flush();
                stream.Close();
            }
            else
            {
                request.ContentLength = 0;
            }
            // Throws WebException on connection failure or an error status; the callers in this
            // class catch and log it.
            HttpWebResponse httpResponse = (HttpWebResponse)request.GetResponse();
            ////gzip reading
            int count = 0;

            byte[] tmpBuffer = new byte[1024];
            Stream responseStream = httpResponse.GetResponseStream();

            MemoryStream msBuffer = new MemoryStream();
            // Copies the raw body in 1024-byte chunks until Read returns 0, so the whole response
            // is buffered before decompression starts.
            while ((count = responseStream.Read(tmpBuffer, 0, tmpBuffer.Length)) > 0)
            {
                msBuffer.Write(tmpBuffer, 0, count);
            }
            responseStream.Close();
            long bufferLength = msBuffer.Length;
            // Rewinds the buffer so the decoder, or the plain copy, reads from the first byte.
            msBuffer.Seek(0, SeekOrigin.Begin);
            MemoryStream msResponse = new MemoryStream();

            byte[] dBuffer = new byte[1024];

            Stream dZStream = null;
            // content encoding auswerten und den richtigen Decoder zur Konvertierung nehmen
            if (httpResponse.ContentEncoding.Contains("gzip"))
            {
                dZStream = new GZipStream(msBuffer, CompressionMode.Decompress);
            }
            else if (httpResponse.ContentEncoding.Contains("deflate"))
            {
                dZStream = new DeflateStream(msBuffer, CompressionMode.Decompress);
            }
            else
            {
                dZStream = msBuffer;
            }

            while ((count = dZStream.Read(dBuffer, 0, dBuffer.Length)) > 0)
            {
                msResponse.Write(dBuffer, 0, count);
            }

            // ToArray copies only the written bytes, so the result length equals the decoded body
            // size.
            return msResponse.ToArray();
        }
        #endregion

        #region Convert-Methoden

        /// <summary>
        /// Gibt die übersetzung zu einem fieldId zurück.
        /// Falls keine Übersetzung gefunden wurde wird der Pfad aus den Definitionen zurückgegeben, sonst ein leerer String.
        /// </summary>
        /// <param name="fieldId"></param>
        /// <returns></returns>
        public String GetTranslation(string fieldId)
        {
            bool returnPath = false;


            if (fieldNames == null)
            {
                logger.Error("GetTranslation() : no fieldtranslations defined, translation could not be send for fieldId '" + fieldId + "' ... trying to return path ...");
                returnPath = true;
            }
            else if (!fieldNames.ContainsKey(fieldId))
            {
                logger.Error("GetTranslation() : missing translation for fieldId '" + fieldId + "' , translation could not be send ... trying to return path ... ");
                returnPath = true;

            }
            else
            {
                return fieldNames[fieldId];
            }

            if (returnPath)
            {
                if (fieldDefinitions != null && fieldDefinitions.ContainsKey(fieldId))
                {
                    return fieldDefinitions[fieldId].Path;
                }
                else if (kennzahlenDefinitions != null && kennzahlenDefinitions.ContainsKey(fieldId))
                {
                    return kennzahlenDefinitions[fieldId].Path;
                }
                else
                {
                    logger.Error("GetTranslation() : Path could not be found in fieldDefinitions or kennzahlenDefinitions. Empty value will be returned.");
                }

                return "";
            }

            return "";
        }

        private String GetFieldName(XElement element)
        {
            String outValue = "";
            XAttribute attrib = element.Attribute("path");
            if (attrib != null)
            {
                if (attrib.Value.IndexOf("/") != -1)
                {
                    outValue = attrib.Value.Substring(0, attrib.Value.IndexOf("/"));
                }
                else
                {
                    outValue = attrib.Value;
                }
            }

            return outValue;
        }

        /// <summary>
        /// Prüft ob ein element ein bestimmtes Attribut hat und ob dieses nicht leer ist.
        /// </summary>
        /// <param name="element"></param>
        /// <param name="attribute"></param>
        /// <returns></returns>
        public bool IsAttributeValid(XElement element, String attribute)
        {
            // Only a null or empty value is rejected, so a whitespace-only value counts as valid.
            return element.Attribute(attribute) == null ? false : !String.IsNullOrEmpty(element.Attribute(attribute).Value);
        }

        public String GetYearValue(XElement element, ConvensysFieldMapEntryMessage fDef)
        {
            return GetYearVal(element, fDef, "yr");
        }


        public String GetYearNValue(XElement element, ConvensysFieldMapEntryMessage fDef)
        {
            return GetYearVal(element, fDef, "yrn");
        }

        /// <summary>
        /// Builds CONVENSYS_&lt;FieldId&gt;_&lt;year
        /// attribute&gt;[_YRN]#&lt;ValueType&gt;#&lt;value&gt;. For example, FieldId F, year value
        /// Y, yrType "yrn", a ValueType named T and value v give "CONVENSYS_F_Y_YRN#T#v". The
        /// result is empty when the year attribute is missing or the value attribute is empty.
        /// </summary>
        public String GetYearVal(XElement element, ConvensysFieldMapEntryMessage fDef, String yrType)
        {
            String outValue = "";
            try
            {
                if (element.Attribute(yrType) != null && IsAttributeValid(element, fDef.ValueAttribute))
                {
                    outValue += ConvensysConstants.KEY_CONVENSYS + fDef.FieldId + "_" + element.Attribute(yrType).Value;
                    if ("yrn".Equals(yrType))
                    {
                        outValue += "_YRN";
                    }
                    outValue += "#" + fDef.ValueType.ToString() + "#";
                    outValue += element.Attribute(fDef.ValueAttribute).Value;
                }
            }
            catch { }
            return outValue;
        }


        /// <summary>
        /// Diese Methode gibt einen einfachen Wert zurück.
        /// 
        /// Intern wird dabei geprüft ob ein entsprechendes Attribut vorhanden ist.
        /// </summary>
        /// <param name="element"></param>
        /// <param name="fDef"></param>
        /// <returns></returns>
        public String GetSimpleValue(XElement element, ConvensysFieldMapEntryMessage fDef)
        {


            String outValue = "";

            // Exactly one filter enables filtering. No filter, or several filters, take the else
            // branch and emit the element text unconditionally.
            if (fDef.Filters != null && fDef.Filters.Count() == 1)
            {
                // FilterValue lists alternatives separated by '|', compared ignoring case; for
                // example, "A|B" matches a value of "b".
                string[] filters = fDef.Filters[0].FilterValue.Split('|');
                XAttribute attrib = null;

                if (!String.IsNullOrEmpty(fDef.Filters[0].Attribute))
                {
                    attrib = element.Attribute(fDef.Filters[0].Attribute);
                }


                // An attribute filter tests the named attribute; any other FilterType tests the
                // element's own text.
                if (fDef.Filters[0].FilterType.Equals("attribute", StringComparison.InvariantCultureIgnoreCase))
                {
                    // A missing filter attribute means no match and an empty result.
                    if (attrib != null)
                    {
                        foreach (String f in filters)
                        {
                            // Prüft ob der gesetzte Filter mit dem gewünschten Filter übereinstimmt.
                            if (attrib.Value.Equals(f, StringComparison.InvariantCultureIgnoreCase))
                            {
                                outValue = ConvensysConstants.KEY_CONVENSYS + fDef.FieldId + "#" + fDef.ValueType.ToString() + "#" + element.Value;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // There is no break here, so every matching alternative rewrites outValue, but
                    // each rewrite produces the same string.
                    foreach (String f in filters)
                    {
                        // Prüft ob der gesetzte Filter mit dem gewünschten Filter übereinstimmt.
                        if (element.Value.Equals(f, StringComparison.InvariantCultureIgnoreCase))
                        {
                            // In this branch the value comes from ValueAttribute when one is
                            // named. If the element lacks that attribute, reading Value throws
                            // NullReferenceException.
                            if (!String.IsNullOrEmpty(fDef.ValueAttribute))
                            {
                                outValue = ConvensysConstants.KEY_CONVENSYS + fDef.FieldId + "#" + fDef.ValueType.ToString() + "#" + element.Attribute(fDef.ValueAttribute).Value;
                            }
                            else
                            {
                                outValue = ConvensysConstants.KEY_CONVENSYS + fDef.FieldId + "#" + fDef.ValueType.ToString() + "#" + element.Value;
                            }
                        }
                    }
                }
            }
            else
            {
                outValue = ConvensysConstants.KEY_CONVENSYS + fDef.FieldId + "#" + fDef.ValueType.ToString() + "#" + element.Value;
            }


            return outValue;
        }

        /// <summary>
        /// Prüft ob ein element einen von evtl. mehreren angegebenen Filtern entspricht.
        /// 
        /// Wurde kein Filter angegeben wird false zurückgegeben.
        /// 
        /// </summary>
        /// <param name="element"></param>
        /// <param name="fDef"></param>
        /// <returns></returns>
        private Boolean ElementMatchesFilter(XElement element, ConvensysFieldMapEntryMessage fDef)
        {
            Boolean outValue = false;
            if (fDef.Filters != null && fDef.Filters.Count() == 1)
            {
                string[] filters = fDef.Filters[0].FilterValue.Split('|');
                XAttribute attrib = null;

                if (!String.IsNullOrEmpty(fDef.Filters[0].Attribute))
                {
                    attrib = element.Attribute(fDef.Filters[0].Attribute);
                }


                // Uses the same matching as GetSimpleValue without building a value;
                // ValueAttribute has no effect on the result.
                if (fDef.Filters[0].FilterType.Equals("attribute", StringComparison.InvariantCultureIgnoreCase))
                {
                    if (attrib != null)
                    {
                        foreach (String f in filters)
                        {
                            // Prüft ob der gesetzte Filter mit dem gewünschten Filter übereinstimmt.
                            if (attrib.Value.Equals(f, StringComparison.InvariantCultureIgnoreCase))
                            {
                                outValue = true;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    foreach (String f in filters)
                    {
                        // Prüft ob der gesetzte Filter mit dem gewünschten Filter übereinstimmt.
                        if (element.Value.Equals(f, StringComparison.InvariantCultureIgnoreCase))
                        {
                            if (!String.IsNullOrEmpty(fDef.ValueAttribute))
                            {
                                outValue = true;
                            }
                            else
                            {
                                outValue = true;
                            }
                        }
                    }
                }
            }

            return outValue;
        }


        /// <summary>
        /// Produces one string per sub-definition in fDef.SubElements that matched at least one
        /// child. Each string is a header CONVENSYS_&lt;FieldId&gt;[_&lt;yr&gt;]#&lt;type&gt;#
        /// followed by the collected child values. Every child element is tested against every
        /// sub-definition.
        /// </summary>
        public List<String> GetListValues(XElement element, ConvensysFieldMapEntryMessage fDef)
        {
            List<String> outValue = new List<String>();
            String outValueHeader = "";
            String outValueData = "";
            int count = 0;

            //wenn die Elemente kein Value und keinen Attribut-Wert hat, werden diese übersprungen

            if (element.Elements() != null)
            {
                foreach (ConvensysFieldMapEntryMessage subFDef in fDef.SubElements)
                {

                    #region Filter
                    foreach (XElement subElement in element.Elements())
                    {
                        Boolean matchesFilter = true;
                        // Sub-definitions without exactly one filter accept every child.
                        if (subFDef.Filters != null && subFDef.Filters.Count() == 1)
                        {
                            matchesFilter = ElementMatchesFilter(subElement, subFDef);
                        }

                        if (matchesFilter)
                        {
                            // For YEAR sub-definitions the yr attribute is read from the parent
                            // element, not the child. If it is missing, the header keeps its
                            // previous value, which is empty on first use.
                            if (ElementType.YEAR.Equals(subFDef.Type))
                            {
                                if (IsAttributeValid(element, "yr"))
                                {
                                    outValueHeader = ConvensysConstants.KEY_CONVENSYS + fDef.FieldId + "_" + element.Attribute("yr").Value + "#" + fDef.Type.ToString() + "#";
                                }
                            }
                            else
                            {
                                // Concat forces the STRING marker in the header and space
                                // separators in the data.
                                if (!fDef.Concat)
                                {
                                    outValueHeader = ConvensysConstants.KEY_CONVENSYS + fDef.FieldId + "#" + fDef.Type.ToString() + "#";
                                }
                                else
                                {
                                    outValueHeader = ConvensysConstants.KEY_CONVENSYS + fDef.FieldId + "#STRING#";
                                }
                            }

                            String value = "";
                            // STRING sub-definitions take the child text as is.
                            if (ElementType.STRING.Equals(subFDef.Type))
                            {
                                if (!String.IsNullOrEmpty(subElement.Value))
                                {
                                    value = subElement.Value;
                                }
                                else
                                {
                                    value = "";
                                }
                            }
                            else if (!String.IsNullOrEmpty(subElement.Value))
                            {
                                value = subElement.Value;
                                if (subFDef.Attributes != null && subFDef.Attributes.Count() > 0 && subElement.Attribute(subFDef.Attributes[0].AttributeName) != null && !String.IsNullOrEmpty(subElement.Attribute(subFDef.Attributes[0].AttributeName).Value))
                                {
                                    value += "~" + subElement.Attribute(subFDef.Attributes[0].AttributeName).Value;
                                }
                            }
                            else if (ElementType.ENUMERATION.Equals(subFDef.Type))
                            {
                                value = GetAttributeValues(subElement, subFDef);
                            }

                            // Empty values are skipped entirely, so they add neither data nor a
                            // separator.
                            if (!String.IsNullOrEmpty(value))
                            {
                                outValueData += value;
                                if (!fDef.Concat)
                                {
                                    // count is never reset between sub-definitions, so separators
                                    // depend on the values already emitted. With three children
                                    // all matching one sub-definition, count goes 0, 1, 2, each
                                    // below 3, giving "a|b|c|". Once count reaches the child
                                    // count, later values get a space instead.
                                    if (count++ < element.Elements().Count())
                                    {
                                        outValueData += "|";
                                    }
                                    else
                                    {
                                        outValueData += " ";
                                    }
                                }
                                else
                                {
                                    outValueData += " ";
                                }
                                value = "";
                            }
                        }
                    }
                    #endregion

                    if (!String.IsNullOrEmpty(outValueData))
                    {
                        outValue.Add(outValueHeader + outValueData);
                    }
                    // Only the data is reset per sub-definition; the header and count carry over.
                    outValueData = "";
                }
            }

            return outValue;
        }

        /// <summary>
        /// Requires element to carry yr and fDef.SubElements to be non-empty, otherwise the call
        /// throws. The last Path segment of the first sub-definition names the grandchildren to
        /// read under each 'file' child; for example, Path "a/b/name" selects file/name.
        /// </summary>
        public String GetDownloadValues(XElement element, ConvensysFieldMapEntryMessage fDef)
        {
            String outValue = "";
            String outValueAppend = ConvensysConstants.KEY_CONVENSYS + fDef.FieldId + "_" + element.Attribute("yr").Value + "#" + fDef.Type.ToString() + "#";

            String[] tPath = fDef.SubElements[0].Path.Split('/');

            String attributes = "";
            foreach (XElement e in element.Elements("file").Elements(tPath.ElementAt(tPath.Count() - 1)))
            {
                // Attributes are read from the enclosing file element using fDef's own attribute
                // list, not the sub-definition's. A file element without them drops its entries.
                attributes = GetAttributeValues(e.Parent, fDef);
                if (!String.IsNullOrEmpty(attributes))
                {
                    // Each qualifying entry adds value~attributes|, so the result ends with '|'.
                    outValue += e.Value + "~" + attributes + "|";
                }
            }
            if (!String.IsNullOrEmpty(outValue))
            {
                return ConvensysConstants.KEY_CONVENSYS + fDef.FieldId + "_" + element.Attribute("yr").Value + "#" + fDef.Type.ToString() + "#" + outValue;
            }
            else
            {
                // Empty when no file entry qualified.
                return "";
            }
        }

        /// <summary>
        /// Joins with '~' the trimmed values of the fDef.Attributes found on element. An attribute
        /// is kept only if it has no Filter or its value equals the Filter, ignoring case.
        /// </summary>
        public String GetAttributeValues(XElement element, ConvensysFieldMapEntryMessage fDef)
        {
            String attribValue = "";
            int count = 1;

            try
            {
                if (fDef.Attributes != null)
                {
                    foreach (ElemAttribute attrib in fDef.Attributes)
                    {
                        if (element.Attribute(attrib.AttributeName) != null && !String.IsNullOrEmpty(element.Attribute(attrib.AttributeName).Value.Trim()))
                        {
                            String attribData = Convert.ToString(element.Attribute(attrib.AttributeName).Value.Trim());
                            if (String.IsNullOrEmpty(attrib.Filter) || attribData.Equals(attrib.Filter, StringComparison.InvariantCultureIgnoreCase))
                            {
                                attribValue += attribData;
                                // count compares values appended so far against the full list
                                // size, so a trailing '~' remains when later attributes are
                                // absent. With attributes a and b and only a present, the result
                                // is "va~".
                                if (count < fDef.Attributes.Count())
                                {
                                    attribValue += "~";
                                    ++count;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                logger.Error("GetAttributeValues() : Error while getting attribute value in element '" + element.Name.ToString() + ". " + element.ToString() + ": " + e.Message);
            }

            return attribValue;
        }

        /// <summary>
        /// Liest das yr-, month- und dayofmonth-Attribut aus einem Element.
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public DateTime GetDate(XElement element)
        {
            // All three attributes are parsed with the current culture's integer rules. A missing
            // attribute, a non-number or an impossible date such as month 13 is rethrown as
            // PridanorHelperException with the original message.
            try
            {
                return new System.DateTime(Int32.Parse(element.Attribute("yr").Value),
                    Int32.Parse(element.Attribute("month").Value),
                    Int32.Parse(element.Attribute("dayofmonth").Value));
            }
            catch (Exception e)
            {
                throw new PridanorHelperException("GetDate() : Invalid date in element '" + element.Name.ToString() + ". " + element.ToString() + ": " + e.Message);
            }
        }


        /// <summary>
        ///  Gibt den Quartalswert eines Elements zurück.
        ///  Das yr-Attribut wird aus dem Elternelement gelesen, die Nummer aus dem nr-Attribut.
        /// </summary>
        /// <param name="element"></param>
        /// <param name="fDef"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public String GetQuartalValue(XElement element, ConvensysFieldMapEntryMessage fDef, String key)
        {
            // Output is CONVENSYS_<FieldId>_<parent yr>_<key><nr>#<ValueType>#<value>, with every
            // part trimmed. For example, FieldId F, yr Y, key "Q", nr 2, a ValueType named T and
            // value v give "CONVENSYS_F_Y_Q2#T#v".
            String outValue = "";
            if (element.Parent != null && IsAttributeValid(element.Parent, "yr"))
            {
                if (element.Attribute("nr") != null)
                {
                    // An empty or missing value attribute yields an empty string rather than an
                    // exception, unlike a missing yr or nr.
                    if (IsAttributeValid(element, fDef.ValueAttribute))
                    {
                        outValue += ConvensysConstants.KEY_CONVENSYS + fDef.FieldId + "_" + element.Parent.Attribute("yr").Value.Trim() + "_";
                        outValue += key + element.Attribute("nr").Value.Trim() + "#" + fDef.ValueType.ToString() + "#";
                        outValue += element.Attribute(fDef.ValueAttribute).Value.Trim();
                    }
                }
                else
                {
                    throw new PridanorHelperException("GetQuartalValue() : Missing 'nr' attribute in element '" + fDef.Path + "'. " + element.ToString());
                }
            }
            else
            {
                throw new PridanorHelperException("GetQuartalValue() : Missing 'yr' attribute in parent for element '" + fDef.Path + "'. " + element.ToString());
            }

            return outValue;
        }

        /// <summary>
        /// Emits CONVENSYS_&lt;FieldId&gt;#[&lt;attributes&gt;_]&lt;text&gt; with no type marker.
        /// For example, FieldId F, attributes joined as "x~y" and text t give "CONVENSYS_F#x~y_t".
        /// </summary>
        public String GetElementValue(XElement element, ConvensysFieldMapEntryMessage fDef)
        {
            String outValue = "";


            // An ENUMERATION element with empty text yields an empty string.
            if (fDef.Type.Equals(ElementType.ENUMERATION) && String.IsNullOrEmpty(element.Value))
            {
                return "";
            }


            if (!String.IsNullOrEmpty(element.Value))
            {
                String attributeValue = GetAttributeValues(element, fDef);
                outValue += ConvensysConstants.KEY_CONVENSYS + fDef.FieldId + "#" + attributeValue;
                if (!String.IsNullOrEmpty(attributeValue))
                {
                    outValue += "_";
                }
                outValue += element.Value;
            }
            else if (!"".Equals(fDef.ValueAttribute))
            {
                if (!fDef.Type.Equals(ElementType.ENUMERATION))
                {
                    throw new PridanorHelperException("GetElementValue() : Missing value for element '" + fDef.Path + "'. " + element.ToString());
                }
            }


            return outValue;
        }
        #endregion

    }
}
