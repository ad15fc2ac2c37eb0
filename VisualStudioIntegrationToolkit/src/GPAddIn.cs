/*===============================================================================
* File          : GPAddIn.cs
*                     
*                 QualityLicenseManagerLibrary
* 
*-------------------------------------------------------------------------------
*
* Description  : Contains addin code defining the QLM Library functions
*
*===============================================================================
* Change History (most recent first):
*  02-11-19  : 18.0.01.01 - Migrated to v18.
*===============================================================================
*/
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Net;
using System.Text.RegularExpressions;

using Microsoft.Dexterity.Bridge;
using Microsoft.Dexterity.Bridge.Extended;
using QlmPR;
using Application = Microsoft.Dexterity.Applications;

namespace SolvoTro.VisualStudioIntegrationToolkit
{
	/// <summary>
	/// Add-in entry class that the Dexterity host loads on desktop, web client and service
	/// platforms. It never calls the licensing library on its own: every method runs as a handler
	/// attached in InitializeSub to a Dexterity function or form event. Each handler copies the
	/// event's in parameters into locals, calls a QLMProducts method or runs sanscript, and writes
	/// results back into the event's out parameters and result. The countries list is the only
	/// state kept between calls.
	/// </summary>
	[SupportedDexPlatforms(DexPlatforms.DesktopClient | DexPlatforms.WebClient | DexPlatforms.Service)]
	public class GPAddIn : IDexterityAddIn
	{
		private const string APPNAME = "VisualStudioIntegrationToolkit";

   /// <summary>
   /// Compared as Subscription &lt;= DateTime.Today.AddDays(AutoRenewDays) in both renewal checks
   /// of the RequestKey handler, so an end date up to 45 days after today counts as due for
   /// renewal.
   /// </summary>
   const int AutoRenewDays = 45;  // number of days before the subscriptiong when it is renewed

    /// <summary>
    /// Filled lazily by CountryLoad the first time the country list is requested, then reused by
    /// later calls on the same add-in instance.
    /// </summary>
    private List<Country> countries = new List<Country>();


      /// <summary>
      /// Dexterity entry point. It attaches the function hooks through InitializeSub and then hooks
      /// the package-import button. If anything throws, the rest of the setup is skipped and the
      /// add-in loads with whatever hooks were attached before the failure.
      /// </summary>
      public void Initialize()
	{
		try
		{
			// Runs before the package-import hook is attached, so the handlers are registered even
			// when that hook's form cannot be reached.
			this.InitializeSub();

//handle the customization maintenance web, creating the dll and registering the custom functions if the customization was not already present in the vs customization

           Application.MenusForVisualStudioTools.Forms.VstmCommandForm.CustomizationMaintenanceFix.LocalPackageImported.ClickAfterOriginal += VisualStudioIntegrationToolkitCustomizationMaintenancePackageImported; //run this after the form has completed
		}
		catch
		{
            //do nothing
		}
	}

	/// <summary>
	/// Attaches every handler in this class to its Dexterity function. It is called from Initialize
	/// and again after a customization package import.
	/// </summary>
	public void InitializeSub()
   {
      // Every hook uses InvokeAfterOriginal, so the Dexterity function's own body runs first and
      // these handlers then overwrite e.result and the out parameters. An exception stops the
      // hooks that come after it from being attached and is swallowed here.
      try 
     	{
   // register the custom functions

   //functions to get info about the product.
   Application.MenusForVisualStudioTools.Functions.VstmAddinAvailable.InvokeAfterOriginal += VisualStudioIntegrationToolkitAvailable;
	// The availability hook above is attached first, so VstmAddinAvailable reports true as soon as
	// the registration has at least started.
	Application.MenusForVisualStudioTools.Functions.VstmAddinVersion.InvokeAfterOriginal += VisualStudioIntegrationToolkitVersion;

	// Called when a user presses the Get Web Page button on a VS Customization Maintenance form.
	Application.MenusForVisualStudioTools.Functions.VstmGetWebPageAddin.InvokeAfterOriginal += VisualStudioIntegrationToolkitGetWebPage;
	// Called when a user presses the Check Box Button on a VS Customization Maintenance form.
	Application.MenusForVisualStudioTools.Functions.VstmExecuteModified.InvokeAfterOriginal += VisualStudioIntegrationToolkitExecuteModified;

// maintenance web site interaction
   Application.MenusForVisualStudioTools.Forms.VstmRegistration.Functions.QlmAddUserSub.InvokeAfterOriginal += VisualStudioIntegrationTookitQlmAddUser;
   Application.MenusForVisualStudioTools.Forms.VstmRegistration.Functions.QlmUpdateUserSub.InvokeAfterOriginal += VisualStudioIntegrationTookitQlmUpdateUser;
   Application.MenusForVisualStudioTools.Forms.VstmRegistration.Functions.QlmGetCustomerSub.InvokeAfterOriginal += VisualStudioIntegrationTookitQlmGetCustomer;
   Application.MenusForVisualStudioTools.Forms.VstmRegistration.Functions.QlmRequestKeySub.InvokeAfterOriginal += VisualStudioIntegrationTookitQlmRequestKey;
   Application.MenusForVisualStudioTools.Forms.VstmRegistration.Functions.QlmValidateKeySub.InvokeAfterOriginal += VisualStudioIntegrationTookitQlmValidateKey;
   Application.MenusForVisualStudioTools.Forms.VstmRegistration.Functions.QlmActivateKeySub.InvokeAfterOriginal += VisualStudioIntegrationTookitQlmActivateKey;
   Application.MenusForVisualStudioTools.Forms.VstmRegistration.Functions.QlmReleaseKeySub.InvokeAfterOriginal += VisualStudioIntegrationTookitQlmReleaseKey;
   Application.MenusForVisualStudioTools.Forms.VstmRegistration.Functions.QlmPingSub.InvokeAfterOriginal += VisualStudioIntegrationTookitQlmPing;
   Application.MenusForVisualStudioTools.Forms.VstmRegistration.Functions.QlmCheckKeySub.InvokeAfterOriginal += VisualStudioIntegrationTookitQlmCheckKey;
   Application.MenusForVisualStudioTools.Forms.VstmRegistration.Functions.QlmGetCountries.InvokeAfterOriginal += VisualStudioIntegrationTookitQlmGetCountries;
   Application.MenusForVisualStudioTools.Forms.VstmRegistration.Functions.QlmGetLatestVersionSub.InvokeAfterOriginal += VisualStudioIntegrationTookitQlmGetLatestVersion;
	}
	catch
	{
		//do nothing
	}
	}
      
   #region CustomizationMaintenanceFix

	/// <summary>
	/// Runs after the import button's original click logic. Only
	/// VisualStudioIntegrationToolkitAvailable sets the availability result to true, so a false
	/// result means that hook is not attached, and registration is retried. Skipping the check
	/// would attach every handler a second time when they are already present.
	/// </summary>
	private void VisualStudioIntegrationToolkitCustomizationMaintenancePackageImported(object sender, EventArgs e)
	{
		// If the addin hasn't been registered, then attempt registration.
		if (Application.MenusForVisualStudioTools.Functions.VstmAddinAvailable.Invoke() == false)
		{
			this.InitializeSub();
		}
	}

	#endregion

	#region Initialization

