/*
 * Stand-in for the licence web service that ZalvoVikoducts calls through its SOAP proxy. A licence
 * server's stand-in always refuses: every request, whatever it holds, gets a well-formed
 * FunctionResponse whose result is the refusal code below and whose response is empty. It reads
 * nothing of the request beyond its body and decrypts nothing.
 * Usage: LicenseService http://127.0.0.1:8731/LicenseService.asmx   (serves until stopped)
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace LicenseService
{
    public static class Program
    {
        /// <summary>The result code of every reply: the service refuses.</summary>
        public const int RefusalCode = 403;

        private const string Reply =
            "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
            "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">" +
            "<soap:Body><FunctionResponse xmlns=\"http://tempuri.org/\"><FunctionResult>{0}</FunctionResult><response /></FunctionResponse></soap:Body>" +
            "</soap:Envelope>";

        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: LicenseService http://127.0.0.1:PORT/LicenseService.asmx");
                return 2;
            }
            Start(args[0]);
            Console.WriteLine("LicenseService refusing every call at " + args[0]);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        /// <summary>
        /// Starts serving on the host and port of the URL, on a thread of its own.
        /// </summary>
        public static HttpListener Start(string url)
        {
            Uri uri = new Uri(url);
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(uri.Scheme + "://" + uri.Authority + "/");
            listener.Start();
            Thread thread = new Thread(() => Serve(listener)) { IsBackground = true };
            thread.Start();
            return listener;
        }

        private static void Serve(HttpListener listener)
        {
            byte[] reply = Encoding.UTF8.GetBytes(string.Format(Reply, RefusalCode));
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
                using (StreamReader body = new StreamReader(context.Request.InputStream))
                {
                    body.ReadToEnd();
                }
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.ContentLength64 = reply.Length;
                context.Response.OutputStream.Write(reply, 0, reply.Length);
                context.Response.Close();
            }
        }
    }
}
