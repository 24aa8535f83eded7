/*
 * Checks AuthTokenGenerator against a token built here independently: the Base64 of a SHA-256 over
 * user, method and the current UTC hour. It also checks that a token is accepted only for its own
 * user and that one two hours old is rejected.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using Galsato.Middleware.Common.Auth;
using Xunit;

namespace MarketManager.Tests.Auth
{
    public class AuthTokenGeneratorTests
    {
        static string Expected(string text)
        {
            using (SHA256 sha = SHA256.Create())
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(text)));
        }

        [Fact]
        public void TokenIsHashOfUserMethodAndHourAndValidatesForThatUserOnly()
        {
            // The hour is read before and after generating the token, so the test still passes if
            // the hour changes in between; the token must match one of the two.
            string before = DateTime.UtcNow.ToString("yyyyMMddHH");
            string token = AuthTokenGenerator.Generate("jdoe", "/mw/Quotes");
            string after = DateTime.UtcNow.ToString("yyyyMMddHH");

            Assert.Contains(token, new[] { Expected("jdoe/mw/Quotes" + before), Expected("jdoe/mw/Quotes" + after) });
            Assert.True(AuthTokenGenerator.IsTokenValid(token, "jdoe", "/mw/Quotes"));
            Assert.False(AuthTokenGenerator.IsTokenValid(token, "asmith", "/mw/Quotes"));
            // two hours old is outside the five-minute tolerance at either end of the hour
            string old = Expected("jdoe/mw/Quotes" + DateTime.UtcNow.AddHours(-2).ToString("yyyyMMddHH"));
            Assert.False(AuthTokenGenerator.IsTokenValid(old, "jdoe", "/mw/Quotes"));
        }
    }
}