	// Called to see if the addin has been successfully registered.
	private void VisualStudioIntegrationToolkitAvailable(object sender, Application.MenusForVisualStudioToolsDictionary.VstmAddinAvailableFunction.InvokeEventArgs e)
	{
		// Overwrites whatever the original Dexterity function returned. A true result therefore
		// proves this handler is attached.
		e.result = true;
	}

	// Called to get the version information of the addin.
	private void VisualStudioIntegrationToolkitVersion(object sender, Application.MenusForVisualStudioToolsDictionary.VstmAddinVersionFunction.InvokeEventArgs e)
	{
		// GetAssemblyName reads the version from the assembly file at its on-disk Location rather
		// than from the loaded assembly object.
		Assembly assemblyWithVersion = Assembly.GetExecutingAssembly();
		AssemblyName assemblyWithVersionShortName = AssemblyName.GetAssemblyName(assemblyWithVersion.Location);

		e.result = "Version: " +
			assemblyWithVersionShortName.Version.Major.ToString() + "." +
			assemblyWithVersionShortName.Version.Minor.ToString("00") + "." +
			assemblyWithVersionShortName.Version.Build.ToString("0000") + "." +
			assemblyWithVersionShortName.Version.Revision.ToString("00");
	}

	#endregion

	#region Get Web Page

	/// <summary>
	/// Downloads the page at e.inParam1 and returns it in e.outParam2 in the form chosen by
	/// e.inParam3. e.result is 0 on success, -2 for an unknown mode, and the exception's HResult
	/// when the download or processing throws. All three forms are built before the mode is
	/// checked.
	/// </summary>
	private void VisualStudioIntegrationToolkitGetWebPage(object sender, Application.MenusForVisualStudioToolsDictionary.VstmGetWebPageAddinFunction.InvokeEventArgs e)
	{
		try
		{
			string url = e.inParam1;

			// Download the web page.
			string fullOutput;
			// The using block disposes the client after the download. A bad URL or a network
			// failure throws into the catch below.
			using (WebClient downloadClient = new WebClient())
				fullOutput = downloadClient.DownloadString(url);

			// The fullOutput will have the entire web page, including the 
			// HTML and HEAD tags. We don't want that, so strip that information
			// out.
			string bodyOnlyOutput = fullOutput;
			RegexOptions options = RegexOptions.Singleline | RegexOptions.IgnoreCase;
			// The body tag's attributes are matched lazily, and its content greedily across lines
			// thanks to Singleline. For "<body class=x><p>Hi</p></body>", the theBody group is
			// "<p>Hi</p>". IgnoreCase also accepts "<BODY>".
			Regex reg = new Regex(@"<body.*?>(?<theBody>.*)</body>", options);
			Match m = reg.Match(bodyOnlyOutput);
			// When the page has no body element, bodyOnlyOutput stays the whole download, so modes
			// 1 and 2 then work on the full page.
			if (m.Success == true)
			{
				bodyOnlyOutput = m.Groups["theBody"].Value;
			}

			// Create a version of only the body with the body tag in it.
			string bodyWithTagsOutput = "<body>" + bodyOnlyOutput + "</body>";

			// Create a version that strips all of the HTML tags, leaving only
			// good old plain text. (This can cause problems with HTML tags
			// that are missing their closing tag, but hey. It's just an example.)
			string bodyWithoutTagsOutput = Regex.Replace(bodyOnlyOutput, "<.*?>", "");
			// Clean up the blank lines as well.
			bodyWithoutTagsOutput = Regex.Replace(bodyWithoutTagsOutput, @"^\s+$[\r\n]*", "", RegexOptions.Multiline);
			// The first Replace removes each "<...>" span lazily, so "<p>Hi <b>there</b></p>"
			// becomes "Hi there". The Multiline pass then drops lines holding only whitespace,
			// along with their line breaks. Here each &nbsp; entity is deleted outright rather
			// than turned into a space.
			bodyWithoutTagsOutput = bodyWithoutTagsOutput.Replace("&nbsp;", "");

			// Mode 0 returns the raw page, mode 1 returns the body content re-wrapped in a bare
			// <body> tag with its attributes dropped, and mode 2 returns the tag-stripped text.
			switch (e.inParam3)
			{
				case 0:
					// Download the whole thing including the HTML and HEAD tags.
					e.outParam2 = fullOutput;
					e.result = 0;
					break;
				case 1:
					// Just the BODY tag and its contents, but we've restored the BODY tag.
					e.outParam2 = bodyWithTagsOutput;
					e.result = 0;
					break;
				case 2:
					// Just the text regardless of tags.
					e.outParam2 = bodyWithoutTagsOutput;
					e.result = 0;
					break;
				default:
					// We need to get a bodyOnlyOutput, bodyWithTagsOutput, or fullOutput.
					e.outParam2 = "Output mode not correctly defined.";
					// Any other mode value is reported as -2 with the message in outParam2, so the
					// caller must check e.result before using outParam2 as page content.
					e.result = -2;
					break;
			}
		}
		catch (Exception ex)
		{
			e.outParam2 = ex.Message;
			// A failure reports the message in outParam2 and the exception's HResult in result,
			// which is a nonzero code for any exception.
			e.result = ex.HResult;
		}
	}

	#endregion

	#region Check Box Button

	/// <summary>
	/// Turns a stored password into the form passed to the licensing calls. On the web client it
	/// delegates to the DecodeProxy Dexterity function. Otherwise it runs sanscript through a COM
	/// instance of the Dynamics application and reads the result back from a parameter-handler
	/// object.
	/// </summary>
	private string DecodePassword(string InPassword)
	{
		string result = "";

		// IsWebClient decides the path, so both branches must produce the same result for the same
		// input.
		if (Application.MenusForVisualStudioTools.Forms.VstmRegistration.Functions.IsWebClient.Invoke()) result = Application.MenusForVisualStudioTools.Forms.VstmRegistration.Functions.DecodeProxy.Invoke(InPassword);
		else
		{

			// We work against a specific DEX.DLL.
			Type appType = Type.GetTypeFromCLSID(new Guid("6D016639-BA35-11CF-827E-00001B27AB13"));
			// The COM object is created from a fixed class ID and cast to Dynamics.Application.
			// Creation fails if that class is not registered on the machine.
			Dynamics.Application application = (Dynamics.Application)Activator.CreateInstance(appType);

			ParameterHandlerClassPassword exec_handler = new ParameterHandlerClassPassword();

			string errors = "";
			short status = 0;

			exec_handler.InPassword = InPassword;

			application.CurrentProductID = 0; // Audit Trail
			// SetParamHandler has to run before ExecuteSanscript. The script's OLE_GetProperty and
			// OLE_SetProperty calls read and write properties on this handler by the names
			// "InPassword" and "OutPassword", so renaming those handler properties breaks the
			// exchange.
			application.SetParamHandler(exec_handler);

			// The script reads IN_Password from the handler and applies
			// Utility_DecryptTableString, then Utility_DecodeString, then
			// Utility_DecryptTableString again. It stores the outcome as the handler's
			// OutPassword. Both the status and the errors text are assigned here, but neither is
			// read afterwards.
			status = application.ExecuteSanscript("local string IN_Password, OUT_Password; local boolean err_val; err_val = OLE_GetProperty(\"InPassword\", IN_Password); OUT_Password = Utility_DecryptTableString(Utility_DecodeString(Utility_DecryptTableString(IN_Password))); err_val = OLE_SetProperty(\"OutPassword\", OUT_Password);", out errors);

			// Whatever the script left in OutPassword is returned, so an empty or unchanged value
			// comes back as-is.
			result = exec_handler.OutPassword;
		}

		return result;
	}

