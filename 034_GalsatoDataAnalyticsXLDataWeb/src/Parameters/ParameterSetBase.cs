using System.Collections.Generic;
using Galsato.DataAnalyticsXL.Data.Web.Interfaces;

namespace Galsato.DataAnalyticsXL.Data.Web.Parameters
{
    /// <summary>
    /// Parameter Set Base
    /// </summary>
    public class ParameterSetBase : IParameterBase
    {
        /// <summary>
        /// Instrument
        /// </summary>
        public string Instrument { get; set; }

        /// <summary>
        /// Request Id
        /// </summary>
        private int m_id;

        /// <summary>
        /// Returns request Id
        /// </summary>
        public int Id
        {
            // Fixed at construction from RequestCounter, so each instance keeps the number it got
            // when created.
            get { return m_id; }
        }

        /// <summary>
        /// User
        /// </summary>
        public string User { get; set; }

        /// <summary>
        /// Application Id
        /// </summary>
        public string AppId { get; set; }

        /// <summary>
        /// Authentication type
        /// </summary>
        public string AuthType { get; set; }

        /// <summary>
        /// Additional parameters
        /// </summary>
        private Dictionary<string,object> m_addtionalParameters = new Dictionary<string, object>();

        /// <summary>
        /// Base Parameter Class, which assigns a new request counter id
        /// </summary>
        public ParameterSetBase()
        {
            // assign new request number
            this.m_id = RequestCounter.Increment;
        }


        /// <summary>
        /// Sets additional parameter to the request
        /// </summary>
        /// <param name="key"></param>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public bool SetAdditionalParameter(string key, object parameter)
        {
            // Last write wins: a repeated key replaces the earlier value instead of throwing, so
            // the method always returns true.
            if (!this.m_addtionalParameters.ContainsKey(key))
            {
                this.m_addtionalParameters.Add(key, parameter);
            }
            else
            {
                this.m_addtionalParameters[key] = parameter;
            }
            return true;
        }

        /// <summary>
        /// Tries to read an additional parameter
        /// </summary>
        /// <param name="key"></param>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public bool TryGetAdditionalParameter(string key, out object parameter)
        {
            return this.m_addtionalParameters.TryGetValue(key, out parameter);
        }

        /// <summary>
        /// Tries to read an additional parameter
        /// </summary>
        /// <param name="key"></param>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public bool TryGetAdditionalParameter(string key, out bool parameter)
        {
            // Returns whether the key exists, not whether the value was a bool; a non-bool value
            // gives true with parameter false.
            object valueToConvert = null;
            bool exists = this.m_addtionalParameters.TryGetValue(key, out valueToConvert);
            parameter = false;
            if (exists && valueToConvert is bool)
            {
                parameter = (bool)valueToConvert;
            }
            return exists;
        }

        /// <summary>
        /// Tries to read an additional parameter
        /// </summary>
        /// <param name="key"></param>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public bool TryGetAdditionalParameter(string key, out string parameter)
        {
            // Same rule as the bool overload: a present non-string value returns true with an
            // empty string, and a stored null also yields empty.
            object valueToConvert = null;
            bool exists = this.m_addtionalParameters.TryGetValue(key, out valueToConvert);
            parameter = string.Empty;
            if (exists && valueToConvert is string)
            {
                parameter = (string)valueToConvert;
            }
            return exists;
        }

        /// <summary>
        /// Tries to read an additional parameter
        /// </summary>
        /// <param name="key"></param>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public bool TryGetAdditionalParameter(string key, out double parameter)
        {
            // A missing key or a non-double value leaves NaN; an int or float stored under the key
            // is not converted and also yields NaN.
            object valueToConvert = null;
            bool exists = this.m_addtionalParameters.TryGetValue(key, out valueToConvert);
            parameter = double.NaN;
            if (exists && valueToConvert is double)
            {
                parameter = (double)valueToConvert;
            }
            return exists;
        }
    }
}
