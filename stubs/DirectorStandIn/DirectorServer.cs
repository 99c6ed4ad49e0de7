// Stand-in for the Director monitoring server: the HttpListener that carries requests to DirectorOperations.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace DirectorStandIn
{
    /// <summary>
    /// Listens on prefixes such as http://127.0.0.1:8091/ and hands every request to Handle. A
    /// stand-in that serves more (another scheme, other paths) derives from it and overrides Handle.
    /// </summary>
    public class DirectorServer
    {
        private HttpListener _listener;
        private Thread _thread;

        public DirectorServer(DirectorOperations director)
        {
            Director = director;
        }

        /// <summary>
        /// The request handling and its recorded state (endpoints, sessions, results).
        /// </summary>
        public DirectorOperations Director { get; }

        public void Start(params string[] prefixes)
        {
            _listener = new HttpListener();
            foreach (var prefix in prefixes)
                _listener.Prefixes.Add(prefix);
            _listener.Start();
            _thread = new Thread(Listen) { IsBackground = true, Name = "DirectorStandIn" };
            _thread.Start();
        }

        public void Stop()
        {
            _listener.Close();
            _thread.Join();
        }

        protected virtual StandInResponse Handle(StandInRequest request)
        {
            return Director.Handle(request);
        }

        private void Listen()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return; // closed by Stop
                }
                ThreadPool.QueueUserWorkItem(_ => Serve(context));
            }
        }

        private void Serve(HttpListenerContext context)
        {
            try
            {
                var request = new StandInRequest
                {
                    Method = context.Request.HttpMethod,
                    Path = context.Request.Url.AbsolutePath,
                    Headers = context.Request.Headers
                };
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    request.Body = reader.ReadToEnd();

                StandInResponse response;
                try
                {
                    response = Handle(request);
                }
                catch (Exception e)
                {
                    response = new StandInResponse { Status = 500, ContentType = "text/plain; charset=utf-8", Body = e.ToString() };
                }

                Console.WriteLine("{0:HH:mm:ss} {1} {2} -> {3}", DateTime.Now, request.Method, context.Request.Url.PathAndQuery, response.Status);
                context.Response.StatusCode = response.Status;
                context.Response.ContentType = response.ContentType;
                foreach (var header in response.Headers)
                    context.Response.AppendHeader(header.Key, header.Value);
                var body = Encoding.UTF8.GetBytes(response.Body);
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
            catch (Exception e)
            {
                Console.WriteLine("Request failed: " + e.Message);
            }
        }
    }
}