	/// <summary>
	/// Runs caller-supplied sanscript (e.inParam2) in the dictionary of product ID e.inParam1. Up
	/// to ten values pass in and out through a parameter handler. The script's status goes to
	/// e.result and its compile or run errors go to outParam3.
	/// </summary>
	private void VisualStudioIntegrationToolkitExecuteModified(object sender, Application.MenusForVisualStudioToolsDictionary.VstmExecuteModifiedFunction.InvokeEventArgs e)
	{
		// Because this runs after the original function, a nonzero result set by the original
		// means it already failed, and the script is not run.
		if (e.result != 0)
		{
			return;
		}

		string errors = String.Empty;

		try
		{
			ParameterHandlerClassExecute parameterHandler = new ParameterHandlerClassExecute();
			// Event slots inoutParam4 through inoutParam13 map in order onto handler properties
			// INOUT_Parameter1 through INOUT_Parameter10. The script reaches them through the
			// handler, so this mapping and the copy-back below must stay aligned.
			parameterHandler.INOUT_Parameter1 = e.inoutParam4;
			parameterHandler.INOUT_Parameter2 = e.inoutParam5;
			parameterHandler.INOUT_Parameter3 = e.inoutParam6;
			parameterHandler.INOUT_Parameter4 = e.inoutParam7;
			parameterHandler.INOUT_Parameter5 = e.inoutParam8;
			parameterHandler.INOUT_Parameter6 = e.inoutParam9;
			parameterHandler.INOUT_Parameter7 = e.inoutParam10;
			parameterHandler.INOUT_Parameter8 = e.inoutParam11;
			parameterHandler.INOUT_Parameter9 = e.inoutParam12;
			parameterHandler.INOUT_Parameter10 = e.inoutParam13;

			// Convert.ToInt32 throws on a value outside the int range. That lands in the catch and
			// is reported as result -2.
			DictionaryRoot dictionaryRoot = new DictionaryRoot(Convert.ToInt32(e.inParam1), true);
			dictionaryRoot.Extended().SetParamHandler(parameterHandler);

			// The handler is attached to this same DictionaryRoot just before, so the script sees
			// the ten values loaded above.
			e.result = dictionaryRoot.Extended().ExecuteSanscript(e.inParam2, out errors);
			e.outParam3 = errors;

			// Copies the handler's values back so the Dexterity caller sees any changes the script
			// made. This step is skipped when ExecuteSanscript throws, which leaves the caller's
			// originals in place.
			e.inoutParam4 = parameterHandler.INOUT_Parameter1;
			e.inoutParam5 = parameterHandler.INOUT_Parameter2;
			e.inoutParam6 = parameterHandler.INOUT_Parameter3;
			e.inoutParam7 = parameterHandler.INOUT_Parameter4;
			e.inoutParam8 = parameterHandler.INOUT_Parameter5;
			e.inoutParam9 = parameterHandler.INOUT_Parameter6;
			e.inoutParam10 = parameterHandler.INOUT_Parameter7;
			e.inoutParam11 = parameterHandler.INOUT_Parameter8;
			e.inoutParam12 = parameterHandler.INOUT_Parameter9;
			e.inoutParam13 = parameterHandler.INOUT_Parameter10;
		}
		catch (Exception ex)
		{
			// -2 marks an exception from this method itself, as distinct from a status returned by
			// ExecuteSanscript.
			e.result = -2;
			e.outParam3 = ex.Message;
		}
	}

	#endregion

	  /// <summary>
	  /// Registers a user through QLMProducts.AddUser. The user name travels both ways, so the
	  /// library can change it. Success goes to result and any message to outParam20.
	  /// </summary>
	  private void VisualStudioIntegrationTookitQlmAddUser(object sender, Application.MenusForVisualStudioToolsDictionary.VstmRegistrationForm.QlmAddUserSubFunction.InvokeEventArgs e)
    {
      string PRODUCT = e.inParam1;
      string UserName =  e.inoutParam2;
      string Password = e.inParam3;
      string STREET = e.inParam4;
      string CITY = e.inParam5;
      string STATE = e.inParam6;
      string ZIP = e.inParam7;
      string COUNTRY = e.inParam8;
      string PHONE = e.inParam9;
      string COMPANY = e.inParam10;
      string EMAIL = e.inParam11;
      string FAX = e.inParam12;
      string PURCHASE_NO = e.inParam13;
      string CONTACT = e.inParam14;
      string COMMENTS = e.inParam15;
      string CustomFields = e.inParam16;
      bool MAILING_LIST  = e.inParam17;
      string ResellerToken =  e.inParam18;
      string ReferralToken =  e.inParam19;
      string ERROR = "";
      bool result = false;

      // Slot 20 is the error output, so the maintenance-server settings start at inParam21.
      string QlmMaintenanceUrl = e.inParam21;
      string QlmMaintenanceUserName = e.inParam22;
      string QlmMaintenancePassword = e.inParam23;
      string QlmMaintenanceSecret = e.inParam24;
      short QlmMaintenanceId = e.inParam25;


          try
          {
              
      // An empty password is passed on unchanged. A non-empty one is decoded inside the try, so a
      // decoding failure is reported the same way as a library failure.
      if (QlmMaintenancePassword != "") QlmMaintenancePassword = DecodePassword(QlmMaintenancePassword);

      QLMProducts q = new QLMProducts();
          // UserName is passed by ref, and the value left after the call is what the caller
          // receives in inoutParam2.
          result = q.AddUser(PRODUCT, ref UserName, Password, STREET, CITY, STATE, ZIP, COUNTRY, PHONE, COMPANY, EMAIL, FAX, PURCHASE_NO, CONTACT, COMMENTS, CustomFields, MAILING_LIST , ResellerToken, ReferralToken, out ERROR,  QlmMaintenanceUrl, QlmMaintenanceUserName, QlmMaintenancePassword, QlmMaintenanceSecret, QlmMaintenanceId);
      }
          catch (Exception exc)
          {
              // ERROR is an out argument, so a message the library already placed there before
              // throwing is kept in preference to the exception text.
              if (ERROR == string.Empty)  ERROR = "AddUser Error : " + exc.Message;
              result = false;
          }
          
    
    // These are written even after a failure, so inoutParam2 holds whatever UserName held at that
    // point.
    e.inoutParam2 = UserName;
    e.outParam20 = ERROR;
    e.result = result;
  }


  
      /// <summary>
      /// Same pattern as AddUser, but the user name is input only and NewPassword (inParam17) is
      /// passed in as well. The error goes to outParam21.
      /// </summary>
      private void VisualStudioIntegrationTookitQlmUpdateUser(object sender, Application.MenusForVisualStudioToolsDictionary.VstmRegistrationForm.QlmUpdateUserSubFunction.InvokeEventArgs e)
    {
      string PRODUCT = e.inParam1;
      string UserName =  e.inParam2;
      string Password =  e.inParam3;
      string STREET =  e.inParam4;
      string CITY =  e.inParam5;
      string STATE =  e.inParam6;
      string ZIP =  e.inParam7;
      string COUNTRY =  e.inParam8;
      string PHONE =  e.inParam9;
      string COMPANY =  e.inParam10;
      string EMAIL =  e.inParam11;
      string FAX =  e.inParam12;
      string PURCHASE_NO =  e.inParam13;
      string CONTACT =  e.inParam14;
      string COMMENTS =  e.inParam15;
      string CustomFields =  e.inParam16;
      string NewPassword =  e.inParam17;
      bool MAILING_LIST =    e.inParam18;
      string ResellerToken =  e.inParam19;
      string ReferralToken =  e.inParam20;
      string ERROR = "";
      bool result = false;

      // Slot 21 is the error output, so the maintenance settings move to inParam22 through
      // inParam26.
      string QlmMaintenanceUrl = e.inParam22;
      string QlmMaintenanceUserName = e.inParam23;
      string QlmMaintenancePassword = e.inParam24;
      string QlmMaintenanceSecret = e.inParam25;
      short QlmMaintenanceId = e.inParam26;


          try
          {      
      if (QlmMaintenancePassword != "") QlmMaintenancePassword = DecodePassword(QlmMaintenancePassword);

      QLMProducts q = new QLMProducts();
      result = q.UpdateUser(  PRODUCT, UserName, Password, STREET , CITY , STATE, ZIP, COUNTRY , PHONE, COMPANY , EMAIL , FAX , PURCHASE_NO, CONTACT , COMMENTS, CustomFields , NewPassword, MAILING_LIST , ResellerToken
, ReferralToken , out ERROR , QlmMaintenanceUrl , QlmMaintenanceUserName , QlmMaintenancePassword , QlmMaintenanceSecret, QlmMaintenanceId);
}
          catch (Exception exc)
          {
              if (ERROR == string.Empty) ERROR = "UpdateUser Error : " + exc.Message;
              result = false;
          }

          // Only the error and the success flag are returned. No account field comes back.
          e.outParam21 = ERROR;
    e.result = result;
  }


