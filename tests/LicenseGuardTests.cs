/*
 * Checks LicenseGuard against a real local licence server and with no server configured. A refused
 * redeem must report the server's own reason and leave no licence behind. A blank key must be
 * refused before the missing server setting is ever looked at.
 */
namespace NinjaTrader.Custom.Tests
{
    using System;
    using System.Net;
    using System.Net.Sockets;
    using Taldeto.Licensing;
    using Xunit;

    /// <summary>
    /// The cases share the process's TALDETO_LICENSE_SERVER, so they stay in one class, which
    /// xunit runs one test at a time.
    /// </summary>
    public class LicenseGuardTests
    {
        private const string NoLicence = "No licence is activated on this PC.";

        [Fact]
        public void RefusedKeyShowsTheServersReasonAndKeepsNothing()
        {
            // Binding to port 0 lets the system choose a free port, which is released again so the
            // licence server can take it.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            string port = ((IPEndPoint)free.LocalEndpoint).Port.ToString();
            free.Stop();

            using (HttpListener server = Taldeto.LicenseServer.Program.Start(port))
            {
                // The guard reads the server address from this variable, so it must be set before
                // Redeem is called.
                Environment.SetEnvironmentVariable("TALDETO_LICENSE_SERVER", "http://127.0.0.1:" + port + "/");
                Assert.Equal("This licence server grants no licence.", Assert.Throws<InvalidOperationException>(() => LicenseGuard.Redeem("TLD-1234-5678")).Message);
                // After the refusal, status, refresh and a local deactivation all report the same
                // no-licence message, which shows that nothing was stored.
                Assert.Equal(NoLicence, LicenseGuard.StatusText());
                Assert.Equal(NoLicence, Assert.Throws<InvalidOperationException>(() => LicenseGuard.RefreshNow()).Message);
                LicenseGuard.DeactivateLocal();
                Assert.Equal(NoLicence, LicenseGuard.StatusText());
            }
        }

        [Fact]
        public void BlankKeyOrNoServerSetFailsWithAMessage()
        {
            Environment.SetEnvironmentVariable("TALDETO_LICENSE_SERVER", null);
            // With no server configured, a blank key still fails with an ArgumentException, so the
            // key is checked first.
            Assert.Contains("Enter a licence key", Assert.Throws<ArgumentException>(() => LicenseGuard.Redeem("  ")).Message);
            Assert.Contains("TALDETO_LICENSE_SERVER", Assert.Throws<InvalidOperationException>(() => LicenseGuard.Redeem("TLD-1234-5678")).Message);
        }
    }
}
