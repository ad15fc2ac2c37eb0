using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Web;
using SolvoTro.InventoryCostingPerSiteVC;

namespace ZalvoVik
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class ZalvoVikoducts : IDisposable
    {
        private bool success;
        private const int key2Length = 40;
        private RegistrationRequestObject2 regObject2 = new RegistrationRequestObject2();
        private int gpUserCount = 1;
        private readonly DateTime permDate = new DateTime(2099, 12, 31);
        private bool disposed = false;

        internal static System.Globalization.CultureInfo appCulture = System.Globalization.CultureInfo.InvariantCulture;
        internal static System.Diagnostics.TraceSwitch TraceLevelSwitch =
            new System.Diagnostics.TraceSwitch("Zalvario", "MPRK");


        private List<Request> cRequests = new List<Request>();
        private List<Product> cProducts = new List<Product>();
        private System.Guid accountGuid = System.Guid.Empty;
        private string accountField = string.Empty;
        private System.Xml.XmlDocument originalRequest = new System.Xml.XmlDocument();
        internal int CurrentTrace = -1;
        private int cRequestIndex = 0;
        private int cRequestRowIndex = 0;

        /// <summary>
        /// ZalvoVikoducts
        /// </summary>
        public ZalvoVikoducts()
        {
        }

        /// <summary>
        /// GetHttpSafeURL
        /// </summary>
        /// <param name="url">url</param>
        /// <returns>safeurl</returns>
        public string GetHttpSafeURL(string url)
        {
            return HttpUtility.UrlEncode(url);
        }

        /// <summary>
        /// Gets or sets the GP user count.
        /// </summary>
        /// <value>The user count.</value>
        public int GPUserCount
        {
            get { return gpUserCount; }
            set { gpUserCount = (value > 1) ? value : 1; }
        }

        /// <summary>
        /// Validate Key
        /// </summary>
        /// <param name="key">Product Registration Key</param>
        /// <param name="registeredSiteName">Registered Site name</param>
        /// <param name="productCode">Product Code</param>
        /// <param name="platform">Platform for which the product will be installed.</param>
        /// <param name="version">GP version product is for.</param>
        /// <param name="userCount">GP user count for site the key is being validated for.</param>
        /// <param name="releaseNumber">GP version release number.</param>
        /// <param name="expirationDate">Key expiration date. An empty or 00/00/0000 value indicates a perm key.</param>
        /// <returns>True or False</returns>
        public bool Validate(string key, string registeredSiteName, string productCode, string platform, string version, string userCount, string releaseNumber, string expirationDate)
        {
            success = false;
            int errCode = 0;

            regObject2 = new RegistrationRequestObject2
            {
                Key = key
            };

            if (ZalvarioCryptography2.ParseKey(ref regObject2, out errCode))
            {
                RegistrationRequestObject2 regObject2b = new RegistrationRequestObject2(productCode,
                                                                                        Convert.ToInt32(platform,
                                                                                                        appCulture),
                                                                                        Convert.ToInt32(version,
                                                                                                        appCulture),
                                                                                        Convert.ToInt32(releaseNumber,
                                                                                                        appCulture),
                                                                                        Convert.ToInt32(userCount,
                                                                                                        appCulture),
                                                                                        registeredSiteName.Substring(0,
                                                                                                                     registeredSiteName
                                                                                                                         .
                                                                                                                         Length >
                                                                                                                     8
                                                                                                                         ? 8
                                                                                                                         : registeredSiteName
                                                                                                                               .
                                                                                                                               Length),
                                                                                        (expirationDate == "00/00/0000")
                                                                                            ? RegistrationRequestObjectBase
                                                                                                  .
                                                                                                  PermExpDate
                                                                                            : Convert.ToDateTime(
                                                                                                expirationDate,
                                                                                                appCulture),
                                                                                        key);

                if ((regObject2.Equals(regObject2b)
                     && regObject2.UserCount >= Convert.ToInt32(userCount, appCulture))
                    && (regObject2.ExpirationDate.Date.CompareTo(DateTime.Now.Date) >= 0))
                    return true;
            }

            return success;
        }

        /// <summary>
        /// Gets key expiration date
        /// </summary>
        /// <param name="key">Key to get expiration date for.</param>
        /// <returns>Returns expiration date of key</returns>
        public string GetExpDate(string key)
        {
            int errCode = 0;
            string expirationDate = string.Empty;

            regObject2 = new RegistrationRequestObject2
            {
                Key = key
            };

            if (ZalvarioCryptography2.ParseKey(ref regObject2, out errCode))
            {
                if (regObject2.ExpirationDate.Date.CompareTo(RegistrationRequestObjectBase.PermExpDate.Date) != 0)
                {
                    expirationDate = regObject2.ExpirationDate.ToShortDateString();
                }
                else
                {
                    expirationDate = "00/00/0000";
                }
            }

            return expirationDate;
        }

        /// <summary>
        /// Encodes a release 1 version number as a release 2 version number.
        /// </summary>
        /// <param name="release1VersionNumber">Release 1 version number.</param>
        /// <returns>Release 2 version number, or empty.</returns>
        public static string EncodeRelease2VersionNumber(string release1VersionNumber)
        {
            string release2VersionNumber = string.Empty;

            try
            {
                if (release1VersionNumber.Trim().Length < 3 && Convert.ToInt32(release1VersionNumber, appCulture) > 0)
                {
                    release2VersionNumber = release1VersionNumber.Trim() + "00";
                }
            }
            catch
            {
                return string.Empty;
            }

            return release2VersionNumber;
        }

        /// <summary>
        /// Decodes a release 2 version number to a release 1 version number.
        /// </summary>
        /// <param name="release2VersionNumber">Release 2 version number.</param>
        /// <returns>Release 1 version number, or empty.</returns>
        public static string DecodeRelease2VersionNumber(string release2VersionNumber)
        {
            string release1VersionNumber = string.Empty;

            try
            {
                if (release2VersionNumber.Trim().Length == 4)
                {
                    release1VersionNumber = Convert.ToInt32(release2VersionNumber.Substring(0, 2),
                                                            appCulture).ToString(appCulture);
                }
            }
            catch
            {
                return string.Empty;
            }

            return release1VersionNumber;
        }

        /// <summary>
        /// Parse Key.
        /// </summary>
        /// <param name="key">Product Registration Key</param>
        /// <param name="registeredSiteName">Registered Site name</param>
        /// <param name="productCode">Product Code</param>
        /// <param name="platform">Platform for which the product will be installed.</param>
        /// <param name="version">GP version product is for.</param>
        /// <param name="userCount">GP user count for site the key is being validated for.</param>
        /// <param name="releaseNumber">GP version release number</param>
        /// <param name="expirationDate">Date key expires.  An empty or 00/00/0000 value indicates a perm key.</param>
        /// <returns>True or False</returns>
        public bool Parse(string key, out string registeredSiteName, out string productCode, out string platform,
                          out string version, out string userCount, out string releaseNumber, out string expirationDate)
        {
            registeredSiteName = string.Empty;
            productCode = "0";
            platform = "0";
            version = "0";
            userCount = "0";
            releaseNumber = "0";
            expirationDate = "00/00/0000";
            int errCode = 0;
            success = false;

            regObject2 = new RegistrationRequestObject2
            {
                Key = key.Trim()

            };

            if (ZalvarioCryptography2.ParseKey(ref regObject2, out errCode))
            {
                registeredSiteName =
                    regObject2.RegisteredSiteName;
                productCode = regObject2.ProductId;
                platform = regObject2.PlatformId.ToString(appCulture);
                version =
                    regObject2.Version.ToString(appCulture);
                userCount =
                    regObject2.UserCount.ToString(appCulture);
                releaseNumber =
                    regObject2.Release.ToString(appCulture);
                expirationDate = (regObject2.ExpirationDate.CompareTo(RegistrationRequestObjectBase.PermExpDate.Date) != 0 ? regObject2.ExpirationDate.ToString("MM/dd/yyyy", appCulture) : "00/00/0000");
                success = true;
            }

            return success;
        }


        /// <summary>
        /// Request a key from Zalvario Service.
        /// </summary>
        /// <param name="webServiceUrl">License web service URL</param>
        /// <param name="timeout">Timeout in milliseconds.</param>
        /// <param name="registeredSiteName">Registered site name</param>
        /// <param name="gpAccountNumber">GP account number</param>
        /// <param name="productCode">Product Code</param>
        /// <param name="platform">Platform for which the product will be installed.</param>
        /// <param name="version">GP version key is requested for.</param>
        /// <param name="releaseNumber">GP version release number</param>
        /// <param name="userCount">GP user count</param>
        /// <param name="generateTempKey">Generate temp key.</param>
        /// <param name="errorCode">Error code.</param>
        /// <param name="key">Product registration key.</param>
        public void RequestKey(string webServiceUrl, string timeout, string registeredSiteName, string gpAccountNumber, string productCode, string platform, string version, string releaseNumber, string userCount, string generateTempKey, out int errorCode, out string key)
        {
            key = string.Empty;
            errorCode = 0;

            string encryptedRequest = ZalvarioService.Encryptor.Encrypt(string.Format(appCulture, "{0}: {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}", new object[] { "RetrieveKey", productCode, platform, version, userCount, releaseNumber, gpAccountNumber, generateTempKey, registeredSiteName }));
            ServiceFunction(webServiceUrl, timeout, ref errorCode, ref key, encryptedRequest);
        }

        /// <summary>
        /// Send GP user counts and purchase history to Zalvario Service.
        /// </summary>
        /// <param name="webServiceUrl">License web service URL</param>
        /// <param name="timeout">Timeout in milliseconds</param>
        /// <param name="registeredSiteName">Registered site name</param>
        /// <param name="gpAccountNumber">GP account number</param>
        /// <param name="dynVersion">GP version used to connect to the registration database.</param>
        /// <param name="mepVersion">Version of the MEK_Primary.dll running.</param>
        /// <param name="numberOfCompanies">Number of GP companies</param>
        /// <param name="numberOfCheckbooks">Number of GP Checkbooks</param>
        /// <param name="numberOfActiveCheckbooks">Number of GP Checkbooks with activity.</param>
        /// <param name="additionalInformation">Any additional information user wishes to send to Zalvario</param>
        /// <param name="errorCode">Error code.</param>
        public void SendStatistics(string webServiceUrl, string timeout, string registeredSiteName, string gpAccountNumber, string dynVersion, string mepVersion, string numberOfCompanies, string numberOfCheckbooks, string numberOfActiveCheckbooks, string additionalInformation, out int errorCode)
        {
            errorCode = 0;
            string resultString = string.Empty;
            string encryptedRequest = ZalvarioService.Encryptor.Encrypt(string.Format(appCulture, "{0}: {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}", new object[] { "PostStatistics", dynVersion, mepVersion, numberOfCompanies, numberOfCheckbooks, numberOfActiveCheckbooks, gpAccountNumber, additionalInformation, registeredSiteName }));

            ServiceFunction(webServiceUrl, timeout, ref errorCode, ref resultString, encryptedRequest);
        }

        /// <summary>
        /// Checks to see if site is eligible for registration key.
        /// </summary>
        /// <param name="webServiceUrl">License web service URL</param>
        /// <param name="timeout">Timeout in milliseconds</param>
        /// <param name="registeredSiteName">Registered site name</param>
        /// <param name="gpAccountNumber">GP account number</param>
        /// <param name="version">GP version</param>
        /// <param name="releaseNumber">GP release number.</param>
        /// <param name="errorCode">Error code.</param>
        /// <param name="response">Service response.</param>
        public void IsEligibleForRegistrationKey(string webServiceUrl, string timeout, string registeredSiteName, string gpAccountNumber, string version, string releaseNumber, out int errorCode, out string response)
        {
            response = string.Empty;
            errorCode = 0;
            string encryptedRequest = ZalvarioService.Encryptor.Encrypt(string.Format(appCulture, "{0}: {1}, {2}, {3}, {4}", new object[] { "IsEligibleForPermanentRegistrationKey", version, releaseNumber, gpAccountNumber, registeredSiteName }));
            ServiceFunction(webServiceUrl, timeout, ref errorCode, ref response, encryptedRequest);
        }

        /// <summary>
        /// Verifies if Microsoft account number exists
        /// </summary>
        /// <param name="webServiceUrl">License web service URL</param>
        /// <param name="timeout">Timeout in milliseconds</param>
        /// <param name="msAccountNumber">Microsoft account number</param>
        /// <param name="errorCode">Error code.</param>
        public void VerifyAccount(string webServiceUrl, string timeout, string msAccountNumber, out int errorCode)
        {
            string resultString = string.Empty;
            errorCode = 0;
            string encryptedRequest = ZalvarioService.Encryptor.Encrypt(string.Format(appCulture, "{0}: {1}", new object[] { "VerifyAccount", msAccountNumber }));
            ServiceFunction(webServiceUrl, timeout, ref errorCode, ref resultString, encryptedRequest);
        }

        /// <summary>
        /// Determines if account is eligble for product release.
        /// </summary>
        /// <param name="webServiceUrl">License web service URL</param>
        /// <param name="timeout">Service Timeout</param>
        /// <param name="msAccountNumber">Microsoft Account number</param>
        /// <param name="productCode">Product code</param>
        /// <param name="version">GP version</param>
        /// <param name="releaseNumber">GP release number</param>
        /// <param name="errorCode">Error Code</param>
        /// <returns>true or false.</returns>
        public bool IsProductEligible(string webServiceUrl, string timeout, string msAccountNumber, string productCode, string version, string releaseNumber, out int errorCode)
        {
            string resultString = string.Empty;
            errorCode = 0;
            string encryptedRequest = ZalvarioService.Encryptor.Encrypt(string.Format(appCulture, "{0}: {1}, {2}, {3}, {4}", new object[] { "IsProductEligible", msAccountNumber, productCode, version, releaseNumber }));
            ServiceFunction(webServiceUrl, timeout, ref errorCode, ref resultString, encryptedRequest);

            if (resultString.ToUpper(appCulture) == "TRUE")
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Return product count for this account.
        /// </summary>
        /// <param name="webServiceUrl">License web service URL</param>
        /// <param name="timeout">Service Timeout</param>
        /// <param name="msAccountNumber">Microsoft Account number</param>
        /// <param name="errorCode">Error Code</param>
        /// <returns>Count</returns>
        public int ProductCount(string webServiceUrl, string timeout, string msAccountNumber, out int errorCode)
        {
            string resultString = string.Empty;
            errorCode = 0;
            string encryptedRequest = ZalvarioService.Encryptor.Encrypt(string.Format(appCulture, "{0}: {1}", new object[] { "ProductCount", msAccountNumber }));
            ServiceFunction(webServiceUrl, timeout, ref errorCode, ref resultString, encryptedRequest);

            int pCount;
            if (Int32.TryParse(resultString, out pCount))
            {
                return pCount;
            }

            if (errorCode == 0)
            {
                errorCode = 5;
            }

            return 0;
        }

        /// <summary>
        /// Get site validation for Beta purposes and returns true or false.
        /// </summary>
        /// <param name="webServiceUrl">License web service URL</param>
        /// <param name="timeout">Service Timeout</param>
        /// <param name="msAccountNumber">Microsoft Account number</param>
        /// <param name="productCode">Product Code</param>
        /// <param name="errorCode">Error Code</param>
        /// <returns>true or false</returns>
        public bool GetBetaSiteValidation(string webServiceUrl, string timeout, string msAccountNumber, string productCode, out int errorCode)
        {
            int acctNum = -1;
            if (string.IsNullOrEmpty(msAccountNumber) || !int.TryParse(msAccountNumber, out acctNum) || acctNum == 0)
            {
                errorCode = 6;
                return false;
            }

            string resultString = string.Empty;
            errorCode = 0;
            string encryptedRequest = ZalvarioService.Encryptor.Encrypt(string.Format(appCulture, "{0}: {1}, {2}", new object[] { "GetBetaSiteValidation", msAccountNumber, productCode }));
            ServiceFunction(webServiceUrl, timeout, ref errorCode, ref resultString, encryptedRequest);

            bool validated = false;
            if (!bool.TryParse(resultString, out validated))
            {
                return false;
            }

            return validated;
        }

        /// <summary>
        /// Calls web service function.
        /// </summary>
        /// <param name="webServiceURL">License web service URL</param>
        /// <param name="timeout">Service Timeout</param>
        /// <param name="errorCode">Error Code</param>
        /// <param name="resultString">result.</param>
        /// <param name="encryptedRequest">Encrypted request to run.</param>
        private static void ServiceFunction(string webServiceURL, string timeout, ref int errorCode,
                                                    ref string resultString, string encryptedRequest)
        {
            if (string.IsNullOrEmpty(webServiceURL))
            {
                webServiceURL = "https://licensing.example/LicenseService.asmx";
            }

            if (string.IsNullOrEmpty(timeout) || ((!RegistrationRequestObjectBase.isNumeric(timeout)) || timeout.Length > 9))
            {
                timeout = "2000";
            }

            try
            {
                using (SolvoTro.InventoryCostingPerSiteVC.WebReference.Service client = new SolvoTro.InventoryCostingPerSiteVC.WebReference.Service())
                {
                    client.Url = webServiceURL;

                    client.Timeout = Convert.ToInt32(timeout, appCulture);

                    errorCode = client.Function(encryptedRequest, out resultString);
                }
            }
            catch (System.Net.WebException ex)
            {
                switch (ex.Status)
                {
                    case System.Net.WebExceptionStatus.CacheEntryNotFound:
                        errorCode = 1001;
                        break;
                    case System.Net.WebExceptionStatus.ConnectFailure:
                        errorCode = 1002;
                        break;
                    case System.Net.WebExceptionStatus.ConnectionClosed:
                        errorCode = 1003;
                        break;
                    case System.Net.WebExceptionStatus.KeepAliveFailure:
                        errorCode = 1004;
                        break;
                    case System.Net.WebExceptionStatus.MessageLengthLimitExceeded:
                        errorCode = 1005;
                        break;
                    case System.Net.WebExceptionStatus.NameResolutionFailure:
                        errorCode = 1006;
                        break;
                    case System.Net.WebExceptionStatus.Pending:
                        errorCode = 1007;
                        break;
                    case System.Net.WebExceptionStatus.PipelineFailure:
                        errorCode = 1008;
                        break;
                    case System.Net.WebExceptionStatus.ProtocolError:
                        errorCode = 1009;
                        break;
                    case System.Net.WebExceptionStatus.ProxyNameResolutionFailure:
                        errorCode = 1010;
                        break;
                    case System.Net.WebExceptionStatus.ReceiveFailure:
                        errorCode = 1011;
                        break;
                    case System.Net.WebExceptionStatus.RequestCanceled:
                        errorCode = 1012;
                        break;
                    case System.Net.WebExceptionStatus.RequestProhibitedByCachePolicy:
                        errorCode = 1013;
                        break;
                    case System.Net.WebExceptionStatus.RequestProhibitedByProxy:
                        errorCode = 1014;
                        break;
                    case System.Net.WebExceptionStatus.SecureChannelFailure:
                        errorCode = 1015;
                        break;
                    case System.Net.WebExceptionStatus.SendFailure:
                        errorCode = 1016;
                        break;
                    case System.Net.WebExceptionStatus.ServerProtocolViolation:
                        errorCode = 1017;
                        break;
                    case System.Net.WebExceptionStatus.Success:
                        errorCode = 1018;
                        break;
                    case System.Net.WebExceptionStatus.Timeout:
                        errorCode = 1019;
                        break;
                    case System.Net.WebExceptionStatus.TrustFailure:
                        errorCode = 1020;
                        break;
                    case System.Net.WebExceptionStatus.UnknownError:
                    default:
                        errorCode = 1000;
                        break;
                }
            }
            catch (System.Web.Services.Protocols.SoapException)
            {
                errorCode = 99;
            }
            catch (Exception)
            {
                errorCode = 1;
            }
        }

        /// <summary>
        /// Validate operation for MSA Product Sites
        /// </summary>
        /// <param name="webServiceUrl">License web service URL</param>
        /// <param name="timeout">Service Timeout</param>
        /// <param name="msAccountNumber">Microsoft Account number</param>
        /// <param name="registeredSiteName">Registered Site Name</param>
        /// <param name="version">Dynamics(GP) Version</param>
        /// <param name="errorCode">Error Code</param>
        /// <returns>true or false</returns>
        public bool InitializeAccount(string webServiceUrl, int timeout, string msAccountNumber, string registeredSiteName, string version, out int errorCode)
        {
            string resultString = string.Empty;
            errorCode = 0;

            string encryptedRequest = ZalvarioService.Encryptor.Encrypt(string.Format(appCulture, "{0}: {1}, {2}, {3}", new object[] { "InitializeAccount", version, msAccountNumber, registeredSiteName }));
            ServiceFunction(webServiceUrl, timeout.ToString(appCulture), ref errorCode, ref resultString, encryptedRequest);

            if (errorCode != 0) return false;

            string decryptedResult = ZalvarioService.Encryptor.Decrypt(resultString);

            System.Xml.XmlDocument xmlResponse = new System.Xml.XmlDocument();
            xmlResponse.LoadXml(decryptedResult);
            originalRequest = xmlResponse;

            System.Xml.XmlNodeList nodes;

            System.Xml.XmlNode rootNode = xmlResponse.SelectSingleNode("//Account");
            if (rootNode.Attributes["guid"] != null)
            {
                string guidResult = rootNode.Attributes["guid"].Value;
                accountGuid = new Guid(guidResult);
            }
            if (rootNode.Attributes["field"] != null) accountField = rootNode.Attributes["field"].Value;

            nodes = xmlResponse.SelectNodes("//Account//Requests//Request");
            bool foundActiveRequests = false;
            foreach (System.Xml.XmlNode node in nodes)
            {
                System.Xml.XmlDocument rDoc = new System.Xml.XmlDocument();
                rDoc.LoadXml(node.OuterXml);

                int requestError = 0;
                Request request = new Request(rDoc, out requestError);

                switch (requestError)
                {
                    case (int)ErrorManager.OK:
                        foundActiveRequests = true;
                        break;
                    case (int)ErrorManager.EMPTY_REQUEST:
                        foundActiveRequests = true;
                        break;
                    default:
                        foundActiveRequests = false;
                        break;
                }

                if (!foundActiveRequests)
                {
                    errorCode = requestError;
                    return false;
                }

                bool active = false;
                if (rDoc.HasChildNodes && rDoc.ChildNodes[0].HasChildNodes && rDoc.ChildNodes[0].FirstChild.Attributes["active"] != null && !string.IsNullOrEmpty(rDoc.ChildNodes[0].FirstChild.Attributes["active"].Value))
                {
                    active = bool.TryParse(rDoc.ChildNodes[0].FirstChild.Attributes["active"].Value, out active) ? active : false;
                }
                System.Xml.XmlNode placeholderNode = rDoc.SelectSingleNode("//RequestCodePlaceHolder");
                System.Xml.XmlNode headerCheck = rDoc.SelectSingleNode("//RequestHeader");
                if (active && placeholderNode == null && headerCheck != null) cRequests.Add(request);
            }

            nodes = xmlResponse.SelectNodes("//Account//Products//Product");
            foreach (System.Xml.XmlNode node in nodes)
            {
                string id = string.Empty;
                string key = string.Empty;
                string exp = string.Empty;
                string index = string.Empty;
                string code = string.Empty;
                string proName = string.Empty;

                foreach (System.Xml.XmlNode child in node.ChildNodes)
                {
                    switch (child.Name)
                    {
                        case "ID":
                            id = child.InnerText.Trim();
                            break;
                        case "Key":
                            key = child.InnerText.Trim();
                            break;
                        case "ExpirationDate":
                            exp = child.InnerText.Trim();
                            break;
                        case "RegistrationIndex":
                            index = child.InnerText.Trim();
                            break;
                        case "Code":
                            code = child.InnerText.Trim();
                            break;
                        case "Name":
                            proName = child.InnerText.Trim();
                            break;
                    }
                }

                Product product = new Product();
                int idInt = 0;
                int indexInt = 0;
                System.DateTime expDate = new System.DateTime(1900, 1, 1, 0, 0, 0);
                if (!string.IsNullOrEmpty(id) && Int32.TryParse(id, out idInt) && !string.IsNullOrEmpty(key) && !string.IsNullOrEmpty(exp) && System.DateTime.TryParse(exp, out expDate) && !string.IsNullOrEmpty(index) && Int32.TryParse(index, out indexInt) && !string.IsNullOrEmpty(code) && !string.IsNullOrEmpty(proName))
                {
                    product.code = code;
                    product.key = key;
                    product.expDate = expDate;
                    product.name = proName;
                    product.id = idInt;
                    product.index = indexInt;
                    cProducts.Add(product);
                }
            }

            errorCode = 0;
            return true;
        }

        /// <summary>
        /// Find and replace invalid XML characters.
        /// </summary>
        /// <param name="text">Text value</param>
        /// <returns>Replaced text</returns>
        private static string ReplaceInvalidCharInText(string text)
        {
            return System.Security.SecurityElement.Escape(text);
        }

        /// <summary>
        /// Reset request data of each request item in cRequest.
        /// </summary>
        public void DestroyRequest()
        {
            cRequests = new List<Request>();
            cProducts = new List<Product>();
            accountGuid = System.Guid.Empty;
            cRequestIndex = 0;
            cRequestRowIndex = 0;
            originalRequest = new System.Xml.XmlDocument();
        }

        /// <summary>
        /// Encodes a text string as a valid component of a Uniform Resource Identifier (URI).
        /// </summary>
        /// <param name="uriComponent">A text string to encode.</param>
        /// <returns>An encoded string.</returns>
        public string EncodeURIComponent(string uriComponent)
        {
            return System.Web.HttpUtility.UrlEncode(uriComponent);
        }

        /// <summary>
        /// Gets Product Count.
        /// </summary>
        /// <returns>returns product count.</returns>
        public int GetProductCount()
        {
            int count = 0;
            if (cProducts != null) count = cProducts.Count;
            return count;
        }

        /// <summary>
        /// Returns the product by index
        /// </summary>
        /// <param name="index">Index starting at 1</param>
        /// <param name="productIndex">Index</param>
        /// <param name="productCode">Product code and database prefix.</param>
        /// <param name="productId">Product id</param>
        /// <param name="productName">Product Name</param>
        /// <param name="productKey">Product key.</param>
        /// <param name="expirationDate">Product expiration date.</param>
        /// <returns>Empty or error string.</returns>
        public string GetProductByIndex(int index, out int productIndex, out string productCode, out int productId, out string productName, out string productKey, out string expirationDate)
        {
            productCode = string.Empty;
            productIndex = 0;
            productId = 0;
            productName = string.Empty;
            productKey = string.Empty;
            expirationDate = string.Empty;
            if (index < 1) return "<Error> Index outside of Products bounds.";
            index--;

            if (cProducts != null && cProducts.Count != 0)
            {
                if (!(index < cProducts.Count))
                {
                    return "<Error> Index outside of Products bounds.";
                }

                productCode = cProducts[index].code;
                productIndex = cProducts[index].index;
                productId = cProducts[index].id;
                productName = cProducts[index].name;
                productKey = cProducts[index].key;
                expirationDate = cProducts[index].expDate.ToString("MM'/'dd'/'yyyy", appCulture);
            }
            else
            {
                return "<Error> Products not initialized.";
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns total number of request in cRequest.
        /// </summary>
        /// <returns>Total number of request</returns>
        public int GetRequestCount()
        {
            int count = 0;
            if (cRequests != null) count = cRequests.Count;
            return count;
        }

        /// <summary>
        /// Gets request data by index.
        /// </summary>
        /// <param name="index">Request index. Starts at 1.</param>
        /// <param name="requestName">Request name</param>
        /// <param name="requestCode">Request Code</param>
        /// <param name="requestTriggerInterval">Request trigger interval.</param>
        /// <param name="requestTriggerIntervalMonthDay">Request month interval day.</param>
        /// <param name="requestTriggerPoint">Request trigger point</param>
        /// <param name="columnCount">Request column count.</param>
        /// <param name="requestProductID">Request Product ID</param>
        /// <returns>True or false.</returns>
        public bool GetRequestByIndex(int index, out string requestName, out string requestCode,
                                      out string requestTriggerInterval, out int requestTriggerIntervalMonthDay,
                                      out string requestTriggerPoint, out int columnCount, out int requestProductID)
        {
            requestCode = string.Empty;
            requestName = string.Empty;
            requestTriggerInterval = string.Empty;
            requestTriggerIntervalMonthDay = 0;
            requestTriggerPoint = string.Empty;
            columnCount = 0;
            requestProductID = -1;
            if (index < 1) return false;
            index--;

            if (cRequests != null || cRequests.Count != 0)
            {
                if (!(index < cRequests.Count))
                {
                    return false;
                }

                requestName = cRequests[index].name;
                requestCode = cRequests[index].code;
                requestTriggerInterval = cRequests[index].triggerInterval;
                requestTriggerIntervalMonthDay = cRequests[index].triggerIntervalMonthDay;
                requestTriggerPoint = cRequests[index].triggerPoint;
                requestProductID = cRequests[index].productID;
                columnCount = cRequests[index].dataRows[0].column.Count;
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets the request column name.
        /// </summary>
        /// <param name="columnIndex">Column index. Starts at 1.</param>
        /// <param name="columnType">Column type.</param>
        /// <returns>Name of column.</returns>
        public string GetRequestColumnName(int columnIndex, out string columnType)
        {
            columnType = string.Empty;
            if (columnIndex < 1) return string.Empty;
            columnIndex--;

            try
            {
                if (!(cRequests == null || cRequests.Count == 0) && columnIndex < cRequests[cRequestIndex].dataRows[0].column.Count)
                {
                    columnType = cRequests[cRequestIndex].dataRows[0].column[columnIndex].type;
                    return cRequests[cRequestIndex].dataRows[0].column[columnIndex].name;
                }
            }
            catch
            {
                return string.Empty;
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets a value indicating the row count for a Request.
        /// </summary>
        /// <param name="index">Index of the Request.</param>
        /// <returns>Index</returns>
        private int RequestDataRowsByIndex(int index)
        {
            if (cRequests[index].dataRows.Count == 1 && !cRequests[index].returnRequest) return 0;
            return cRequests[index].dataRows.Count;
        }

        /// <summary>
        /// Sets the request focus by name.
        /// </summary>
        /// <param name="name">Name of request focus on.</param>
        /// <returns>Request Name</returns>
        public bool SetRequestFocusByName(string name)
        {
            if (cRequests == null || cRequests.Count == 0 || string.IsNullOrEmpty(name)) return false;

            for (int i = 0; i < cRequests.Count; i++)
            {
                if (cRequests[i].name.ToLower(appCulture) == name.ToLower(appCulture))
                {
                    cRequestIndex = i;
                    cRequestRowIndex = 0;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Sets the Request focus.
        /// </summary>
        /// <param name="index">Index of the Request to focus on.</param>
        /// <returns>True or false.</returns>
        public bool SetRequestFocus(int index)
        {
            if (index < 1) return false;
            index--;
            if (cRequests == null || !(index < cRequests.Count))
            {
                return false;
            }

            cRequestIndex = index;
            cRequestRowIndex = 0;
            return true;
        }

        /// <summary>
        /// Sets the RequestRow.
        /// </summary>
        /// <param name="rowId">Index of the Request Row to focus on.</param>
        /// <returns>True or false</returns>
        public bool SetRequestRow(int rowId)
        {
            if (rowId < 1) return false;
            if (cRequests == null || cRequests.Count == 0) return false;

            try
            {
                if (rowId > cRequests[cRequestIndex].dataRows.Count)
                {
                    if (rowId - 1 == cRequests[cRequestIndex].dataRows.Count)
                    {
                        cRequests[cRequestIndex].dataRows.Add(GetOriginalDataRow(cRequestIndex));
                    }
                    else return false;
                }
            }
            catch
            {
                return false;
            }

            cRequestRowIndex = rowId - 1;
            return true;
        }

        private RequestData GetOriginalDataRow(int index)
        {
            int id = cRequests[index].ID;
            System.Xml.XmlNode node = originalRequest.SelectSingleNode("//Account//Requests//Request//FileName[@id= '" + id.ToString() + "']");
            System.Xml.XmlDocument copyDoc = new System.Xml.XmlDocument();
            copyDoc.LoadXml(node.ParentNode.OuterXml);
            int errorCode;
            Request copy = new Request(copyDoc, out errorCode);
            return copy.dataRows[0];
        }

        /// <summary>
        /// Sets the Request Column String value.
        /// </summary>
        /// <param name="columnName">Column Name</param>
        /// <param name="value">Column value.</param>
        /// <returns>True or false.</returns>
        public bool SetRequestColumnString(string columnName, string value)
        {
            if (cRequests == null || cRequests.Count == 0) return false;

            try
            {
                RequestColumn column = cRequests[cRequestIndex].dataRows[
                                                cRequestRowIndex].column.Find(
                                                    delegate(RequestColumn x) { return x.name == columnName; });

                if (column == null) return false;

                column.value = value;

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Sets the Request Column Boolean value.
        /// </summary>
        /// <param name="columnName">Column Name</param>
        /// <param name="value">Column value</param>
        /// <returns>True or false.</returns>
        public bool SetRequestColumnBoolean(string columnName, bool value)
        {
            if (cRequests == null || cRequests.Count == 0) return false;

            try
            {
                RequestColumn column = cRequests[cRequestIndex].dataRows[
                                                cRequestRowIndex].column.Find(
                                                    delegate(RequestColumn x) { return x.name == columnName; });

                if (column == null) return false;

                column.value = value.ToString();

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Sets the Request Column Short value.
        /// </summary>
        /// <param name="columnName">Column Name</param>
        /// <param name="value">Column value.</param>
        /// <returns>True or false.</returns>
        public bool SetRequestColumnShort(string columnName, short value)
        {
            if (cRequests == null || cRequests.Count == 0) return false;

            try
            {
                RequestColumn column = cRequests[cRequestIndex].dataRows[
                                                cRequestRowIndex].column.Find(
                                                    delegate(RequestColumn x) { return x.name == columnName; });

                if (column == null) return false;

                column.value = value.ToString(appCulture);

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Sets the Request Column Integer value.
        /// </summary>
        /// <param name="columnName">Column Name</param>
        /// <param name="value">Column value.</param>
        /// <returns>True or false.</returns>
        public bool SetRequestColumnInt(string columnName, int value)
        {
            if (cRequests == null || cRequests.Count == 0) return false;

            try
            {
                RequestColumn column = cRequests[cRequestIndex].dataRows[
                                                cRequestRowIndex].column.Find(
                                                    delegate(RequestColumn x) { return x.name == columnName; });

                if (column == null) return false;

                column.value = value.ToString(appCulture);

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Sets the Request Column Float value
        /// </summary>
        /// <param name="columnName">Column Name</param>
        /// <param name="value">Column value.</param>
        /// <returns>True or false.</returns>
        public bool SetRequestColumnFloat(string columnName, float value)
        {
            if (cRequests == null || cRequests.Count == 0) return false;

            try
            {
                RequestColumn column = cRequests[cRequestIndex].dataRows[
                                                cRequestRowIndex].column.Find(
                                                    delegate(RequestColumn x) { return x.name == columnName; });

                if (column == null) return false;

                column.value = value.ToString(appCulture);

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Sets the Request Column DateTime value.
        /// </summary>
        /// <param name="columnName">Column Name</param>
        /// <param name="value">Column value.</param>
        /// <returns>True or false.</returns>
        public bool SetRequestColumnDateTime(string columnName, string value)
        {
            if (cRequests == null || cRequests.Count == 0) return false;

            try
            {
                RequestColumn column = cRequests[cRequestIndex].dataRows[
                                                cRequestRowIndex].column.Find(
                                                    delegate(RequestColumn x) { return x.name == columnName; });

                if (column == null) return false;

                System.DateTime dtValue = new System.DateTime();
                if (System.DateTime.TryParse(value, out dtValue))
                {
                    column.value = dtValue.ToString("s", appCulture);
                    return true;
                }

                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Gets the RequestID.
        /// </summary>
        /// <param name="index">Index of the Requests.</param>
        /// <returns>request id found at index. -1 Not valid Request.</returns>
        public int GetRequestID(int index)
        {
            if (index < 1) return -1;
            index--;
            if (cRequests == null || !(index < cRequests.Count))
            {
                return -1;
            }

            return cRequests[index].ID;
        }

        /// <summary>
        /// Gets the RequestProductID.
        /// </summary>
        /// <param name="index">Index of the Requests.</param>
        /// <returns>request productID found at index. -1 Not valid Request.</returns>
        public int GetRequestProductID(int index)
        {
            if (index < 1) return -1;
            index--;
            if (cRequests == null || !(index < cRequests.Count))
            {
                return -1;
            }

            return cRequests[index].productID;
        }

        /// <summary>
        /// Gets the code block of a Request.
        /// </summary>
        /// <param name="index">Index of the Requests.</param>
        /// <returns>Empty if Request not found or no code block.</returns>
        public string GetRequestCode(int index)
        {
            if (index < 1) return string.Empty;
            index--;
            if (cRequests == null || !(index < cRequests.Count))
            {
                return string.Empty;
            }

            return cRequests[index].code;
        }

        /// <summary>
        /// Returns the Request ID given the Request name.
        /// </summary>
        /// <param name="requestName">Request Name</param>
        /// <returns>Returns Request ID or -1 if not found.</returns>
        public int GetRequestIDByName(string requestName)
        {
            if (cRequests != null)
            {
                Request r = cRequests.Find(delegate(Request x)
                {
                    return x.name == requestName;
                });

                if (r != null) return r.ID;
            }

            return -1;
        }

        /// <summary>
        /// Reset all request data to response defaults.
        /// </summary>
        /// <param name="index">Index of request to reset none or 0 for all requests.</param>
        /// <returns>True or false.</returns>
        public bool ClearRequestData(int index)
        {
            if (index == 0)
            {
                for (int i = 0; i < cRequests.Count; i++)
                {
                    ResetRequestData(i);
                }
                return true;
            }

            index--;
            if (cRequests == null || !(index < cRequests.Count)) return false;

            ResetRequestData(index);

            return true;
        }

        /// <summary>
        /// Reset request data.
        /// </summary>
        /// <param name="i">Index of the request.</param>
        private void ResetRequestData(int i)
        {
            cRequests[i].dataRows.Clear();
            cRequests[i].dataRows.Add(GetOriginalDataRow(i));
            cRequests[i].returnRequest = false;
        }

        /// <summary>
        /// Outputs Request XML for processing
        /// </summary>
        /// <returns>Empty if success, text error if failure.</returns>
        public string CommitRequest(string outputFile)
        {
            int id = cRequests[cRequestIndex].ID;
            System.Xml.XmlNode requestNode = originalRequest.SelectSingleNode("//Account//Requests//Request//FileName[@id= '" + id.ToString() + "']");
            System.Xml.XmlDocument copyDoc = new System.Xml.XmlDocument();
            copyDoc.LoadXml(requestNode.ParentNode.OuterXml);
            requestNode = copyDoc.SelectSingleNode("//Request//RequestDatas//RequestData");
            System.Xml.XmlDocument rDoc = new System.Xml.XmlDocument();
            rDoc.LoadXml(requestNode.OuterXml);

            string errorMessage = string.Empty;
            string result = AddRequestData(rDoc, cRequests[cRequestIndex], out errorMessage);

            if (!string.IsNullOrEmpty(errorMessage))
            {
                cRequests[cRequestIndex].returnRequest = false;
                return errorMessage;
            }

            if (!string.IsNullOrEmpty(outputFile))
            {
                if (!string.IsNullOrEmpty(cRequests[cRequestIndex].code))
                {
                    result = result + System.Environment.NewLine + System.Environment.NewLine;
                    result = result + "<<CODE>>" + System.Environment.NewLine;
                    result += cRequests[cRequestIndex].code;
                }
                System.IO.File.WriteAllText(outputFile, result);
            }

            cRequests[cRequestIndex].returnRequest = true;

            return string.Empty;
        }

        /// <summary>
        /// Add request data values.
        /// </summary>
        /// <param name="rDoc">Template request xml document</param>
        /// <param name="request">Request object to get values from</param>
        /// <param name="errorMessage">Returns empty unless there was an error.</param>
        /// <returns>Empty or error string.</returns>
        private string AddRequestData(System.Xml.XmlDocument rDoc, Request request, out string errorMessage)
        {
            errorMessage = string.Empty;
            string resultString = string.Empty;

            foreach (RequestData rd in request.dataRows)
            {
                foreach (System.Xml.XmlNode node in rDoc.FirstChild.ChildNodes)
                {
                    if (node.Name.ToLower(appCulture) == "column" && node.Attributes.Count > 0)
                    {
                        string fieldName = node.Attributes["name"].Value;
                        string type = node.Attributes["type"].Value;
                        int intCheck = 0;

                        RequestColumn column = rd.column.Find(
                                delegate(RequestColumn x)
                                {
                                    return x.name == fieldName;
                                });

                        if (column == null) continue;
                        node.InnerText = column.value;

                        switch (type)
                        {
                            case "integer":
                                if (column.required && (!int.TryParse(column.value, out intCheck) || intCheck == 0))
                                {
                                    errorMessage = errorMessage + "<<Error>> " + column.name + ", required value is not set.";
                                }
                                break;
                            case "string":
                                if (column.required && string.IsNullOrEmpty(column.value))
                                {
                                    errorMessage = errorMessage + "<<Error>> " + column.name + ", required value is not set.";
                                }
                                break;
                            case "error":
                                errorMessage = errorMessage + "<<Error>> " + column.name + ", required value is not set.";
                                break;
                        }
                    }
                }

                resultString = resultString + rDoc.OuterXml;
            }

            return resultString;

        }

        /// <summary>
        /// Write out account request.
        /// </summary>
        /// <param name="webServiceUrl">License web service URL</param>
        /// <param name="timeout">Service Timeout</param>
        /// <param name="outputFile">Output file path to save request to for debug purposes</param>
        /// <param name="errorCode">Error Code</param>
        /// <returns>empty or error string.</returns>
        public string CommitAccount(string webServiceUrl, int timeout, string outputFile, out int errorCode)
        {
            errorCode = 0;
            System.Xml.XmlDocument requestDoc = new System.Xml.XmlDocument();
            System.Xml.XmlNode origNode = originalRequest.SelectSingleNode("//Account//Requests");
            requestDoc.LoadXml("<Requests>" + origNode.InnerXml + "</Requests>");
            int commitCount = 0;
            string resultString = string.Empty;
            string reqResult = string.Empty;

            foreach (Request r in cRequests)
            {
                int currentRequestID = r.ID;
                origNode = requestDoc.SelectSingleNode("//Requests//Request//FileName[@id= '" + currentRequestID.ToString() + "']");
                if (r.returnRequest)
                {
                    commitCount++;
                    System.Xml.XmlDocument copyDoc = new System.Xml.XmlDocument();
                    copyDoc.LoadXml(origNode.ParentNode.OuterXml);
                    origNode = copyDoc.SelectSingleNode("//Request//RequestDatas//RequestData");
                    System.Xml.XmlDocument rDoc = new System.Xml.XmlDocument();
                    rDoc.LoadXml(origNode.OuterXml);
                    string results = origNode.OuterXml;

                    string errorMessage = string.Empty;
                    string result = AddRequestData(rDoc, r, out errorMessage);

                    if (!string.IsNullOrEmpty(errorMessage))
                    {
                        return errorMessage;
                    }

                    reqResult += copyDoc.InnerXml.Replace(results, result);
                    origNode = copyDoc.SelectSingleNode("//Request//RequestCode");
                    if (origNode != null && !string.IsNullOrEmpty(origNode.InnerXml)) reqResult = reqResult.Replace(origNode.InnerXml, string.Empty);
                    if (!string.IsNullOrEmpty(r.code))
                    {
                        resultString = resultString + System.Environment.NewLine + System.Environment.NewLine;
                        resultString = resultString + "<<CODE:" + r.name + ">>" + System.Environment.NewLine;
                        resultString += r.code;
                    }
                }
            }

            if (commitCount == 0)
            {
                errorCode = 1;
                return "<<Error>> There are no requests to process.";
            }

            string field = (string.IsNullOrEmpty(accountField)) ? "mek_account" : accountField;
            requestDoc.InnerXml = "<Account guid=\"" + accountGuid.ToString() + "\" field=\"" + field + "\"><Requests>" +
                                  reqResult + "</Requests></Account>";

            string debugOutput = requestDoc.OuterXml;
            if (!string.IsNullOrEmpty(outputFile))
            {
                debugOutput = debugOutput + resultString;
                System.IO.File.WriteAllText(outputFile, debugOutput);
            }

            string errorResult = string.Empty;
            errorCode = 0;
            string encryptedRequest = ZalvarioService.Encryptor.Encrypt(string.Format(appCulture, "{0}: {1}", new object[] { "CommitAccount", requestDoc.OuterXml }));
            ServiceFunction(webServiceUrl, timeout.ToString(appCulture), ref errorCode, ref errorResult, encryptedRequest);

            return string.Empty;
        }

        /// <summary>
        /// Initialize Request on Microsoft Site
        /// </summary>
        /// <param name="msan">Microsoft Account Number</param>
        /// <param name="siteID">Site ID</param>
        /// <param name="xmlRequest">Request XML template</param>
        /// <returns>True or false</returns>
        public bool RequestInitialize(int msan, string siteID, string xmlRequest)
        {
            try
            {
                System.Xml.XmlDocument xmlResult = new System.Xml.XmlDocument();
                xmlResult.LoadXml(xmlRequest);
                int requestID = 0;

                System.Xml.XmlNode headerNode = xmlResult.SelectSingleNode("//Request//RequestHeader");
                if (headerNode != null)
                {
                    string id = headerNode.Attributes["id"].Value;
                    if (!Int32.TryParse(id, out requestID)) return false;
                    if (headerNode.Attributes["mek_msan"] != null) headerNode.Attributes["mek_msan"].Value = msan.ToString(appCulture);
                    if (headerNode.Attributes["mek_siteid"] != null) headerNode.Attributes["mek_siteid"].Value = siteID;
                }

                System.Xml.XmlNode fileNameNode = xmlResult.SelectSingleNode("//Request//FileName");
                if (fileNameNode == null)
                {
                    string fileNameElement = "<FileName active=\"true\" id=\"" + requestID.ToString() + "\"></FileName>";
                    string resultString = xmlResult.InnerXml.Replace("<Request>", string.Empty).Replace("</Request>", string.Empty);
                    xmlResult.InnerXml = "<Request>" + fileNameElement + resultString + "</Request>";
                }
                else
                {
                    string id = fileNameNode.Attributes["id"].Value;
                    int index = 0;
                    if (!string.IsNullOrEmpty(id) && Int32.TryParse(id, out index))
                        if (index != requestID) return false;
                }

                if (string.IsNullOrEmpty(originalRequest.OuterXml))
                {
                    string field = (string.IsNullOrEmpty(accountField)) ? "mek_account" : accountField;
                    originalRequest.LoadXml("<Account guid=\"" + accountGuid.ToString() + "\" field=\"" + field + "\"><Requests>" + xmlResult.InnerXml +
                                        "</Requests></Account>");
                    cRequests = new List<Request>();
                    cRequestIndex = 0;
                    cRequestRowIndex = 0;
                }
                else
                {
                    //tack on request to new account string, must check if ID already exists and remove it
                    System.Xml.XmlNode requestNode = originalRequest.SelectSingleNode("//Account//Requests//Request//FileName[@id= '" + requestID.ToString() + "']");
                    if (requestNode != null && requestNode.ParentNode != null)
                    {
                        string nodeString = requestNode.ParentNode.OuterXml;
                        originalRequest.InnerXml = originalRequest.InnerXml.Replace(nodeString, string.Empty);
                        Request replaced = cRequests.Find(delegate(Request x)
                        {
                            return x.ID == requestID;
                        });

                        cRequests.Remove(replaced);
                    }

                    System.Xml.XmlNode accountNode = originalRequest.SelectSingleNode("//Account//Requests");
                    accountNode.InnerXml += xmlResult.InnerXml;
                }

                System.Xml.XmlDocument rDoc = new System.Xml.XmlDocument();
                rDoc.LoadXml(xmlRequest);

                int errorCode = 0;
                Request request = new Request(rDoc, out errorCode);

                cRequests.Add(request);

                return true;
            }
            catch (Exception)
            {
            }

            return false;
        }

        #region IDisposable Members

        /// <summary>
        /// Disposes this object
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Stub for destructor handling
        /// </summary>
        /// <param name="disposing">indicates if we are disposing to free our resource (true)
        /// or just collecting memory (false)</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                this.disposed = true;
            }
        }

        #endregion
    }
}
