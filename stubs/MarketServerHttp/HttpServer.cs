// Stand-in for the web servers the terminal calls over HTTP (XML interface, middleware, Convensys
// field map, config update): one HttpListener on 127.0.0.1 that answers from a data folder.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace MarketServer.Http
{
    /// <summary>
    /// Listens on http://127.0.0.1:port/ and hands each request to the service its path names:
    /// /xmlinterface/, /middleware/, /requestserver/ (Convensys), /update/ (config update), /files/
    /// (documents), /reuters/ (Reuters web service).
    /// </summary>
    public class HttpServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly DataFolder data;
        private readonly XmlInterfaceService xmlInterface;
        private readonly MiddlewareService middleware;
        private readonly ConvensysService convensys;
        private readonly ConfigUpdateService configUpdate = new ConfigUpdateService();
        private readonly FileService files;
        private readonly ReutersService reuters;
        private Thread thread;

        public HttpServer(string dataFolder, int port)
        {
            data = new DataFolder(dataFolder);
            xmlInterface = new XmlInterfaceService(data);
            middleware = new MiddlewareService(data);
            convensys = new ConvensysService(data);
            files = new FileService(data);
            reuters = new ReutersService(data);
            Port = port;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public int Port { get; private set; }

        public void Start()
        {
            listener.Start();
            thread = new Thread(Run) { IsBackground = true, Name = "MarketServer.Http" };
            thread.Start();
        }

        public void Dispose()
        {
            listener.Close();
        }

        private void Run()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(delegate { Handle(context); });
            }
        }

        private void Handle(HttpListenerContext context)
        {
            try
            {
                byte[] body;
                using (MemoryStream stream = new MemoryStream())
                {
                    context.Request.InputStream.CopyTo(stream);
                    body = stream.ToArray();
                }
                string path = context.Request.Url.AbsolutePath;
                Reply reply;
                if (path.StartsWith("/xmlinterface", StringComparison.OrdinalIgnoreCase))
                {
                    reply = xmlInterface.Answer(body);
                }
                else if (path.StartsWith("/middleware/", StringComparison.OrdinalIgnoreCase))
                {
                    reply = middleware.Answer(path, body);
                }
                else if (path.StartsWith("/requestserver/", StringComparison.OrdinalIgnoreCase))
                {
                    reply = convensys.Answer(path, body);
                }
                else if (path.StartsWith("/update/", StringComparison.OrdinalIgnoreCase))
                {
                    reply = configUpdate.Answer(context.Request.Headers["SOAPAction"], body);
                }
                else if (path.StartsWith("/reuters/", StringComparison.OrdinalIgnoreCase))
                {
                    reply = reuters.Answer(body);
                }
                else if (path.StartsWith("/files/", StringComparison.OrdinalIgnoreCase))
                {
                    reply = files.Answer(path);
                }
                else
                {
                    reply = new Reply(404, "text/plain", Encoding.UTF8.GetBytes("No service at " + path));
                }
                Send(context, reply);
            }
            catch (Exception ex)
            {
                Send(context, new Reply(500, "text/plain", Encoding.UTF8.GetBytes(ex.ToString())));
            }
        }

        private static void Send(HttpListenerContext context, Reply reply)
        {
            try
            {
                context.Response.StatusCode = reply.Status;
                context.Response.ContentType = reply.ContentType;
                context.Response.ContentLength64 = reply.Body.Length;
                context.Response.OutputStream.Write(reply.Body, 0, reply.Body.Length);
                context.Response.Close();
            }
            catch (Exception)
            {
                context.Response.Abort();
            }
        }
    }

    /// <summary>
    /// Status, type and body of one answer.
    /// </summary>
    public class Reply
    {
        public Reply(int status, string contentType, byte[] body)
        {
            Status = status;
            ContentType = contentType;
            Body = body;
        }

        public int Status { get; private set; }

        public string ContentType { get; private set; }

        public byte[] Body { get; private set; }
    }
}
