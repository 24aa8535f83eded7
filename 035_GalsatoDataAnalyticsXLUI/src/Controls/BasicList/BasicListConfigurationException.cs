/*
 * Exception type that passes its message, and optionally a wrapped inner exception, straight to
 * the base Exception constructors.
 */
using System;

namespace Galsato.DataAnalyticsXL.UI.Controls.BasicList
{
    [Serializable]
    internal class BasicListConfigurationException : Exception
    {

        public BasicListConfigurationException(string errorMessage) : base(errorMessage)
        {
        }

        /// <summary>
        /// Keeps the causing exception available as InnerException.
        /// </summary>
        public BasicListConfigurationException(string errorMessage,
            Exception innerEx) : base(errorMessage, innerEx)
        {
        }
    }
}
