/*
 * The SOAP licence service from Program.Start runs once per test class, through the class fixture,
 * on a loopback port found free at start. ZalvoVikoducts methods are then called against it. Every
 * reply carries RefusalCode, so each call that reaches the service reports 403 and empty outputs.
 * Other codes appear only where no call is made or it cannot connect: 6 for an empty or
 * non-numeric account, 1 when no request is committed, and 1002 when nothing listens.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using Xunit;
using ZalvoVik;

namespace Tests
{
    /// <summary>
    /// Starts the licence service stand-in on a free loopback port.
    /// </summary>
    public sealed class LicenseServiceFixture : IDisposable
    {
        /// <summary>
        /// This is the listener Program.Start returned. Closing it in Dispose makes Serve's
        /// GetContext throw, and its catch ends the serving thread.
        /// </summary>
        private readonly HttpListener listener;

        public LicenseServiceFixture()
        {
            // Start registers only scheme, host and port, so the .asmx path is served like any
            // other path.
            Url = FreeLoopbackUrl() + "LicenseService.asmx";
            listener = LicenseService.Program.Start(Url);
        }

        internal static string FreeLoopbackUrl()
        {
            // Binding port 0 lets the system choose a free port. The probe is stopped at once so
            // HttpListener can take that port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return "http://127.0.0.1:" + port + "/";
        }

        public string Url { get; private set; }

        public void Dispose()
        {
            listener.Close();
        }
    }

    public class LicenseServiceCallsTests : IClassFixture<LicenseServiceFixture>
    {
        /// <summary>
        /// Passed as a string because these ZalvoVikoducts methods take the timeout as text;
        /// InitializeAccount and CommitAccount take the int 5000 instead.
        /// </summary>
        private const string Timeout = "5000";
        private readonly string url;
        /// <summary>
        /// xUnit creates a fresh test class per test, so each test starts with an empty
        /// ZalvoVikoducts. Requests staged in one test never carry over to another.
        /// </summary>
        private readonly ZalvoVikoducts products = new ZalvoVikoducts();

        public LicenseServiceCallsTests(LicenseServiceFixture service)
        {
            url = service.Url;
        }

        [Fact]
        public void RequestKeyReportsTheRefusal()
        {
            int errorCode;
            string key;
            products.RequestKey(url, Timeout, "SITE", "1234", "PROD", "1", "12", "1200", "5", "0", out errorCode, out key);
            Assert.Equal(LicenseService.Program.RefusalCode, errorCode);
            Assert.Equal("", key);
        }

        [Fact]
        public void SendStatisticsReportsTheRefusal()
        {
            int errorCode;
            products.SendStatistics(url, Timeout, "SITE", "1234", "12", "18.0", "3", "2", "1", "none", out errorCode);
            Assert.Equal(LicenseService.Program.RefusalCode, errorCode);
        }

        [Fact]
        public void IsEligibleForRegistrationKeyReportsTheRefusal()
        {
            int errorCode;
            string response;
            products.IsEligibleForRegistrationKey(url, Timeout, "SITE", "1234", "12", "1200", out errorCode, out response);
            Assert.Equal(LicenseService.Program.RefusalCode, errorCode);
            Assert.Equal("", response);
        }

        [Fact]
        public void VerifyAccountReportsTheRefusal()
        {
            int errorCode;
            products.VerifyAccount(url, Timeout, "1234", out errorCode);
            Assert.Equal(LicenseService.Program.RefusalCode, errorCode);
        }

        [Fact]
        public void IsProductEligibleIsFalseOnTheRefusal()
        {
            int errorCode;
            Assert.False(products.IsProductEligible(url, Timeout, "1234", "PROD", "12", "1200", out errorCode));
            Assert.Equal(LicenseService.Program.RefusalCode, errorCode);
        }

        [Fact]
        public void ProductCountIsZeroOnTheRefusal()
        {
            int errorCode;
            Assert.Equal(0, products.ProductCount(url, Timeout, "1234", out errorCode));
            Assert.Equal(LicenseService.Program.RefusalCode, errorCode);
        }

        [Fact]
        public void GetBetaSiteValidationChecksTheAccountBeforeCallingTheService()
        {
            // An empty account and a non-numeric one are both rejected with 6 before any call.
            // Only the numeric 1234 reaches the service and gets 403.
            int errorCode;
            Assert.False(products.GetBetaSiteValidation(url, Timeout, "", "PROD", out errorCode));
            Assert.Equal(6, errorCode);
            Assert.False(products.GetBetaSiteValidation(url, Timeout, "abc", "PROD", out errorCode));
            Assert.Equal(6, errorCode);
            Assert.False(products.GetBetaSiteValidation(url, Timeout, "1234", "PROD", out errorCode));
            Assert.Equal(LicenseService.Program.RefusalCode, errorCode);
        }

        [Fact]
        public void InitializeAccountLeavesTheAccountEmptyOnTheRefusal()
        {
            int errorCode;
            // The refused reply adds neither requests nor products to the account.
            Assert.False(products.InitializeAccount(url, 5000, "1234", "SITE", "12", out errorCode));
            Assert.Equal(LicenseService.Program.RefusalCode, errorCode);
            Assert.Equal(0, products.GetRequestCount());
            Assert.Equal(0, products.GetProductCount());
        }

        [Fact]
        public void CommitAccountWritesAndSendsOnlyCommittedRequests()
        {
            int errorCode;
            // The second request is built with an empty RequestCode element.
            Assert.True(products.RequestInitialize(1234, "SITE", ZalvoVikoductsTests.RequestXml(7, "Usage")));
            Assert.True(products.RequestInitialize(1234, "SITE", Regex.Replace(ZalvoVikoductsTests.RequestXml(9, "Blank"), "<RequestCode>.*</RequestCode>", "<RequestCode></RequestCode>")));
            // Both requests are only staged. With none committed, CommitAccount returns this
            // message with errorCode 1 and contacts no service.
            Assert.Equal("<<Error>> There are no requests to process.", products.CommitAccount(url, 5000, "", out errorCode));
            Assert.Equal(1, errorCode);

            products.SetRequestColumnString("Company", "Fabrikam");
            products.SetRequestColumnInt("Users", 12);
            // CommitRequest returns "" on success; SetRequestFocus(2) then moves the column
            // setters to another request before the second commit.
            Assert.Equal("", products.CommitRequest(""));
            Assert.True(products.SetRequestFocus(2));
            products.SetRequestColumnString("Company", "Contoso");
            products.SetRequestColumnInt("Users", 3);
            Assert.Equal("", products.CommitRequest(""));
            string output = Path.GetTempFileName();
            // The account file is written even though the service refuses. CommitAccount returns
            // "" while errorCode reports 403.
            Assert.Equal("", products.CommitAccount(url, 5000, output, out errorCode));
            Assert.Equal(LicenseService.Program.RefusalCode, errorCode);
            string written = File.ReadAllText(output);
            File.Delete(output);
            Assert.StartsWith("<Account guid=\"00000000-0000-0000-0000-000000000000\" field=\"mek_account\"><Requests><Request><FileName active=\"true\" id=\"7\">", written);
            Assert.Contains("<Column name=\"Company\" type=\"string\" required=\"true\">Fabrikam</Column>", written);
            Assert.Contains("<RequestCode></RequestCode>", written);
            Assert.Contains("<FileName active=\"true\" id=\"9\">", written);
            Assert.Contains(">Contoso</Column>", written);
            // The file ends with the first request's code name and its query, so the code section
            // follows all the Request elements.
            Assert.EndsWith("<<CODE:Usage>>" + Environment.NewLine + "select count(*) from SY01400", written);
        }

        [Fact]
        public void AnAddressWhereNothingListensGivesTheConnectionErrorCode()
        {
            int errorCode;
            // Nothing listens on loopback port 1, so the connection fails and reports 1002 rather
            // than a service code.
            products.VerifyAccount("http://127.0.0.1:1/LicenseService.asmx", Timeout, "1234", out errorCode);
            Assert.Equal(1002, errorCode);
        }
    }
}
