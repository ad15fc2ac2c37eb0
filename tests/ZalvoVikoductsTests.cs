/*
 * Exercises ZalvoVikoducts through xUnit facts covering release-number conversion, URL escaping,
 * refusal of invalid keys, product lookup on an empty account and the request-template workflow.
 * RequestXml builds one template that several facts pass to RequestInitialize. Focus, row and
 * column setters then edit that template, and CommitRequest writes it to a temporary file that the
 * fact reads back. Each fact makes its own instance, so no state carries between facts, and the
 * culture fact restores the thread culture in a finally block.
 */
using System;
using System.IO;
using System.Globalization;
using System.Text;
using System.Threading;
using Xunit;
using ZalvoVik;

namespace Tests
{
    public class ZalvoVikoductsTests
    {
        /// <summary>
        /// The request code is Base64 of the UTF-16 bytes of a SQL statement, and the facts expect
        /// the getters to return the decoded text. The template has six columns, one for each typed
        /// setter. Company and Users are marked required, and Users fails the required check even
        /// though the template gives it 0.
        /// </summary>
        internal static string RequestXml(int id, string name)
        {
            string code = Convert.ToBase64String(Encoding.Unicode.GetBytes("select count(*) from SY01400"));
            return "<Request><RequestHeader id=\"" + id + "\" productid=\"3\" name=\"" + name + "\" description=\"User counts\" " +
                   "triggerinterval=\"Monthly\" triggerintervalmonthday=\"15\" triggerpoint=\"Login\" uniquerow=\"false\" mek_msan=\"\" mek_siteid=\"\"/>" +
                   "<RequestCode>" + code + "</RequestCode>" +
                   "<RequestDatas><RequestData>" +
                   "<Column name=\"Company\" type=\"string\" required=\"true\"></Column>" +
                   "<Column name=\"Users\" type=\"integer\" required=\"true\">0</Column>" +
                   "<Column name=\"Active\" type=\"boolean\">false</Column>" +
                   "<Column name=\"Branches\" type=\"short\">0</Column>" +
                   "<Column name=\"Rate\" type=\"float\">0</Column>" +
                   "<Column name=\"Since\" type=\"datetime\">2020-01-01</Column>" +
                   "</RequestData></RequestDatas></Request>";
        }

        [Fact]
        public void ReleaseVersionNumbersConvertBothWays()
        {
            Assert.Equal("1200", ZalvoVikoducts.EncodeRelease2VersionNumber("12"));
            Assert.Equal("12", ZalvoVikoducts.DecodeRelease2VersionNumber("1200"));
            // Malformed input gives an empty string rather than an exception. Encode accepts "12"
            // but refuses a non-number and the three-digit "120". Decode accepts "1200" but
            // refuses "x200" and the two-digit "12".
            Assert.Equal("", ZalvoVikoducts.EncodeRelease2VersionNumber("x"));
            Assert.Equal("", ZalvoVikoducts.EncodeRelease2VersionNumber("120"));
            Assert.Equal("", ZalvoVikoducts.DecodeRelease2VersionNumber("x200"));
            Assert.Equal("", ZalvoVikoducts.DecodeRelease2VersionNumber("12"));
        }

        [Fact]
        public void UrlEncodingEscapesReservedCharacters()
        {
            ZalvoVikoducts products = new ZalvoVikoducts();
            // A space becomes '+', and '&' and '=' become lowercase percent escapes.
            // EncodeURIComponent escapes '/' and '?' the same way.
            Assert.Equal("a+b%26c%3dd", products.GetHttpSafeURL("a b&c=d"));
            Assert.Equal("%2fpath%3fq%3d1", products.EncodeURIComponent("/path?q=1"));
        }