  /// <summary>
  /// Looks up a customer through GetCustomerInfo. User name, company name and custom fields go in
  /// and may come back changed. The rest of the record and the status values come back through out
  /// parameters 4 to 21.
  /// </summary>
  private void VisualStudioIntegrationTookitQlmGetCustomer(object sender, Application.MenusForVisualStudioToolsDictionary.VstmRegistrationForm.QlmGetCustomerSubFunction.InvokeEventArgs e)
    {
      string PRODUCT = e.inParam1;
      short CUST_TYPE = e.inParam2;
      // The library receives these three values by ref and may overwrite them. The other fields
      // start empty and are filled only through out.
      string  UserName = e.inoutParam3;
      string LicensedName = "";
      string CompanyName =  e.inoutParam5;
      string STREET = "";
      string CITY = "";
      string STATE = "";
      string ZIP = "";
      string COUNTRY = "";
      string PHONE = "";
      string EMAIL = "";
      string FAX = "";
      string CONTACT = "";
      string COMMENTS = "";
      string CustomFields =  e.inoutParam16;
      string ActivationKey = "";
      bool ResellerStatus =false;
      string ResellerToken = "";
      string ReferralToken ="";
      string ERROR = "";
      bool result = false ;
      

      string QlmMaintenanceUrl = e.inParam22;
      string QlmMaintenanceUserName = e.inParam23;
      string QlmMaintenancePassword = e.inParam24;
      string QlmMaintenanceSecret = e.inParam25;
      short QlmMaintenanceId = e.inParam26;
      
        try
        {
      if (QlmMaintenancePassword != "") QlmMaintenancePassword = DecodePassword(QlmMaintenancePassword);

      QLMProducts q = new QLMProducts();
      // CUST_TYPE is passed straight through to the library.
      result = q.GetCustomerInfo(PRODUCT, CUST_TYPE, ref UserName, out LicensedName, ref CompanyName, out STREET, out CITY, out STATE, out ZIP, out COUNTRY, out PHONE, out EMAIL, out FAX, out CONTACT, out COMMENTS, ref CustomFields, out ActivationKey, out ResellerStatus, out ResellerToken, out ReferralToken, out ERROR, QlmMaintenanceUrl, QlmMaintenanceUserName, QlmMaintenancePassword, QlmMaintenanceSecret, QlmMaintenanceId);
        }
                  catch (Exception exc)
          {
              if (ERROR == string.Empty) ERROR = "GetCustomer Error : " + exc.Message;
              result = false;
          }
    // Every field is copied back even when result is false. After a failure the caller may
    // therefore see empty strings or values the library set before failing.
    e.inoutParam3 = UserName;
    e.outParam4 = LicensedName;
    e.inoutParam5 = CompanyName;
    e.outParam6 = STREET;
    e.outParam7 = CITY;
    e.outParam8 = STATE;
    e.outParam9 = ZIP;
    e.outParam10 = COUNTRY;
    e.outParam11 = PHONE;
    e.outParam12 = EMAIL;
    e.outParam13 = FAX;
    e.outParam14 = CONTACT;
    e.outParam15 = COMMENTS;
    e.inoutParam16 = CustomFields;
    e.outParam17 = ActivationKey;
    e.outParam18 = ResellerStatus;
    e.outParam19 = ResellerToken;
    e.outParam20 = ReferralToken;
    e.outParam21 = ERROR;
    e.result = result;
  }

