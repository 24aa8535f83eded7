/*
 * Opens a TCP tunnel through an HTTP proxy. Connect starts a local ProxyProxy listener aimed at
 * the configured proxy host, then sends an HTTP CONNECT for the target address through it. On a
 * successful response it returns the listener's socket. Settings come from
 * MarketServerCore.Config.DefaultProxyConfig. Setup failures return null, while a failed CONNECT
 * logs, stops the listener and rethrows.
 */
using System;
using System.Net;
using System.Net.Sockets;
using GALSATO.MarketServer.Core.Logging;

namespace GALSATO.MarketServer.Core
{
	/// <summary>
	/// HTTPConnectSocket : Establishes a socket via an HTTP CONNECT request.
	/// </summary>
	public class HTTPConnectSocket
	{
    private ILog log = LoggerFactory.GetLogger("HTTPConnectSocket");

    public HTTPConnectSocket()
		{
		}

    /// <summary>
    /// Connect : Establish socket to remote server, via HTTP proxy connect request
    /// </summary>
    /// <param name="strIP"></param>
    /// <param name="strPort"></param>
    /// <param name="strTunnelPort"></param>
    /// <returns>Socket of connection to remote service or null on error</returns>
    public Socket Connect(string strIP, string strPort, string strTunnelPort)
    {
      ProxyProxy proxyproxy;
      System.Net.WebRequest webReq = null;
      string strHTTPUrl = "";
      string strProxyUri = "";
      // 14000 ms, applied only when a proxy is in use; otherwise the request keeps the
      // HttpWebRequest default timeout.
      int nTimeoutMs = 14000;

      log.Debug("HTTP Connect to  " + strIP + ":" + strPort, Component.None);

      try
      {
        strHTTPUrl = String.Format("http://{0}:{1}", strIP, strPort);
        // Create throws on a malformed address, such as a non-numeric strPort, and that case is
        // reported as null rather than as an exception.
        webReq = System.Net.WebRequest.Create(strHTTPUrl);
      }
      catch (Exception e)
      {
        log.Error("Error HTTP Connect: " + e.Message, e, Component.None);
        return null;
      }

      System.Net.HttpWebRequest webHTTPReq = (System.Net.HttpWebRequest)webReq;
      webReq.Method = "CONNECT";
      webHTTPReq.UserAgent = MarketServerCore.Config.DefaultProxyConfig.UserAgent;

      proxyproxy = new ProxyProxy(
        strTunnelPort,
        MarketServerCore.Config.DefaultProxyConfig.ProxyHost,
        MarketServerCore.Config.DefaultProxyConfig.ProxyPort);
        
      // The listener must be running before the request is sent, because its ListenerPort forms
      // the proxy address below.
      bool fRC = proxyproxy.Start();

      if (fRC == false)
      {
        log.Error("Error HTTP Connect: Failed to start ProxyProxy: Internal error");
        proxyproxy.Stop();
        return null;
      }

      if (MarketServerCore.Config.DefaultProxyConfig.ProxyInUse)
      {
        // The request is routed to the local listener, not straight to ProxyHost; the real proxy
        // host and port went to the ProxyProxy constructor.
        strProxyUri = String.Format("http://localhost:{0}", proxyproxy.ListenerPort);
        System.Uri myProxyUri = new System.Uri(strProxyUri);
        System.Net.WebProxy wpProxy = new System.Net.WebProxy();
        wpProxy.Address = myProxyUri;
        webHTTPReq.Proxy = wpProxy;

        if (MarketServerCore.Config.DefaultProxyConfig.AuthenticationRequired)
        {
          if (MarketServerCore.Config.DefaultProxyConfig.UseDefaultCredentials)
          {
            wpProxy.Credentials = System.Net.CredentialCache.DefaultCredentials;
          }
          else
          {
            wpProxy.Credentials = new System.Net.NetworkCredential(
              MarketServerCore.Config.DefaultProxyConfig.UserName,
              MarketServerCore.Config.DefaultProxyConfig.Password,
              MarketServerCore.Config.DefaultProxyConfig.Domain);
          }
        }

        webHTTPReq.Timeout = nTimeoutMs;
        webHTTPReq.PreAuthenticate = true;
      }

      try
      {        
        // The response itself is not read; only the call's success is used, and the socket is
        // taken from ProxyProxy before StopProxy runs.
        System.Net.WebResponse webRespDummy = webHTTPReq.GetResponse();
        Socket socketTunnel = proxyproxy.ProxySocket;
        proxyproxy.StopProxy();
        return socketTunnel;
        
      }
      catch (System.Net.WebException e)
      {
        log.Error("HTTPConnect: Failed to connect to " + strHTTPUrl + " through proxy " + strProxyUri + ": " + 
         e.Message + " (" + e.Status + ")", e, Component.None);
        proxyproxy.Stop();
        proxyproxy = null;
        // Unlike the setup failures above, a failed response reaches the caller as an exception,
        // after the listener is stopped.
        throw;
      }
    }
	}
}
