using System.Text.RegularExpressions;
using System;

namespace ZalvoVik
{
    /// <summary>
    /// A Product object
    /// </summary>
    class Product
    {
        /// <summary>
        /// Product Code
        /// </summary>
        public string code = string.Empty;
        /// <summary>
        /// Product Name
        /// </summary>
        public string name = string.Empty;
        /// <summary>
        /// Product Key
        /// </summary>
        public string key = string.Empty;
        /// <summary>
        /// Expiration Date for the Key
        /// </summary>
        public DateTime expDate = new DateTime(1900,1,1,0,0,0);
        /// <summary>
        /// Sort Order index
        /// </summary>
        public int index = 0;
        /// <summary>
        /// Id for this object
        /// </summary>
        public int id = 0;
    }
    /// <summary>
    /// A Registration Request object
    /// </summary>
    class RegistrationRequestObject2 : RegistrationRequestObjectBase
    {
        private string productId;
        private int release;


        /// <summary>
        /// Product Id
        /// </summary>
        public string ProductId
        {
            get { return productId; }
            set
            {
                if (isAlphaNumericWithSpace(value) && !(value.Trim().Length > 5))
                    productId = value;
                else
                    InvalidParameter("Value contains non-alphanumeric characters", "ProductId");
            }
        }


        /// <summary>
        /// Release integer number
        /// </summary>
        public int Release
        {
            get { return release; }
            set
            {
                if (value >= 0 && value <= 99999)
                    release = value;
                else InvalidParameter("Integer is less than zero or greater than 99999", "Release");
            }
        }

