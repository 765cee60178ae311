// Stand-in for the update server, which this machine lacks. It serves a folder of this machine
// over HTTP on the prefix it is given (on 127.0.0.1), in the form of a repository-contents web API:
//   GET <prefix><path>  a file:   {"type":"file","name":"...","content":"<base64>"}
//                       a folder: [{"type":"file"|"dir","name":"..."}, ...]
//                       anything else: 404 {"message":"Not Found"}
// Usage: mono UpdateServer.exe <folder> <prefix>
//   e.g. mono stubs/UpdateServer/bin/Debug/net48/UpdateServer.exe /tmp/update http://127.0.0.1:8090/contents/
using Newtonsoft.Json;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace Stubs
{
    public class UpdateServer
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string root;
        private readonly string basePath;

        public UpdateServer(string root, string prefix)
        {
            this.root = root;
            basePath = new Uri(prefix).AbsolutePath;
            listener.Prefixes.Add(prefix);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                string rel = Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath.Substring(basePath.Length)).Trim('/');
                string local = Path.Combine(root, rel);
                object answer;
                if (File.Exists(local))
                    answer = new { type = "file", name = Path.GetFileName(local), content = Convert.ToBase64String(File.ReadAllBytes(local)) };
                else if (Directory.Exists(local))
                    answer = Directory.GetFileSystemEntries(local).OrderBy(e => e, StringComparer.Ordinal).Select(e =>
                        new { type = Directory.Exists(e) ? "dir" : "file", name = Path.GetFileName(e) }).ToArray();
                else
                {
                    ctx.Response.StatusCode = 404;
                    answer = new { message = "Not Found" };
                }
                byte[] body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(answer));
                ctx.Response.ContentType = "application/json; charset=utf-8";
                ctx.Response.ContentLength64 = body.Length;
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
            }
        }

        static void Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine("Usage: UpdateServer.exe <folder> <prefix, e.g. http://127.0.0.1:8090/contents/>");
                return;
            }
            new UpdateServer(Path.GetFullPath(args[0]), args[1]);
            Console.WriteLine("Serving " + Path.GetFullPath(args[0]) + " on " + args[1]);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
