/*
 * Stand-in for the host's "Menus for Visual Studio Tools" dictionary: the functions, forms and
 * fields that the add-in hooks onto, each InvokeEventArgs holding the fields that the add-in reads
 * and writes.
 */
using System;
using Microsoft.Dexterity.Bridge;
using Microsoft.Dexterity.Applications.MenusForVisualStudioToolsDictionary;

namespace Microsoft.Dexterity.Applications
{
    public static class MenusForVisualStudioTools
    {
        public static class Functions
        {
            public static readonly VstmAddinAvailableFunction VstmAddinAvailable = new VstmAddinAvailableFunction();
            public static readonly DexFunction<VstmAddinVersionFunction.InvokeEventArgs> VstmAddinVersion = new DexFunction<VstmAddinVersionFunction.InvokeEventArgs>();
            public static readonly DexFunction<VstmGetWebPageAddinFunction.InvokeEventArgs> VstmGetWebPageAddin = new DexFunction<VstmGetWebPageAddinFunction.InvokeEventArgs>();
            public static readonly DexFunction<VstmExecuteModifiedFunction.InvokeEventArgs> VstmExecuteModified = new DexFunction<VstmExecuteModifiedFunction.InvokeEventArgs>();
        }

        public static class Forms
        {
            public static class VstmRegistration
            {
                public static class Functions
                {
                    public static readonly DexFunction<VstmRegistrationForm.QlmAddUserSubFunction.InvokeEventArgs> QlmAddUserSub = new DexFunction<VstmRegistrationForm.QlmAddUserSubFunction.InvokeEventArgs>();
                    public static readonly DexFunction<VstmRegistrationForm.QlmUpdateUserSubFunction.InvokeEventArgs> QlmUpdateUserSub = new DexFunction<VstmRegistrationForm.QlmUpdateUserSubFunction.InvokeEventArgs>();
                    public static readonly DexFunction<VstmRegistrationForm.QlmGetCustomerSubFunction.InvokeEventArgs> QlmGetCustomerSub = new DexFunction<VstmRegistrationForm.QlmGetCustomerSubFunction.InvokeEventArgs>();
                    public static readonly DexFunction<VstmRegistrationForm.QlmRequestKeySubFunction.InvokeEventArgs> QlmRequestKeySub = new DexFunction<VstmRegistrationForm.QlmRequestKeySubFunction.InvokeEventArgs>();
                    public static readonly DexFunction<VstmRegistrationForm.QlmValidateKeySubFunction.InvokeEventArgs> QlmValidateKeySub = new DexFunction<VstmRegistrationForm.QlmValidateKeySubFunction.InvokeEventArgs>();
                    public static readonly DexFunction<VstmRegistrationForm.QlmActivateKeySubFunction.InvokeEventArgs> QlmActivateKeySub = new DexFunction<VstmRegistrationForm.QlmActivateKeySubFunction.InvokeEventArgs>();
                    public static readonly DexFunction<VstmRegistrationForm.QlmReleaseKeySubFunction.InvokeEventArgs> QlmReleaseKeySub = new DexFunction<VstmRegistrationForm.QlmReleaseKeySubFunction.InvokeEventArgs>();
                    public static readonly DexFunction<VstmRegistrationForm.QlmPingSubFunction.InvokeEventArgs> QlmPingSub = new DexFunction<VstmRegistrationForm.QlmPingSubFunction.InvokeEventArgs>();
                    public static readonly DexFunction<VstmRegistrationForm.QlmCheckKeySubFunction.InvokeEventArgs> QlmCheckKeySub = new DexFunction<VstmRegistrationForm.QlmCheckKeySubFunction.InvokeEventArgs>();
                    public static readonly DexFunction<VstmRegistrationForm.QlmGetCountriesFunction.InvokeEventArgs> QlmGetCountries = new DexFunction<VstmRegistrationForm.QlmGetCountriesFunction.InvokeEventArgs>();
                    public static readonly DexFunction<VstmRegistrationForm.QlmGetLatestVersionSubFunction.InvokeEventArgs> QlmGetLatestVersionSub = new DexFunction<VstmRegistrationForm.QlmGetLatestVersionSubFunction.InvokeEventArgs>();
                    public static readonly VstmRegistrationForm.IsWebClientFunction IsWebClient = new VstmRegistrationForm.IsWebClientFunction();
                    public static readonly VstmRegistrationForm.DecodeProxyFunction DecodeProxy = new VstmRegistrationForm.DecodeProxyFunction();
                }
            }

            public static class VstmCommandForm
            {
                public static class CustomizationMaintenanceFix
                {
                    public static readonly ButtonField LocalPackageImported = new ButtonField();
                }
            }
        }
    }
}

namespace Microsoft.Dexterity.Applications.MenusForVisualStudioToolsDictionary
{
    public class VstmAddinAvailableFunction : DexFunction<VstmAddinAvailableFunction.InvokeEventArgs>
    {
        /// <summary>False unless a handler says that the add-in is there.</summary>
        public bool Invoke()
        {
            return Raise(new InvokeEventArgs()).result;
        }

