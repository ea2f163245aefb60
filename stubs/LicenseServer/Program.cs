// Stand-in for the Taldeto licence server, which can't be had here: an HTTP listener on
// 127.0.0.1, at the port given on its command line, that refuses every request. It never grants.
namespace Taldeto.LicenseServer
{
    using System;
    using System.Net;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;

    public static class Program
    {
        public static void Main(string[] args)
        {
            Start(args[0]);
            Console.WriteLine("Refusing every licence request on http://127.0.0.1:" + args[0] + "/");
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Listens from when this returns, and answers each request with 403 and a reason on a
        /// worker until the listener is closed.
        /// </summary>
        public static HttpListener Start(string port)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Task.Run(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerResponse response = listener.GetContext().Response;
                    byte[] reason = Encoding.UTF8.GetBytes("This licence server grants no licence.");
                    response.StatusCode = 403;
                    response.ContentType = "text/plain; charset=utf-8";
                    response.OutputStream.Write(reason, 0, reason.Length);
                    response.Close();
                }
            });
            return listener;
        }
    }
}
