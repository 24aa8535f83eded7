/*
 * Provides reversible password scrambling: every character is XORed with 12. Applying the same
 * transform twice restores the input, so encrypting and decrypting are the same operation.
 */
namespace MarketManager.Core.Util.Text
{
   public static class TextUtil
   {
      /// <summary>
      /// XOR each character in the string with 12.
      /// </summary>
      static string XOr12String(string text)
      {
         // ToCharArray on a null string throws NullReferenceException, so a null password fails
         // here.
         char[] chars = text.ToCharArray();

         int length = chars.Length;
         char[] xorChars = new char[length];

         for (int i = 0; i < length; i++)
         {
            // Only bits 2 and 3 are flipped, so the length never changes. For example, 'A' (65) ^
            // 12 = 77 ('M'), and 77 ^ 12 = 65 again.
            xorChars[i] = (char) (chars[i] ^ 12);
         }

         return new string(xorChars);
      }

      /// <summary>
      /// Encrypts a password.
      /// </summary>
      /// <param name="password">The password to encrypt.</param>
      /// <returns>The encrypted password.</returns>
      public static string EncryptPassword(this string password)
      {
         return XOr12String(password);
      }

      /// <summary>
      /// Decrypts a password.
      /// </summary>
      /// <param name="password">The password to decrypt.</param>
      /// <returns>The decrypted password.</returns>
      public static string DecryptPassword(this string password)
      {
         // This is the same call as EncryptPassword because the XOR undoes itself.
         return XOr12String(password);
      }
   }
}
