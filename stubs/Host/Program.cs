// Stand-in for IIS (Debian's xsp4 does not start on this Mono: it needs TLS types Mono.Security no longer has).
// Usage: mono Host.exe <appDir> [port]   (port defaults to $PORT, else 8080)
// Creates the ASP.NET application domain for <appDir> (ApplicationHost.CreateApplicationHost; this assembly must
// lie in <appDir>/bin/), listens with HttpListener on http://127.0.0.1:<port>/ only, and hands each request, one
// after another, to HttpRuntime.ProcessRequest through a SimpleWorkerRequest subclass. Requests and replies cross
// the AppDomain boundary as plain serializable data; the reply goes back through HttpListenerResponse.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Web;
using System.Web.Hosting;

namespace Host
{
    [Serializable]
    public class RequestData
    {
        public string Verb, RawUrl, Path, Query, Protocol, RemoteAddress, LocalAddress;
        public int RemotePort, LocalPort;
        public List<KeyValuePair<string, string>> Headers = new List<KeyValuePair<string, string>>();
        public byte[] Body;
    }

    [Serializable]
    public class ResponseData
    {
        public int Status = 200;
        public string StatusDescription = "OK";
        public List<KeyValuePair<string, string>> Headers = new List<KeyValuePair<string, string>>();
        public byte[] Body;
    }

    // Lives in the application's AppDomain; the default domain calls Process through a remoting proxy.
    public class Host : MarshalByRefObject
    {
        public override object InitializeLifetimeService() { return null; } // never expire the proxy

        public ResponseData Process(RequestData req)
        {
            var wr = new WorkerRequest(req);
            HttpRuntime.ProcessRequest(wr);
            if (!wr.Done.WaitOne(TimeSpan.FromMinutes(5)))
                throw new TimeoutException("request did not finish: " + req.RawUrl);
            wr.Response.Body = wr.Output.ToArray();
            return wr.Response;
        }

        static Host Create(string appDir)
        {
            return (Host)ApplicationHost.CreateApplicationHost(typeof(Host), "/", appDir);
        }