        [Fact]
        public void KeysThatAreNotValidAreRefused()
        {
            ZalvoVikoducts products = new ZalvoVikoducts();
            string key = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
            // Validate returns false for this arbitrary 36-character key. Parse still fills
            // expiration with "00/00/0000", while GetExpDate returns an empty string.
            Assert.False(products.Validate(key, "SITE", "PROD", "1", "1200", "5", "0", "00/00/0000"));
            string site, product, platform, version, users, release, expiration;
            Assert.False(products.Parse(key, out site, out product, out platform, out version, out users, out release, out expiration));
            Assert.Equal("00/00/0000", expiration);
            Assert.Equal("", products.GetExpDate(key));
        }

        [Fact]
        public void RequestTemplateIsLoadedEditedAndCommitted()
        {
            ZalvoVikoducts products = new ZalvoVikoducts();
            Assert.True(products.RequestInitialize(1234, "SITE", RequestXml(7, "Usage")));
            Assert.True(products.RequestInitialize(1234, "SITE", RequestXml(9, "Other")));

            // Ids 7 and 9 differ, so both templates are kept. Index 1 is the first one added and
            // index 2 the second, which shows that indices start at 1.
            Assert.Equal(2, products.GetRequestCount());
            string name, code, interval, point;
            int monthDay, columns, productId;
            Assert.True(products.GetRequestByIndex(1, out name, out code, out interval, out monthDay, out point, out columns, out productId));
            // The column count of 6 matches the six Column elements, and productId 3 comes from
            // the productid attribute.
            Assert.Equal(new object[] { "Usage", "select count(*) from SY01400", "Monthly", 15, "Login", 6, 3 },
                         new object[] { name, code, interval, monthDay, point, columns, productId });
            Assert.Equal(9, products.GetRequestID(2));
            Assert.Equal(3, products.GetRequestProductID(2));
            Assert.Equal("select count(*) from SY01400", products.GetRequestCode(1));
            Assert.Equal(9, products.GetRequestIDByName("Other"));
            Assert.Equal(-1, products.GetRequestIDByName("None"));

            // Lookup by name ignores case, since "usage" finds "Usage". Column index 2 names
            // Users, again counting from 1.
            Assert.True(products.SetRequestFocusByName("usage"));
            string type;
            Assert.Equal("Users", products.GetRequestColumnName(2, out type));
            Assert.Equal("integer", type);

            string output = Path.GetTempFileName();
            // Each unset required column adds one "<<Error>> name, required value is not set."
            // message, in column order, and a non-empty result means nothing was committed.
            Assert.Equal("<<Error>> Company, required value is not set.<<Error>> Users, required value is not set.", products.CommitRequest(output));

            Assert.True(products.SetRequestColumnString("Company", "Fabrikam"));
            Assert.True(products.SetRequestColumnInt("Users", 12));
            Assert.True(products.SetRequestColumnBoolean("Active", true));
            Assert.True(products.SetRequestColumnShort("Branches", 2));
            Assert.True(products.SetRequestColumnFloat("Rate", 1.5f));
            Assert.True(products.SetRequestColumnDateTime("Since", "2021-03-04"));
            // Setters return false for a column name the template lacks.
            Assert.False(products.SetRequestColumnString("Missing", "x"));
            // Row 2 is accepted and row 4 refused. Later setters write to the selected row, so the
            // first row keeps Fabrikam and Contoso shows up separately in the output.
            Assert.True(products.SetRequestRow(2));
            Assert.False(products.SetRequestRow(4));
            Assert.True(products.SetRequestColumnString("Company", "Contoso"));
            Assert.True(products.SetRequestColumnInt("Users", 3));

            // An empty string means success. The written XML shows booleans as "True", the float
            // as "1.5", and the date normalised to "2021-03-04T00:00:00". The file ends with a
            // "<<CODE>>" line followed by the decoded SQL.
            Assert.Equal("", products.CommitRequest(output));
            string written = File.ReadAllText(output);
            Assert.Contains("<RequestData><Column name=\"Company\" type=\"string\" required=\"true\">Fabrikam</Column>" +
                            "<Column name=\"Users\" type=\"integer\" required=\"true\">12</Column>" +
                            "<Column name=\"Active\" type=\"boolean\">True</Column>" +
                            "<Column name=\"Branches\" type=\"short\">2</Column>" +
                            "<Column name=\"Rate\" type=\"float\">1.5</Column>" +
                            "<Column name=\"Since\" type=\"datetime\">2021-03-04T00:00:00</Column></RequestData>", written);
            Assert.Contains(">Contoso</Column>", written);
            Assert.EndsWith("<<CODE>>" + Environment.NewLine + "select count(*) from SY01400", written);

            // Clearing row 1 makes the required errors come back, so cleared values count as
            // unset.
            Assert.True(products.ClearRequestData(1));
            Assert.Equal("<<Error>> Company, required value is not set.<<Error>> Users, required value is not set.", products.CommitRequest(output));

            // Afterwards GetRequestCount is 0, which shows that every loaded template was removed.
            products.DestroyRequest();
            Assert.Equal(0, products.GetRequestCount());
            File.Delete(output);
        }

