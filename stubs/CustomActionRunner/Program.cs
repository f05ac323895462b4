// Stands in for msiexec (Windows Installer), the host that calls a managed custom action:
//   mono CustomActionRunner.exe <action assembly> <EntryName> [--deferred] NAME=value ...
// builds the session (properties, or CustomActionData in deferred mode), calls the [CustomAction]
// method and prints the ActionResult, the properties the action set, the log and the messages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Deployment.WindowsInstaller;

namespace CustomActionRunner
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: CustomActionRunner.exe <action assembly> <EntryName> [--deferred] NAME=value ...");
                return 2;
            }
            MethodInfo entry = Assembly.LoadFrom(args[0]).GetTypes()
                .SelectMany(type => type.GetMethods(BindingFlags.Public | BindingFlags.Static))
                .Single(method => method.Name == args[1] && method.IsDefined(typeof(CustomActionAttribute), false));
            Session session = CreateSession(args.Skip(2));

            ActionResult result;
            try
            {
                result = (ActionResult)entry.Invoke(null, new object[] { session });
            }
            catch (TargetInvocationException exception)
            {
                // As the installer does, an exception out of the action counts as a failure.
                session.Log("Exception thrown by custom action: {0}", exception.InnerException);
                result = ActionResult.Failure;
            }

            Console.WriteLine("ActionResult: {0}", result);
            foreach (KeyValuePair<string, string> property in session.SetProperties)
            {
                Console.WriteLine("property set: {0}={1}", property.Key, property.Value);
            }
            foreach (string line in session.LogLines)
            {
                Console.WriteLine("log: {0}", line);
            }
            foreach (KeyValuePair<InstallMessage, Record> message in session.Messages)
            {
                Console.WriteLine("message {0}: {1}", message.Key, message.Value);
            }
            return result == ActionResult.Success ? 0 : 1;
        }

        /// <summary>
        /// NAME=value arguments become the session's properties, or with --deferred its
        /// CustomActionData in a scheduled (deferred) session.
        /// </summary>
        public static Session CreateSession(IEnumerable<string> arguments)
        {
            bool deferred = arguments.Contains("--deferred");
            Dictionary<string, string> values = arguments
                .Where(argument => argument != "--deferred")
                .Select(argument => argument.Split(new[] { '=' }, 2))
                .ToDictionary(pair => pair[0], pair => pair.Length > 1 ? pair[1] : string.Empty);
            return deferred
                ? new Session(new CustomActionData(values), InstallRunMode.Scheduled)
                : new Session(values);
        }
    }
}
