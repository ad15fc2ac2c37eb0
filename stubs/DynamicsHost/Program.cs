/*
 * Stand-in for the ERP host program, which does not run on these machines. It does the host's
 * part and no more.
 *   DynamicsHost com TYPE   creates the library's public class TYPE (by its full name), as the
 *                           host's COM call would, then reads calls from standard input, one a
 *                           line: Method|arg|arg…, the arguments of the parameters that are not
 *                           out. It prints the return value and every out or ref value by name.
 *   DynamicsHost addin DLL  loads the add-in assembly as the host loads its add-ins folder, creates
 *                           each IDexterityAddIn in it and initializes it, then reads lines
 *                           Function|field=value|…: it raises that host function with those
 *                           fields, as the host would, and prints every field afterwards. The
 *                           line LocalPackageImported clicks that button.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Dexterity.Applications;
using Microsoft.Dexterity.Bridge;

namespace DynamicsHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string line;
            if (args.Length == 2 && args[0] == "com")
            {
                Type type = typeof(ZalvoVik.ZalvoVikoducts).Assembly.GetType(args[1], true);
                object target = Activator.CreateInstance(type);
                while ((line = Console.ReadLine()) != null)
                {
                    if (line.Trim().Length > 0) Call(target, line, Console.Out);
                }
                return 0;
            }

            if (args.Length == 2 && args[0] == "addin")
            {
                LoadAddIns(args[1]);
                while ((line = Console.ReadLine()) != null)
                {
                    if (line.Trim().Length > 0) Raise(line, Console.Out);
                }
                return 0;
            }

            Console.Error.WriteLine("usage: DynamicsHost com TYPE < calls | DynamicsHost addin DLL < functions");
            return 2;
        }

        /// <summary>
        /// Creates and initializes each add-in of the assembly.
        /// </summary>
        public static void LoadAddIns(string path)
        {
            foreach (Type type in Assembly.LoadFrom(path).GetTypes().Where(t => typeof(IDexterityAddIn).IsAssignableFrom(t) && !t.IsAbstract))
            {
                ((IDexterityAddIn)Activator.CreateInstance(type)).Initialize();
            }
        }

        /// <summary>
        /// Raises Function|field=value|… and prints every field of its InvokeEventArgs afterwards.
        /// </summary>
        public static void Raise(string line, TextWriter output)
        {
            output.WriteLine("> " + line.Split('|')[0]);
            try
            {
                object e = Raise(line);
                if (e == null) return;
                foreach (FieldInfo field in e.GetType().GetFields().OrderBy(f => f.Name == "result" ? int.MaxValue : int.Parse(new string(f.Name.Where(char.IsDigit).ToArray()))))
                {
                    output.WriteLine(field.Name + "=" + Format(field.GetValue(e)));
                }
            }
            catch (Exception ex)
            {
                output.WriteLine("exception: " + (ex is TargetInvocationException ? ex.InnerException : ex));
            }
        }

        /// <summary>
        /// Raises Function|field=value|… and gives its InvokeEventArgs back; null for a click.
        /// </summary>
        public static object Raise(string line)
        {
            string[] parts = line.Split('|');
            if (parts[0] == "LocalPackageImported")
            {
                MenusForVisualStudioTools.Forms.VstmCommandForm.CustomizationMaintenanceFix.LocalPackageImported.Click();
                return null;
            }

            FieldInfo functionField = typeof(MenusForVisualStudioTools.Functions).GetField(parts[0])
                ?? typeof(MenusForVisualStudioTools.Forms.VstmRegistration.Functions).GetField(parts[0]);
            object function = functionField == null ? null : functionField.GetValue(null);
            MethodInfo raise = function == null ? null : function.GetType().GetMethod("Raise");
            if (raise == null) throw new ArgumentException("no host function " + parts[0] + " to raise");

            // Host strings are never null: every field starts empty, as the host's do.
            object e = Activator.CreateInstance(raise.GetParameters()[0].ParameterType);
            foreach (FieldInfo field in e.GetType().GetFields().Where(f => f.FieldType == typeof(string)))
            {
                field.SetValue(e, string.Empty);
            }
            foreach (string pair in parts.Skip(1))
            {
                int split = pair.IndexOf('=');
                FieldInfo field = e.GetType().GetField(pair.Substring(0, split));
                if (field == null) throw new ArgumentException("no field " + pair.Substring(0, split) + " in " + parts[0]);
                field.SetValue(e, Convert(pair.Substring(split + 1), field.FieldType));
            }
            return raise.Invoke(function, new[] { e });
        }

        /// <summary>
        /// Calls Method|arg|arg… on the object and prints what comes back.
        /// </summary>
        public static void Call(object target, string line, TextWriter output)
        {
            string[] parts = line.Split('|');
            string[] values = parts.Skip(1).ToArray();
            output.WriteLine("> " + parts[0]);
            MethodInfo method = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
                .FirstOrDefault(m => m.Name == parts[0] && m.GetParameters().Count(p => !p.IsOut) == values.Length);
            if (method == null)
            {
                output.WriteLine("error: no method " + parts[0] + " taking " + values.Length + " arguments");
                return;
            }

            ParameterInfo[] parameters = method.GetParameters();
            object[] arguments = new object[parameters.Length];
            try
            {
                int next = 0;
                for (int i = 0; i < parameters.Length; i++)
                {
                    if (!parameters[i].IsOut) arguments[i] = Convert(values[next++], parameters[i].ParameterType);
                }
                object result = method.Invoke(method.IsStatic ? null : target, arguments);
                if (method.ReturnType != typeof(void)) output.WriteLine("return=" + Format(result));
                for (int i = 0; i < parameters.Length; i++)
                {
                    if (parameters[i].ParameterType.IsByRef) output.WriteLine(parameters[i].Name + "=" + Format(arguments[i]));
                }
            }
            catch (Exception ex)
            {
                output.WriteLine("exception: " + (ex is TargetInvocationException ? ex.InnerException : ex));
            }
        }

        /// <summary>
        /// Converts text to a parameter's type, as the host hands a value across.
        /// </summary>
        public static object Convert(string value, Type type)
        {
            if (type.IsByRef) type = type.GetElementType();
            if (type.IsEnum) return Enum.Parse(type, value);
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        public static string Format(object value)
        {
            return System.Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