        public class InvokeEventArgs : EventArgs { public bool result; }
    }

    public static class VstmAddinVersionFunction
    {
        public class InvokeEventArgs : EventArgs { public string result; }
    }

    public static class VstmGetWebPageAddinFunction
    {
        public class InvokeEventArgs : EventArgs { public string inParam1, outParam2; public short inParam3; public int result; }
    }

    public static class VstmExecuteModifiedFunction
    {
        public class InvokeEventArgs : EventArgs
        {
            public short inParam1, result;
            public string inParam2, outParam3;
            public string inoutParam4, inoutParam5, inoutParam6, inoutParam7, inoutParam8, inoutParam9, inoutParam10, inoutParam11, inoutParam12, inoutParam13;
        }
    }

    public static class VstmRegistrationForm
    {
        public static class QlmAddUserSubFunction
        {
            public class InvokeEventArgs : EventArgs
            {
                public string inParam1, inoutParam2, inParam3, inParam4, inParam5, inParam6, inParam7, inParam8, inParam9, inParam10, inParam11, inParam12, inParam13, inParam14, inParam15, inParam16;
                public bool inParam17, result;
                public string inParam18, inParam19, outParam20, inParam21, inParam22, inParam23, inParam24;
                public short inParam25;
            }
        }

        public static class QlmUpdateUserSubFunction
        {
            public class InvokeEventArgs : EventArgs
            {
                public string inParam1, inParam2, inParam3, inParam4, inParam5, inParam6, inParam7, inParam8, inParam9, inParam10, inParam11, inParam12, inParam13, inParam14, inParam15, inParam16, inParam17;
                public bool inParam18, result;
                public string inParam19, inParam20, outParam21, inParam22, inParam23, inParam24, inParam25;
                public short inParam26;
            }
        }

        public static class QlmGetCustomerSubFunction
        {
            public class InvokeEventArgs : EventArgs
            {
                public string inParam1, inoutParam3, outParam4, inoutParam5, outParam6, outParam7, outParam8, outParam9, outParam10, outParam11, outParam12, outParam13, outParam14, outParam15, inoutParam16, outParam17;
                public short inParam2, inParam26;
                public bool outParam18, result;
                public string outParam19, outParam20, outParam21, inParam22, inParam23, inParam24, inParam25;
            }
        }

        public static class QlmRequestKeySubFunction
        {
            public class InvokeEventArgs : EventArgs
            {
                public string inParam1, inParam3, inParam6, inParam7, inParam8, inParam9, inParam10, outParam14, outParam15, inParam17, inParam18, inParam19, inParam20, result;
                public int inParam2, inParam4, inParam5, inParam12, inParam13, outParam16;
                public DateTime inParam11;
                public short inParam21;
            }
        }

        public static class QlmValidateKeySubFunction
        {
            public class InvokeEventArgs : EventArgs
            {
                public int inParam1, inParam3, inParam4, outParam7;
                public string inParam2, inParam5, inParam6, outParam8;
                public DateTime outParam9;
                public short outParam10;
                public bool result;
            }
        }

        public static class QlmActivateKeySubFunction
        {
            public class InvokeEventArgs : EventArgs
            {
                public string inParam1, inParam3, inParam6, inParam7, inParam8, inParam9, inParam10, inParam11, outParam12, inParam13, inParam14, inParam15, inParam16, result;
                public int inParam2, inParam4, inParam5;
                public short inParam17;
            }
        }

        public static class QlmReleaseKeySubFunction
        {
            public class InvokeEventArgs : EventArgs
            {
                public string inParam1, inParam3, inParam6, inParam7, outParam8, inParam9, inParam10, inParam11, inParam12;
                public int inParam2, inParam4, inParam5;
                public short inParam13;
                public bool result;
            }
        }

        public static class QlmPingSubFunction
        {
            public class InvokeEventArgs : EventArgs
            {
                public string inParam1, outParam2, inParam4, inParam5, inParam6, inParam7;
                public DateTime outParam3;
                public short inParam8;
                public bool result;
            }
        }

        public static class QlmCheckKeySubFunction
        {
            public class InvokeEventArgs : EventArgs
            {
                public string inParam1, inParam2, inParam3, inParam4, inParam5, inParam6;
                public short inParam7;
                public bool result;
            }
        }

        public static class QlmGetCountriesFunction
        {
            public class InvokeEventArgs : EventArgs { public string inoutParam1; public bool result; }
        }

        public static class QlmGetLatestVersionSubFunction
        {
            public class InvokeEventArgs : EventArgs
            {
                public string inParam1, inParam3, outParam6, outParam7, outParam8, inParam9, inParam10, inParam11, inParam12, result;
                public int inParam2, inParam4, inParam5;
                public short inParam13;
            }
        }

        public class IsWebClientFunction
        {
            /// <summary>True: the desktop path creates a COM object, which these machines lack.</summary>
            public bool Invoke()
            {
                return true;
            }
        }

        public class DecodeProxyFunction
        {
            /// <summary>Hands back the text it is given.</summary>
            public string Invoke(string text)
            {
                return text;
            }
        }
    }
}
