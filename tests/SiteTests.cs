/*
 * Runs PreFunctions' site queries against a TorpedoSite on a free loopback port, and against a
 * port where nothing listens. The first test expects "8.5" parsed to 8.5, online true and a status
 * other than "OK". The second expects the catch fallbacks: 0, false and "".
 */
using System.Dynamic;
using System.Net;
using System.Net.Sockets;
using Newtonsoft.Json.Linq;
using TorpedoUltimate;
using Xunit;

namespace TorpedoUltimate.Tests
{
    // One class, so that no other test changes TORPEDO_SITE while these run.
    public class SiteTests
    {
        private static string FreeAddress()
        {
            TcpListener Probe = new TcpListener(IPAddress.Loopback, 0);
            Probe.Start();
            // Port 0 lets the system choose an unused port, which is read before the probe
            // releases it.
            int Port = ((IPEndPoint)Probe.LocalEndpoint).Port;
            Probe.Stop();
            return "http://127.0.0.1:" + Port + "/";
        }

        private static dynamic ActivationBody()
        {
            dynamic JsonBody = new ExpandoObject();
            JsonBody.TorpedoProduct = "TorpedoUltimate";
            JsonBody.TorpedoKeyType = "Full";
            JsonBody.TorpedoIdentification = new ClassHash().Hash("ABCD1234");
            return JsonBody;
        }

        [Fact]
        public void SiteAnswersVersionOnlineAndRefusesTheKey()
        {
            string Address = FreeAddress();
            using (new TorpedoSite(Address, "8.5"))
            {
                // This is set before PreFunctions is constructed, because its SiteAddress field
                // reads the variable when the instance is created.
                System.Environment.SetEnvironmentVariable("TORPEDO_SITE", Address);
                PreFunctions PFob = new PreFunctions();
                Assert.Equal(8.5, PFob.GetSiteVersion());
                Assert.True(PFob.CheckOnline("ABCD1234"));
                // TorpedoSite replies with Status "ERROR" for every POST to "activate".
                JObject JsonResult = JObject.Parse(PFob.SendActivationRequest(ActivationBody()));
                Assert.NotEqual("OK", JsonResult.Value<string>("Status"));
            }
        }

        [Fact]
        public void UnreachableSiteGivesZeroOfflineAndEmptyReply()
        {
            // Nothing listens on this address, so each query fails inside PreFunctions and returns
            // its fallback.
            System.Environment.SetEnvironmentVariable("TORPEDO_SITE", FreeAddress());
            PreFunctions PFob = new PreFunctions();
            Assert.Equal(0, PFob.GetSiteVersion());
            Assert.False(PFob.CheckOnline("ABCD1234"));
            Assert.Equal("", PFob.SendActivationRequest(ActivationBody()));
        }
    }
}
