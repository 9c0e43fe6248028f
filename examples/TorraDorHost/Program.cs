/*
 * Loads a class by name from the assembly that defines TorraDor.SQLClient and creates it. It calls
 * Start, runs the operations named on the command line by reflection, printing each result, and
 * calls Stop at the end.
 */
using System;
using System.Linq;
using System.Reflection;

namespace TorraDorHost
{
    /// <summary>
    /// Does a COM host's part for one TorraDor class: creates it, calls Start, each operation with its
    /// arguments, prints what comes back, and calls Stop.
    ///   TorraDorHost CLASS OPERATION [ARGUMENT...] [OPERATION [ARGUMENT...]]...
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: TorraDorHost CLASS OPERATION [ARGUMENT...] [OPERATION [ARGUMENT...]]...");
                return 2;
            }
            // throwOnError is true, so an unknown class name throws here instead of giving null.
            var type = typeof(TorraDor.SQLClient).Assembly.GetType("TorraDor." + args[0], true);
            var instance = Activator.CreateInstance(type);
            try
            {
                type.GetMethod("Start").Invoke(instance, null);
            }
            catch (TargetInvocationException ex)
            {
                Console.Error.WriteLine(ex.InnerException.Message);
                return 1;
            }
            try
            {
                // The index i advances inside the body: each operation takes its name, then one
                // argument per parameter, converted to that parameter's type. With Query(string,
                // int), the arguments Query abc 3 Count run Query with abc and 3, then Count.
                for (int i = 1; i < args.Length;)
                {
                    var method = type.GetMethod(args[i++]);
                    var parameters = method.GetParameters()
                        .Select(p => Convert.ChangeType(args[i++], p.ParameterType))
                        .ToArray();
                    var result = method.Invoke(instance, parameters);
                    Console.WriteLine(method.ReturnType == typeof(void) ? method.Name + ": done" : method.Name + ": " + result);
                }
            }
            catch (TargetInvocationException ex)
            {
                Console.Error.WriteLine(ex.InnerException.Message);
                return 1;
            }
            finally
            {
                // Stop runs even after a failed operation, but not when Start failed, since that
                // case returned before this try.
                type.GetMethod("Stop").Invoke(instance, null);
            }
            return 0;
        }
    }
}
