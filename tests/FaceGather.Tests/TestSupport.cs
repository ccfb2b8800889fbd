/*
 * Test helpers: a small HTTP server on the loopback address whose answers come from a function of
 * the request path, and reflection helpers that read private fields, call private methods and make
 * empty temporary folders. The server handles one request at a time on a background thread until
 * it is disposed.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Xunit;

// The forms share one display: run the tests one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FaceGather.Tests
{
    /// <summary>
    /// Serves answers from 127.0.0.1 on a free port until disposed.
    /// </summary>
    sealed class LocalServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        public readonly string Url;

        /// <param name="respond">Maps a request path to its Content-Type and body; null body answers 404.</param>
        public LocalServer(Func<string, Tuple<string, byte[]>> respond)
        {
            // Port 0 lets the system choose a free port; the probe is stopped so that the
            // HttpListener can take it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(Url);
            listener.Start();
            // A background thread, so a server left undisposed does not keep the test process
            // alive.
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    // GetContext throws once the listener is closed, which ends the loop.
                    try { context = listener.GetContext(); }
                    catch { return; }
                    Tuple<string, byte[]> answer = respond(context.Request.Url.AbsolutePath);
                    if (answer == null)
                        context.Response.StatusCode = 404;
                    else
                    {
                        context.Response.ContentType = answer.Item1;
                        context.Response.OutputStream.Write(answer.Item2, 0, answer.Item2.Length);
                    }
                    // Closing the response sends it, including a 404 status with an empty body.
                    context.Response.Close();
                }
            }) { IsBackground = true }.Start();
        }

        /// <summary>Serves the files of a folder as text/html without a charset, each after a delay.</summary>
        public static LocalServer ForFolder(string root, int delay = 0)
        {
            return new LocalServer(path =>
            {
                // The delay applies to every request, missing files included.
                Thread.Sleep(delay);
                // The leading slash is trimmed so that Path.Combine keeps the root instead of
                // treating the path as rooted.
                string file = Path.Combine(root, path.TrimStart('/'));
                return File.Exists(file) ? Tuple.Create("text/html", File.ReadAllBytes(file)) : null;
            });
        }

        public void Dispose()
        {
            listener.Close();
        }
    }

    static class Private
    {
        public static T Get<T>(object owner, string field)
        {
            // Looks up a non-public instance field of the object's own runtime type; a wrong name
            // makes GetField return null and the call throw.
            return (T)owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        public static object Call(object owner, string method, params object[] args)
        {
            return owner.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(owner, args);
        }

        public static string NewFolder()
        {
            // A new GUID without hyphens gives each test a folder of its own.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