        /// <summary>
        /// A Registration Request Object constructor
        /// </summary>
        public RegistrationRequestObject2()
        {
            ProductId = "00000";
            PlatformId = 0;
            Release = 0;
            Version = 0;
            UserCount = 0;
            RegisteredSiteName = string.Empty;
            Key = string.Empty;
            checkState = 0;
            checkSum = string.Empty;
            checkString = string.Empty;
            regSiteNameChkDigit = 0;
        }
        /// <summary>
        /// Registration Request Object Constructor w/ parameters
        /// </summary>
        public RegistrationRequestObject2(string inProductId, int inPlatformId, int inVersion,
            int inRelease, int inUserCount, string inRegisteredSiteName,
            DateTime inExpDate, string inKey)
        {
            ProductId = inProductId;
            PlatformId = inPlatformId;
            Release = inRelease;
            Version = inVersion;
            UserCount = inUserCount;
            RegisteredSiteName = inRegisteredSiteName;
            Key = inKey;
            checkState = 0;
            checkSum = string.Empty;
            checkString = string.Empty;
            expirationdate = inExpDate;
        }
        /// <summary>
        /// Test for Equivalence between Two Registration Request 2 Objects
        /// </summary>
        public bool Equals(RegistrationRequestObject2 myRegRequestObject2)
        {
            string[] paramNames = new string[5]{"productId",
                "platformId",
                "version",
                "release",
                "registeredSiteName"};
            bool result = true;
            foreach (string param in paramNames)
            {
                if (result)
                {
                    switch (param)
                    {
                        case ("productId"):
                            if (productId != myRegRequestObject2.ProductId) result = false;
                            break;
                        case ("platformId"):
                            if (PlatformId != myRegRequestObject2.PlatformId) result = false;
                            break;
                        case ("release"):
                            if (release != myRegRequestObject2.Release) result = false;
                            break;
                        case ("version"):
                            if (Version != myRegRequestObject2.Version) result = false;
                            break;
                        case ("registeredSiteName"):
                            string regSiteName =
                                (registeredSiteName.Trim().Length > 8) ? registeredSiteName.Substring(0, 8) : registeredSiteName.Trim();
                            string regSiteName2 =
                                (myRegRequestObject2.RegisteredSiteName.Trim().Length > 8) ?
                                myRegRequestObject2.RegisteredSiteName.Substring(0, 8) :
                                myRegRequestObject2.RegisteredSiteName.Trim();
                            if (!(regSiteName.Equals(regSiteName2) &&
                                    regSiteNameChkDigit == myRegRequestObject2.RegSiteNameChkDigit)) result = false;
                            break;
                        default:
                            InvalidParameter("Cannot find the parameter" + param, param);
                            break;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Method to validate an alphanumeric string
        /// </summary>
        public static bool isAlphaNumericWithSpace(string value)
        {
            Regex regularExpressionPattern = new Regex("^[a-zA-Z0-9\\s]+$");
            if (regularExpressionPattern.IsMatch(value))
            {
                return true;
            }
            return false;
        }

    }

    /// <summary>
    /// Registration Request Object Class Definition
    /// </summary>
    class RegistrationRequestObjectBase
    {
        private const int unlimitedUserCount = 0;
        private int platformId;
        private int version;
        private int userCount;
        internal string registeredSiteName;
        private string key;


        protected string checkString;
        protected string checkSum;
        protected int checkState;
        protected int regSiteNameChkDigit;

        protected DateTime expirationdate = new DateTime();
        protected string errorMessage = string.Empty;

        private static readonly DateTime permDate = new DateTime(2099, 12, 31);

        /// <summary>
        /// Get or Set the Platform Id Member
        /// </summary>
        public int PlatformId
        {
            get { return platformId; }
            set
            {
                if (value >= 0 && value <= 99)
                    platformId = value;
                else InvalidParameter("Integer is less than zero or greater than 99", "PlatformId");
            }
        }

        /// <summary>
        /// Get or Set the Product Version
        /// </summary>
        public int Version
        {
            get { return version; }
            set
            {
                if (value >= 0 && value <= 9999)
                    version = value;
                else InvalidParameter("Integer is less than zero or greater than 9999", "Version");
            }
        }
        /// <summary>
        /// Get or set the Site Name for usage check
        /// </summary>
        public string RegisteredSiteName
        {
            get { return registeredSiteName; }
            set
            {
                if (value == null) NullParameter("registeredSiteName", "registeredSiteName string is a null reference");
                else if (value.Length <= 256)
                {
                    registeredSiteName = value;
                    regSiteNameChkDigit =
                        (registeredSiteName.Trim().Length > 0) ? GenerateRegisteredSiteNameCheckDigit(registeredSiteName) : 0;
                }
                else InvalidParameter("String Length greater than 256", "RegisteredSiteName");
            }
        }

        /// <summary>
        /// Get or Set the user count for the Product
        /// </summary>
        public int UserCount
        {
            get { return userCount; }
            set
            {
                if (value >= -1 && value <= 500)
                    userCount = value;
                else if (value < -1)
                    userCount = -1;
                else
                    InvalidParameter("Integer is greater than 500", "UserCount");
            }
        }
        /// <summary>
        /// Get or Set the Registration Key
        /// </summary>
        public string Key
        {
            get { return key; }
            set
            {
                if (value == null)
                {
                    NullParameter("key", "key string is a null reference");
                }
                else
                    key = value;
            }
        }
        /// <summary>
        /// get or Set the expiration date of the product
        /// </summary>
        public DateTime ExpirationDate
        {
            get { return expirationdate; }
            set { expirationdate = value; }
        }
        /// <summary>
        /// Returns the state of the Request 
        /// </summary>
        public int CheckState { get { return checkState; } }

        /// <summary>
        /// Returns the checkString generated through the integrity check. 
        /// </summary>
        public string CheckString { get { return checkString; } }

        /// <summary>
        /// Returns the CheckSum generated through the integrity check.
        /// </summary>
        public string CheckSum { get { return checkSum; } }
        /// <summary>
        /// Gets the Permanent Date field.
        /// </summary>
        public static DateTime PermExpDate { get { return permDate; } }

        /// <summary>
        /// Gets the unlimited user count field.
        /// </summary>
        public static int UnlimitedUserCount { get { return unlimitedUserCount; } }

        /// <summary>
        /// Returns the error message, if any.
        /// </summary>
        public string ErrorMessage { get { return errorMessage; } }

        /// <summary>
        /// Gets the RegisteredSiteNameChkDigit field.
        /// </summary>
        public int RegSiteNameChkDigit { get { return regSiteNameChkDigit; } }

        /// <summary>
        /// Internal method to consolidate Exception call.
        /// </summary>
        internal static void InvalidParameter(string message, string paramName)
        {
            throw new ArgumentOutOfRangeException(paramName, message);
        }

        /// <summary>
        /// Internal method to consoldate Null Parameter Exception calls.
        /// </summary>
        internal static void NullParameter(string paramName, string message)
        {
            throw new ArgumentNullException(paramName, message);
        }

        /// <summary>
        /// Method to validate a string is a number.
        /// </summary>
        public static bool isNumeric(string value)
        {
            Regex regularExpressionPattern = new Regex("^[0-9]+$");
            if (regularExpressionPattern.IsMatch(value))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Method to test the Request's status as a Trial.
        /// </summary>
        public bool IsTrialKey()
        {
            if (checkState == 1 && key.Length == 30 &&
                expirationdate.Date.CompareTo(permDate.Date) != 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Method to test for the validity of a key.
        /// </summary>
        public bool IsValidKey()
        {
            if (checkState == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Method to test for the expired status of a Key.
        /// </summary>
        public bool IsExpired()
        {
            if (checkState == 1 && expirationdate.Date.CompareTo(permDate.Date) >= 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Method to generate a String of random Alphabetic characters
        /// </summary>
        internal static string GenerateCheckString(int size)
        {
            if (size < 1 || size > 1000)
            {
                InvalidParameter("size integer is not between 1 and 1000", "size");
            }

            System.Text.StringBuilder checkStringBuilder = new System.Text.StringBuilder();

            Random charGenerator = new System.Random();

            char newChar;

            for (int i = 0; i < size; i++)
            {
                newChar = Convert.ToChar(Convert.ToInt32(Math.Floor(26 * charGenerator.NextDouble() + 65)));
                checkStringBuilder.Append(newChar);
            }

            return checkStringBuilder.ToString();
        }

        /// <summary>
        /// Generate a checkdigit from the registered site name for later comparison.
        /// </summary>
        internal static short GenerateRegisteredSiteNameCheckDigit(string registeredSiteName)
        {
            long chkDigitLength = 0;
            char[] charArray = registeredSiteName.ToCharArray();

            for (int i = 0; i < ((charArray.Length <= 64) ? registeredSiteName.Length : 64); i++)
            {
                switch (i % 4)
                {
                    case (0):
                        chkDigitLength += charArray[i] * 5;
                        break;
                    case (1):
                        chkDigitLength += charArray[i] * 53;
                        break;
                    case (2):
                        chkDigitLength += charArray[i] * 157;
                        break;
                    case (3):
                        chkDigitLength += charArray[i] * 173;
                        break;
                }
            }
            return (short)(chkDigitLength % (32768));
        }
    }
}
