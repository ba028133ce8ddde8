/*
 * Stand-in for the product's web site and licence server, which can't be reached here. It listens
 * on the prefix it is given (a loopback address such as http://127.0.0.1:PORT/) until disposed:
 * the site address answers 200, "version" answers the version it was given, and a POST to
 * "activate" reads the request and always refuses it, as a licence server stand-in must.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TorpedoUltimate
{
    public sealed class TorpedoSite : IDisposable
    {
        private readonly HttpListener Listener = new HttpListener();
        private readonly string Version;

        public TorpedoSite(string Prefix, string Version)
        {
            this.Version = Version;
            Listener.Prefixes.Add(Prefix);
            Listener.Start();
            Thread MyThread = new Thread(Serve);
            MyThread.IsBackground = true;
            MyThread.Start();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext Context;
                try
                {
                    Context = Listener.GetContext();
                }
                catch
                {
                    return;
                }
                string Path = Context.Request.Url.AbsolutePath;
                string Reply = "";
                if (Path == "/version")
                {
                    Reply = Version;
                }
                else if (Path == "/activate" && Context.Request.HttpMethod == "POST")
                {
                    JObject Request = JObject.Parse(new StreamReader(Context.Request.InputStream).ReadToEnd());
                    Reply = JsonConvert.SerializeObject(new
                    {
                        Status = "ERROR",
                        ServiceName = "TorpedoSite",
                        Text = "The key for " + Request.Value<string>("TorpedoProduct") + " is not accepted"
                    });
                }
                else if (Path != "/")
                {
                    Context.Response.StatusCode = 404;
                }
                byte[] Body = Encoding.UTF8.GetBytes(Reply);
                Context.Response.OutputStream.Write(Body, 0, Body.Length);
                Context.Response.Close();
            }
        }

        public void Dispose()
        {
            Listener.Close();
        }
    }
}
