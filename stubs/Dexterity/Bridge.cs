/*
 * Stand-in for the ERP host's add-in assemblies (Microsoft.Dexterity.Bridge,
 * Microsoft.Dexterity.Applications) and its COM interface Dynamics.Application. The host program
 * is not rebuilt: this holds only what the add-in uses, so that its code runs. Raising a function
 * runs its InvokeAfterOriginal handlers with one InvokeEventArgs; ExecuteSanscript runs no script.
 */
using System;

namespace Microsoft.Dexterity.Bridge
{
    [Flags]
    public enum DexPlatforms
    {
        DesktopClient = 1,
        WebClient = 2,
        Service = 4
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class SupportedDexPlatformsAttribute : Attribute
    {
        public SupportedDexPlatformsAttribute(DexPlatforms platforms)
        {
            Platforms = platforms;
        }

        public DexPlatforms Platforms { get; private set; }
    }

    /// <summary>An add-in that the host creates and initializes when it loads.</summary>
    public interface IDexterityAddIn
    {
        void Initialize();
    }

    /// <summary>A host function that add-ins hook onto; the host raises it.</summary>
    public class DexFunction<TInvokeEventArgs> where TInvokeEventArgs : EventArgs
    {
        public event EventHandler<TInvokeEventArgs> InvokeAfterOriginal;

        /// <summary>How many handlers are hooked onto the function.</summary>
        public int HandlerCount
        {
            get { return InvokeAfterOriginal == null ? 0 : InvokeAfterOriginal.GetInvocationList().Length; }
        }

        /// <summary>Runs the handlers with the arguments, and gives them back.</summary>
        public TInvokeEventArgs Raise(TInvokeEventArgs e)
        {
            if (InvokeAfterOriginal != null) InvokeAfterOriginal(this, e);
            return e;
        }
    }

    /// <summary>A button on a host window.</summary>
    public class ButtonField
    {
        public event EventHandler ClickAfterOriginal;

        public void Click()
        {
            if (ClickAfterOriginal != null) ClickAfterOriginal(this, EventArgs.Empty);
        }
    }

    /// <summary>A host dictionary, by its ID.</summary>
    public class DictionaryRoot
    {
        public DictionaryRoot(int dictionaryId, bool useProductId)
        {
            DictionaryId = dictionaryId;
        }

        public int DictionaryId { get; private set; }
    }
}

namespace Microsoft.Dexterity.Bridge.Extended
{
    public static class DictionaryRootExtensions
    {
        public static ExtendedDictionaryRoot Extended(this DictionaryRoot dictionaryRoot)
        {
            return new ExtendedDictionaryRoot();
        }
    }

    /// <summary>Runs sanScript in a dictionary; here no script is run.</summary>
    public class ExtendedDictionaryRoot
    {
        public void SetParamHandler(object parameterHandler)
        {
        }

        /// <summary>Runs no script: gives 0 and no errors, and leaves the handler's values as they are.</summary>
        public short ExecuteSanscript(string script, out string errors)
        {
            errors = string.Empty;
            return 0;
        }
    }
}

namespace Dynamics
{
    /// <summary>The host's COM automation interface.</summary>
    public interface Application
    {
        short CurrentProductID { get; set; }

        void SetParamHandler(object parameterHandler);

        short ExecuteSanscript(string script, out string errors);
    }
}
