/*
 * Manages customers and license keys on a QLM web service for the host application, using flat
 * parameter lists of strings, numbers and dates. Each public method builds a fresh QlmLicense
 * through InitializeLicense or InitializeLicenseProxy. When a product is involved, it defines that
 * product with AddLicenseProduct before making its service calls. The raw XML reply goes through
 * ParseResults, which yields an error message, computer key, license model or status. Each method
 * catches every exception and reports it through its return value and response string.
 * GetActivationKeyForProduct also builds filter text with the quoting helpers at the end and may
 * delete superseded keys while it searches.
 */
using System;
using System.Data;

namespace QlmPR
{// Set of globals used when interacting with QLM.
    /// <summary>
    /// Holds no mutable state, because the fields below are only ever read and every public method
    /// creates its own QlmLicense. One instance can therefore serve any number of calls, in any
    /// order.
    /// </summary>
    public class QLMProducts
    {
        /// <summary>
        /// InitializeLicense copies this key and the admin key below onto every license object, so
        /// every service call made by this class carries them.
        /// </summary>
        private string qlmCommunicationEncryptionKey = "{QLM-COMMUNICATION-ENCRYPTION-KEY}";
        private string qlmAdminEncryptionKey = "{QLM-ADMIN-ENCRYPTION-KEY}";
        /// <summary>
        /// Becomes the Version of every license object, and is also passed as the version argument
        /// when ActivateLicense and CreateLicenseKey activate or create keys.
        /// </summary>
        private string qlmVersion = "5.0.00";
        /// <summary>
        /// Product IDs 1 to 10 each have a public key and a persistence key. GetProductVariables
        /// picks the pair by ID and AddLicenseProduct applies it, so a new product needs both
        /// fields and a matching case.
        /// </summary>
        private string publicKey1 = "SXdrITZX/+e7YQ==";
        private string productPersistenceKey1 = "{54a19be3-fe27-4439-9914-41f15d4ca8f5}";
        private string publicKey8 = "dIQd5nOB4r9CjA==";
        private string productPersistenceKey8 = "{86aa944e-e8a8-4b1e-bc49-184fe87e5cb0}";
        private string publicKey10 = "XMsmr48SrHXPXw==";
        private string productPersistenceKey10 = "{1c08a226-013d-4110-bfb7-f1e397947746}";
        private string publicKey2 = "BlmS8aQDTGkALw==";
        private string productPersistenceKey2 = "{88e8add5-d009-4831-9382-fcbf3d172d9c}";
        private string publicKey3 = "fEY819g90CSjYg==";
        private string productPersistenceKey3 = "{aa867e2e-2805-4d41-a333-bf7ac58fd7fe}";
        private string publicKey4 = "WKfHeIIbfHQfXA==";
        private string productPersistenceKey4 = "{fd69f27e-18c0-40ba-bbb1-b80da323df11}";
        private string publicKey5 = "ek0g4scQmolEWA==";
        private string productPersistenceKey5 = "{19e0a94c-a138-4df6-bfcb-785f3c6ece4c}";
        private string publicKey6 = "Ub3w9/Fo8ZF3eg==";
        private string productPersistenceKey6 = "{4928225b-9be8-4059-b6e0-781f8df3c8c2}";
        private string publicKey7 = "OMhcALAz+i8lwQ==";
        private string productPersistenceKey7 = "{23c84050-dee8-4bb2-82e9-babd6ec05899}";
        private string publicKey9 = "RrwMqsJOLhXX6A==";
        private string productPersistenceKey9 = "{2a45e4a0-adff-420c-aea2-1cad89a7b986}";
        /// <summary>
        /// Maps a product ID to its key pair by a plain switch, so the order of the cases does not
        /// matter. Any ID outside 1 to 10, such as 0 or 11, takes the default and gets empty
        /// strings for both.
        /// </summary>
        private void GetProductVariables(int productID, out string publicKey, out string productPersistenceKey)
        {
            switch (productID)
            {
                case 1:
                    publicKey = this.publicKey1;
                    productPersistenceKey = this.productPersistenceKey1;
                    break;
                case 8:
                    publicKey = this.publicKey8;
                    productPersistenceKey = this.productPersistenceKey8;
                    break;
                case 10:
                    publicKey = this.publicKey10;
                    productPersistenceKey = this.productPersistenceKey10;
                    break;
                case 2:
                    publicKey = this.publicKey2;
                    productPersistenceKey = this.productPersistenceKey2;
                    break;
                case 3:
                    publicKey = this.publicKey3;
                    productPersistenceKey = this.productPersistenceKey3;
                    break;
                case 4:
                    publicKey = this.publicKey4;
                    productPersistenceKey = this.productPersistenceKey4;
                    break;
                case 5:
                    publicKey = this.publicKey5;
                    productPersistenceKey = this.productPersistenceKey5;
                    break;
                case 6:
                    publicKey = this.publicKey6;
                    productPersistenceKey = this.productPersistenceKey6;
                    break;
                case 7:
                    publicKey = this.publicKey7;
                    productPersistenceKey = this.productPersistenceKey7;
                    break;
                case 9:
                    publicKey = this.publicKey9;
                    productPersistenceKey = this.productPersistenceKey9;
                    break;
                // Both out parameters must be assigned on every path, so unknown IDs still leave
                // with values instead of failing to compile.
                default:
                    publicKey = string.Empty;
                    productPersistenceKey = string.Empty;
                    break;
            }
        }

        /// <summary>
        /// Builds the base license object with the encryption keys, engine library and version.
        /// ValidateLicense uses it directly because it takes no server settings, while every other
        /// method reaches it through InitializeLicenseProxy.
        /// </summary>
        private QlmLicenseLib.QlmLicense InitializeLicense()
        {
            QlmLicenseLib.QlmLicense license = new QlmLicenseLib.QlmLicense();
            license.AdminEncryptionKey = this.qlmAdminEncryptionKey;
            license.CommunicationEncryptionKey = this.qlmCommunicationEncryptionKey;
            // Every license object made by this class gets the same engine library setting,
            // whether it is used for creating, activating or validating keys.
            license.LicenseEngineLibrary = QlmLicenseLib.ELicenseEngineLibrary.ELicenseEngineLibrary_OLD;
            license.Version = this.qlmVersion;
            return license;
        }

        /// <summary>
        /// Adds connection settings on top of InitializeLicense. Each group is applied only when
        /// its controlling string differs from "". A null argument is not equal to "", so null
        /// would still be assigned.
        /// </summary>
        private QlmLicenseLib.QlmLicense InitializeLicenseProxy(
            string qlmWebServiceUrl,
            string proxyUser,
            string proxyDomain,
            string proxyPassword,
            string proxyHost,
            Int16 proxyPort)
        {
            // Setup QLM.
            QlmLicenseLib.QlmLicense license = this.InitializeLicense();

            // Setup WebService URL.
            if (qlmWebServiceUrl != "")
            {
                // With an empty URL, DefaultWebServiceUrl is left as the library set it. Every
                // caller still passes qlmWebServiceUrl explicitly to each service call.
                license.DefaultWebServiceUrl = qlmWebServiceUrl;
            }

            // Setup the proxy server if username exists.
            if (proxyUser != "")
            {
                // The domain and password are applied only together with a non-empty user name. A
                // password given without a user is ignored.
                license.ProxyUser = proxyUser;
                license.ProxyDomain = proxyDomain;
                license.ProxyPassword = proxyPassword;
            }

            // Setup the proxy server if proxy host exists.
            if (proxyHost != "")
            {
                // The port is tied to the host: when proxyHost is empty, proxyPort is ignored
                // whatever its value.
                license.ProxyHost = proxyHost;
                license.ProxyPort = proxyPort;
            }

            return license;
        }

        /// <summary>
        /// Sets the product's public key on the license object and registers the product with its
        /// persistence key. Every product-specific method calls this after initialization and
        /// before its first service call. PublicKey is a single property, so a second call on the
        /// same object would replace the first product's key.
        /// </summary>
        private void AddLicenseProduct(ref QlmLicenseLib.QlmLicense license,
            int productID,
            string productName,
            int productMajor,
            int productMinor)
        {
            // Add Product definition.
            string publicKey = string.Empty;
            string productPersistenceKey = string.Empty;
            // An unknown productID yields empty strings here, and they are applied as they are
            // without any check.
            this.GetProductVariables(productID, out publicKey, out productPersistenceKey);
            license.PublicKey = publicKey;
            license.DefineProduct(productID, productName, productMajor, productMinor, "", productPersistenceKey);
        }