        [Fact]
        public void TemplateValuesAreReadInTheAppCultureWhateverTheThreadCulture()
        {
            CultureInfo threadCulture = Thread.CurrentThread.CurrentCulture;
            // Under de-DE, "1.5" would read as a comma-decimal number and "03/04/2021" as 3 April.
            // The asserted 1.5 and 2021-03-04 prove the template is parsed in a fixed culture,
            // where the month comes first.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                ZalvoVikoducts products = new ZalvoVikoducts();
                Assert.True(products.RequestInitialize(1, "SITE", RequestXml(7, "Usage").Replace("type=\"float\">0<", "type=\"float\">1.5<").Replace("2020-01-01", "03/04/2021")));
                Assert.True(products.SetRequestColumnString("Company", "Fabrikam"));
                Assert.True(products.SetRequestColumnInt("Users", 12));
                string output = Path.GetTempFileName();
                Assert.Equal("", products.CommitRequest(output));
                Assert.Contains("type=\"float\">1.5</Column><Column name=\"Since\" type=\"datetime\">2021-03-04T00:00:00</Column>", File.ReadAllText(output));
                File.Delete(output);
            }
            finally
            {
                // Restoring the culture keeps de-DE from leaking into later facts that run on this
                // thread.
                Thread.CurrentThread.CurrentCulture = threadCulture;
            }
        }

        [Fact]
        public void RequestInitializeRefusesABadIdAndReplacesARequestOfTheSameId()
        {
            ZalvoVikoducts products = new ZalvoVikoducts();
            // A non-numeric id is refused. So is a template that has an active FileName element
            // ahead of the header.
            Assert.False(products.RequestInitialize(1, "SITE", RequestXml(7, "Usage").Replace("id=\"7\"", "id=\"x\"")));
            Assert.False(products.RequestInitialize(1, "SITE", RequestXml(7, "Usage").Replace("<Request>", "<Request><FileName active=\"true\" id=\"8\"/>")));
            Assert.True(products.RequestInitialize(1, "SITE", RequestXml(7, "Usage")));
            // Loading the same id 7 again replaces the earlier template instead of adding one. The
            // count stays 1, the new name resolves to 7, and index 2 is out of range.
            Assert.True(products.RequestInitialize(1, "SITE", RequestXml(7, "Renamed")));
            Assert.Equal(1, products.GetRequestCount());
            Assert.Equal(7, products.GetRequestIDByName("Renamed"));
            Assert.False(products.SetRequestFocus(2));
        }

        [Fact]
        public void AnAccountWithoutProductsGivesErrors()
        {
            ZalvoVikoducts products = new ZalvoVikoducts();
            int index, id;
            string code, name, key, expiration;
            Assert.Equal(0, products.GetProductCount());
            // With no products, index 0 gives the bounds error and index 1 gives the
            // not-initialized error. This shows that the bounds check runs first and that product
            // indices also start at 1.
            Assert.Equal("<Error> Index outside of Products bounds.", products.GetProductByIndex(0, out index, out code, out id, out name, out key, out expiration));
            Assert.Equal("<Error> Products not initialized.", products.GetProductByIndex(1, out index, out code, out id, out name, out key, out expiration));
        }
    }
}
