/*
 * Holds one HTTP response as a status code, error text and raw body bytes. ToString renders all
 * three as a multi-line text dump.
 */
using System.Net;
using System.Text;

namespace Raldator.DataCore.RequestServer.Core
{
    /// <summary>
    /// Represent a HTTP response result.
    /// </summary>
    public class HttpClientResult
    {
        /// <summary>
        /// Http status
        /// </summary>
        public HttpStatusCode StatusCode { get; set; }

        /// <summary>
        /// Error text
        /// </summary>
        public string ErrorText { get; set; }

        /// <summary>
        /// Response data
        /// </summary>
        public byte[] Data { get; set; }

        /// <see cref="object.ToString()"/>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();

            builder.AppendLine("HTTP call result: ");
            builder.AppendLine("HttpStatusCode: " + StatusCode);
            builder.AppendLine("ErrorText: " + ErrorText);

            builder.AppendLine("Response data(UTF-8): ");
            builder.AppendLine("***** START *****");
            // The body is decoded as UTF-8 regardless of its real encoding, so binary data appears
            // as replacement characters. A null body prints an empty line between the markers.
            builder.AppendLine(Data != null ? Encoding.UTF8.GetString(Data) : string.Empty);
            builder.AppendLine("***** END *****");

            return builder.ToString();
        }
    }
}
