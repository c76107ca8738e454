/*
 * Checks the update message in the info window against a local HTTP server. The served list's
 * matching entry is first newer than, then equal to, the running version; a port with no server
 * comes last. The new-version, up-to-date and failure messages are expected in turn.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace every_back.Tests
{
    public class InfoTests
    {
        private static int FreePort()
        {
            // Port 0 lets the system pick a free loopback port, which is read back and released.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>Opens the info window against the URL and returns what its update check says.</summary>
        private static string Check(string url)
        {
            using (FormInfo form = new FormInfo())
            {
                // The private URL field is replaced before Show, so the check started by showing
                // the window uses it.
                TestEnv.Set(form, "updateInfoUrl", url);
                form.Show();
                Label update = (Label)TestEnv.Get(form, "labelUpdate");
                Assert.True(TestEnv.WaitFor(() => update.Text != "更新を確認しています...", 20000));
                return update.Text;
            }
        }

        [Fact]
        public void UpdateCheckSaysNewerUpToDateOrFailed()
        {
            int port = FreePort();
            string url = "http://localhost:" + port + "/update.xml";
            Version running = new Version(TestEnv.ProductVersion);
            string served = "";
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://localhost:" + port + "/");
            listener.Start();
            Thread server = new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        // Each request gets the current value of served; Stop makes GetContext
                        // throw, which ends the loop via the catch.
                        HttpListenerContext context = listener.GetContext();
                        byte[] body = Encoding.UTF8.GetBytes(served);
                        context.Response.ContentType = "text/xml";
                        context.Response.OutputStream.Write(body, 0, body.Length);
                        context.Response.Close();
                    }
                }
                catch (Exception)
                {
                    // listener stopped
                }
            });
            // Background, so the thread cannot keep the test process alive.
            server.IsBackground = true;
            server.Start();
            try
            {
                // The first entry has another name and a higher version, so the expected messages
                // also show the window picks the entry named after the product.
                string xml = "<apps><app><name>other</name><version>99.0</version></app>"
                           + "<app><name>" + TestEnv.ProductName + "</name><version>{0}</version><date>2026/12/24</date>"
                           + "<contents>http://localhost/contents</contents><products>http://localhost/products</products></app></apps>";
                served = string.Format(xml, new Version(running.Major + 1, 0));
                Assert.Equal(string.Format("新しいバージョン {0}（2026/12/24）があります。", new Version(running.Major + 1, 0)), Check(url));

                served = string.Format(xml, running);
                Assert.Equal("最新のバージョンです。", Check(url));
            }
            finally
            {
                listener.Stop();
            }

            Assert.StartsWith("バージョンの取得に失敗しました。", Check("http://localhost:" + FreePort() + "/update.xml"));
        }
    }
}
