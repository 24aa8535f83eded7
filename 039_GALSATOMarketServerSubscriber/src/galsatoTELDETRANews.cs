/*
 * Parses one news item from an XML string into flat string fields. The string constructor reads
 * fixed paths under "element" and copies the text fields. It splits the date into a short date and
 * a long time, maps priority to NORMAL or HIGH, and joins each symbol list into an upper-case,
 * comma-separated string. Valid becomes true only after every field has been read. A missing or
 * empty newsid returns early with Valid false and Error still "OK". Any exception is caught and
 * its message is stored in Error.
 */
using System;
using System.Xml;

namespace GALSATO.MarketServer.Subscriber {

	public class galsatoTELDETRANews {
		//----------------------------------------------------------------------
		// Class : galsatoTELDETRANews
		// This class encapsulates dereferenced TELDETRA news items
		//----------------------------------------------------------------------
		public string	Headline	= "";
		public string	Priority	= "";
		public string	Story		= "";
		public string Symbols   = "";
		public string Topics    = "";

		public string WPKNS       = "";
		public string Selectors   = "";
		public string ISINS       = "";

		public string NewsID		= "";
		public string Datestamp		= "";
		public string Timestamp		= "";
		public string Language		= "";
		public string Provider		= "";

		public bool   Valid       = false;

		public string Error       = "OK";

		public galsatoTELDETRANews() {
			Valid        = false;
		}

		public galsatoTELDETRANews(string strNews) {
			try {
				XmlDocument xDoc = new XmlDocument();
				// Clearing the resolver stops external resources from being resolved while the
				// string is parsed.
				xDoc.XmlResolver = null;
				// Setting InnerXml parses the string, and malformed XML throws into the catch
				// below.
				xDoc.InnerXml = strNews;

				XmlNode xNewsID		= xDoc.SelectSingleNode("//element/newsid");
				XmlNode xDate		= xDoc.SelectSingleNode("//element/date");
				XmlNode xHeadline	= xDoc.SelectSingleNode("//element/headline");
				XmlNode xPriority	= xDoc.SelectSingleNode("//element/priority");
				XmlNode xStory		= xDoc.SelectSingleNode("//element/text");
				XmlNode xLanguage	= xDoc.SelectSingleNode("//element/language");
				XmlNode xProvider	= xDoc.SelectSingleNode("//element/provider");
				XmlNodeList xSymbols	= xDoc.SelectNodes("//element/vwdsymbols/symbol");
				XmlNodeList xWPKNS  = xDoc.SelectNodes("//element/wkns/symbol");
				XmlNodeList xSelectors  = xDoc.SelectNodes("//element/selectors/symbol");
				XmlNodeList xISINS  = xDoc.SelectNodes("//element/isins/symbol");

				XmlNodeList xTopics = xDoc.SelectNodes("//element/topics/symbol");

				if (xNewsID != null) {
					NewsID = xNewsID.InnerText;
				}

				// Without an id the item stays invalid, and the remaining fields keep their empty
				// defaults.
				if (NewsID == "") {
					return;
				}

				if (xDate != null) {
					// DateTime.Parse uses the current culture. An unreadable date throws, which
					// marks the whole item invalid even though NewsID is already set.
					DateTime dt	= DateTime.Parse(xDate.InnerText);
					Datestamp	= dt.ToShortDateString();
					Timestamp	= dt.ToLongTimeString();
				}

				if (xPriority != null) {
					// Only the exact text "0" counts as normal; "1", "" or " 0" all give HIGH.
					if (xPriority.InnerText == "0") {
						Priority = "NORMAL";
					} else {
						Priority = "HIGH";
					}
				}

				if (xHeadline != null) { Headline = xHeadline.InnerText; }
			
				if (xStory != null) { Story = xStory.InnerText; }
		
				if (xLanguage != null) { Language = xLanguage.InnerText; }
				
				if (xProvider != null) { this.Provider = xProvider.InnerText; }
				
				// SelectNodes returns a list that may be empty, and an empty list leaves Symbols
				// as "".
				if (xSymbols != null) {
					foreach (XmlNode xSymbol in xSymbols) {
						if (xSymbol.InnerText != "") {
							Symbols += xSymbol.InnerText.ToUpper() + ",";
						}
					}
					// Symbols "bmw", "" and "sap" build "BMW,SAP,", which trims to "BMW,SAP";
					// trailing spaces are removed along with the comma.
					Symbols = Symbols.TrimEnd(new char[] {',',' '});
				}

				if (xTopics != null) {
					foreach (XmlNode xTopic in xTopics) {
						if (xTopic.InnerText != "") {
							Topics += xTopic.InnerText.ToUpper() + ",";
						}
					}
					Topics = Topics.TrimEnd(new char[] {',',' '});
				}

				if (xWPKNS != null) {
					foreach (XmlNode xWPKN in xWPKNS) {
						if (xWPKN.InnerText != "") {
							WPKNS += xWPKN.InnerText.ToUpper() + ",";
						}
					}
					WPKNS = WPKNS.TrimEnd(new char[] {',',' '});
				}

				if (xSelectors != null) {
					foreach (XmlNode xSelector in xSelectors) {
						if (xSelector.InnerText != "") {
							Selectors += xSelector.InnerText.ToUpper() + ",";
						}
					}
					Selectors = Selectors.TrimEnd(new char[] {',',' '});
				}

				if (xISINS != null) {
					foreach (XmlNode xISIN in xISINS) {
						if (xISIN.InnerText != "") {
							ISINS += xISIN.InnerText.ToUpper() + ",";
						}
					}
					ISINS = ISINS.TrimEnd(new char[] {',',' '});
				}

				// Set only after every field has been read, so a throw anywhere above leaves Valid
				// false.
				Valid = true;

			} catch (System.Exception e) {
				// Fields read before the exception keep their values, so callers must check Valid
				// rather than the fields themselves.
				Valid   = false;
				Error   = e.Message;
			}
		} // End of galsatoTELDETRANews
	} // End of galsatoTELDETRANews class
} // End of namespace GALSATO.MarketServer
