/*
 * An exception that carries the path of the configuration file involved, alongside the usual
 * message and an optional inner exception.
 */
using System;

namespace MarketManager.Core {

    public class ConfigFileException : ApplicationException
    {
        private string path;

        public ConfigFileException(string path, string message, Exception innerException)
            : base(message, innerException)
        {
            this.path = path;
        }

        public ConfigFileException(string path, string message)
            : base(message)
        {
            this.path = path;
        }

        /// <summary>
        /// The path given at construction; it is kept apart from Message and not included in it.
        /// </summary>
        public string Path
        {
            get { return path; }
        }
    }
}
