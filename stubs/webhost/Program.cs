// Stand-in for the web server (IIS) of SharePoint's web application: serves one web root through ASP.NET on
// 127.0.0.1. Usage: webhost ROOT PORT. The host runs in the web root's application domain (its bin holds this file).
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Web;
using System.Web.Hosting;

namespace WebHost
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string root = Path.GetFullPath(args[0]);
            Server server = (Server)ApplicationHost.CreateApplicationHost(typeof(Server), "/", root);
            server.Run(int.Parse(args[1]), root);
        }
    }

    public class Server : MarshalByRefObject
    {
        public void Run(int port, string root)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
            listener.Start();
            Console.WriteLine("Listening on http://127.0.0.1:{0}/ for {1}", port, root);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                ThreadPool.QueueUserWorkItem(state => HttpRuntime.ProcessRequest(new WorkerRequest(context, root, port)));
            }
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }
    }

    /// <summary>
    /// Hands one request of the listener to ASP.NET and its answer back.
    /// </summary>
    internal class WorkerRequest : HttpWorkerRequest
    {
        private readonly HttpListenerContext _Context;
        private readonly string _Root;
        private readonly int _Port;
        private readonly MemoryStream _Body = new MemoryStream();

        public WorkerRequest(HttpListenerContext context, string root, int port)
        {
            _Context = context;
            _Root = root;
            _Port = port;
        }

        public override string GetUriPath()
        {
            return Uri.UnescapeDataString(_Context.Request.Url.AbsolutePath);
        }

        public override string GetQueryString()
        {
            return _Context.Request.Url.Query.TrimStart('?');
        }

        public override string GetRawUrl()
        {
            return _Context.Request.RawUrl;
        }

        public override string GetHttpVerbName()
        {
            return _Context.Request.HttpMethod;
        }

        /// <summary>
        /// HTTP/1.0 towards ASP.NET, so that it does not frame a flushed response in chunks of its own.
        /// </summary>
        public override string GetHttpVersion()
        {
            return "HTTP/1.0";
        }

        public override string GetRemoteAddress()
        {
            return _Context.Request.RemoteEndPoint.Address.ToString();
        }

        public override int GetRemotePort()
        {
            return _Context.Request.RemoteEndPoint.Port;
        }

        public override string GetLocalAddress()
        {
            return "127.0.0.1";
        }

        public override int GetLocalPort()
        {
            return _Port;
        }

        public override string GetServerName()
        {
            return "127.0.0.1";
        }

        public override string GetAppPath()
        {
            return "/";
        }

        public override string GetAppPathTranslated()
        {
            return _Root;
        }

        public override string GetFilePath()
        {
            return GetUriPath();
        }

        public override string GetFilePathTranslated()
        {
            return MapPath(GetUriPath());
        }

        public override string GetPathInfo()
        {
            // Always empty here, so for /a.aspx/extra the whole path is taken as the file, where
            // IIS splits /extra off as path info.
            return string.Empty;
        }

        public override string MapPath(string virtualPath)
        {
            return Path.Combine(_Root, virtualPath.TrimStart('/', '~'));
        }

        public override string GetKnownRequestHeader(int index)
        {
            return _Context.Request.Headers[GetKnownRequestHeaderName(index)];
        }

        public override string GetUnknownRequestHeader(string name)
        {
            return _Context.Request.Headers[name];
        }

        public override byte[] GetPreloadedEntityBody()
        {
            using (MemoryStream body = new MemoryStream())
            {
                _Context.Request.InputStream.CopyTo(body);
                return body.ToArray();
            }
        }

        public override bool IsEntireEntityBodyIsPreloaded()
        {
            return true;
        }

        public override void SendStatus(int statusCode, string statusDescription)
        {
            _Context.Response.StatusCode = statusCode;
            _Context.Response.StatusDescription = statusDescription;
        }

        public override void SendKnownResponseHeader(int index, string value)
        {
            SendUnknownResponseHeader(GetKnownResponseHeaderName(index), value);
        }

        public override void SendUnknownResponseHeader(string name, string value)
        {
            if (name == "Content-Length" || name == "Transfer-Encoding" || name == "Keep-Alive" || name == "Connection")
                return;
            if (name == "Content-Type")
                _Context.Response.ContentType = value;
            else
                _Context.Response.AddHeader(name, value);
        }

        public override void SendResponseFromMemory(byte[] data, int length)
        {
            _Body.Write(data, 0, length);
        }

        public override void SendResponseFromFile(string filename, long offset, long length)
        {
            using (FileStream file = File.OpenRead(filename))
            {
                file.Seek(offset, SeekOrigin.Begin);
                byte[] data = new byte[length];
                int read = file.Read(data, 0, data.Length);
                _Body.Write(data, 0, read);
            }
        }

        public override void SendResponseFromFile(IntPtr handle, long offset, long length)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Flushing sends nothing here, because the body stays in _Body until EndOfRequest; IIS
        /// sends flushed output to the client at once.
        /// </summary>
        public override void FlushResponse(bool finalFlush)
        {
        }

        public override void EndOfRequest()
        {
            _Context.Response.ContentLength64 = _Body.Length;
            _Body.WriteTo(_Context.Response.OutputStream);
            _Context.Response.Close();
        }
    }
}