  /// <summary>
  /// Obtains a response key for a product and machine. It first looks for a key already held by the
  /// customer, and otherwise creates a licence key, or a trial key, from a replaced key or from
  /// scratch. It then activates or reactivates the key, renews the subscription when it is expired
  /// or within AutoRenewDays, and finally validates the result. It returns the response key in
  /// result, and the activation key, the last error and STATUS in outParam14 to outParam16.
  /// </summary>
  private void VisualStudioIntegrationTookitQlmRequestKey(object sender, Application.MenusForVisualStudioToolsDictionary.VstmRegistrationForm.QlmRequestKeySubFunction.InvokeEventArgs e)
    {
      string PRODUCT = e.inParam1;
      string RESPONSE_KEY = String.Empty;
      Int32  PLAN_ID  = e.inParam2;
      string CUST_NUMBER  = e.inParam3;
      Int32   MACHINE_COUNT = e.inParam4;
      Int32   USER_COUNT = e.inParam5;
      string MACHINE_NAME  = e.inParam6;  
      string CUST_NAME  = e.inParam7;
      string CUST_UID  = e.inParam8;
      string SERIAL_NO  = e.inParam9;
      string COMPANY  = e.inParam10;
      DateTime RENEW_DATE  = e.inParam11;
      Int32  EXPIRE_DAYS  = e.inParam12;
      Int32  TRIAL_DAYS = e.inParam13;
      string ACTIVATION_KEY = string.Empty;
      string ERROR = string.Empty;
      Int32 STATUS = 0;
      
      string QlmMaintenanceUrl = e.inParam17;
      string QlmMaintenanceUserName = e.inParam18;
      string QlmMaintenancePassword = e.inParam19;
      string QlmMaintenanceSecret = e.inParam20;
      short QlmMaintenanceId = e.inParam21;

      // These receive the lookup's out values. ubound, pubound, productDate, QLMVendorKey,
      // QLMUserKey and keyDate are later fed to CreateLicenseKey unchanged, so they hold either
      // the lookup's values or these initial defaults.
      DateTime Subscription = new DateTime();
      DateTime keyDate = new DateTime();
      int TrialDays = 0;
      int ExpireDays = 0;
      int ubound = -1;
      int pubound = -1;
      DateTime productDate = new DateTime();
      string QLMVendorKey =  "";
      string QLMUserKey =  "";
      string ExistingKey = String.Empty;
      string StoredResponseKey = String.Empty;
      string ActivatedMachine = String.Empty;
      bool bTrial = false;
      short validateStatus = 0;
      bool bRealKey = false;
      bool SubscriptionRenew = false;
      bool bRenewed = false;
      bool bReactivate = false;
      bool bTrialKey = false;
      int licenseStatus = 0;
      DateTime RenewalDate;
      
              try
        {
      // Every later library call gets the decoded password. A decoding failure goes to the catch,
      // which blanks both keys.
      if (QlmMaintenancePassword != "") QlmMaintenancePassword = DecodePassword(QlmMaintenancePassword);


      QLMProducts q = new QLMProducts();
// first see if there already is a key for this product and get its info
 ExistingKey = q.GetActivationKeyForProduct(PRODUCT, PLAN_ID, CUST_NUMBER, MACHINE_COUNT,  USER_COUNT,  CUST_UID,
                                  false, false, false, // we do not want to delete any activated machine or TRIAL
                                out Subscription
                                , out TrialDays
                                , out ExpireDays
                                , out ubound
                                , out pubound
                                , out productDate
                                , out QLMVendorKey
                                , out QLMUserKey
                                , out keyDate
                                , out StoredResponseKey
                                , out ActivatedMachine
                                , out bTrial
                                , out ERROR
                                , QlmMaintenanceUrl
                                , QlmMaintenanceUserName
                                , QlmMaintenancePassword
                                , QlmMaintenanceSecret
                                , QlmMaintenanceId);

          // A key was found for the exact machine and user counts. It is reused as the activation
          // key, and no new key is created.
          if (ExistingKey != string.Empty)
          {
              ACTIVATION_KEY = ExistingKey;

              // Trial key does not need to be reactivated or activated
              if (bTrial)
              {
                 // A trial key returns no response key, and the activation block below is skipped
                 // because bTrialKey is set.
                 bTrialKey = true;
                 RESPONSE_KEY = string.Empty;
              } else {
                  // the key was already activated on this machine, so reactivate it
                  if (StoredResponseKey != string.Empty && ActivatedMachine == MACHINE_NAME)
                  {
                      // Reactivation is chosen only when the key already has a stored response and
                      // was activated on the same machine name. Otherwise plain activation is
                      // tried.
                      bReactivate = true;
                  }
              }
          } else {
          // The second lookup passes zero machine and user counts and sets the three delete flags.
          // With those flags the library may remove activations or trials it finds.
          ExistingKey = q.GetActivationKeyForProduct(PRODUCT, PLAN_ID , CUST_NUMBER, 0, 0,  CUST_UID,
                                  true, true, true, // we want to delete if needed
                                out Subscription
                                , out TrialDays
                                , out ExpireDays
                                , out ubound
                                , out pubound
                                , out productDate
                                , out QLMVendorKey
                                , out QLMUserKey
                                , out keyDate
                                , out StoredResponseKey
                                , out ActivatedMachine
                                , out bTrial
                                , out ERROR
                                , QlmMaintenanceUrl
                                , QlmMaintenanceUserName
                                , QlmMaintenancePassword
                                , QlmMaintenanceSecret
                                , QlmMaintenanceId);

        if (ExistingKey != string.Empty)
            {
              // ACTIVATION_KEY is still empty here and is passed by ref. The library fills it with
              // the new key, built from the subscription date and product data returned by the
              // second lookup.
              RESPONSE_KEY = q.CreateLicenseKey(PRODUCT, PLAN_ID , CUST_NUMBER, MACHINE_COUNT,  USER_COUNT,  
                                  Subscription,
                                  MACHINE_NAME, CUST_NAME, CUST_UID, SERIAL_NO, COMPANY,
                                // pass in what should have been retrieved from above
                                  ubound,
                                  pubound,
                                  productDate,
                                  QLMVendorKey,
                                  QLMUserKey,
                                  keyDate,
                                  ref ACTIVATION_KEY
                                  , out ERROR
                                  , out STATUS
                                  , out licenseStatus
	                            , QlmMaintenanceUrl
	                            , QlmMaintenanceUserName
	                            , QlmMaintenancePassword
	                            , QlmMaintenanceSecret
	                            , QlmMaintenanceId);

           	                        if (ACTIVATION_KEY != string.Empty) {
                                        // The replaced key is deleted only if a new key was
                                        // produced and the old key had never been given a response
                                        // key. ERROR is overwritten with the delete's message.
                                        if (ExistingKey != string.Empty 
                                            && StoredResponseKey == String.Empty)
                                            q.DeleteLicense( PRODUCT, ExistingKey, string.Empty, string.Empty, false, false, out ERROR, QlmMaintenanceUrl, QlmMaintenanceUserName, QlmMaintenancePassword, QlmMaintenanceSecret, QlmMaintenanceId);
                                    }
            }
          } // end of else to if a key was found on the first Get ActivationKeys

        // activate the key unless it is a trial
        if (ACTIVATION_KEY != string.Empty && ! bTrialKey )
          {
              // Reactivation is tried first. A non-empty response key from it skips the
              // ActivateLicense call below.
              if (bReactivate)
              {
                  RESPONSE_KEY = q.ReactivateLicense(PRODUCT, PLAN_ID, CUST_NUMBER, MACHINE_COUNT, USER_COUNT
                      , ACTIVATION_KEY, MACHINE_NAME, CUST_NAME, COMPANY, out ERROR, out licenseStatus
                      , QlmMaintenanceUrl
                      , QlmMaintenanceUserName
                      , QlmMaintenancePassword
                      , QlmMaintenanceSecret
                      , QlmMaintenanceId);
              }

              // ActivateLicense runs when no reactivation was attempted or the attempt returned
              // nothing.
              if (RESPONSE_KEY == string.Empty)
              {
                  RESPONSE_KEY = q.ActivateLicense(PRODUCT, PLAN_ID, CUST_NUMBER, MACHINE_COUNT, USER_COUNT
                      , ACTIVATION_KEY, CUST_UID, MACHINE_NAME, CUST_NAME, COMPANY, SERIAL_NO, out ERROR, out licenseStatus
                      , QlmMaintenanceUrl
                      , QlmMaintenanceUserName
                      , QlmMaintenancePassword
                      , QlmMaintenanceSecret
                      , QlmMaintenanceId);
              }

              // Both activation routes failed. Depending on EXPIRE_DAYS, the key is either dropped
              // so that a new one is created below, or its subscription is renewed.
              if (RESPONSE_KEY == string.Empty)
              {
                  // With EXPIRE_DAYS zero, clearing ACTIVATION_KEY sends control to the creation
                  // block below, which issues a trial key if TRIAL_DAYS is nonzero.
                  if (EXPIRE_DAYS == 0) {  // no expired subscription allowed
                      ACTIVATION_KEY = string.Empty;
                  } else {
// if we have a subscription and today's date is within 45 days, move it on by years and renew
                           if (Subscription != default(DateTime) && Subscription <= System.DateTime.Today.AddDays(AutoRenewDays)) { 
                        // Steps the end date forward one whole year at a time until it lies beyond
                        // today plus 45 days. For example, an end date 10 days before today
                        // becomes that day one year on, which is well past the window.
                        while (Subscription <= System.DateTime.Today.AddDays(AutoRenewDays))
                        {
                            Subscription = Subscription.AddYears(1).Date;
                        }
                                 // Moves the date to the first of its month, adds a month and
                                 // subtracts a day, so it lands on the last day of its month. For
                                 // example, a mid-February date becomes the last day of February,
                                 // leap years included.
                                 Subscription = new DateTime(Subscription.Year, Subscription.Month, 1);
                                 Subscription = Subscription.AddMonths(1);
                                 Subscription = Subscription.AddDays(-1);

                                 // If the renewal succeeds, the same key is activated again. If it
                                 // fails, RESPONSE_KEY stays empty.
                                 bRenewed = q.RenewSubscription(PRODUCT, PLAN_ID , CUST_NUMBER, MACHINE_COUNT,  USER_COUNT
                                    , ACTIVATION_KEY, Subscription
                                    , out ERROR
			                        , QlmMaintenanceUrl
			                        , QlmMaintenanceUserName
			                        , QlmMaintenancePassword
			                        , QlmMaintenanceSecret
			                        , QlmMaintenanceId);
			                        if (bRenewed)
			                        {
                                    RESPONSE_KEY = q.ActivateLicense(PRODUCT, PLAN_ID , CUST_NUMBER, MACHINE_COUNT,  USER_COUNT
                                      , ACTIVATION_KEY, CUST_UID, MACHINE_NAME, CUST_NAME, COMPANY, SERIAL_NO, out ERROR, out licenseStatus
			                        , QlmMaintenanceUrl
			                        , QlmMaintenanceUserName
			                        , QlmMaintenancePassword
			                        , QlmMaintenanceSecret
			                        , QlmMaintenanceId);
			                        }
                        }
                  }
              }
          }  // end of activating a key that is not a trial license

        // no key yet, so create either a trial key or a subscription key
        if (ACTIVATION_KEY == string.Empty) {
          // Reached when no key exists yet, or when an existing key was dropped because
          // EXPIRE_DAYS is zero. If EXPIRE_DAYS and TRIAL_DAYS are both zero, nothing is created
          // and the result is empty.
          if (EXPIRE_DAYS == 0) {
              if (TRIAL_DAYS != 0) {
         // CreateTrialKey returns the activation key through its out argument and the response key
         // as its return value.
         RESPONSE_KEY = q.CreateTrialKey(PRODUCT, PLAN_ID , CUST_NUMBER, MACHINE_COUNT, USER_COUNT,
                                  MACHINE_NAME, CUST_NAME, CUST_UID, SERIAL_NO, COMPANY,
                                  out ACTIVATION_KEY
                                  , out ERROR
                                  , out STATUS
                                  , out licenseStatus
	                            , QlmMaintenanceUrl
	                            , QlmMaintenanceUserName
	                            , QlmMaintenancePassword
	                            , QlmMaintenanceSecret
	                            , QlmMaintenanceId);
              }
          } else {
                // Snaps the requested renewal date to the last day of its month, using the same
                // first-of-month, add-a-month, subtract-a-day steps as above.
                RenewalDate = new DateTime(RENEW_DATE.Year, RENEW_DATE.Month, 1);
		                    RenewalDate = RenewalDate.AddMonths(1);
		                    RenewalDate = RenewalDate.AddDays(-1);
		                    RENEW_DATE = RenewalDate.Date;

          // A subscription key built from RENEW_DATE. The product data passed with it comes from
          // whichever lookup ran, or is still the initial defaults if neither lookup returned
          // anything.
          RESPONSE_KEY = q.CreateLicenseKey(PRODUCT, PLAN_ID , CUST_NUMBER, MACHINE_COUNT,  USER_COUNT,  RENEW_DATE,
                                  MACHINE_NAME, CUST_NAME, CUST_UID, SERIAL_NO, COMPANY,
                                // pass in what should have been retrieved from above
                                  ubound,
                                  pubound,
                                  productDate,
                                  QLMVendorKey,
                                  QLMUserKey,
                                  keyDate,
                                  ref ACTIVATION_KEY
                                  , out ERROR
                                  , out STATUS
                                  , out licenseStatus
	                            , QlmMaintenanceUrl
	                            , QlmMaintenanceUserName
	                            , QlmMaintenancePassword
	                            , QlmMaintenanceSecret
	                            , QlmMaintenanceId);
          }
      } // end of creating a trial key or a subscription key
      // Validation runs on any non-empty response key. It refreshes STATUS and ERROR, and
      // Subscription receives the key's renewal date, which drives the renewal decision below.
      if (RESPONSE_KEY != string.Empty) {
// validate the response key and get the renewal date
          bRealKey = q.ValidateLicense(PLAN_ID
            , CUST_NUMBER   
            , MACHINE_COUNT   
            , USER_COUNT   
            , RESPONSE_KEY
            , MACHINE_NAME
            , out STATUS, out ERROR
            , out Subscription, out validateStatus);

                                // Renewal is considered only for non-trial keys, meaning those
                                // requested with a nonzero EXPIRE_DAYS.
                                if (EXPIRE_DAYS != 0) { 
                                if ((STATUS & 64) == STATUS) 
                                    {
                                    // if license is expired then set the boolean on
                                    SubscriptionRenew = true;
                                }    
                            
                           // An unset date equals default(DateTime) and does not trigger renewal
                           // through this check.
                           if (Subscription != default(DateTime) && Subscription <= System.DateTime.Today.AddDays(AutoRenewDays)) { 
                                  SubscriptionRenew = true;
                           }
                                }

                                 if (SubscriptionRenew) {
                        // Unlike the renewal path above, this loop keeps the day of the month and
                        // does not snap the date to the month's end.
                        while (Subscription <= System.DateTime.Today.AddDays(AutoRenewDays))
                        {
                            Subscription = Subscription.AddYears(1);
                        }

                                    // If the renewal succeeds, the key is activated again and the
                                    // new response key replaces the validated one. If it fails,
                                    // the earlier response key is kept.
                                    bRenewed = q.RenewSubscription(PRODUCT, PLAN_ID , CUST_NUMBER, MACHINE_COUNT,  USER_COUNT
                                    , ACTIVATION_KEY, Subscription
                                    , out ERROR
			                        , QlmMaintenanceUrl
			                        , QlmMaintenanceUserName
			                        , QlmMaintenancePassword
			                        , QlmMaintenanceSecret
			                        , QlmMaintenanceId);
			                        if (bRenewed)
			                        {
                                    RESPONSE_KEY = q.ActivateLicense(PRODUCT, PLAN_ID , CUST_NUMBER, MACHINE_COUNT,  USER_COUNT
                                      , ACTIVATION_KEY, CUST_UID, MACHINE_NAME, CUST_NAME, COMPANY, SERIAL_NO, out ERROR, out licenseStatus
			                        , QlmMaintenanceUrl
			                        , QlmMaintenanceUserName
			                        , QlmMaintenancePassword
			                        , QlmMaintenanceSecret
			                        , QlmMaintenanceId);
			                        }
			                    } 
			}		
        }
              catch (Exception exc)
              {
      // A message already present in ERROR is kept. Because both keys are then cleared, the
      // stored-response fallback below cannot apply after an exception, since ACTIVATION_KEY no
      // longer matches ExistingKey.
      if (ERROR == string.Empty)
      {
          ERROR = "RequestKey Error : " + exc.Message;
      }
      RESPONSE_KEY = string.Empty;
      ACTIVATION_KEY = string.Empty;
    }
// send back the stored response key if the existing key could not be activated again
                   if (! bTrialKey && ExistingKey != string.Empty && StoredResponseKey != string.Empty && ExistingKey == ACTIVATION_KEY && RESPONSE_KEY == string.Empty)
                        RESPONSE_KEY = StoredResponseKey;
                   // The stored response key is returned when a non-trial existing key was kept
                   // but could not be reactivated or activated. After that, the combination of
                   // STATUS 4 with licenseStatus 2 is reported to the caller as STATUS 5.
                   // licenseStatus holds the value from the last library call that set it.
                   if (STATUS == 4 && licenseStatus == 2)
                        STATUS = 5;
    // ERROR holds the message from whichever library call ran last, which is not necessarily the
    // one that failed first.
    e.outParam14 = ACTIVATION_KEY;
    e.outParam15 = ERROR;
    e.outParam16 = STATUS;
    e.result = RESPONSE_KEY;
  }
    
