/*
 * Stand-in for the ERP host program, which does not run on these machines. It does the host's
 * part and no more.
 *   DynamicsHost com TYPE   creates the library's public class TYPE (by its full name), as the
 *                           host's COM call would, then reads calls from standard input, one a
 *                           line: Method|arg|arg…, the arguments of the parameters that are not
 *                           out. It prints the return value and every out or ref value by name.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace DynamicsHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 2 && args[0] == "com")
            {
                Type type = typeof(ZalvoVik.ZalvoVikoducts).Assembly.GetType(args[1], true);
                object target = Activator.CreateInstance(type);
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    if (line.Trim().Length > 0) Call(target, line, Console.Out);
                }
                return 0;
            }

            Console.Error.WriteLine("usage: DynamicsHost com TYPE < calls");
            return 2;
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
