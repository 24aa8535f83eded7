/*
 * Builds and checks time-bucketed tokens. Each token is the Base64 SHA-256 hash of the user, the
 * method and the current UTC hour, so anyone with the same inputs in the same hour reproduces it.
 * Validation regenerates the token for the current hour, and also for the neighbouring hour when
 * now is within the tolerance of an hour boundary.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Galsato.Middleware.Common.Auth
{
    /// <summary>
    /// Static class handling the generation of Middleware (MW) authentication tokens (Plug&Play)
    /// </summary>
    /// <remarks>
    /// The generated MW token is valid during a wall-clock hour and five minutes before and after
    /// </remarks>
    public static class AuthTokenGenerator
    {
        /// <summary>
        /// Seconds added to or subtracted from now when probing the neighbouring hours.
        /// </summary>
        private const int timestampTolerance = 300; // 5 minutes

        public static string Generate(string user, string method)
        {
            return Generate(user, method, DateTime.UtcNow);
        }

        private static string Generate(string user, string method, DateTime utcDateTime)
        {
            // Truncates to the hour, so 14:00 and 14:59 give the same timestamp and therefore the
            // same token.
            string timestamp = utcDateTime.ToString("yyyyMMddHH");

            // Generate the text to sign (Plug&Play)
            string signText = string.Format("{0}{1}{2}", user, method, timestamp);

            // Hash the string using SHA-256
            byte[] data = Encoding.UTF8.GetBytes(signText);
            SHA256 shaM = SHA256.Create();
            byte[] result = shaM.ComputeHash(data);
            // The 32 hash bytes become a 44-character Base64 string.
            String token = Convert.ToBase64String(result);

            return token;
        }

        /// <summary>
        /// Validates the given token using the current wall-clock time
        /// </summary>
        /// <param name="token">The token to validate</param>
        /// <param name="user">The user that signed the message</param>
        /// <param name="method">The method to use</param>
        /// <returns>True if the token is valid</returns>
        public static bool IsTokenValid(string token, string user, string method)
        {
            // First, check the token to make sure we've got one to validate.
            if (String.IsNullOrEmpty(token))
                return false;

            // If the token is still valid in the current time frame we're done
            DateTime now = DateTime.UtcNow;
            string testToken = Generate(user, method, now);
            if (testToken == token)
                return true;

            // Since the token was generated at a certain time we need to also check the preceding and succeeding
            // time frames 5 minute timeframe - in both directions (if needed)

            DateTime start = new DateTime(now.Year, now.Month, now.Day, now.Hour, 0, 0, DateTimeKind.Utc);
            // Example: at 13:57 endTime is 14:02, so end is hour 14 and differs from start, and
            // the hour-14 token is accepted too; at 13:30 both fall in hour 13 and this check is
            // skipped.
            DateTime endTime = now.AddSeconds(timestampTolerance);
            DateTime end = new DateTime(endTime.Year, endTime.Month, endTime.Day, endTime.Hour, 0, 0, DateTimeKind.Utc);
            if (start != end)
            {
                testToken = Generate(user, method, endTime);
                if (testToken == token)
                    return true; // The token is within the 5 minute tolerance window
            }

            // Mirror case: at 14:03 startTime is 13:58, so a token from hour 13 still passes.
            DateTime startTime = now.AddSeconds(-timestampTolerance);
            DateTime previous = new DateTime(startTime.Year, startTime.Month, startTime.Day, startTime.Hour, 0, 0, DateTimeKind.Utc);
            if (start != previous)
            {
                testToken = Generate(user, method, startTime);
                if (testToken == token)
                    return true; // The token is within the 5 minute tolerance window
            }

            // Reached when neither the current token nor a neighbouring-hour token matches.
            return false; // The token is not currently valid
        }
        
    }
}