        public static int Main(string[] args)
        {
            if (args.Length < 1) { Console.Error.WriteLine("usage: mono Host.exe <appDir> [port]"); return 2; }
            string appDir = System.IO.Path.GetFullPath(args[0]);
            string port = args.Length > 1 ? args[1] : Environment.GetEnvironmentVariable("PORT") ?? "8080";
            Host host = Create(appDir);
            var listener = new HttpListener();
            // Binds only the loopback address, so no other machine can reach it, unlike IIS, which
            // serves the site's configured bindings.
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            try { listener.Start(); }
            catch (Exception e) { Console.Error.WriteLine("cannot listen on port " + port + ": " + e.Message); return 1; }
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; listener.Close(); };
            Console.WriteLine("Listening on http://127.0.0.1:" + port + "/ (app: " + appDir + ")");
            // Requests run one at a time, so a slow request holds up every later one, whereas IIS
            // serves requests concurrently.
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch (Exception) { break; } // listener closed (Ctrl-C)
                try { Serve(ctx, appDir, ref host); }
                catch (Exception e) { Console.Error.WriteLine(ctx.Request.RawUrl + ": " + e); }
                finally { try { ctx.Response.Close(); } catch (Exception) { } }
            }
            return 0;
        }

        static void Serve(HttpListenerContext ctx, string appDir, ref Host host)
        {
            HttpListenerRequest rq = ctx.Request;
            var req = new RequestData {
                Verb = rq.HttpMethod, RawUrl = rq.RawUrl, Path = Uri.UnescapeDataString(rq.Url.AbsolutePath),
                Query = rq.Url.Query.TrimStart('?'), Protocol = "HTTP/" + rq.ProtocolVersion,
                RemoteAddress = rq.RemoteEndPoint.Address.ToString(), RemotePort = rq.RemoteEndPoint.Port,
                LocalAddress = rq.LocalEndPoint.Address.ToString(), LocalPort = rq.LocalEndPoint.Port,
            };
            foreach (string name in rq.Headers.AllKeys)
                req.Headers.Add(new KeyValuePair<string, string>(name, rq.Headers[name]));
            var body = new MemoryStream();
            if (rq.HasEntityBody) rq.InputStream.CopyTo(body);
            req.Body = body.ToArray();

            ResponseData res;
            try { res = host.Process(req); }
            catch (Exception e) when (e is AppDomainUnloadedException || e is System.Runtime.Remoting.RemotingException)
            {
                host = Create(appDir); // the app restarted (e.g. Web.config or bin/ changed): make a new domain
                res = host.Process(req);
            }

            HttpListenerResponse rs = ctx.Response;
            rs.StatusCode = res.Status;
            rs.StatusDescription = res.StatusDescription;
            foreach (var h in res.Headers)
            {
                switch (h.Key.ToLowerInvariant())
                {
                    case "content-length": case "transfer-encoding": case "connection": case "keep-alive":
                    case "server": case "date": break;
                    case "content-type": rs.ContentType = h.Value; break;
                    case "location": rs.RedirectLocation = h.Value; break;
                    default: rs.Headers.Add(h.Key, h.Value); break;
                }
            }
            rs.ContentLength64 = res.Body.Length;
            if (rq.HttpMethod != "HEAD" && res.Body.Length > 0) rs.OutputStream.Write(res.Body, 0, res.Body.Length);
        }
    }

    // One request inside the application's domain: request data in, status/headers/body collected in Response.
    class WorkerRequest : SimpleWorkerRequest
    {
        readonly RequestData req;
        public readonly ResponseData Response = new ResponseData();
        public readonly MemoryStream Output = new MemoryStream();
        public readonly ManualResetEvent Done = new ManualResetEvent(false);

        public WorkerRequest(RequestData req) : base(req.Path.TrimStart('/'), req.Query, TextWriter.Null) { this.req = req; }

        string Header(string name)
        {
            foreach (var h in req.Headers)
                if (string.Equals(h.Key, name, StringComparison.OrdinalIgnoreCase)) return h.Value;
            return null;
        }

        public override string GetHttpVerbName() { return req.Verb; }
        public override string GetHttpVersion() { return req.Protocol; }
        public override string GetRawUrl() { return req.RawUrl; }
        public override string GetUriPath() { return req.Path; }
        public override string GetFilePath() { return req.Path; }
        /// <summary>
        /// PathInfo is always empty and the whole path counts as the file path, so /page.aspx/extra
        /// is not split as IIS splits it.
        /// </summary>
        public override string GetPathInfo() { return ""; }
        public override string GetFilePathTranslated() { return MapPath(req.Path); }
        public override string GetQueryString() { return req.Query; }
        public override byte[] GetQueryStringRawBytes() { return System.Text.Encoding.ASCII.GetBytes(req.Query); }
        public override string GetRemoteAddress() { return req.RemoteAddress; }
        public override int GetRemotePort() { return req.RemotePort; }
        public override string GetLocalAddress() { return req.LocalAddress; }
        public override int GetLocalPort() { return req.LocalPort; }
        public override string GetServerName() { return "127.0.0.1"; }

        public override string MapPath(string virtualPath)
        {
            string rel = (virtualPath ?? "").TrimStart('/', '\\').Replace('/', System.IO.Path.DirectorySeparatorChar);
            return System.IO.Path.Combine(HttpRuntime.AppDomainAppPath, rel);
        }

        public override string GetKnownRequestHeader(int index) { return Header(GetKnownRequestHeaderName(index)); }
        public override string GetUnknownRequestHeader(string name) { return Header(name); }
        public override string[][] GetUnknownRequestHeaders()
        {
            var list = new List<string[]>();
            foreach (var h in req.Headers)
                if (GetKnownRequestHeaderIndex(h.Key) < 0) list.Add(new[] { h.Key, h.Value });
            return list.ToArray();
        }

        public override byte[] GetPreloadedEntityBody() { return req.Body; }
        public override int GetPreloadedEntityBodyLength() { return req.Body.Length; }
        public override int GetTotalEntityBodyLength() { return req.Body.Length; }
        public override bool IsEntireEntityBodyIsPreloaded() { return true; }
        public override int ReadEntityBody(byte[] buffer, int size) { return 0; }

        public override void SendStatus(int statusCode, string statusDescription)
        {
            Response.Status = statusCode;
            Response.StatusDescription = statusDescription;
        }
        public override void SendKnownResponseHeader(int index, string value)
        {
            Response.Headers.Add(new KeyValuePair<string, string>(GetKnownResponseHeaderName(index), value));
        }
        public override void SendUnknownResponseHeader(string name, string value)
        {
            Response.Headers.Add(new KeyValuePair<string, string>(name, value));
        }
        public override void SendResponseFromMemory(byte[] data, int length) { Output.Write(data, 0, length); }
        public override void SendResponseFromFile(string filename, long offset, long length)
        {
            using (var f = File.OpenRead(filename))
            {
                if (length < 0) length = f.Length - offset;
                f.Seek(offset, SeekOrigin.Begin);
                var buf = new byte[length];
                int n, read = 0;
                while (read < length && (n = f.Read(buf, read, (int)length - read)) > 0) read += n;
                Output.Write(buf, 0, read);
            }
        }
        public override void SendResponseFromFile(IntPtr handle, long offset, long length)
        {
            // Sending a file by handle is refused here, while IIS supports it.
            throw new NotSupportedException("SendResponseFromFile by handle");
        }
        /// <summary>
        /// Nothing is sent on flush. The whole reply is buffered and reaches the client only after
        /// EndOfRequest, whereas IIS sends flushed output at once.
        /// </summary>
        public override void FlushResponse(bool finalFlush) { }
        public override void EndOfRequest() { Done.Set(); }
    }
}