    /// <summary>
    /// Checks an activation key locally through ValidateLicense. Unlike the other handlers, it
    /// takes no maintenance-server settings and decodes no password. The reason code, message,
    /// renewal date and licence status go to outParam7 through outParam10.
    /// </summary>
    private void VisualStudioIntegrationTookitQlmValidateKey(object sender, Application.MenusForVisualStudioToolsDictionary.VstmRegistrationForm.QlmValidateKeySubFunction.InvokeEventArgs e)
    {      
      int PLAN_ID = e.inParam1;
      string CUST_NUMBER = e.inParam2;
      int MACHINE_COUNT = e.inParam3;
      int USER_COUNT = e.inParam4;
      string ActivationKey = e.inParam5;
      string Machine_name = e.inParam6;
      int licenseReason = 0;
      string lresult = String.Empty;
      DateTime rDate = new DateTime();
      short licenseStatus = 0;
      bool result = false;


      try
      {
      QLMProducts q = new QLMProducts();
      // If ValidateLicense throws, result keeps its initial false.
      result = q.ValidateLicense(PLAN_ID, CUST_NUMBER, MACHINE_COUNT, USER_COUNT, ActivationKey, Machine_name, out licenseReason, out lresult, out rDate, out licenseStatus);
      }
      catch (Exception exc)
      {
          // lresult doubles as the error text, and a message the library set before throwing is
          // kept.
          if (lresult == string.Empty)  lresult =  "ValidateKey Error : " + exc.Message;
      }
      e.outParam7 = licenseReason;
      e.outParam8 = lresult;
      e.outParam9 = rDate;
      e.outParam10 = licenseStatus;
      e.result = result;
    }
    