        /// <summary>
        /// Creates a new User in QLM back-office.
        /// </summary>
        /// <param name="qlmWebServiceUrl">QLM WebService URL</param>
        /// <param name="customerId">Input and OUTPUT parameter: the customer ID, which may be changed by QLM if the customer already exists.</param>
        /// <param name="customerName">The FullName of the user.</param>
        /// <param name="customerEmail">The Email of the user, used on input only.</param>
        /// <param name="customerPhone">The Phone number of the user.</param>
        /// <param name="customerFax">The Fax number of the user.</param>
        /// <param name="customerMobile">The Mobile number of the user.</param>
        /// <param name="customerCompany">The Company of the user.</param>
        /// <param name="customerAddress1">Address line 1 of the user.</param>
        /// <param name="customerAddress2">Address line 2 of the user.</param>
        /// <param name="customerCity">The City of the user.</param>
        /// <param name="customerState">The State of the user.</param>
        /// <param name="customerZip">The Zip code of the user.</param>
        /// <param name="customerCountry">The Country of the user.</param>
        /// <param name="customerIP">The IP Address of the user, used on input only.</param>
        /// <param name="customerNotes">Any comments about the user.</param>
        /// <param name="includeInMailList">If the user opted in for the email newsletter or not. Input Value.</param>
        /// <param name="affiliateID">The QLM affiliate ID for this user.</param>
        /// <param name="customerEmailList">The Email Distribution list for the customer.</param>
        /// <param name="response">The feedback message from the QLM Web Service, usually a XML string of any errors encountered.</param>
        /// <param name="proxyUser">The Proxy Server UserName.</param>
        /// <param name="proxyDomain">The Proxy Server Domain.</param>
        /// <param name="proxyPassword">The Proxy Server Password.</param>
        /// <param name="proxyHost">The Proxy Server IP Address or Hostname.</param>
        /// <param name="proxyPort">The Proxy Server Port.</param>
        /// <returns>True on success, false otherwise.</returns>
        public bool AddUser(string qlmWebServiceUrl, ref string customerId, string customerName, string customerEmail, string customerPhone, string customerFax, string customerMobile, string customerCompany, string customerAddress1, string customerAddress2, string customerCity, string customerState, string customerZip, string customerCountry, string customerIP, string customerNotes, bool includeInMailList, string affiliateID, string customerEmailList, out string response, string proxyUser, string proxyDomain, string proxyPassword, string proxyHost, Int16 proxyPort)
        {
            // Stays false unless AddUserEx2 reports success. The later ParseResults and
            // privacy-consent steps never change it.
            bool result = false;

            try
            {
                // Setup QLM.
                QlmLicenseLib.IQlmCustomerInfo customer = new QlmLicenseLib.QlmCustomerInfo();
                // The incoming customerId is sent along with the other fields. It is read back
                // from the same object after the call, because the service may change it.
                customer.CustomerID = customerId;
                customer.FullName = customerName;
                customer.Email = customerEmail;
                customer.Phone = customerPhone;
                customer.Fax = customerFax;
                customer.Mobile = customerMobile;
                customer.Company = customerCompany;
                customer.Address1 = customerAddress1;
                customer.Address2 = customerAddress2;
                customer.City = customerCity;
                customer.State = customerState;
                customer.Zip = customerZip;
                customer.Country = customerCountry;
                customer.IpAddress = customerIP;
                customer.Notes = customerNotes;
                customer.IncludeInMailList = includeInMailList;
                customer.CreatedByAffiliate = affiliateID;
                customer.EmailDistributionList = customerEmailList;

                QlmLicenseLib.QlmLicense license = this.InitializeLicenseProxy(
                    qlmWebServiceUrl,
                    proxyUser,
                    proxyDomain,
                    proxyPassword,
                    proxyHost,
                    proxyPort);

                // We are using the AddUserEx method which will return the customerId.
                // This is because if the user already exists the customerId MIGHT have
                // been changed by the function. That's why it's a ref value.
                result = license.AddUserEx2(qlmWebServiceUrl, customer, true, out response);

                // Set out customerId.
                customerId = customer.CustomerID;

                // Pass back the error message if the response wasn't normal.
                string errorMessage = string.Empty;
                // A fresh LicenseInfo is needed because ParseResults fills it by ref, although
                // only the message is used in this method.
                QlmLicenseLib.ILicenseInfo licenseInfo = new QlmLicenseLib.LicenseInfo();
                // When ParseResults returns true, the raw XML is replaced by the parsed message.
                // When it returns false, the raw reply is passed back unchanged. Either way,
                // result reflects only AddUserEx2.
                if (license.ParseResults(response, ref licenseInfo, ref errorMessage))
                {
                    response = errorMessage;
                }

                // Update Privacy Consent for the user.
                if (result == true)
                {
                    // Runs only after a successful add, and writes its own reply into response by
                    // ref. On success the caller therefore sees the consent call's message rather
                    // than the add's.
                    license.UpdatePrivacyConsent(qlmWebServiceUrl, customerEmail, true, ref response);
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from the consent update after a successful add,
                // reports false with the exception text. In that case the user may already exist
                // on the server.
                response = ex.Message;
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Updates an existing user in the QLM back-office.
        /// </summary>
        /// <param name="qlmWebServiceUrl">QLM WebService URL</param>
        /// <param name="previousEmail">In case the user email changes in QLM back-office.</param>
        /// <param name="customerId">The customer ID of the user.</param>
        /// <param name="customerName">The FullName of the user.</param>
        /// <param name="customerEmail">The Email of the user.</param>
        /// <param name="customerPhone">The Phone number of the user.</param>
        /// <param name="customerFax">The Fax number of the user.</param>
        /// <param name="customerMobile">The Mobile number of the user.</param>
        /// <param name="customerCompany">The Company of the user.</param>
        /// <param name="customerAddress1">Address line 1.</param>
        /// <param name="customerAddress2">Address line 2.</param>
        /// <param name="customerCity">The City of the user.</param>
        /// <param name="customerState">The State of the user.</param>
        /// <param name="customerZip">The Zip code of the user.</param>
        /// <param name="customerCountry">The Country of the user.</param>
        /// <param name="customerIP">The IP Address of the user.</param>
        /// <param name="customerNotes">Any comments about the user.</param>
        /// <param name="includeInMailList">If the user opted in for the email newsletter or not. Input Value.</param>
        /// <param name="affiliateID">The QLM affiliate ID for this user.</param>
        /// <param name="customerEmailList">The Email Distribution list for the customer.</param>
        /// <param name="response">The feedback message from the QLM Web Service.</param>
        /// <param name="proxyUser">The Proxy Server UserName.</param>
        /// <param name="proxyDomain">The Proxy Server Domain.</param>
        /// <param name="proxyPassword">The Proxy Server Password.</param>
        /// <param name="proxyHost">The Proxy Server IP Address or Hostname.</param>
        /// <param name="proxyPort">The Proxy Server Port.</param>
        /// <returns>True on success, false otherwise.</returns>
        public bool UpdateUser(string qlmWebServiceUrl, string previousEmail, string customerId, string customerName, string customerEmail, string customerPhone, string customerFax, string customerMobile, string customerCompany, string customerAddress1, string customerAddress2, string customerCity, string customerState, string customerZip, string customerCountry, string customerIP, string customerNotes, bool includeInMailList, string affiliateID, string customerEmailList, out string response, string proxyUser, string proxyDomain, string proxyPassword, string proxyHost, Int16 proxyPort)
        {
            // Unlike AddUser, the outcome here is read from the reply text rather than from the
            // library's return value.
            bool result = false;

            try
            {
                // Setup QLM.
                QlmLicenseLib.IQlmCustomerInfo customer = new QlmLicenseLib.QlmCustomerInfo();
                customer.CustomerID = customerId;
                customer.FullName = customerName;
                customer.Email = customerEmail;
                customer.Phone = customerPhone;
                customer.Fax = customerFax;
                customer.Mobile = customerMobile;
                customer.Company = customerCompany;
                customer.Address1 = customerAddress1;
                customer.Address2 = customerAddress2;
                customer.City = customerCity;
                customer.State = customerState;
                customer.Zip = customerZip;
                customer.Country = customerCountry;
                customer.IpAddress = customerIP;
                customer.Notes = customerNotes;
                customer.IncludeInMailList = includeInMailList;
                customer.CreatedByAffiliate = affiliateID;
                customer.EmailDistributionList = customerEmailList;
                // The same placeholder text is always sent for LoginName, UserData1 and
                // ExternalID, so callers cannot set these three fields through this method.
                customer.LoginName = "<NotSet>";
                customer.UserData1 = "<NotSet>";
                customer.ExternalID = "<NotSet>";

                QlmLicenseLib.QlmLicense license = this.InitializeLicenseProxy(
                    qlmWebServiceUrl,
                    proxyUser,
                    proxyDomain,
                    proxyPassword,
                    proxyHost,
                    proxyPort);

                // Update the user.
                license.UpdateUserEx4(qlmWebServiceUrl, previousEmail, customer, out response);

                // Pass back the error message if the response wasn't normal.
                string errorMessage = string.Empty;
                QlmLicenseLib.ILicenseInfo licenseInfo = new QlmLicenseLib.LicenseInfo();
                // The parsed message replaces the raw reply only when parsing succeeds, and the
                // error check below then runs on whichever text is left.
                if (license.ParseResults(response, ref licenseInfo, ref errorMessage))
                {
                    response = errorMessage;
                }

                // Set result to true or false update depending on if the response is an error or not.
                if (response.Contains("<error>") == true)
                {
                    // Success is judged only by text: a response containing the literal tag
                    // <error>, raw or parsed, gives false, and anything else, even an empty
                    // message, gives true. A null response would throw on Contains and end in the
                    // catch.
                    result = false;
                }
                else
                {
                    result = true;
                }

                // Update Privacy Consent for the user.
                if (result == true)
                {
                    // Runs only when the update was judged successful, and replaces response with
                    // the consent call's own reply.
                    license.UpdatePrivacyConsent(qlmWebServiceUrl, customerEmail, true, ref response);
                }
            }
            catch (Exception ex)
            {
                // Exceptions from setup, the update or the consent call all end here with false
                // and the exception text.
                response = ex.Message;
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Get Customer properties from back-office based on id, IP or email.
        /// </summary>
        /// <param name="qlmWebServiceUrl">QLM WebService URL</param>
        /// <param name="mode">1 for id, 2 for IP, 3 for email search.</param>
        /// <param name="customerId">A unique preferably persistant ID that can be used to externally identify the customer record in the local application database.</param>
        /// <param name="customerName">The FullName of the user.</param>
        /// <param name="customerEmail">The Email of the user.</param>
        /// <param name="customerPhone">The Phone number of the user.</param>
        /// <param name="customerFax">The Fax number of the user.</param>
        /// <param name="customerMobile">The Mobile number of the user.</param>
        /// <param name="customerCompany">The Company of the user.</param>
        /// <param name="customerAddress1">Address line 1.</param>
        /// <param name="customerAddress2">Address line 2.</param>
        /// <param name="customerCity">The City of the user.</param>
        /// <param name="customerState">The State of the user.</param>
        /// <param name="customerZip">The Zip code of the user.</param>
        /// <param name="customerCountry">The Country of the user.</param>
        /// <param name="customerIP">The IP Address of the user.</param>
        /// <param name="customerNotes">Any comments about the user.</param>
        /// <param name="includeInMailList">If the user opted in for the email newsletter or not.</param>
        /// <param name="affiliateID">The QLM affiliate ID for this user.</param>
        /// <param name="customerEmailList">The Email Distribution list for the customer.</param>
        /// <param name="response">The feedback message from the QLM Web Service.</param>
        /// <param name="proxyUser">The Proxy Server UserName.</param>
        /// <param name="proxyDomain">The Proxy Server Domain.</param>
        /// <param name="proxyPassword">The Proxy Server Password.</param>
        /// <param name="proxyHost">The Proxy Server IP Address or Hostname.</param>
        /// <param name="proxyPort">The Proxy Server Port.</param>
        /// <returns>True on success, false otherwise.</returns>
        public bool GetCustomerInfo(string qlmWebServiceUrl, Int16 mode, ref string customerId, out string customerName, ref string customerEmail, out string customerPhone, out string customerFax, out string customerMobile, out string customerCompany, out string customerAddress1, out string customerAddress2, out string customerCity, out string customerState, out string customerZip, out string customerCountry, ref string customerIP, out string customerNotes, out bool includeInMailList, out string affiliateID, out string customerEmailList, out string response, string proxyUser, string proxyDomain, string proxyPassword, string proxyHost, Int16 proxyPort)
        {
            // Every out parameter is cleared first. A search that finds nothing, or a mode other
            // than 1, 2 or 3, therefore returns empty strings and false flags. The three ref
            // inputs keep their values unless a record is found.
            customerName = string.Empty;
            customerPhone = string.Empty;
            customerFax = string.Empty;
            customerMobile = string.Empty;
            customerCompany = string.Empty;
            customerAddress1 = string.Empty;
            customerAddress2 = string.Empty;
            customerCity = string.Empty;
            customerState = string.Empty;
            customerZip = string.Empty;
            customerCountry = string.Empty;
            customerNotes = string.Empty;
            includeInMailList = false;
            affiliateID = string.Empty;
            customerEmailList = string.Empty;
            response = string.Empty;
            // Only an exception sets this to false, because both outcomes of the lookup below
            // return true.
            bool result = false;

            try
            {
                // Setup QLM.
                QlmLicenseLib.IQlmCustomerInfo customer = new QlmLicenseLib.QlmCustomerInfo();

                // Setup QLM.
                QlmLicenseLib.QlmLicense license = this.InitializeLicenseProxy(
                    qlmWebServiceUrl,
                    proxyUser,
                    proxyDomain,
                    proxyPassword,
                    proxyHost,
                    proxyPort);

                // Mode 1 searches by customer ID, mode 2 by IP address and mode 3 by email. Only
                // the first record returned is used, even when the service returns several.
                if (mode == 1) // ID
                {
                    QlmLicenseLib.IQlmCustomerInfo[] custInfo = license.GetCustomersInfoEx(qlmWebServiceUrl, "CustomerID", "=", customerId);
                    // A null result leaves every output as cleared above. An empty array would
                    // make the [0] index throw, and the catch would turn that into false with the
                    // exception text.
                    if (custInfo != null)
                    {
                        customer = custInfo[0];
                        // Get from QLM.
                        customerId = customer.CustomerID;
                        customerName = customer.FullName;
                        customerEmail = customer.Email;
                        customerPhone = customer.Phone;
                        customerFax = customer.Fax;
                        customerMobile = customer.Mobile;
                        customerCompany = customer.Company;
                        customerAddress1 = customer.Address1;
                        customerAddress2 = customer.Address2;
                        customerCity = customer.City;
                        customerState = customer.State;
                        customerZip = customer.Zip;
                        customerCountry = customer.Country;
                        customerIP = customer.IpAddress;
                        customerNotes = customer.Notes;
                        includeInMailList = customer.IncludeInMailList;
                        affiliateID = customer.CreatedByAffiliate;
                        customerEmailList = customer.EmailDistributionList;
                    }
                }
                else if (mode == 2) // IP
                {
                    // On a match, customerId, customerEmail and customerIP are all overwritten
                    // with the stored record's values. For a search by IP, that means the ID and
                    // email come back from the server.
                    QlmLicenseLib.IQlmCustomerInfo[] custInfo = license.GetCustomersInfoEx(qlmWebServiceUrl, "IpAddress", "=", SQL_FormatStrings(customerIP));
                    if (custInfo != null)
                    {
                        customer = custInfo[0];
                        // Get from QLM.
                        customerId = customer.CustomerID;
                        customerName = customer.FullName;
                        customerEmail = customer.Email;
                        customerPhone = customer.Phone;
                        customerFax = customer.Fax;
                        customerMobile = customer.Mobile;
                        customerCompany = customer.Company;
                        customerAddress1 = customer.Address1;
                        customerAddress2 = customer.Address2;
                        customerCity = customer.City;
                        customerState = customer.State;
                        customerZip = customer.Zip;
                        customerCountry = customer.Country;
                        customerIP = customer.IpAddress;
                        customerNotes = customer.Notes;
                        includeInMailList = customer.IncludeInMailList;
                        affiliateID = customer.CreatedByAffiliate;
                        customerEmailList = customer.EmailDistributionList;
                    }
                }
                else if (mode == 3) // Email
                {
                    // Works like the IP search but on Email, and the record's stored email
                    // replaces the one searched for.
                    QlmLicenseLib.IQlmCustomerInfo[] custInfo = license.GetCustomersInfoEx(qlmWebServiceUrl, "Email", "=", SQL_FormatStrings(customerEmail));
                    if (custInfo != null)
                    {
                        customer = custInfo[0];
                        // Get from QLM.
                        customerId = customer.CustomerID;
                        customerName = customer.FullName;
                        customerEmail = customer.Email;
                        customerPhone = customer.Phone;
                        customerFax = customer.Fax;
                        customerMobile = customer.Mobile;
                        customerCompany = customer.Company;
                        customerAddress1 = customer.Address1;
                        customerAddress2 = customer.Address2;
                        customerCity = customer.City;
                        customerState = customer.State;
                        customerZip = customer.Zip;
                        customerCountry = customer.Country;
                        customerIP = customer.IpAddress;
                        customerNotes = customer.Notes;
                        includeInMailList = customer.IncludeInMailList;
                        affiliateID = customer.CreatedByAffiliate;
                        customerEmailList = customer.EmailDistributionList;
                    }
                }

                // Found or not is decided from customerId alone, and the method returns true in
                // both cases. Callers must read response or customerId to learn whether a record
                // came back.
                if (customerId == "")
                {
                    response = "Failed to Retrieve Customer.";
                    result = true;
                }
                else
                {
                    response = "Retrieved Customer.";
                    result = true;
                }
            }
            catch (Exception ex)
            {
                // Only an exception, such as a failed connection or an empty result array, gives
                // false.
                response = ex.Message;
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Searches the server for keys matching the product, version and email, and may delete
        /// superseded keys for that email. It returns the first remaining key in sort order, with
        /// its dates, order data, computer binding, disabled flag and pricing properties. It
        /// returns an empty string when nothing matches or on any exception.
        /// </summary>
        public string GetActivationKeyForProduct(string qlmWebServiceUrl, int productID, string productName, int productMajor, int productMinor, string email, bool excludeExpired, bool excludeTrial, bool excludeRevoked, out DateTime dtExpiryDate, out int nProductMajor, out int nProductMinor, out int nInitCost, out int nCurrCost, out DateTime dtOrderDate, out string sOrderID, out string sOrderNumber, out DateTime dtRenewalDate, out string computerKey, out string computerID, out bool disabled, out string response, string proxyUser, string proxyDomain, string proxyPassword, string proxyHost, Int16 proxyPort)
        {
            string activationKey = string.Empty;
            dtExpiryDate = new DateTime();
            nProductMajor = 0;
            nProductMinor = 0;
            // -1 marks a cost that was not found among the key's Pricing properties, or whose
            // value was null. Callers see -1 in either case.
            nInitCost = -1;
            nCurrCost = -1;
            dtOrderDate = new DateTime();
            sOrderID = string.Empty;
            sOrderNumber = string.Empty;
            dtRenewalDate = new DateTime();
            computerKey = string.Empty;
            computerID = string.Empty;
            disabled = false;
            response = string.Empty;

            // Enum(s).
            string sLicenseModel = string.Empty;
            // Model names are compared as text with the LicenseModel column and also written into
            // the filter. These enum values are therefore always turned into strings with ToString
            // where they are used.
            QlmLicenseLib.ELicenseModel LICENSE_MODEL_OUTRIGHT = QlmLicenseLib.ELicenseModel.ELicenseModel_Outright;
            QlmLicenseLib.ELicenseModel LICENSE_MODEL_TRIAL = QlmLicenseLib.ELicenseModel.ELicenseModel_Trial;
            QlmLicenseLib.ELicenseModel LICENSE_MODEL_SUBSCRIPTION = QlmLicenseLib.ELicenseModel.ELicenseModel_Subscription;

            // Set up variables.
            bool onlyReturnLatestKey = false;

            // Duplicate cleanup runs only for a fully specified, unfiltered search. That means a
            // non-zero product ID and major version, a non-empty name and email, and no exclude
            // flag set. Any exclude flag, or a major version of 0, keeps the search read-only.
            if (productID != 0 && productName != string.Empty && productMajor != 0 &&
                email != string.Empty && !excludeExpired && !excludeTrial && !excludeRevoked)
            {
                onlyReturnLatestKey = true;
            }

            try
            {
                // Setup QLM.
                QlmLicenseLib.QlmLicense license = this.InitializeLicenseProxy(
                    qlmWebServiceUrl,
                    proxyUser,
                    proxyDomain,
                    proxyPassword,
                    proxyHost,
                    proxyPort);

                // Defines the product on this license object before any service call, as the other
                // key methods do.
                this.AddLicenseProduct(ref license, productID, productName, productMajor, productMinor);

                // Search for the license key.
                string sqlUi = string.Empty;
                // The filter is built as text, with each clause ending in a space. For product 3,
                // version 2.1, email x and only excludeRevoked, it reads ProductID=3 and
                // MajorVersion=2 and MinorVersion=1 and Email='x' and Disabled=0.
                sqlUi = "ProductID=" + productID.ToString() + " ";
                // Version clauses are added unless both parts are zero. So 0.0 matches keys of
                // every version, while 2.0 adds MinorVersion=0 and matches only 2.0 keys.
                if (productMajor != 0 || productMinor != 0)
                {
                    sqlUi += "and MajorVersion=" + productMajor.ToString() + " ";
                    sqlUi += "and MinorVersion=" + productMinor.ToString() + " ";
                }
                sqlUi += "and Email=" + this.SQL_FormatStrings(email) + " ";
                // Keeps outright keys plus any key whose SubscriptionExpiryDate is today or later.
                // sqlDate renders today as a quoted yyyy-MM-dd string.
                if (excludeExpired)
                {
                    sqlUi += "and (LicenseModel=" + this.SQL_FormatStrings(LICENSE_MODEL_OUTRIGHT.ToString()) + " ";
                    sqlUi += "or SubscriptionExpiryDate >= " + this.sqlDate(DateTime.Today) + ") ";
                }
                // Keeps only outright and subscription keys, which drops trials. When
                // excludeExpired is also set, both bracketed groups must hold.
                if (excludeTrial)
                {
                    sqlUi += "and (LicenseModel=" + this.SQL_FormatStrings(LICENSE_MODEL_OUTRIGHT.ToString()) + " ";
                    sqlUi += "or LicenseModel=" + this.SQL_FormatStrings(LICENSE_MODEL_SUBSCRIPTION.ToString()) + ") ";
                }
                if (excludeRevoked)
                {
                    sqlUi += "and Disabled=0 ";
                }

                string output = string.Empty;
                // Queries the qryLicenseInfo view on the server with the filter. The rows come
                // back as XML in output, and any message comes back in response.
                license.GetDataSetEx(qlmWebServiceUrl, "qryLicenseInfo", sqlUi, ref output, ref response);

                // The DataSet name only labels the container; ReadXml infers the tables from the
                // XML itself.
                DataSet dataSetOut = new DataSet("NewDataSet");
                // The reader is created over output before the emptiness check. With XmlResolver
                // set to null, no external resources referenced in the XML are fetched while
                // reading.
                System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(output, System.Xml.XmlNodeType.Document, null);
                reader.XmlResolver = null;
                // An empty output skips parsing and returns an empty key. response keeps whatever
                // GetDataSetEx reported.
                if (!String.IsNullOrEmpty(output))
                {
                    dataSetOut.ReadXml(reader);

                    // The first table holds the query rows, so zero rows returns an empty key with
                    // every out value still at its default.
                    if (dataSetOut.Tables[0].Rows.Count > 0)
                    {
                        // Create a DataView using the DataTable.
                        DataView view1 = new DataView(dataSetOut.Tables[0]);

                        // The sort decides which key wins. Higher major and then minor version
                        // come first; within a version, rows that are not disabled come before
                        // disabled ones. Ties then go by model text, latest subscription expiry,
                        // earliest order date and key text. For example, an enabled 2.1 key comes
                        // before a disabled 2.1 key, and both come before any 2.0 key.
                        if (view1 != null)
                        {
                            // Sort the most recent keys first.
                            view1.Sort = "MajorVersion DESC, MinorVersion DESC, " +
                                "Disabled ASC, LicenseModel ASC, " +
                                "SubscriptionExpiryDate DESC, OrderDate ASC, ActivationKey ASC";

                            // Cleanup needs at least two rows, counted on the table rather than
                            // the view. Rows are visited in sort order, and the flags record only
                            // rows already seen. The first row is therefore never deleted, and
                            // each later row is judged against the rows ahead of it.
                            if (view1.Table.Rows.Count > 1 && onlyReturnLatestKey == true)
                            {
                                // Each flag records that an earlier row of that model and enabled
                                // state has been seen. A flag is set only after the delete
                                // decision for the current row.
                                bool tempLicenseOutrightExists = false;
                                bool tempLicenseOutrightInActiveExists = false;
                                bool tempLicenseInSubscriptionExists = false;
                                bool tempLicenseInSubscriptionInActiveExists = false;
                                bool tempLicenseInSubscriptionExpiredExists = false;
                                bool tempLicenseTrialExists = false;
                                bool tempLicenseTrialInActiveExists = false;
                                bool tempLicenseTrialExpiredExists = false;

                                // Expire & Delete old entries.
                                foreach (DataRowView drv2 in view1)
                                {
                                    // Each row's values are written straight into the method's out
                                    // parameters. After this loop they hold the last row's values
                                    // until the second loop overwrites them with the chosen key.
                                    activationKey = drv2["ActivationKey"].ToString();
                                    computerKey = drv2["ComputerKey"].ToString();
                                    computerID = drv2["ComputerID"].ToString();
                                    sLicenseModel = drv2["LicenseModel"].ToString();
                                    // MajorVersion and MinorVersion must parse as integers. A
                                    // non-numeric value throws, and the whole method then returns
                                    // an empty key through the outer catch.
                                    nProductMajor = Convert.ToInt32(drv2["MajorVersion"].ToString());
                                    nProductMinor = Convert.ToInt32(drv2["MinorVersion"].ToString());
                                    try
                                    {
                                        // A missing or unparsable expiry date falls back to
                                        // DateTime.MinValue instead of failing the row.
                                        DateTime tempDate = Convert.ToDateTime(drv2["SubscriptionExpiryDate"].ToString());
                                        dtExpiryDate = tempDate.Date;
                                    }
                                    catch
                                    {
                                        DateTime tempDate = new DateTime();
                                        dtExpiryDate = tempDate.Date;
                                    }
                                    // Outright keys never report an expiry date: it is forced to
                                    // DateTime.MinValue even when the column holds one. This also
                                    // keeps the date checks below from applying to outright rows.
                                    if (sLicenseModel == LICENSE_MODEL_OUTRIGHT.ToString())
                                    {
                                        DateTime tempDate = new DateTime();
                                        dtExpiryDate = tempDate.Date;
                                    }
                                    // Order and renewal dates fall back to DateTime.MinValue in
                                    // the same way. Only the renewal date is trimmed to its date
                                    // part.
                                    try { dtOrderDate = Convert.ToDateTime(drv2["OrderDate"].ToString()); }
                                    catch { dtOrderDate = new DateTime(); }
                                    try
                                    {
                                        DateTime tempDate = Convert.ToDateTime(drv2["MaintenanceRenewalDate"].ToString());
                                        dtRenewalDate = tempDate.Date;
                                    }
                                    catch { dtRenewalDate = new DateTime(); }
                                    // Disabled must read as true or false. Any other text throws,
                                    // as with the version columns.
                                    disabled = Convert.ToBoolean(drv2["Disabled"].ToString());

                                    bool deleteActivation = false;
                                    // Once an enabled outright key has been seen, every later row
                                    // of any model or state is deleted.
                                    if (tempLicenseOutrightExists == true)
                                    {
                                        // We don't want multiple activations hanging around just in case..
                                        deleteActivation = true;
                                    }
                                    else
                                    {
                                        // After an enabled subscription, every later subscription
                                        // is deleted, enabled or not. Later trials are deleted
                                        // only when tempLicenseInSubscriptionExpiredExists is set,
                                        // which happens when an earlier enabled subscription's
                                        // expiry is today or later.
                                        if (tempLicenseInSubscriptionExists == true)
                                        {
                                            // Must delete older subscriptions, and trials once a current subscription exists.
                                            if (sLicenseModel == LICENSE_MODEL_SUBSCRIPTION.ToString())
                                            {
                                                deleteActivation = true;
                                            }
                                            if (tempLicenseInSubscriptionExpiredExists && sLicenseModel == LICENSE_MODEL_TRIAL.ToString())
                                            {
                                                deleteActivation = true;
                                            }
                                        }

                                        // After an enabled trial, every later trial is deleted,
                                        // enabled or not.
                                        if (tempLicenseTrialExists == true)
                                        {
                                            // Must delete older trials.
                                            if (sLicenseModel == LICENSE_MODEL_TRIAL.ToString())
                                            {
                                                deleteActivation = true;
                                            }
                                        }

                                        // These three checks delete a disabled row when an earlier
                                        // disabled row of the same model was seen. For example, of
                                        // two disabled outright keys the first is kept and the
                                        // second is deleted.
                                        if (tempLicenseOutrightInActiveExists == true)
                                        {
                                            // Must delete inactive outright licenses because one exists.
                                            if (sLicenseModel == LICENSE_MODEL_OUTRIGHT.ToString() && disabled == true)
                                            {
                                                deleteActivation = true;
                                            }
                                        }
                                        if (tempLicenseTrialInActiveExists == true)
                                        {
                                            // Must delete inactive trial licenses because one exists.
                                            if (sLicenseModel == LICENSE_MODEL_TRIAL.ToString() && disabled == true)
                                            {
                                                deleteActivation = true;
                                            }
                                        }
                                        if (tempLicenseInSubscriptionInActiveExists == true)
                                        {
                                            // Must delete inactive subscription licenses because one exists.
                                            if (sLicenseModel == LICENSE_MODEL_SUBSCRIPTION.ToString() && disabled == true)
                                            {
                                                deleteActivation = true;
                                            }
                                        }
                                    }

                                    // Deletion passes the row's key and computer ID with an empty
                                    // computer key and both flags false, and each reply overwrites
                                    // response. Only a reply without <error> blanks the row's
                                    // ActivationKey in the view, which makes the second loop skip
                                    // the row. A failed delete leaves the row eligible to be
                                    // returned.
                                    if (deleteActivation == true)
                                    {
                                        // Delete this activation.
                                        license.DeleteLicense(qlmWebServiceUrl, activationKey, computerID, "", false, false, out response);
                                        if (response.Contains("<error>") == false)
                                        {
                                            drv2["ActivationKey"] = string.Empty;
                                        }
                                    }

                                    // Check license model consitency.
                                    if (sLicenseModel == LICENSE_MODEL_OUTRIGHT.ToString() && disabled == false)
                                    {
                                        tempLicenseOutrightExists = true;
                                    }
                                    if (sLicenseModel == LICENSE_MODEL_OUTRIGHT.ToString() && disabled == true)
                                    {
                                        tempLicenseOutrightInActiveExists = true;
                                    }
                                    if (sLicenseModel == LICENSE_MODEL_SUBSCRIPTION.ToString() && disabled == false)
                                    {
                                        tempLicenseInSubscriptionExists = true;
                                        // Set when this enabled subscription's expiry is today or
                                        // later. This flag is what lets later trials be deleted
                                        // above.
                                        if (dtExpiryDate >= DateTime.Now.Date)
                                        {
                                            tempLicenseInSubscriptionExpiredExists = true;
                                        }
                                    }
                                    if (sLicenseModel == LICENSE_MODEL_SUBSCRIPTION.ToString() && disabled == true)
                                    {
                                        tempLicenseInSubscriptionInActiveExists = true;
                                    }
                                    if (sLicenseModel == LICENSE_MODEL_TRIAL.ToString() && disabled == false)
                                    {
                                        tempLicenseTrialExists = true;
                                        if (dtExpiryDate >= DateTime.Now.Date)
                                        {
                                            tempLicenseTrialExpiredExists = true;
                                        }
                                    }
                                    if (sLicenseModel == LICENSE_MODEL_TRIAL.ToString() && disabled == true)
                                    {
                                        tempLicenseTrialInActiveExists = true;
                                    }
                                }
                            }

                            // Show just one key (The Latest!)
                            foreach (DataRowView drv in view1)
                            {
                                // Takes the first row in sort order whose ActivationKey is not
                                // blank, so rows deleted above are passed over. The break after
                                // the pricing lookup stops at that row.
                                if (drv["ActivationKey"].ToString() != string.Empty)
                                {
                                    activationKey = drv["ActivationKey"].ToString();
                                    computerKey = drv["ComputerKey"].ToString();
                                    computerID = drv["ComputerID"].ToString();
                                    sLicenseModel = drv["LicenseModel"].ToString();
                                    nProductMajor = Convert.ToInt32(drv["MajorVersion"].ToString());
                                    nProductMinor = Convert.ToInt32(drv["MinorVersion"].ToString());
                                    try
                                    {
                                        DateTime tempDate = Convert.ToDateTime(drv["SubscriptionExpiryDate"].ToString());
                                        dtExpiryDate = tempDate.Date;
                                    }
                                    catch
                                    {
                                        DateTime tempDate = new DateTime();
                                        dtExpiryDate = tempDate.Date;
                                    }
                                    // As in the cleanup loop, an outright key reports
                                    // DateTime.MinValue as its expiry whatever the column holds.
                                    if (sLicenseModel == LICENSE_MODEL_OUTRIGHT.ToString())
                                    {
                                        DateTime tempDate = new DateTime();
                                        dtExpiryDate = tempDate.Date;
                                    }
                                    try { dtOrderDate = Convert.ToDateTime(drv["OrderDate"].ToString()); }
                                    catch { dtOrderDate = new DateTime(); }
                                    try
                                    {
                                        DateTime tempDate = Convert.ToDateTime(drv["MaintenanceRenewalDate"].ToString());
                                        dtRenewalDate = tempDate.Date;
                                    }
                                    catch { dtRenewalDate = new DateTime(); }
                                    disabled = Convert.ToBoolean(drv["Disabled"].ToString());
                                    // OrderID and ReceiptID are returned as sOrderID and
                                    // sOrderNumber, which are the same two fields that
                                    // CreateLicenseKey writes.
                                    sOrderID = drv["OrderID"].ToString();
                                    sOrderNumber = drv["ReceiptID"].ToString();

                                    // Get the pricing properties from the license.
                                    string errorMessage = string.Empty;
                                    // Pricing lives in the key's product properties, fetched with
                                    // a separate call. A null or empty reply leaves both costs at
                                    // -1, and errorMessage is not passed back.
                                    string customerXmlString = license.GetProductProperties(qlmWebServiceUrl, activationKey, ref errorMessage);
                                    if (customerXmlString != null && customerXmlString != string.Empty)
                                    {
                                        QlmLicenseLib.QlmProductProperties customer = new QlmLicenseLib.QlmProductProperties();
                                        customer.Deserialize(customerXmlString);

                                        foreach (QlmLicenseLib.IQlmProductProperty temp_prop in customer.Properties)
                                        {
                                            QlmLicenseLib.QlmProductProperty prop = (QlmLicenseLib.QlmProductProperty)temp_prop;

                                            // Only properties named Initial_Cost or Current_Cost
                                            // in the Pricing category are read, and their values
                                            // must convert to Int32. A stored value of 12.5 would
                                            // throw and send the method to its catch with an empty
                                            // key.
                                            if (prop.Name == "Initial_Cost" && prop.Category == "Pricing" &&
                                                prop.PropValue != null)
                                            {
                                                nInitCost = Convert.ToInt32(prop.PropValue.ToString());
                                            }
                                            if (prop.Name == "Current_Cost" && prop.Category == "Pricing" &&
                                                prop.PropValue != null)
                                            {
                                                nCurrCost = Convert.ToInt32(prop.PropValue.ToString());
                                            }
                                        }
                                    }
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception returns an empty key, including one thrown after cleanup has
                // already deleted keys on the server. The other out values may still hold data
                // from rows read before the failure.
                response = ex.Message;
                activationKey = string.Empty;
            }

            // Pass back the response.
            return activationKey;
        }

        /// <summary>
        /// Activate a license on a user's computer.
        /// </summary>
        /// <param name="qlmWebServiceUrl">QLM WebService URL</param>
        /// <param name="productID">The ID number of the product to activate.</param>
        /// <param name="productName">The name of the product.</param>
        /// <param name="productMajor">The Major Version Number of the product.</param>
        /// <param name="productMinor">The Minor Version Number of the product.</param>
        /// <param name="activationKey">The ActivationKey provided by the user.</param>
        /// <param name="email">The Email of the User.</param>
        /// <param name="computerID">The ComputerID of the user's computer.</param>
        /// <param name="computerName">The ComputerName of the user's computer.</param>
        /// <param name="userData1">Any additional data to store with the license.</param>
        /// <param name="affiliateID">The QLM affiliate ID for this user.</param>
        /// <param name="response">The feedback message from the QLM Web Service.</param>
        /// <param name="licenseModel">The license model of the activated key.</param>
        /// <param name="proxyUser">The Proxy Server UserName.</param>
        /// <param name="proxyDomain">The Proxy Server Domain.</param>
        /// <param name="proxyPassword">The Proxy Server Password.</param>
        /// <param name="proxyHost">The Proxy Server IP Address or Hostname.</param>
        /// <param name="proxyPort">The Proxy Server Port.</param>
        /// <returns>The ComputerKey string on success, string.Empty otherwise.</returns>
        public string ActivateLicense(string qlmWebServiceUrl, int productID, string productName, int productMajor, int productMinor, string activationKey, string email, string computerID, string computerName, string userData1, string affiliateID, out string response, out int licenseModel, string proxyUser, string proxyDomain, string proxyPassword, string proxyHost, Int16 proxyPort)
        {
            // Stays empty unless ParseResults accepts the activation reply. licenseModel likewise
            // stays 0.
            string computerKey = string.Empty;
            licenseModel = 0;

            try
            {
                // Setup QLM.
                QlmLicenseLib.QlmLicense license = this.InitializeLicenseProxy(
                    qlmWebServiceUrl,
                    proxyUser,
                    proxyDomain,
                    proxyPassword,
                    proxyHost,
                    proxyPort);

                // The product must be defined on this license object before the activation call.
                this.AddLicenseProduct(ref license, productID, productName, productMajor, productMinor);

                // Activate the user.
                // IMPORTANT: This will validate the License Key with the user's email address.
                license.ActivateLicenseForUser(qlmWebServiceUrl, activationKey, email, computerID, computerName,
                    this.qlmVersion, userData1, affiliateID, out response);

                // Pass back the error message if the response wasn't normal.
                string errorMessage = string.Empty;
                QlmLicenseLib.ILicenseInfo licenseInfo = new QlmLicenseLib.LicenseInfo();
                // On a parsed reply, the computer key and the numeric value of the license model
                // are taken from the parsed info, and response becomes the parsed message.
                // Otherwise the raw reply stays in response, with an empty key and licenseModel 0.
                if (license.ParseResults(response, ref licenseInfo, ref errorMessage))
                {
                    computerKey = licenseInfo.ComputerKey;
                    licenseModel = (Int32)licenseInfo.LicenseModel;

                    response = errorMessage;
                }
                else
                {
                    computerKey = string.Empty;
                }
            }
            catch (Exception ex)
            {
                response = ex.Message;
                computerKey = string.Empty;
            }

            return computerKey;
        }

        /// <summary>
        /// Reactivate a license on a user's computer.
        /// </summary>
        public string ReactivateLicense(string qlmWebServiceUrl, int productID, string productName, int productMajor, int productMinor, string activationKey, string computerID, string computerName, string userData1, out string response, out int licenseModel, string proxyUser, string proxyDomain, string proxyPassword, string proxyHost, Int16 proxyPort)
        {
            // Follows the same flow as ActivateLicense, but without an email check, and with a
            // follow-up call that stores userData1.
            string computerKey = string.Empty;
            licenseModel = 0;

            try
            {
                // Setup QLM.
                QlmLicenseLib.QlmLicense license = this.InitializeLicenseProxy(
                    qlmWebServiceUrl,
                    proxyUser,
                    proxyDomain,
                    proxyPassword,
                    proxyHost,
                    proxyPort);

                // As in ActivateLicense, the product is defined before the service call.
                this.AddLicenseProduct(ref license, productID, productName, productMajor, productMinor);

                // Reactivate the license.
                license.ReactivateLicenseEx(qlmWebServiceUrl, activationKey, computerID, computerName, out response);

                // Pass back the error message if the response wasn't normal.
                string errorMessage = string.Empty;
                QlmLicenseLib.ILicenseInfo licenseInfo = new QlmLicenseLib.LicenseInfo();
                // A parsed reply yields the computer key and model, and only then is UserData1
                // written in a separate call. A failed write replaces response with its message
                // but still returns the computer key.
                if (license.ParseResults(response, ref licenseInfo, ref errorMessage))
                {
                    computerKey = licenseInfo.ComputerKey;
                    licenseModel = (Int32)licenseInfo.LicenseModel;

                    response = errorMessage;

                    // Update the UserData1 property.
                    string errorMessage2 = string.Empty;
                    if (license.SetUserData(qlmWebServiceUrl, activationKey, userData1, ref errorMessage2) == false)
                    {
                        response = errorMessage2;
                    }
                }
                else
                {
                    computerKey = string.Empty;
                }
            }
            catch (Exception ex)
            {
                response = ex.Message;
                computerKey = string.Empty;
            }

            // Pass back the computer key.
            return computerKey;
        }

        /// <summary>
        /// Releases a license from a computer.
        /// </summary>
        public bool ReleaseLicense(string qlmWebServiceUrl, int productID, string productName, int productMajor, int productMinor, string activationKey, string computerID, out string response, string proxyUser, string proxyDomain, string proxyPassword, string proxyHost, Int16 proxyPort)
        {
            // True here means ParseResults could read the release reply. A reply it cannot read
            // leaves false and passes back the raw text in response.
            bool result = false;

            try
            {
                // Setup QLM.
                QlmLicenseLib.QlmLicense license = this.InitializeLicenseProxy(
                    qlmWebServiceUrl,
                    proxyUser,
                    proxyDomain,
                    proxyPassword,
                    proxyHost,
                    proxyPort);

                // Defines the product before releasing, as the other product-specific methods do.
                this.AddLicenseProduct(ref license, productID, productName, productMajor, productMinor);

                // Release the license.
                license.ReleaseLicense(qlmWebServiceUrl, activationKey, computerID, out response);

                // Pass back the error message if the response wasn't normal.
                string errorMessage = string.Empty;
                QlmLicenseLib.ILicenseInfo licenseInfo = new QlmLicenseLib.LicenseInfo();
                if (license.ParseResults(response, ref licenseInfo, ref errorMessage))
                {
                    response = errorMessage;

                    result = true;
                }
            }
            catch (Exception ex)
            {
                response = ex.Message;
                result = false;
            }

            // Pass back the result.
            return result;
        }

        /// <summary>
        /// Deletes an activated license from a user's computer. NOTE: This will not update the UserData1 property.
        /// </summary>
        /// <param name="qlmWebServiceUrl">QLM WebService URL</param>
        /// <param name="activationKey">The ActivationKey.</param>
        /// <param name="computerID">The ComputerID of the computer this key is activated on.</param>
        /// <param name="computerKey">The ComputerKey retrieved after activating the key.</param>
        /// <param name="multipleActivationsKey">True only deletes this key on the computer, while false deletes ALL instances of this key on ALL computers.</param>
        /// <param name="historyTable">Delete the activation backup (true), or not (false).</param>
        /// <param name="response">The feedback message from the QLM Web Service.</param>
        /// <param name="proxyUser">The Proxy Server UserName.</param>
        /// <param name="proxyDomain">The Proxy Server Domain.</param>
        /// <param name="proxyPassword">The Proxy Server Password.</param>
        /// <param name="proxyHost">The Proxy Server IP Address or Hostname.</param>
        /// <param name="proxyPort">The Proxy Server Port.</param>
        /// <returns>True on success, false on error.</returns>
        public bool DeleteLicense(string qlmWebServiceUrl, string activationKey, string computerID, string computerKey, bool multipleActivationsKey, bool historyTable, out string response, string proxyUser, string proxyDomain, string proxyPassword, string proxyHost, Int16 proxyPort)
        {
            // Unlike the other key methods, this one defines no product. The call needs only the
            // key, computer ID, computer key and the two flags.
            bool result = false;

            try
            {
                // Setup QLM.
                QlmLicenseLib.QlmLicense license = this.InitializeLicenseProxy(
                    qlmWebServiceUrl,
                    proxyUser,
                    proxyDomain,
                    proxyPassword,
                    proxyHost,
                    proxyPort);

                // Delete the license.
                license.DeleteLicense(qlmWebServiceUrl, activationKey, computerID, computerKey,
                    multipleActivationsKey, historyTable, out response);

                // Pass back the error message if the response wasn't normal.
                string errorMessage = string.Empty;
                QlmLicenseLib.ILicenseInfo licenseInfo = new QlmLicenseLib.LicenseInfo();
                // As in ReleaseLicense, success means the reply could be parsed. The parsed
                // message replaces the raw reply.
                if (license.ParseResults(response, ref licenseInfo, ref errorMessage))
                {
                    response = errorMessage;

                    result = true;
                }
            }
            catch (Exception ex)
            {
                response = ex.Message;
                result = false;
            }

            // Pass back the result.
            return result;
        }

        /// <summary>
        /// Creates a free trial license key for your app on a user's computer.
        /// </summary>
        public string CreateTrialKey(string qlmWebServiceUrl, int productID, string productName, int productMajor, int productMinor, string computerID, string computerName, string email, string affiliateID, string userData1, out string activationKey, out string response, out Int32 status, out int licenseModel, string proxyUser, string proxyDomain, string proxyPassword, string proxyHost, Int16 proxyPort)
        {
            // The server creates the trial key: the computer key is the return value, and the new
            // activation key comes back through activationKey.
            string computerKey = string.Empty;
            // Cleared before the call, so CreateComputerBoundTrialKey always receives an empty
            // activationKey argument.
            activationKey = string.Empty;
            licenseModel = 0;

            try
            {
                // Setup QLM.
                QlmLicenseLib.QlmLicense license = this.InitializeLicenseProxy(
                    qlmWebServiceUrl,
                    proxyUser,
                    proxyDomain,
                    proxyPassword,
                    proxyHost,
                    proxyPort);

                // The product must be defined so the trial is created for the right product ID and
                // version.
                this.AddLicenseProduct(ref license, productID, productName, productMajor, productMinor);

                // Create the license key.
                license.CreateComputerBoundTrialKey(
                    qlmWebServiceUrl,
                    computerID,
                    computerName,
                    email,
                    activationKey,
                    affiliateID,
                    userData1,
                    out response);

                // Pass back the error message if the response wasn't normal.
                string errorMessage = string.Empty;
                QlmLicenseLib.ILicenseInfo licenseInfo = new QlmLicenseLib.LicenseInfo();
                // status is the library's own Status on success, -2 when the reply cannot be
                // parsed and -3 on an exception. Every path sets it because it is an out
                // parameter.
                if (license.ParseResults(response, ref licenseInfo, ref errorMessage))
                {
                    activationKey = licenseInfo.ActivationKey;
                    computerKey = licenseInfo.ComputerKey;
                    licenseModel = (Int32)licenseInfo.LicenseModel;
                    status = (Int32)licenseInfo.Status;
                    response = errorMessage;
                }
                else
                {
                    activationKey = string.Empty;
                    computerKey = string.Empty;
                    status = -2; // Creation Error
                }
            }
            catch (Exception ex)
            {
                response = ex.Message;
                activationKey = string.Empty;
                computerKey = string.Empty;
                status = -3; // Exception
            }

            // Pass back the computer key.
            return computerKey;
        }

        /// <summary>
        /// Creates a subscription license key and activates it for your app on a user's computer.
        /// </summary>
        public string CreateLicenseKey(string qlmWebServiceUrl, int productID, string productName, int productMajor, int productMinor, DateTime expiryDate, string computerID, string computerName, string email, string affiliateID, string userData1, int nInitCost, int nCurrCost, DateTime orderDate, string sOrderID, string sOrderNumber, DateTime renewalDate, ref string activationKey, out string response, out Int32 status, out int licenseModelOut, string proxyUser, string proxyDomain, string proxyPassword, string proxyHost, Int16 proxyPort)
        {
            // Returned to the caller only after both creation and activation succeed. Every other
            // path leaves it empty.
            string computerKey = string.Empty;
            // The incoming ref value is cleared at once and never read. The parameter only carries
            // the created key out.
            activationKey = string.Empty;
            string companyNameActivations = string.Empty;
            // Used for count with expiry date - we only allow 1 for now.
            int nMaxCompNameActivations = 1;
            // This value, nMaxCompNameActivations and the empty company name are fixed arguments
            // to CreateActivationKeyWithExpiryDateEx4, so callers cannot change them.
            int companyNameIsRegExp = -1;

            // An unset expiryDate, equal to DateTime.MinValue, creates an outright key. Any other
            // date creates a subscription that ends on that date's day part.
            QlmLicenseLib.ELicenseModel licenseModel = QlmLicenseLib.ELicenseModel.ELicenseModel_Subscription;
            if (expiryDate == new DateTime())
            {
                licenseModel = QlmLicenseLib.ELicenseModel.ELicenseModel_Outright;
            }

            // Assigned before the try so that it has a value on every path, including the
            // exception path.
            licenseModelOut = 0;

            try
            {
                // Setup QLM.
                QlmLicenseLib.QlmLicense license = this.InitializeLicenseProxy(
                    qlmWebServiceUrl,
                    proxyUser,
                    proxyDomain,
                    proxyPassword,
                    proxyHost,
                    proxyPort);

                this.AddLicenseProduct(ref license, productID, productName, productMajor, productMinor);

                // Create the license key.
                license.CreateActivationKeyWithExpiryDateEx4(
                    qlmWebServiceUrl,
                    email,
                    companyNameActivations,
                    nMaxCompNameActivations,
                    0,
                    0,
                    false,
                    this.qlmVersion,
                    "",
                    userData1,
                    affiliateID,
                    expiryDate.Date,
                    companyNameIsRegExp,
                    true,
                    false,
                    licenseModel,
                    out response);

                // Pass back the error message if the response wasn't normal.
                string errorMessage = string.Empty;
                QlmLicenseLib.ILicenseInfo licenseInfo = new QlmLicenseLib.LicenseInfo();
                // A parsed creation reply supplies the new key and status. licenseModelOut reports
                // the requested model until the activation below replaces it with the activated
                // key's model.
                if (license.ParseResults(response, ref licenseInfo, ref errorMessage))
                {
                    activationKey = licenseInfo.ActivationKey;
                    computerKey = licenseInfo.ComputerKey;
                    licenseModelOut = (Int32)licenseModel;
                    status = (Int32)licenseInfo.Status;
                    response = errorMessage;

                    // Was the ActivationKey created successfully?
                    if (activationKey != string.Empty)
                    {
                        // Setup Customer Portal Dates / Receipt IDs.
                        if (orderDate == new DateTime())
                        {
                            // An unset order date becomes the current date and time. sqlDate later
                            // keeps only the date part.
                            orderDate = DateTime.Now;
                        }
                        // An outright key without a renewal date gets today plus five years minus
                        // one day; for example, a key created on the 10th renews on the 9th of
                        // that month five years later. A subscription always uses its expiry date,
                        // even when a renewal date was passed. An outright key given a renewal
                        // date keeps that date, trimmed to its day.
                        if (renewalDate == new DateTime())
                        {
                            if (licenseModel == QlmLicenseLib.ELicenseModel.ELicenseModel_Outright)
                            {
                                renewalDate = DateTime.Now;
                                renewalDate = renewalDate.AddYears(5);
                                renewalDate = renewalDate.AddDays(-1);
                                renewalDate = renewalDate.Date;
                            }
                            else
                            {
                                renewalDate = expiryDate.Date; // SUBSCRIPTION
                            }
                        }
                        else
                        {
                            if (licenseModel == QlmLicenseLib.ELicenseModel.ELicenseModel_Subscription)
                            {
                                renewalDate = expiryDate.Date; // SUBSCRIPTION
                            }
                            else
                            {
                                renewalDate = renewalDate.Date;
                            }
                        }

                        // Both models created here pass this test, so the order fields are always
                        // written. Dates go through sqlDate and IDs through SQL_FormatStrings, so
                        // each value appears inside its XML attribute already wrapped in single
                        // quotes.
                        if (licenseModel == QlmLicenseLib.ELicenseModel.ELicenseModel_Outright ||
                            licenseModel == QlmLicenseLib.ELicenseModel.ELicenseModel_Subscription)
                        {
                            license.UpdateLicenseInfo(
                                qlmWebServiceUrl,
                                activationKey,
                                "<licenseArguments OrderDate=\"" + this.sqlDate(orderDate) + "\" " +
                                "OrderID=\"" + this.SQL_FormatStrings(sOrderID) + "\" " +
                                "ReceiptID=\"" + this.SQL_FormatStrings(sOrderNumber) + "\" " +
                                "MaintenanceRenewalDate=\"" + this.sqlDate(renewalDate) + "\" " +
                                "/>",
                                out response);
                        }

                        // Setup the license file with a Text Property for Initial and Current Cost.
                        if (nInitCost != -1 || nCurrCost != -1)
                        {
                            // A cost of -1 means leave it unchanged. Only when at least one cost
                            // is set are the key's properties fetched, edited and written back.
                            // The fetch writes its message into response by ref.
                            string customerXmlString = license.GetProductProperties(qlmWebServiceUrl, activationKey, ref response);
                            if (customerXmlString != null)
                            {
                                QlmLicenseLib.QlmProductProperties customer = new QlmLicenseLib.QlmProductProperties();
                                customer.Deserialize(customerXmlString);

                                foreach (QlmLicenseLib.IQlmProductProperty temp_prop in customer.Properties)
                                {
                                    QlmLicenseLib.QlmProductProperty prop = (QlmLicenseLib.QlmProductProperty)temp_prop;

                                    // A property is changed only if it already exists with this
                                    // name and the Pricing category, so this loop never adds a
                                    // missing cost.
                                    if (prop.Name == "Initial_Cost" && prop.Category == "Pricing" && nInitCost != -1)
                                    {
                                        prop.PropValue = Convert.ToInt32(nInitCost);
                                    }
                                    if (prop.Name == "Current_Cost" && prop.Category == "Pricing" && nCurrCost != -1)
                                    {
                                        prop.PropValue = Convert.ToInt32(nCurrCost);
                                    }
                                }

                                // The whole property set is serialized and saved in one call.
                                // Properties other than the two costs are written back with the
                                // values just fetched.
                                customerXmlString = customer.Serialize();
                                license.SetProductProperties(qlmWebServiceUrl, activationKey, customerXmlString, ref response);
                            }
                        }

                        // Activate the license.
                        // IMPORTANT: This will validate the License Key with the user's email address.
                        license.ActivateLicenseForUser(qlmWebServiceUrl, activationKey, email, computerID, computerName,
                            this.qlmVersion, userData1, affiliateID, out response);

                        errorMessage = string.Empty;
                        // The activation reply is parsed into the same licenseInfo object. On
                        // failure, status becomes -4 and both key outputs are cleared, even though
                        // the key was already created on the server.
                        if (license.ParseResults(response, ref licenseInfo, ref errorMessage))
                        {
                            activationKey = licenseInfo.ActivationKey;
                            computerKey = licenseInfo.ComputerKey;
                            licenseModelOut = (Int32)licenseInfo.LicenseModel;
                            status = (Int32)licenseInfo.Status;
                            response = errorMessage;
                        }
                        else
                        {
                            activationKey = string.Empty;
                            computerKey = string.Empty;
                            status = -4;
                        }
                    }
                }
                else
                {
                    // -5 means the creation reply could not be parsed. A reply that parsed but
                    // held no key skips every later step and returns its parsed status with an
                    // empty key.
                    activationKey = string.Empty;
                    computerKey = string.Empty;
                    status = -5; // Creation Error
                }
            }
            catch (Exception ex)
            {
                response = ex.Message;
                computerKey = string.Empty;
                // -6 marks an exception at any step. activationKey is left as it stood at that
                // point, so it may hold a key that was already created.
                status = -6; // Exception
            }

            // Pass back the computer key.
            return computerKey;
        }

        /// <summary>
        /// Renews a Subscription activation key.
        /// </summary>
        public bool RenewSubscription(string qlmWebServiceUrl, int productID, string productName, int productMajor, int productMinor, string activationKey, DateTime expiryDate, out string response, string proxyUser, string proxyDomain, string proxyPassword, string proxyHost, Int16 proxyPort)
        {
            // Becomes the library's RenewSubscription result. The steps after that call only
            // adjust response.
            bool result = false;

            try
            {
                // Setup QLM.
                QlmLicenseLib.QlmLicense license = this.InitializeLicenseProxy(
                    qlmWebServiceUrl,
                    proxyUser,
                    proxyDomain,
                    proxyPassword,
                    proxyHost,
                    proxyPort);

                // The product is defined before renewing, as with the other key operations.
                this.AddLicenseProduct(ref license, productID, productName, productMajor, productMinor);

                // Renew a key.
                result = license.RenewSubscription(qlmWebServiceUrl, activationKey, expiryDate.Date, out response);

                // Also Store the ExpiryDate in the License Datafile within QLM Back-Office.
                string errorMessage2 = string.Empty;
                // The server record's renewal date is set to the new expiry date whether or not
                // the renewal succeeded. This call's reply goes to errorMessage2 and never reaches
                // the caller.
                license.UpdateLicenseInfo(
                    qlmWebServiceUrl,
                    activationKey,
                    "<licenseArguments MaintenanceRenewalDate=\"" + this.sqlDate(expiryDate.Date) + "\" />",
                    out errorMessage2);

                // Pass back the error message if the response wasn't normal.
                string errorMessage = string.Empty;
                QlmLicenseLib.ILicenseInfo licenseInfo = new QlmLicenseLib.LicenseInfo();
                // The renewal reply, not the renewal-date update, is what gets parsed here.
                if (license.ParseResults(response, ref licenseInfo, ref errorMessage))
                {
                    response = errorMessage;
                }
            }
            catch (Exception ex)
            {
                // An exception keeps result at its last value. It is false if the throw came
                // before the renewal call returned, and the renewal's outcome if a later step
                // threw.
                response = ex.Message;
            }

            // Pass back the result.
            return result;
        }

        /// <summary>
        /// Used on your app's startup to determine if the user has activated or not.
        /// </summary>
        /// <param name="productID">The ID number of the product to activate.</param>
        /// <param name="productName">The name of the product.</param>
        /// <param name="productMajor">The Major Version Number of the product.</param>
        /// <param name="productMinor">The Minor Version Number of the product.</param>
        /// <param name="computerKey">The ComputerKey retrieved after activating the key.</param>
        /// <param name="computerID">The ComputerID of the computer to activate.</param>
        /// <param name="status">The license status.</param>
        /// <param name="response">The feedback message from the QLM Web Service.</param>
        /// <param name="expiryDate">The expiry date of an expiring license.</param>
        /// <param name="userCount">Not used, always 0.</param>
        /// <returns>True if the key is valid and not disabled, false otherwise.</returns>
        public bool ValidateLicense(int productID, string productName, int productMajor, int productMinor, string computerKey, string computerID, out int status, out string response, out DateTime expiryDate, out Int16 userCount)
        {
            // Checks only the local computer key and computer ID. No web service URL or proxy
            // settings are taken.
            bool result = false;
            expiryDate = new DateTime();
            userCount = 0;

            try
            {
                // Setup QLM.
                QlmLicenseLib.QlmLicense license = this.InitializeLicense();

                // The product definition supplies the public key that the validation below is
                // checked against.
                this.AddLicenseProduct(ref license, productID, productName, productMajor, productMinor);

                // Validate the license.
                response = license.ValidateLicenseEx(computerKey, computerID);

                // Pass back the error message if the response wasn't normal.
                string errorMessage = string.Empty;
                QlmLicenseLib.ILicenseInfo licenseInfo = new QlmLicenseLib.LicenseInfo();
                if (license.ParseResults(response, ref licenseInfo, ref errorMessage))
                {
                    response = errorMessage;
                }

                // Get the license status.
                status = (Int32)license.GetStatus();

                // Decide if the license is valid or not.
                if (this.IsTrue(status, 8) || this.IsTrue(status, 16) || this.IsTrue(status, 256) || this.IsTrue(status, 1024) || this.IsTrue(status, 128))
                {
                    // The checks run in this order, so the flags tested here, and then 32, win
                    // over the expiry and valid flags below. For example, a status holding both 2
                    // and 8 gives false.
                    result = false; // Not activated
                }
                else if (this.IsTrue(status, 32))
                {
                    result = false; // ERROR occurred
                }
                else if (this.IsTrue(status, 4)) // Expired. Must Stop using your App!
                {
                    // An expired status without flag 64 is still accepted, and also reports the
                    // license's expiry date. With 64 it is rejected, again with the date.
                    if (this.IsTrue(status, 64))
                    {
                        result = false;
                        expiryDate = license.ExpiryDate;
                    }
                    else
                    {
                        result = true;
                        expiryDate = license.ExpiryDate;
                    }
                }
                else if (this.IsTrue(status, 2)) // V1, V2 or V3 Valid.
                {
                    result = true;
                }
                else
                {
                    result = false; // Not activated
                }

                if (result == true)
                {
                    // A key that passed the status checks is still rejected when the license type
                    // is ELicenseType_Activation.
                    if (license.LicenseType == QlmLicenseLib.ELicenseType.ELicenseType_Activation)
                    {
                        result = false;
                    }
                }
            }
            catch (Exception ex)
            {
                response = ex.Message;
                // An exception reports status -1 and false. expiryDate and userCount keep the
                // defaults set above.
                status = -1;
            }

            // Pass back the result.
            return result;
        }

        /// <summary>
        /// To determine if the QLM servers are reachable.
        /// </summary>
        /// <param name="qlmWebServiceUrl">The QLM Web Service URL.</param>
        /// <param name="response">The feedback message from the QLM Web Service.</param>
        /// <param name="serverDate">The date on the QLM servers.</param>
        /// <param name="proxyUser">The Proxy Server UserName.</param>
        /// <param name="proxyDomain">The Proxy Server Domain.</param>
        /// <param name="proxyPassword">The Proxy Server Password.</param>
        /// <param name="proxyHost">The Proxy Server IP Address or Hostname.</param>
        /// <param name="proxyPort">The Proxy Server Port.</param>
        /// <returns>True if the QLM Web Service is accessable.</returns>
        public bool Ping(string qlmWebServiceUrl, out string response, out DateTime serverDate, string proxyUser, string proxyDomain, string proxyPassword, string proxyHost, Int16 proxyPort)
        {
            bool result = false;
            serverDate = new DateTime();
            response = string.Empty;

            try
            {
                // Setup QLM.
                QlmLicenseLib.QlmLicense license = this.InitializeLicenseProxy(
                    qlmWebServiceUrl,
                    proxyUser,
                    proxyDomain,
                    proxyPassword,
                    proxyHost,
                    proxyPort);

                // Set on this license object only, before PingEx, so the ping is bounded by 10 *
                // 1000 instead of the object's default Timeout.
                license.Timeout = 10 * 1000;

                // Test the QLM server.
                result = license.PingEx(qlmWebServiceUrl, ref response, ref serverDate);
            }
            catch (Exception ex)
            {
                // A failed ping reports false and the exception text, and serverDate stays at
                // DateTime.MinValue.
                response = ex.Message;
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Determines whether the license is revoked.
        /// </summary>
        /// <param name="qlmWebServiceUrl">The QLM Web Service URL.</param>
        /// <param name="activationKey">Valid Activation Key.</param>
        /// <param name="proxyUser">The Proxy Server UserName.</param>
        /// <param name="proxyDomain">The Proxy Server Domain.</param>
        /// <param name="proxyPassword">The Proxy Server Password.</param>
        /// <param name="proxyHost">The Proxy Server IP Address or Hostname.</param>
        /// <param name="proxyPort">The Proxy Server Port.</param>
        /// <returns>True if revoked, otherwise false.</returns>
        public bool IsLicenseKeyRevoked(string qlmWebServiceUrl, string activationKey, string proxyUser, string proxyDomain, string proxyPassword, string proxyHost, Int16 proxyPort)
        {
            bool result = false;

            try
            {
                // Setup QLM.
                QlmLicenseLib.QlmLicense license = this.InitializeLicenseProxy(
                    qlmWebServiceUrl,
                    proxyUser,
                    proxyDomain,
                    proxyPassword,
                    proxyHost,
                    proxyPort);

                // Check the key on the QLM server.
                result = license.IsLicenseKeyRevoked(qlmWebServiceUrl, activationKey);
            }
            catch
            {
                // Any exception returns false, the same as for a key that is not revoked, and no
                // message is passed back.
                result = false;
            }

            return result;
        }

        /// <summary>
        /// To determine if there is an upgrade version available. This is a combination of 
        /// LatestMajorVersion and LatestMinorVersion combined.
        /// </summary>
        /// <param name="qlmWebServiceUrl">The QLM Web Service URL.</param>
        /// <param name="productID">The ID number of the product to activate.</param>
        /// <param name="productName">The name of the product.</param>
        /// <param name="productMajor">The Major Version Number of the product.</param>
        /// <param name="productMinor">The Minor Version Number of the product.</param>
        /// <param name="downloadUrl">The download Url which contains the new Version of your App.</param>
        /// <param name="notes">Release notes.</param>
        /// <param name="response">Feedback message from the QLM Web Service.</param>
        /// <param name="proxyUser">The Proxy Server UserName.</param>
        /// <param name="proxyDomain">The Proxy Server Domain.</param>
        /// <param name="proxyPassword">The Proxy Server Password.</param>
        /// <param name="proxyHost">The Proxy Server IP Address or Hostname.</param>
        /// <param name="proxyPort">The Proxy Server Port.</param>
        /// <returns>The latest version, or string.Empty on error.</returns>
        public string GetLatestVersion(string qlmWebServiceUrl, int productID, string productName, int productMajor, int productMinor, out string downloadUrl, out string notes, out string response, string proxyUser, string proxyDomain, string proxyPassword, string proxyHost, Int16 proxyPort)
        {
            // Stays empty on any exception, and is otherwise whatever text the library returns.
            string resultVersion = string.Empty;

            try
            {
                // Setup QLM.
                QlmLicenseLib.QlmLicense license = this.InitializeLicenseProxy(
                    qlmWebServiceUrl,
                    proxyUser,
                    proxyDomain,
                    proxyPassword,
                    proxyHost,
                    proxyPort);

                // Defines the product, whose ID and version are also passed to the version query.
                this.AddLicenseProduct(ref license, productID, productName, productMajor, productMinor);

                // Get the version information from the QLM servers.
                resultVersion = license.GetLatestVersion(qlmWebServiceUrl, productID, productMajor, productMinor,
                    out downloadUrl, out notes, out response);
            }
            catch
            {
                // All out parameters are set here, because an exception may occur before
                // GetLatestVersion assigns them. Every failure looks the same to the caller: an
                // empty version and an empty response.
                resultVersion = string.Empty;
                downloadUrl = string.Empty;
                notes = string.Empty;
                response = string.Empty;
            }

            // Pass back the result.
            return resultVersion;
        }

        // Global functions.
        private bool IsTrue(int nVal1, int nVal2)
        {
            // Returns true when every bit of the flag is set in the status, or when the status has
            // no bits outside the flag. For status 10 and flag 8, 10 & 8 is 8, so the result is
            // true. For status 2 and flag 8, the AND is 0, which equals neither value, so the
            // result is false.
            if ((nVal1 & nVal2) == nVal1 || (nVal1 & nVal2) == nVal2)
            {
                return true;
            }
            return false;
        }
        private string SQL_FormatStrings(string sInput)
        {
            // Wraps a value in single quotes for filter and attribute text and doubles any
            // embedded quotes, so it's becomes 'it''s'. Null and empty both become the two-quote
            // string.
            if (sInput == string.Empty || sInput == null)
                return "''";
            return "'" + sInput.Replace("'", "''") + "'";
        }
        public string sqlDate(DateTime dtInput)
        {
            // DateTime.MinValue, which this class uses for unset dates, becomes the fixed literal
            // below. Any other value keeps only its quoted yyyy-MM-dd date part and drops the
            // time.
            if (dtInput == new DateTime(1, 1, 1))
                return "'1900-01-01'";
            return "'" + dtInput.ToString("yyyy-MM-dd") + "'";
        }
        public string sqlDateTime(DateTime dtInput)
        {
            // Works like sqlDate but keeps hours, minutes and seconds in 24-hour form. MinValue
            // maps to the same fixed date with a zero time.
            if (dtInput == new DateTime(1, 1, 1))
                return "'1900-01-01 00:00:00'";
            return "'" + dtInput.ToString("yyyy-MM-dd HH:mm:ss") + "'";
        }
    }
}
