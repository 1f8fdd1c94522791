/*
 * Tests TranslateHelper.Translate against a local DictionaryServer by setting
 * WebRequest.DefaultWebProxy, so each test picks which port answers. The static constructor starts
 * one server on a free port for the whole class. The tests check returned explanations, reuse of
 * stored results and TranslateHelper.history, and the messages for long text, an unreachable
 * proxy, unknown words and malformed replies.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using DictionaryService;
using Xunit;

namespace Translation.Tests
{
    public class TranslateHelperTests
    {
        static readonly int servicePort = FreePort();

        static TranslateHelperTests()
        {
            DictionaryServer.Start("http://+:" + servicePort + "/");
        }

        /// <summary>
        /// Binding to port 0 lets the OS choose an unused loopback port, which is then released, so
        /// nothing listens there and a proxy pointed at it fails to connect.
        /// </summary>
        static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// DefaultWebProxy is process-wide, so each test sets it before translating instead of
        /// relying on another test's setting.
        /// </summary>
        static void UseProxy(int port)
        {
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port + "/");
        }

        [Fact]
        public void KnownWordReturnsItsExplanations()
        {
            UseProxy(servicePort);
            Assert.Equal(new[] { "n. 苹果", "n. 苹果树" }, TranslateHelper.Translate("Apple"));
        }

        [Fact]
        public void RepeatedTextReturnsTheStoredListWithoutANewRequest()
        {
            UseProxy(servicePort);
            List<string> first = TranslateHelper.Translate("book");
            // A request through this closed port would fail, so getting the same list instance
            // back shows the stored result was used.
            UseProxy(FreePort());
            Assert.Same(first, TranslateHelper.Translate("book"));
        }

        [Fact]
        public void TextOver200CharactersIsRefusedAndNotStored()
        {
            string text = new string('a', 201);
            Assert.Equal(new[] { "翻译文本不能超过200字符" }, TranslateHelper.Translate(text));
            Assert.False(TranslateHelper.history.ContainsKey(text));
        }

        [Fact]
        public void ClosedProxyGivesNoConnectionMessage()
        {
            UseProxy(FreePort());
            Assert.Equal(new[] { "无法连接网络" }, TranslateHelper.Translate("good"));
        }

        [Fact]
        public void UnknownWordGivesNoResultMessageAndIsNotStored()
        {
            UseProxy(servicePort);
            Assert.Equal(new[] { "无翻译结果或遇到错误" }, TranslateHelper.Translate("xyzzy"));
            Assert.False(TranslateHelper.history.ContainsKey("xyzzy"));
        }

        [Fact]
        public void BrokenReplyGivesErrorMessageAndIsNotStored()
        {
            int port = FreePort();
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://+:" + port + "/");
            listener.Start();
            new Thread(() =>
            {
                HttpListenerContext context = listener.GetContext();
                // The second ex element is cut off before its CDATA and tag close.
                byte[] body = Encoding.UTF8.GetBytes("<ex><![CDATA[n. 梨]]></ex>\n<ex><![CDATA[n.\n");
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }) { IsBackground = true }.Start();
            UseProxy(port);
            Assert.Equal(new[] { "无翻译结果或遇到错误" }, TranslateHelper.Translate("pear"));
            Assert.False(TranslateHelper.history.ContainsKey("pear"));
            listener.Stop();
        }
    }
}
