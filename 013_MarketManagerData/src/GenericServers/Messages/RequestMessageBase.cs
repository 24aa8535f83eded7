using System;
using System.Collections.Generic;
using System.IO;
using GALSATO.MarketServer.Core;

namespace MarketManager.Data.GenericServers.Messages
{
    /// <summary>
    ///  Base class for generic requests messages to generic datafeed servers.
    /// 
    /// In the attribute request the request message is written into a dictionary. When the request 
    /// is finished it is MarketTalk encoded and send to the subscriber. In order to obtain one unique identifier 
    /// with a feed server module the combination of serviceName\marketserverUniqueSessionID is used. This combination 
    /// acts as the uniqueRequestId.
    /// </summary>
    public abstract class RequestMessageBase
    {
        #region Construction

        /// <summary>
        /// The session id is fetched once here. Every request built from this object therefore
        /// shares one UniqueRequestId unless the setter changes it.
        /// </summary>
        protected RequestMessageBase(string serviceName, string userId)
        {
            this.serviceName = serviceName;
            this.userId = userId;

            marketServerUniqueSessionId = MarketServerCore.GetUniqueSessionID();
        }

        #endregion Construction

        /// <summary>
        /// Additional exchange fields e.g. UserId
        /// 
        /// Fieldname (e.g. '4') and content value.
        /// </summary>
        private Dictionary<string, string> requestFields = new Dictionary<string, string>();

        private string userId;
        public string UserId
        {
            get { return userId; }
        }

        private string serviceName;
        public string ServiceName
        {
            get { return serviceName; }
        }

        #region UserData

        /// <summary>
        /// UserData information is sent to the feed server
        /// 
        /// Not specified yet
        /// </summary>
        private string userData = String.Empty;

        public string UserData
        {
            get
            {
                return userData;
            }
            set
            {
                userData = value;
            }
        }
        #endregion UserData

        #region MarketServerUniqueSessionId

        private string marketServerUniqueSessionId;

        public string MarketServerUniqueSessionId
        {
            get { return marketServerUniqueSessionId; }
            // Changing this also changes UniqueRequestId, which is derived from it.
            set { marketServerUniqueSessionId = value; }
        }
        #endregion MarketServerUniqueSessionId

        #region UniqueRequestId
        public virtual string UniqueRequestId
        {
            get { return this.serviceName + "\\" + this.marketServerUniqueSessionId; }
        }
        #endregion UniqueRequestId

        /// <summary>
        /// Query for data service
        /// 
        /// Serialized requestFields
        /// </summary>
        public string Query
        {
            get
            {
                return this.Serialize();
            }
        }

        /// <summary>
        /// Add an additional header to the exchange data can be send additional to the generic messge data
        /// 
        /// The header are key/value pairs
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public bool AddHeader(uint key, string value)
        {
            bool result = false;

            // Keys are stored as decimal text. For example, key 0 becomes "0".
            string keyString = key.ToString();

            if (!this.requestFields.ContainsKey(keyString))
            {
                this.requestFields.Add(keyString, value);
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Serializes all key/value pairs to a memory stream an returns the result as a String
        /// </summary>
        /// <returns>Stream as string</returns>
        private string Serialize()
        {
            MemoryStream sendStream = new MemoryStream(512);
            BinaryWriter writer = new BinaryWriter(sendStream);

            // Each string is written by BinaryWriter with a 7-bit encoded length prefix and UTF-8
            // bytes. The pair order follows the dictionary's enumeration order.
            foreach (string key in this.requestFields.Keys)
            {
                string value = this.requestFields[key];
                writer.Write(key);
                writer.Write(value);
            }
            writer.Flush();

            // ToArray copies only the written bytes, not the 512-byte capacity.
            string serializedRequest = Convert.ToBase64String(sendStream.ToArray());
            sendStream.Close();

            return serializedRequest;
        }

    }

}