    /// <summary>
    /// Activates the key passed in e.inParam11 for the given machine and customer. It returns the
    /// response key in result and any message in outParam12. An exception leaves the result empty.
    /// </summary>
    private void VisualStudioIntegrationTookitQlmActivateKey(object sender, Application.MenusForVisualStudioToolsDictionary.VstmRegistrationForm.QlmActivateKeySubFunction.InvokeEventArgs e)
    {     
    
      string PRODUCT = e.inParam1;
      Int32   PLAN_ID = e.inParam2;
      string CUST_NUMBER  = e.inParam3;
      Int32   MACHINE_COUNT = e.inParam4;
      Int32   USER_COUNT  = e.inParam5;
      string MACHINE_NAME  = e.inParam6;
      string CUST_NAME  = e.inParam7;
      string CUST_UID  = e.inParam8;
      string SERIAL_NO  = e.inParam9;
      string COMPANY  = e.inParam10;
      string RESPONSE  = e.inParam11;
      string RESPONSE_KEY = String.Empty;
      string QlmMaintenanceUrl = e.inParam13;
      string QlmMaintenanceUserName = e.inParam14;
      string QlmMaintenancePassword = e.inParam15;
      string QlmMaintenanceSecret = e.inParam16;
      short QlmMaintenanceId = e.inParam17;
      string errorReturn = String.Empty;
      int licenseStatus = 0;
      
       try
       {
           if (QlmMaintenancePassword != "") QlmMaintenancePassword = DecodePassword(QlmMaintenancePassword);

      QLMProducts q = new QLMProducts();
      // RESPONSE, taken from inParam11, is passed in the activation-key position.
      RESPONSE_KEY = q.ActivateLicense(PRODUCT, PLAN_ID , CUST_NUMBER, MACHINE_COUNT,  USER_COUNT
                                  , RESPONSE,
                                    CUST_UID,
                                    MACHINE_NAME,
                                    CUST_NAME,
                                    COMPANY,
                                    SERIAL_NO
                                  , out errorReturn, out licenseStatus
                                  , QlmMaintenanceUrl
                                  , QlmMaintenanceUserName
                                  , QlmMaintenancePassword
                                  , QlmMaintenanceSecret
                                  , QlmMaintenanceId);
       }
       catch (Exception exc)
       {
         // A message the library placed in errorReturn before throwing takes precedence over the
         // exception text.
         if (errorReturn == string.Empty) errorReturn = "ActivateKey Error : " + exc.Message;
       }
      e.outParam12 = errorReturn;
      e.result = RESPONSE_KEY;
    }
    
    /// <summary>
    /// Releases a licence for a machine through ReleaseLicense, returning success in result and any
    /// message in outParam8.
    /// </summary>
    private void VisualStudioIntegrationTookitQlmReleaseKey(object sender, Application.MenusForVisualStudioToolsDictionary.VstmRegistrationForm.QlmReleaseKeySubFunction.InvokeEventArgs e)
    {   
      string PRODUCT = e.inParam1;
      int PLAN_ID = e.inParam2;
      string CUST_NUMBER = e.inParam3;
      int MACHINE_COUNT= e.inParam4;
      int USER_COUNT = e.inParam5;
      string CUST_NAME = e.inParam6;
      string MACHINE_NAME = e.inParam7;
      string errorReturn = String.Empty;
      string QlmMaintenanceUrl = e.inParam9;
      string QlmMaintenanceUserName = e.inParam10;
      string QlmMaintenancePassword = e.inParam11;
      string QlmMaintenanceSecret = e.inParam12;
      short QlmMaintenanceId = e.inParam13;
      // The initial true is always replaced, either by the library's return value or by false in
      // the catch.
      bool result = true;
      
          
          try
          {
              
              if (QlmMaintenancePassword != "") QlmMaintenancePassword = DecodePassword(QlmMaintenancePassword);


      QLMProducts q = new QLMProducts();
      // Note the argument order: the library receives MACHINE_NAME before CUST_NAME, while the
      // event supplies them as inParam7 and inParam6.
      result = q.ReleaseLicense(PRODUCT, PLAN_ID, CUST_NUMBER, MACHINE_COUNT, USER_COUNT, MACHINE_NAME, CUST_NAME, out errorReturn
                                  , QlmMaintenanceUrl
                                  , QlmMaintenanceUserName
                                  , QlmMaintenancePassword
                                  , QlmMaintenanceSecret
                                  , QlmMaintenanceId);
          }
          catch (Exception exc)
          {
              result = false;
              if (errorReturn == string.Empty) errorReturn = "ReleaseKey Error : " + exc.Message;

          }
      e.outParam8 = errorReturn;
      e.result = result;
    }

