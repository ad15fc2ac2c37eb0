/*
 * Stand-in for the third-party licence library QlmLicenseLib, which no package registry serves.
 * It holds only the members that QlmPR.QLMProducts calls. The local parts do their work: the
 * settings hold their values, ParseResults reads a reply's XML, and QlmProductProperties reads and
 * writes its properties as XML. It stands in for a licence server too, so it always refuses: no
 * call reaches a network, every server call gets an <error> reply naming the call, and returns
 * false, null or empty; a key is never valid and is always reported as revoked.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace QlmLicenseLib
{
    /// <summary>
    /// Licence settings and product properties are kept in memory, and the server calls never leave
    /// the process. ValidateLicenseEx is the only method that writes the private status, setting it
    /// to 8, which GetStatus then reports. ExpiryDate and LicenseType are never assigned, so they
    /// keep their defaults. ParseResults fails on any error element anywhere in a reply, so it also
    /// gives false when handed one of Refuse's replies. A licenseModel or status that does not
    /// parse throws instead. QlmProductProperties writes values with the invariant culture and
    /// omits a null value, so Deserialize reads every value back as a string, or as null where the
    /// attribute was left out.
    /// </summary>
    public enum ELicenseEngineLibrary { ELicenseEngineLibrary_OLD }

    public enum ELicenseModel { ELicenseModel_Outright = 1, ELicenseModel_Trial = 2, ELicenseModel_Subscription = 4 }

    public enum ELicenseType { ELicenseType_Activation = 1 }

    public interface ILicenseInfo
    {
        string ActivationKey { get; set; }
        string ComputerKey { get; set; }
        ELicenseModel LicenseModel { get; set; }
        int Status { get; set; }
    }

    public class LicenseInfo : ILicenseInfo
    {
        public string ActivationKey { get; set; } = string.Empty;
        public string ComputerKey { get; set; } = string.Empty;
        public ELicenseModel LicenseModel { get; set; }
        public int Status { get; set; }
    }

    public interface IQlmCustomerInfo
    {
        string CustomerID { get; set; }
        string FullName { get; set; }
        string Email { get; set; }
        string Phone { get; set; }
        string Fax { get; set; }
        string Mobile { get; set; }
        string Company { get; set; }
        string Address1 { get; set; }
        string Address2 { get; set; }
        string City { get; set; }
        string State { get; set; }
        string Zip { get; set; }
        string Country { get; set; }
        string IpAddress { get; set; }
        string Notes { get; set; }
        bool IncludeInMailList { get; set; }
        string CreatedByAffiliate { get; set; }
        string EmailDistributionList { get; set; }
        string LoginName { get; set; }
        string UserData1 { get; set; }
        string ExternalID { get; set; }
    }

    public class QlmCustomerInfo : IQlmCustomerInfo
    {
        public string CustomerID { get; set; }
        public string FullName { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
        public string Fax { get; set; }
        public string Mobile { get; set; }
        public string Company { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string Country { get; set; }
        public string IpAddress { get; set; }
        public string Notes { get; set; }
        public bool IncludeInMailList { get; set; }
        public string CreatedByAffiliate { get; set; }
        public string EmailDistributionList { get; set; }
        public string LoginName { get; set; }
        public string UserData1 { get; set; }
        public string ExternalID { get; set; }
    }

    public interface IQlmProductProperty
    {
        string Category { get; set; }
        string Name { get; set; }
        object PropValue { get; set; }
    }

    public class QlmProductProperty : IQlmProductProperty
    {
        public string Category { get; set; }
        public string Name { get; set; }
        public object PropValue { get; set; }
    }

    /// <summary>
    /// A key's product properties, written as &lt;properties&gt;&lt;property category="" name="" value=""/&gt;&lt;/properties&gt;.
    /// </summary>
    public class QlmProductProperties
    {
        public List<IQlmProductProperty> Properties { get; } = new List<IQlmProductProperty>();

        public void Deserialize(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            Properties.Clear();
            foreach (XmlElement node in doc.DocumentElement.SelectNodes("property"))
            {
                Properties.Add(new QlmProductProperty
                {
                    Category = node.GetAttribute("category"),
                    Name = node.GetAttribute("name"),
                    PropValue = node.HasAttribute("value") ? node.GetAttribute("value") : null
                });
            }
        }

        public string Serialize()
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("properties");
            doc.AppendChild(root);
            foreach (IQlmProductProperty property in Properties)
            {
                XmlElement node = doc.CreateElement("property");
                node.SetAttribute("category", property.Category);
                node.SetAttribute("name", property.Name);
                if (property.PropValue != null) node.SetAttribute("value", Convert.ToString(property.PropValue, System.Globalization.CultureInfo.InvariantCulture));
                root.AppendChild(node);
            }
            return doc.OuterXml;
        }
    }

    public class QlmLicense
    {
        /// <summary>Status flag meaning the key is not valid.</summary>
        private const int StatusInvalid = 8;

        private int status;

        public string AdminEncryptionKey { get; set; }
        public string CommunicationEncryptionKey { get; set; }
        public ELicenseEngineLibrary LicenseEngineLibrary { get; set; }
        public string Version { get; set; }
        public string DefaultWebServiceUrl { get; set; } = string.Empty;
        public string ProxyUser { get; set; }
        public string ProxyDomain { get; set; }
        public string ProxyPassword { get; set; }
        public string ProxyHost { get; set; }
        public short ProxyPort { get; set; }
        public string PublicKey { get; set; }
        public int Timeout { get; set; } = 30000;
        public DateTime ExpiryDate { get; private set; }
        public ELicenseType LicenseType { get; private set; }

        /// <summary>No product is ever validated here, so the definition is not kept.</summary>
        public void DefineProduct(int productID, string productName, int majorVersion, int minorVersion, string productEncryptionKey, string productPersistenceKey)
        {
        }

        /// <summary>
        /// Reads a reply: its root's child elements activationKey, computerKey, licenseModel and
        /// status go into the LicenseInfo, and message or error into the message. A reply holding
        /// an error, or no XML at all, gives false.
        /// </summary>
        public bool ParseResults(string reply, ref ILicenseInfo licenseInfo, ref string message)
        {
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.LoadXml(reply);
            }
            catch (XmlException)
            {
                return false;
            }
            catch (ArgumentNullException)
            {
                return false;
            }

            XmlNode error = doc.SelectSingleNode("//error");
            if (error != null)
            {
                message = error.InnerText;
                return false;
            }

            foreach (XmlNode node in doc.DocumentElement.ChildNodes)
            {
                switch (node.Name)
                {
                    case "activationKey": licenseInfo.ActivationKey = node.InnerText; break;
                    case "computerKey": licenseInfo.ComputerKey = node.InnerText; break;
                    case "licenseModel": licenseInfo.LicenseModel = (ELicenseModel)Enum.Parse(typeof(ELicenseModel), node.InnerText); break;
                    case "status": licenseInfo.Status = int.Parse(node.InnerText, System.Globalization.CultureInfo.InvariantCulture); break;
                    case "message": message = node.InnerText; break;
                }
            }
            return true;
        }

        private static string Refuse(string call)
        {
            return "<error>" + call + ": refused, no licence server is available.</error>";
        }

        public bool AddUserEx2(string webServiceUrl, IQlmCustomerInfo customer, bool returnCustomerId, out string response)
        {
            response = Refuse("AddUserEx2");
            return false;
        }

        public bool UpdatePrivacyConsent(string webServiceUrl, string email, bool consent, ref string response)
        {
            response = Refuse("UpdatePrivacyConsent");
            return false;
        }

        public bool UpdateUserEx4(string webServiceUrl, string previousEmail, IQlmCustomerInfo customer, out string response)
        {
            response = Refuse("UpdateUserEx4");
            return false;
        }

        public IQlmCustomerInfo[] GetCustomersInfoEx(string webServiceUrl, string column, string comparison, string value)
        {
            return null;
        }

        public bool GetDataSetEx(string webServiceUrl, string tableName, string filter, ref string dataSetXml, ref string response)
        {
            dataSetXml = string.Empty;
            response = Refuse("GetDataSetEx");
            return false;
        }

        public bool DeleteLicense(string webServiceUrl, string activationKey, string computerID, string computerKey, bool multipleActivationsKey, bool historyTable, out string response)
        {
            response = Refuse("DeleteLicense");
            return false;
        }

        public string GetProductProperties(string webServiceUrl, string activationKey, ref string response)
        {
            response = Refuse("GetProductProperties");
            return null;
        }

        public bool SetProductProperties(string webServiceUrl, string activationKey, string propertiesXml, ref string response)
        {
            response = Refuse("SetProductProperties");
            return false;
        }

        public bool ActivateLicenseForUser(string webServiceUrl, string activationKey, string email, string computerID, string computerName, string version, string userData1, string affiliateID, out string response)
        {
            response = Refuse("ActivateLicenseForUser");
            return false;
        }

        public bool ReactivateLicenseEx(string webServiceUrl, string activationKey, string computerID, string computerName, out string response)
        {
            response = Refuse("ReactivateLicenseEx");
            return false;
        }

        public bool SetUserData(string webServiceUrl, string activationKey, string userData, ref string response)
        {
            response = Refuse("SetUserData");
            return false;
        }

        public bool ReleaseLicense(string webServiceUrl, string activationKey, string computerID, out string response)
        {
            response = Refuse("ReleaseLicense");
            return false;
        }

        public bool CreateComputerBoundTrialKey(string webServiceUrl, string computerID, string computerName, string email, string activationKey, string affiliateID, string userData1, out string response)
        {
            response = Refuse("CreateComputerBoundTrialKey");
            return false;
        }

        public bool CreateActivationKeyWithExpiryDateEx4(string webServiceUrl, string email, string companyName, int maxCompanyNameActivations, int features, int numberOfLicenses, bool multipleActivations, string version, string productEncryptionKey, string userData1, string affiliateID, DateTime expiryDate, int companyNameIsRegExp, bool exclusive, bool generateComputerKey, ELicenseModel licenseModel, out string response)
        {
            response = Refuse("CreateActivationKeyWithExpiryDateEx4");
            return false;
        }

        public bool UpdateLicenseInfo(string webServiceUrl, string activationKey, string licenseArguments, out string response)
        {
            response = Refuse("UpdateLicenseInfo");
            return false;
        }

        public bool RenewSubscription(string webServiceUrl, string activationKey, DateTime expiryDate, out string response)
        {
            response = Refuse("RenewSubscription");
            return false;
        }

        public string ValidateLicenseEx(string computerKey, string computerID)
        {
            status = StatusInvalid;
            return Refuse("ValidateLicenseEx");
        }

        public int GetStatus()
        {
            return status;
        }

        public bool PingEx(string webServiceUrl, ref string response, ref DateTime serverDate)
        {
            response = Refuse("PingEx");
            return false;
        }

        public bool IsLicenseKeyRevoked(string webServiceUrl, string activationKey)
        {
            return true;
        }

        public string GetLatestVersion(string webServiceUrl, int productID, int majorVersion, int minorVersion, out string downloadUrl, out string notes, out string response)
        {
            downloadUrl = string.Empty;
            notes = string.Empty;
            response = Refuse("GetLatestVersion");
            return string.Empty;
        }
    }
}
