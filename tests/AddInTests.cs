/*
 * These tests load the add-in into the host once, then raise its functions by name and check the
 * event args they return. One test serves a page from a local HttpListener; every other call ends
 * up in the QlmLicenseLib library, so the tests check how the add-in maps its refusals, statuses
 * and defaults onto result and out parameters. Each line handed to Raise has the form
 * name|param=value|…, and any parameter it omits is left to the host. The tests share the host's
 * loaded state but change nothing in it that another test reads, except the handler count checked
 * in the first test.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Microsoft.Dexterity.Applications;
using Microsoft.Dexterity.Applications.MenusForVisualStudioToolsDictionary;
using Xunit;
using Host = DynamicsHost.Program;

namespace Tests
{
    /// <summary>
    /// Raises the add-in's functions through the host stand-in, which loads the add-in once.
    /// </summary>
    public class AddInTests
    {
        /// <summary>
        /// Gives the Qlm functions their web service address as inParam1. Port 1 on loopback is one
        /// where nothing is expected to listen, so no real server could answer in its place.
        /// </summary>
        private const string Qlm = "inParam1=http://127.0.0.1:1/qlm";
        /// <summary>
        /// xUnit builds a new AddInTests for every test, so the load sits in a static Lazy to run
        /// once per process. Lazy's default mode is thread-safe, so constructors running in
        /// parallel still load the add-in only once. If the load throws, the Lazy caches that
        /// exception and every later test fails with it.
        /// </summary>
        private static readonly Lazy<bool> loaded = new Lazy<bool>(() =>
        {
            Host.LoadAddIns(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SolvoTro.VisualStudioIntegrationToolkit.dll"));
            return true;
        });

        /// <summary>
        /// Reading loaded.Value here forces the add-in to load before any test body runs.
        /// </summary>
        public AddInTests()
        {
            Assert.True(loaded.Value);
        }

        /// <summary>
        /// Host.Raise gives back the invoked function's event args as an object. The cast throws
        /// InvalidCastException if the line names a function whose args are not T.
        /// </summary>
        private static T Raise<T>(string line)
        {
            return (T)Host.Raise(line);
        }

        /// <summary>
        /// After the load, QlmPingSub has exactly one handler. Raising LocalPackageImported returns
        /// null and must leave that count unchanged, since VstmAddinAvailable has just answered
        /// true.
        /// </summary>
        [Fact]
        public void LoadRegistersTheHandlersAndAClickRegistersOnlyWhenNotAvailable()
        {
            Assert.True(Raise<VstmAddinAvailableFunction.InvokeEventArgs>("VstmAddinAvailable").result);
            Assert.Equal("Version: 18.00.0001.01", Raise<VstmAddinVersionFunction.InvokeEventArgs>("VstmAddinVersion").result);
            int handlers = MenusForVisualStudioTools.Forms.VstmRegistration.Functions.QlmPingSub.HandlerCount;
            Assert.Equal(1, handlers);
            Assert.Null(Host.Raise("LocalPackageImported"));
            Assert.Equal(handlers, MenusForVisualStudioTools.Forms.VstmRegistration.Functions.QlmPingSub.HandlerCount);
        }

        [Fact]
        public void GetWebPageGivesThePageTheBodyOrTheTextByMode()
        {
            // The body carries an attribute, a newline and an entity, so each output mode shows
            // what it keeps. Mode 1 drops class="main" from the body tag. Mode 2 drops every tag,
            // the &nbsp; and the head's title "T", and keeps the newline.
            const string page = "<html><head><title>T</title></head><body class=\"main\"><h1>Title</h1>\n<p>Hello&nbsp;world</p></body></html>";
            string url = LicenseServiceFixture.FreeLoopbackUrl();
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            // The thread answers exactly four requests, one for each Raise below, then ends.
            Thread server = new Thread(() =>
            {
                byte[] body = Encoding.UTF8.GetBytes(page);
                for (int i = 0; i < 4; i++)
                {
                    HttpListenerContext context = listener.GetContext();
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            }) { IsBackground = true };
            server.Start();
            try
            {
                // inParam3 selects the output mode; each call appends its digit, 0 to 3.
                string line = "VstmGetWebPageAddin|inParam1=" + url + "|inParam3=";
                VstmGetWebPageAddinFunction.InvokeEventArgs e = Raise<VstmGetWebPageAddinFunction.InvokeEventArgs>(line + "0");
                Assert.Equal(0, e.result);
                Assert.Equal(page, e.outParam2);
                Assert.Equal("<body><h1>Title</h1>\n<p>Hello&nbsp;world</p></body>", Raise<VstmGetWebPageAddinFunction.InvokeEventArgs>(line + "1").outParam2);
                Assert.Equal("Title\nHelloworld", Raise<VstmGetWebPageAddinFunction.InvokeEventArgs>(line + "2").outParam2);
                // Mode 3 is outside 0 to 2, so result is -2 and outParam2 holds the message
                // instead of page text.
                e = Raise<VstmGetWebPageAddinFunction.InvokeEventArgs>(line + "3");
                Assert.Equal(-2, e.result);
                Assert.Equal("Output mode not correctly defined.", e.outParam2);
            }
            finally
            {
                // Closing the listener frees the port once the four requests are done.
                listener.Close();
            }
        }

        /// <summary>
        /// A line that presets result to 7 comes back with result 7 and outParam3 still "kept", so
        /// the function returns before touching anything. With inParam1=0 and a script in inParam2,
        /// result is 0 and outParam3 is cleared to "". All ten inout parameters come back
        /// unchanged.
        /// </summary>
        [Fact]
        public void ExecuteModifiedReturnsAtOnceOnAPresetResultAndOtherwiseRunsTheScript()
        {
            VstmExecuteModifiedFunction.InvokeEventArgs e = Raise<VstmExecuteModifiedFunction.InvokeEventArgs>("VstmExecuteModified|result=7|outParam3=kept");
            Assert.Equal(7, e.result);
            Assert.Equal("kept", e.outParam3);

            e = Raise<VstmExecuteModifiedFunction.InvokeEventArgs>("VstmExecuteModified|inParam1=0|inParam2=local string s;|outParam3=old|inoutParam4=p1|inoutParam5=p2|inoutParam6=p3|inoutParam7=p4|inoutParam8=p5|inoutParam9=p6|inoutParam10=p7|inoutParam11=p8|inoutParam12=p9|inoutParam13=p10");
            Assert.Equal(0, e.result);
            Assert.Equal("", e.outParam3);
            Assert.Equal(new[] { "p1", "p2", "p3", "p4", "p5", "p6", "p7", "p8", "p9", "p10" },
                         new[] { e.inoutParam4, e.inoutParam5, e.inoutParam6, e.inoutParam7, e.inoutParam8, e.inoutParam9, e.inoutParam10, e.inoutParam11, e.inoutParam12, e.inoutParam13 });
        }

        [Fact]
        public void GetCountriesGivesTheSortedNamesEachEndedByAReturn()
        {
            // inoutParam1 starts as "old" to show that the list replaces the incoming value rather
            // than being appended to it.
            VstmRegistrationForm.QlmGetCountriesFunction.InvokeEventArgs e = Raise<VstmRegistrationForm.QlmGetCountriesFunction.InvokeEventArgs>("QlmGetCountries|inoutParam1=old");
            Assert.True(e.result);
            Assert.EndsWith("Zimbabwe\r", e.inoutParam1);
            // Each name ends with a carriage return, so the trailing one is trimmed first. Without
            // the trim, Split would yield an empty 250th entry.
            string[] names = e.inoutParam1.TrimEnd('\r').Split('\r');
            Assert.Equal(249, names.Length);
            // The expected order uses the current culture, so it is the order of the culture the
            // tests run under.
            Assert.Equal(names.OrderBy(n => n, StringComparer.CurrentCulture), names);
        }

        [Fact]
        public void AddUserPassesTheRefusalBack()
        {
            // The outcome is false, the customer id in inoutParam2 comes back unchanged, and
            // outParam20 carries AddUserEx2's refusal text verbatim.
            VstmRegistrationForm.QlmAddUserSubFunction.InvokeEventArgs e = Raise<VstmRegistrationForm.QlmAddUserSubFunction.InvokeEventArgs>("QlmAddUserSub|" + Qlm + "|inoutParam2=C-1001|inParam11=user@example.com");
            Assert.False(e.result);
            Assert.Equal("C-1001", e.inoutParam2);
            Assert.Equal("<error>AddUserEx2: refused, no licence server is available.</error>", e.outParam20);
        }

        [Fact]
        public void UpdateUserPassesTheRefusalBack()
        {
            // Only the start of the refusal is checked here, in outParam21.
            VstmRegistrationForm.QlmUpdateUserSubFunction.InvokeEventArgs e = Raise<VstmRegistrationForm.QlmUpdateUserSubFunction.InvokeEventArgs>("QlmUpdateUserSub|" + Qlm + "|inParam2=C-1001|inParam11=user@example.com");
            Assert.False(e.result);
            Assert.Contains("<error>UpdateUserEx4", e.outParam21);
        }

        /// <summary>
        /// No search finds a customer, yet result is true both times. With inParam2=1, the customer
        /// id C-1001 is present in inoutParam3, so the message reads "Retrieved Customer.". With
        /// inParam2=3, only the email is given and the id is empty, so the message reads "Failed to
        /// Retrieve Customer.". The search values come back unchanged.
        /// </summary>
        [Fact]
        public void GetCustomerJudgesFoundByTheCustomerIdAlone()
        {
            VstmRegistrationForm.QlmGetCustomerSubFunction.InvokeEventArgs e = Raise<VstmRegistrationForm.QlmGetCustomerSubFunction.InvokeEventArgs>("QlmGetCustomerSub|" + Qlm + "|inParam2=1|inoutParam3=C-1001");
            Assert.True(e.result);
            Assert.Equal("Retrieved Customer.", e.outParam21);
            Assert.Equal("C-1001", e.inoutParam3);

            e = Raise<VstmRegistrationForm.QlmGetCustomerSubFunction.InvokeEventArgs>("QlmGetCustomerSub|" + Qlm + "|inParam2=3|inoutParam5=user@example.com");
            Assert.True(e.result);
            Assert.Equal("Failed to Retrieve Customer.", e.outParam21);
            Assert.Equal("user@example.com", e.inoutParam5);
        }

        [Fact]
        public void RequestKeyTakesTheTrialOrTheSubscriptionPath()
        {
            // The shared line supplies what every path needs, and each call below adds what picks
            // the path. inParam13 alone selects the trial key path, which reports -2. Adding an
            // expiry date in inParam11 and 365 in inParam12 selects the subscription path, which
            // reports -5. With neither, the add-in queries a data set, and outParam16 stays 0.
            // Each path's refusal lands in outParam15.
            const string line = "QlmRequestKeySub|" + Qlm + "|inParam2=3|inParam3=Product|inParam4=18|inParam6=MACHINE|inParam8=user@example.com";
            VstmRegistrationForm.QlmRequestKeySubFunction.InvokeEventArgs e = Raise<VstmRegistrationForm.QlmRequestKeySubFunction.InvokeEventArgs>(line + "|inParam13=30");
            Assert.Equal(-2, e.outParam16);
            Assert.Contains("<error>CreateComputerBoundTrialKey", e.outParam15);
            // On refusal, both the key in result and the value in outParam14 are empty.
            Assert.Equal("", e.result);
            Assert.Equal("", e.outParam14);

            e = Raise<VstmRegistrationForm.QlmRequestKeySubFunction.InvokeEventArgs>(line + "|inParam11=2027-03-15|inParam12=365|inParam13=30");
            Assert.Equal(-5, e.outParam16);
            Assert.Contains("<error>CreateActivationKeyWithExpiryDateEx4", e.outParam15);

            e = Raise<VstmRegistrationForm.QlmRequestKeySubFunction.InvokeEventArgs>(line);
            Assert.Equal(0, e.outParam16);
            Assert.Contains("<error>GetDataSetEx", e.outParam15);
        }

        [Fact]
        public void ValidateKeyIsRefusedWithAnInvalidStatus()
        {
            // No web service address is given, since validation here works from the computer key
            // in inParam5 and the machine in inParam6.
            VstmRegistrationForm.QlmValidateKeySubFunction.InvokeEventArgs e = Raise<VstmRegistrationForm.QlmValidateKeySubFunction.InvokeEventArgs>("QlmValidateKeySub|inParam1=3|inParam2=Product|inParam3=18|inParam5=COMPUTERKEY|inParam6=MACHINE");
            Assert.False(e.result);
            // 8 is the status that ValidateLicenseEx sets and GetStatus returns. The expiry date
            // in outParam9 stays at its default because ExpiryDate is never set.
            Assert.Equal(8, e.outParam7);
            Assert.Contains("<error>ValidateLicenseEx", e.outParam8);
            Assert.Equal(default(DateTime), e.outParam9);
        }

        [Fact]
        public void ActivateKeyWithAMaintenancePasswordPassesTheRefusalBack()
        {
            // inParam13 and inParam15 are filled so that, per the test name, the call runs with a
            // maintenance password. The key in result comes back empty, and
            // ActivateLicenseForUser's refusal arrives in outParam12.
            VstmRegistrationForm.QlmActivateKeySubFunction.InvokeEventArgs e = Raise<VstmRegistrationForm.QlmActivateKeySubFunction.InvokeEventArgs>("QlmActivateKeySub|" + Qlm + "|inParam2=3|inParam3=Product|inParam4=18|inParam11=KEY|inParam13=proxyuser|inParam15=c2VjcmV0");
            Assert.Equal("", e.result);
            Assert.Contains("<error>ActivateLicenseForUser", e.outParam12);
        }

        [Fact]
        public void ReleaseKeyPassesTheRefusalBack()
        {
            // Release takes the key in inParam6 and the machine in inParam7. Its refusal makes
            // result false and is passed back in outParam8.
            VstmRegistrationForm.QlmReleaseKeySubFunction.InvokeEventArgs e = Raise<VstmRegistrationForm.QlmReleaseKeySubFunction.InvokeEventArgs>("QlmReleaseKeySub|" + Qlm + "|inParam2=3|inParam6=KEY|inParam7=MACHINE");
            Assert.False(e.result);
            Assert.Contains("<error>ReleaseLicense", e.outParam8);
        }

        [Fact]
        public void PingPassesTheRefusalBack()
        {
            // inParam4 to inParam8 are given as empty or zero. The server date in outParam3 stays
            // at its default because PingEx never writes it.
            VstmRegistrationForm.QlmPingSubFunction.InvokeEventArgs e = Raise<VstmRegistrationForm.QlmPingSubFunction.InvokeEventArgs>("QlmPingSub|" + Qlm + "|inParam4=|inParam5=|inParam6=|inParam7=|inParam8=0");
            Assert.False(e.result);
            Assert.Contains("<error>PingEx", e.outParam2);
            Assert.Equal(default(DateTime), e.outParam3);
        }

        [Fact]
        public void CheckKeyReportsTheKeyRevoked()
        {
            // result is true because IsLicenseKeyRevoked in QlmLicenseLib returns true for any
            // key.
            Assert.True(Raise<VstmRegistrationForm.QlmCheckKeySubFunction.InvokeEventArgs>("QlmCheckKeySub|" + Qlm + "|inParam2=KEY|inParam5=c2VjcmV0").result);
        }

        [Fact]
        public void GetLatestVersionGivesNoVersion()
        {
            // GetLatestVersion returns an empty version and an empty download URL. So result and
            // outParam6 are empty, and the refusal text arrives in outParam8.
            VstmRegistrationForm.QlmGetLatestVersionSubFunction.InvokeEventArgs e = Raise<VstmRegistrationForm.QlmGetLatestVersionSubFunction.InvokeEventArgs>("QlmGetLatestVersionSub|" + Qlm + "|inParam2=3|inParam3=Product|inParam4=18");
            Assert.Equal("", e.result);
            Assert.Equal("", e.outParam6);
            Assert.Contains("<error>GetLatestVersion", e.outParam8);
        }
    }
}