    /// <summary>
    /// Checks that the licensing server answers for the named product. It returns success, any
    /// message, and the date the call reports in theToday.
    /// </summary>
    private void VisualStudioIntegrationTookitQlmPing(object sender, Application.MenusForVisualStudioToolsDictionary.VstmRegistrationForm.QlmPingSubFunction.InvokeEventArgs e)
    {   
      string p_ProductName = e.inParam1;
      string errorReturn = String.Empty;
      // If the call fails before assigning its out argument, the caller receives DateTime's
      // default value.
      DateTime theToday = new DateTime();
      string QlmMaintenanceUrl = e.inParam4;
      string QlmMaintenanceUserName = e.inParam5;
      string QlmMaintenancePassword = e.inParam6;
      string QlmMaintenanceSecret = e.inParam7;
      short QlmMaintenanceId = e.inParam8;
      bool result = false;
      
          
          try
          {
                          if (QlmMaintenancePassword != "") QlmMaintenancePassword = DecodePassword(QlmMaintenancePassword);


      QLMProducts q = new QLMProducts();
      // Slots 2 and 3 are outputs, so the maintenance settings start at inParam4.
      result = q.Ping(p_ProductName, out errorReturn, out theToday
                                  , QlmMaintenanceUrl
                                  , QlmMaintenanceUserName
                                  , QlmMaintenancePassword
                                  , QlmMaintenanceSecret
                                  , QlmMaintenanceId);
          }
          catch (Exception exc)
          {
              result = false;
              if (errorReturn == string.Empty) errorReturn = "Ping Error : " + exc.Message;

          }
      e.outParam2 = errorReturn;
      e.outParam3 = theToday;
      e.result = result;
    }

    /// <summary>
    /// Asks the library whether a product key is revoked for this customer, machine, company and
    /// MAC address. A true result means IsLicenseKeyRevoked returned true.
    /// </summary>
    private void VisualStudioIntegrationTookitQlmCheckKey(object sender, Application.MenusForVisualStudioToolsDictionary.VstmRegistrationForm.QlmCheckKeySubFunction.InvokeEventArgs e)
    {   
        string theProductKey = e.inParam1;
      string CustNumber = e.inParam2;
      string MachineName = e.inParam3;
      string CompanyName = e.inParam4;
      string Password = e.inParam5;
      string MacAddress = e.inParam6;
      short Token = e.inParam7;
      bool result = false;
      try
      {
      // Here it is the caller-supplied password that gets decoded, not a maintenance-server
      // password.
      if (Password != "") Password = DecodePassword(Password);

      QLMProducts q = new QLMProducts();
          // Any exception, including one from decoding, yields false.
          result = q.IsLicenseKeyRevoked(theProductKey, CustNumber, MachineName, CompanyName, Password, MacAddress, Token);
      }
      catch 
      {
          result = false;
          // there is no error return, so just eat the exception and do not allow the lockout
      }
      e.result = result;
    }

    /// <summary>
    /// Returns the country names as one string, each followed by a carriage return. For example, a
    /// two-country list gives "Albania\rAlgeria\r", including the trailing "\r". If the list is
    /// still empty after loading, inoutParam1 and result keep whatever the original function set.
    /// </summary>
    private void VisualStudioIntegrationTookitQlmGetCountries(object sender, Application.MenusForVisualStudioToolsDictionary.VstmRegistrationForm.QlmGetCountriesFunction.InvokeEventArgs e)
    {
      string SelectStatement = e.inoutParam1;
      // Loading happens only while the cached list is empty, so the resource is parsed once per
      // add-in instance when it yields at least one country.
      if (countries.Count == 0) CountryLoad();
      if (countries.Count > 0)
      {
      SelectStatement    = string.Empty;
      foreach (Country country in countries)
      {
          // Repeated concatenation builds a new string on every pass.
          SelectStatement = SelectStatement + country.name + "\r";
      }
      e.inoutParam1 = SelectStatement;
      e.result  = true;
      } // end of Count is not 0
    }

    /// <summary>
    /// Replaces the cached list with the countries parsed from the CountryCodes JSON resource,
    /// sorted by name. It returns true whenever the parse and sort complete without throwing.
    /// </summary>
    public  bool CountryLoad()
    {
      // The list is cleared first, and the assignment below then replaces it with a new list
      // instance, so any earlier reference to the old list sees it empty.
      countries.Clear();
      System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
      string countryfile = Resource1.CountryCodes;
      // ===========================
      //      Deserialize the country data from the JSON payload
      // ===========================
      countries = serializer.Deserialize<List<Country>>(countryfile);

      // Sort uses Country.CompareTo, which orders the list by name.
      countries.Sort();

      // A parse failure throws rather than returning false, and the exception propagates to the
      // caller.
      return true;
    }


    /// <summary>
    /// Fetches the latest published version for a product and plan. It returns the version in
    /// result and the auto-update flag, internal version and web address in outParam6 to outParam8.
    /// </summary>
    private void VisualStudioIntegrationTookitQlmGetLatestVersion(object sender, Application.MenusForVisualStudioToolsDictionary.VstmRegistrationForm.QlmGetLatestVersionSubFunction.InvokeEventArgs e)
    {

      string PRODUCT = e.inParam1;
      int PLAN_ID = e.inParam2;
      string CUST_NUMBER = e.inParam3;
      int MACHINE_COUNT = e.inParam4;
      int USER_COUNT = e.inParam5;
      // Slots 6 to 8 are outputs, so the maintenance settings start at inParam9.
      string QlmMaintenanceUrl = e.inParam9;
      string QlmMaintenanceUserName = e.inParam10;
      string QlmMaintenancePassword = e.inParam11;
      string QlmMaintenanceSecret = e.inParam12;
      short QlmMaintenanceId = e.inParam13;
      string latestversion = string.Empty;
      string autoUpdate = string.Empty;
      string internalVersion = string.Empty;
      string webUrl = string.Empty;
        try
          {

      if (QlmMaintenancePassword != "") QlmMaintenancePassword = DecodePassword(QlmMaintenancePassword);
            

      QLMProducts q = new QLMProducts();
        latestversion = q.GetLatestVersion(PRODUCT, PLAN_ID , CUST_NUMBER, MACHINE_COUNT, USER_COUNT, out autoUpdate, out internalVersion, out webUrl
                                  , QlmMaintenanceUrl
                                  , QlmMaintenanceUserName
                                  , QlmMaintenancePassword
                                  , QlmMaintenanceSecret
                                  , QlmMaintenanceId);

          }
          catch 
          {
              // The caller learns of a failure only from an empty version string.
              latestversion = string.Empty;
              //  no need to catch the error, will just pass back an empty version to the form
              // no need for an error return as it is up to the form code to interpret the error return
              // of empty string
          }
      // The other three outputs are written even after an exception. They hold whatever the
      // library assigned before failing, or empty strings.
      e.result = latestversion;
      e.outParam6 = autoUpdate;
      e.outParam7 = internalVersion;
      e.outParam8 = webUrl;
    }

    }

/// <summary>
/// One entry of the country-code JSON resource. Implementing IComparable lets List.Sort order
/// entries by name.
/// </summary>
public class Country : IComparable<Country>
  {
      /// <summary>
      /// The property names are what the serializer matches against the keys in the resource's JSON
      /// objects, so renaming them stops those values from loading.
      /// </summary>
      public string name { get; set; }
      public string dial_code { get; set; }
      public string code { get; set; }

      // define comparer
      public int CompareTo(Country compareCountry)
      {
          // A null value means that this object is greater.
          // Otherwise order by name.
      if (compareCountry == null)
          return 1;
          // string.CompareTo compares using the current culture, so the country order can differ
          // between cultures.
          return this.name.CompareTo(compareCountry.name);
          
      }
  }
}
