/*
 * Holds one proxy setting as a mutable value type and converts it to and from a single delimited
 * string. ToString joins nine fields in a fixed order, and FromString reads them back by position,
 * so the two must change together. EnsurePasswordEncryption scrambles Pass once through TextUtil
 * and records this in PassEncrypted, so the scrambling is never applied twice. Because this is a
 * struct, a method called on a copy changes only that copy.
 */
using System;

namespace MarketManager.Core.Web
{
   /// <summary>
   /// A data structure for WebProxy definition data.
   /// </summary>
   public struct WebProxyDefinition
   {
      /// <summary>
      /// The type of proxy definition.
      /// </summary>
      public ProxyType Type;

      /// <summary>
      /// The complete URL of the PacProcessor, for example <i>http://somedomain/proxy.pac</i>.
      /// </summary>
      public string Url;

      /// <summary>
      /// The port to use for the proxy.
      /// </summary>
      public int Port;

      /// <summary>
      /// A boolean indicating whether or not the proxy can be bypassed.
      /// </summary>
      public bool BypassLocal;

      /// <summary>
      /// The type of authentication to use for the proxy.
      /// </summary>
      public AuthenticationType Authentication;

      /// <summary>
      /// The username required to access the proxy server.
      /// </summary>
      public string User;

      /// <summary>
      /// The password required to access the proxy server.
      /// </summary>
      public string Pass;

      /// <summary>
      /// A boolean indicating whether or not the stored password is encrypted.
      /// </summary>
      public bool PassEncrypted;

      /// <summary>
      /// The domain to use for NTLM authentication.
      /// </summary>
      public string Domain;

      /// <summary>
      /// Encrypt the password. 
      /// Set PassEncrypted to true if the password was not empty before.
      /// </summary>
      public void EnsurePasswordEncryption()
      {
         // The flag check keeps the XOR from being applied a second time, which would restore
         // plain text while the flag still said it was encrypted. A null or empty Pass is left as
         // it is, and the flag stays false.
         if (!PassEncrypted && !String.IsNullOrEmpty(Pass))
         {
            // The flag is set before Pass is replaced. Both changes apply only to this struct
            // value.
            PassEncrypted = true;
            Pass = Util.Text.TextUtil.EncryptPassword(Pass);
         }
      }

      /// <summary>
      /// This separator char lies between fields in ToString and FromString. A field value that
      /// contains it would produce extra tokens and shift every later field.
      /// </summary>
      static char m_delimiter = (char) 12;
            /// <summary>
      /// Creates an easily parseable string (no need for a XML parser) 
      /// that represents the data of this WebProxyDefinition.
      /// </summary>
      /// <returns>A string representing the WebProxyDefinition.</returns>
      public override string ToString()
      {
         // The field order here is the contract with FromString. String.Join writes null strings
         // such as a missing User or Domain as empty text.
         return String.Join(
            Convert.ToString(m_delimiter),
            Type.ToString(),
            Url,
            Port.ToString(),
            BypassLocal.ToString(),
            Authentication.ToString(),
            User,
            Pass,
            PassEncrypted.ToString(),
            Domain);
      }

      /// <summary>
      /// Parses a string created by <see cref="ToString"/>
      /// to build a WebProxyDefinition.
      /// </summary>
      /// <param name="webProxy">A string created by <see cref="ToString"/>.</param>
      /// <returns>WebProxyDefinition.</returns>
      internal static WebProxyDefinition FromString(string webProxy)
      {
         WebProxyDefinition webProxyDefinition = new WebProxyDefinition();
         // Splitting a well-formed string yields exactly nine tokens. Fewer tokens cause an
         // IndexOutOfRangeException further down, and any extra tokens are ignored.
         string[] tokens = webProxy.Split(Convert.ToChar(m_delimiter));

         // Enum.Parse is case-sensitive here and accepts the names written by Type.ToString().
         // Unknown text throws an exception.
         webProxyDefinition.Type = (ProxyType) Enum.Parse(typeof (ProxyType), tokens[0]);
         webProxyDefinition.Url = tokens[1];
         webProxyDefinition.Port = int.Parse(tokens[2]);
         webProxyDefinition.BypassLocal = bool.Parse(tokens[3]);
         webProxyDefinition.Authentication =
            (AuthenticationType) Enum.Parse(typeof (AuthenticationType), tokens[4]);
         // A User that was null when written comes back as an empty string, not null; the same
         // applies to Url, Pass and Domain.
         webProxyDefinition.User = tokens[5];
         webProxyDefinition.Pass = tokens[6];
         // bool.Parse reads the "True" and "False" produced by bool.ToString.
         webProxyDefinition.PassEncrypted = bool.Parse(tokens[7]);
         webProxyDefinition.Domain = tokens[8];

         return webProxyDefinition;
      }

      /// <summary>
      /// Tries to parse a string created by <see cref="ToString"/>
      /// to build a WebProxyDefinition.
      /// </summary>
      /// <param name="webProxy">A string created by <see cref="ToString"/>.</param>
      /// <param name="webProxyDefinition">The webProxyDefintion</param>
      internal static bool TryFromString(string webProxy, out WebProxyDefinition webProxyDefinition)
      {
         try
         {
            // Any failure in FromString is caught here, whether from a null input, too few tokens
            // or an unparsable enum, number or bool.
            webProxyDefinition = FromString(webProxy);
            return true;
         }
         catch
         {
         }

         // On failure the out value is the default struct: Port 0, false flags and null strings.
         webProxyDefinition = new WebProxyDefinition();
         return false;
      }   

   }
}
