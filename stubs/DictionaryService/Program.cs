// Stand-in for the online dictionary service that TranslateHelper calls, which cannot be reached
// from here. Programs reach it as their HTTP proxy, so the request keeps the real address; it looks
// the query parameter q up in the small word list below and answers XML with each explanation on a
// line of its own, as <ex><![CDATA[...]]></ex>.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Threading;

namespace DictionaryService
{
    public static class DictionaryServer
    {
        static readonly Dictionary<string, string[]> words
        = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase)
        {
            { "apple", new[] { "n. 苹果", "n. 苹果树" } },
            { "book", new[] { "n. 书；书籍", "vt. 预订；登记" } },
            { "good", new[] { "adj. 好的；优秀的", "n. 好处；利益" } },
            { "你好", new[] { "hello", "hi" } },
        };

        public static void Main(string[] args)
        {
            string prefix = args.Length > 0 ? args[0] : "http://+:8080/";
            Start(prefix);
            Console.WriteLine("Dictionary stand-in listening on " + prefix);
            Thread.Sleep(Timeout.Infinite);
        }

        public static void Start(string prefix)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            new Thread(() => Serve(listener)) { IsBackground = true }.Start();
        }

        static void Serve(HttpListener listener)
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
                    return; // the listener was stopped
                }
                if (!context.Request.Url.AbsolutePath.EndsWith("/openapi.do"))
                {
                    context.Response.StatusCode = 404;
                    context.Response.Close();
                    continue;
                }
                string query = context.Request.QueryString["q"] ?? "";
                StringBuilder xml = new StringBuilder();
                xml.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<result>\n");
                xml.Append("    <query><![CDATA[" + query + "]]></query>\n    <explains>\n");
                string[] explains;
                if (words.TryGetValue(query, out explains))
                {
                    foreach (string ex in explains)
                    {
                        xml.Append("        <ex><![CDATA[" + ex + "]]></ex>\n");
                    }
                }
                xml.Append("    </explains>\n</result>\n");
                byte[] body = Encoding.UTF8.GetBytes(xml.ToString());
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }
    }
}
