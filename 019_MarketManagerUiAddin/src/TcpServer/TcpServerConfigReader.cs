/*
 * Reads a TCP server's settings from an XML file whose root is TcpConfig and whose Parameter
 * children carry Key and Value attributes. The constructor keeps the path and checks that its
 * directory and file exist, throwing if either is missing. Each GetUriConfig call reloads the
 * file, fetches the IP, port, keep-alive interval and log-ping values through GetValue, parses
 * each one and logs the resulting UriConfig. A missing key or a value that fails to parse throws,
 * so a UriConfig is returned only when all four values parse.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml.Linq;
using Galsato.DataAnalyticsXL.Logging;

namespace MarketManager.Ui.Addin.TcpServer
{
    
    public class TcpServerConfigReader
    {
        #region constants

        private const string CONFIG_KEY_IP = "Ip";
        private const string CONFIG_KEY_PORT = "Port";
        private const string CONFIG_KEY_ADDITIONAL_PREFIX = "AdditionalPrefix";
        private const string CONFIG_KEY_KEEP_ALIVE_INTERVALL = "KeepAliveInterval";
        private const string CONFIG_KEY_LOG_PING = "LogPing";

        private const string ELEMENT_TCPSERVER_CONFIG = "TcpConfig";
        private const string ELEMENT_PARAMETER = "Parameter";

        #endregion

        private string _configFilePath = null;

        #region ctor

        public TcpServerConfigReader(string configFilePath)
        {
            // The path is assigned before validation, but a failing check throws out of the
            // constructor, so the caller never receives an instance holding a bad path.
            _configFilePath = configFilePath;
            ValidateConfigFilePath(configFilePath);
        }

        #endregion

        #region validation

        private void ValidateConfigFilePath(string configFilePath)
        {
            if (string.IsNullOrWhiteSpace(configFilePath))
            {
                throw new ArgumentNullException("configFilePath", "The parameter 'configFilePath' cannot be null or whitespace.");
            }
            CheckConfigFilePathExists(configFilePath);
        }

        private void CheckConfigFilePathExists(string configFilePath)
        {
            // The directory is checked before the file, so a missing folder is reported apart from
            // a missing file.
            string directoryPath = Path.GetDirectoryName(configFilePath);
            if (!Directory.Exists(directoryPath))
            {
                throw new DirectoryNotFoundException("The directory '" + directoryPath + "' does not exists.");
            }
            if (!File.Exists(configFilePath))
            {
                throw new FileNotFoundException("The file '" + configFilePath + "' does not exists.");
            }
        }

        #endregion

        public UriConfig GetUriConfig()
        {
            // The file is loaded again on every call, so edits to it are seen the next time. If
            // the root element is not TcpConfig, Element returns null and the Elements call throws
            // NullReferenceException.
            IEnumerable<XElement> parameter = XDocument
                .Load(_configFilePath)
                .Element(ELEMENT_TCPSERVER_CONFIG)
                .Elements(ELEMENT_PARAMETER);

            // Initializers run in order (IP, port, interval, log ping), and the first failure
            // aborts the rest.
            UriConfig uriConfig = new UriConfig()
            {
                Url = GetIpAddress(parameter),
                Port = GetPort(parameter),
                KeepAliveInterval = GetKeepAliveInterval(parameter),
                LogPing = GetLogPing(parameter)
            };
            Logger.Instance.Info(string.Format("After reading the '{0}' the HttpServer Server will be established at '{1}'.", _configFilePath, uriConfig));
            return uriConfig;
        }

        private IPAddress GetIpAddress(IEnumerable<XElement> parameter)
        {
            string value = GetValue(CONFIG_KEY_IP, parameter);
            IPAddress ipAddress;
            // A null value, from a Parameter without a Value attribute, makes TryParse return
            // false and lands in the FormatException branch. IPv6 text is accepted too.
            if (!IPAddress.TryParse(value, out ipAddress))
            {
                throw new FormatException("The IP ('" + value + "') in the configuration has an invalid format.");
            }
            return ipAddress;
        }

        private int GetPort(IEnumerable<XElement> parameter)
        {
            string value = GetValue(CONFIG_KEY_PORT, parameter);
            int port;
            if (!int.TryParse(value, out port))
            {
                throw new FormatException("The port ('" + value + "') in the configuration has an invalid format.");
            }
            return port;
        }

        private bool GetLogPing(IEnumerable<XElement> parameter)
        {
            string value = GetValue(CONFIG_KEY_LOG_PING, parameter);
            bool logPing;
            // bool.TryParse takes "true" or "false" in any letter case, so "True" parses but "1"
            // or "yes" throw.
            if (!bool.TryParse(value, out logPing))
            {
                throw new FormatException(string.Format("The log-ping ('{0}') in the configuration has an invalid format.", value));
            }
            return logPing;
        }

        private int GetKeepAliveInterval(IEnumerable<XElement> parameter)
        {
            string value = GetValue(CONFIG_KEY_KEEP_ALIVE_INTERVALL, parameter);
            int interval;
            if (!int.TryParse(value, out interval))
            {
                throw new FormatException(string.Format("The keepAliveInterval ('{0}') in the configuration has an invalid format.", value));
            }
            return interval;
        }

        private string GetValue(string key, IEnumerable<XElement> parameter)
        {
            // Elements without a Key attribute are skipped through the null-conditional. Keys
            // match case-sensitively, and with duplicate keys the first element in document order
            // wins.
            XElement element = parameter.FirstOrDefault(e => e.Attribute("Key")?.Value == key);
            if (element == null)
            {
                throw new Exception("No parameter-element with Key = '" + key + "' found in the httpServerConfig.xml");
            }
            // Returns null when the Value attribute is absent, and the calling parser then throws
            // FormatException.
            return element.Attribute("Value")?.Value;
        }
    }
}
