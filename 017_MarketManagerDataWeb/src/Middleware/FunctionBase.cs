/*
 * Base of every middleware function. Subclasses supply the URL, the function name, the request
 * bytes and the response parsing, and share XML serialization and header creation from here.
 * ErrorCode and ErrorMessage carry the outcome: 99 marks a local exception, and 0 means no error
 * has been recorded.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Xml.Serialization;
using Galsato.Middleware.Common.Auth;
using Galsato.Middleware.Common.DataModel.BaseUtil.BaseClasses;

namespace MarketManager.Data.Web.Middleware
{
    public abstract class FunctionBase
    {
        protected abstract string FunctionName { get; }
        public abstract string BaseUrl { get; }
        public abstract string Address { get; }
        public abstract byte[] RequestBlock { get; }
        public abstract byte[] Response { get; set; }
        
        public string UserName { get; set; }
        public string Password { get; set; }
        public string SubPath
        {
            get
            {
                // For example, a BaseUrl whose path is /mw/bank?x=1 yields /mw/bank?x=1, query
                // included. A relative or malformed BaseUrl throws UriFormatException.
                return new Uri(BaseUrl).PathAndQuery;
            }
        }

        public int ErrorCode { get; protected internal set; }
        public string ErrorMessage { get; protected internal set; }

        protected Header CreateHeader()
        {
            Header header = new Header();

            // The token is generated from UserName and from the path plus function name, such as
            // /mw/bank/CREATE_WATCHLIST_WITH_POSITION, so UserName must be set before RequestBlock
            // is read.
            header.AuthToken = AuthTokenGenerator.Generate(UserName, SubPath + FunctionName);
            header.User = UserName;
            header.Password = Password;
            header.Source = "";

            return header;
        }

        protected byte[] Serialize<T>(T obj)
		{
            byte[] result = null;
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            using (var memoryStream = new MemoryStream())
            {
                serializer.Serialize(memoryStream, obj);
                result = new byte[memoryStream.Length];
                // Rewinds before copying the bytes out, because serializing leaves the position at
                // the end of the stream.
                memoryStream.Position = 0;
                memoryStream.Read(result, 0, (int)memoryStream.Length);
            }

            return result;
		}


        protected T Deserialize<T>(byte[] bytes)
		{
			T obj;

            XmlSerializer deserializer = new XmlSerializer(typeof(T));
            using (var memoryStream = new MemoryStream(bytes))
            {
                obj = (T)deserializer.Deserialize(memoryStream);
            }

            return obj;
		}

        protected Boolean HasError(MarketServerRRError error)
		{
			// A null error, or an ErrorCode of 0 or below, counts as no error; an ErrorCode of 5,
			// for example, counts as an error.
			return(error != null && error.ErrorCode > 0);
		}
    }
}
