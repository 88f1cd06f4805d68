using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using NUnit.Framework;
using Sydefen.Definitions.GlobalCache;
using Sydefen.Utils.GlobalCache;

namespace Utils.Tests
{
    /// <summary>
    /// 027's GlobalCache wrapper against a gateway's HTTP API on this machine: an IR code goes to
    /// the port's sendir path as the JSON body the gateway takes.
    /// </summary>
    [TestFixture]
    public class GlobalCacheTests
    {
        [Test]
        public void AnIrCodeIsPostedToThePortsSendIrPath()
        {
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add("http://127.0.0.1:18732/");
                listener.Start();
                var received = Task.Run(() =>
                {
                    var context = listener.GetContext();
                    string body;
                    using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    {
                        body = reader.ReadToEnd();
                    }
                    var bytes = Encoding.UTF8.GetBytes("{}");
                    context.Response.StatusCode = 200;
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                    return context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath + " " + body;
                });
                var wrapper = new GlobalCacheWrapper("127.0.0.1:18732");
                var port = new GlobalCacheConnector { Address = "connectors/1:1" };
                var code = new GlobalCacheIRCode { Frequency = 38, Code = "0000 006D", Preamble = "", Repeat = 2 };
                string response;
                HttpStatusCode status;
                Assert.IsTrue(wrapper.SendIrCode(port, code, out response, out status));
                Assert.IsTrue(received.Wait(5000));
                Assert.AreEqual("POST /api/v1/connectors/1:1/sendir {\"frequency\": 38,\"irCode\": \"0000 006D\",\"preamble\": \"\",\"repeat\": 2}", received.Result);
            }
        }
    }
}
