// Test doubles of the program's environment that the application-services and remote-interface tests share.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading;
using System.Windows.Threading;
using Norlebex.ModelFramework.Infrastructure;

namespace PhonemeTest.TestSupport
{
    public sealed partial class Folders : Norlebex.PhonemeTest.ApplicationServices.Infrastructure.IEnvironment, Norlebex.PhonemeTest.Domain.Infrastructure.IEnvironment
    {
        /// <summary>
        /// A new Guid in "N" format gives every instance its own temporary root, so separate hosts
        /// never share folders.
        /// </summary>
        public readonly string Root = Path.Combine(Path.GetTempPath(), "ppt-" + Guid.NewGuid().ToString("N"));

        public Folders()
        {
            // Only these five folders are created; the analytics folder under Root is not.
            foreach (var folder in new[] { ExportFolder, ConfigFolder, DataFolder, LoggingFolder, SettingsFolder }) Directory.CreateDirectory(folder);
        }

        public string AppName { get { return "PhonemeTest"; } }
        public string AppVersion { get { return "1.0.0.0"; } }
        public string ExportFolder { get { return Path.Combine(Root, "Export"); } }
        public string ConfigFolder { get { return Path.Combine(Root, "Config"); } }
        public string DataFolder { get { return Path.Combine(Root, "Data"); } }
        public string TestConfigFileName { get { return "TestConfiguration.config"; } }
        public string PatientsDataFileName { get { return "Patients.sdf"; } }
        // As in the program, the sound files lie in the program's folder (PhonemeTest.Infrastructure's shipped Soundfiles\).
        public string SoundFilesDirectory { get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Soundfiles"); } }
        public string AnalyticsDataFolder { get { return Path.Combine(Root, "Analytics"); } }
        public bool IsInternalInstallation { get { return false; } }
        public string LoggingFolder { get { return Path.Combine(Root, "Log"); } }
        public string SettingsFolder { get { return Path.Combine(Root, "Settings"); } }
    }

    // The synchronization context of a WPF thread (Mono's WindowsBase lacks DispatcherSynchronizationContext).
    sealed class DispatcherContext : SynchronizationContext
    {
        /// <summary>
        /// The dispatcher is captured from the thread that builds the context, so posted work runs
        /// on that thread's dispatcher queue, and only while that queue is being processed.
        /// </summary>
        readonly Dispatcher _dispatcher = Dispatcher.CurrentDispatcher;
        /// <summary>
        /// Only Post is overridden; Send keeps the base behavior and runs the callback on the
        /// calling thread.
        /// </summary>
        public override void Post(SendOrPostCallback d, object state) { _dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => d(state))); }
    }

    /// <summary>
    /// Every log call is accepted and discarded.
    /// </summary>
    sealed class BackgroundLog : Norlebex.Core.Presentation.Threading.IBackgroundTasksLogService
    {
        public void DebugFormat(string format, params object[] args) { }
        public void Debug(object message) { }
        public void Error(object message, Exception t) { }
    }

    /// <summary>
    /// Fixed application identification: version 1.0, family code 1.
    /// </summary>
    sealed class App : IAppIdentification
    {
        public Version AppVersion { get { return new Version(1, 0); } }
        public byte AppFamilyCode { get { return 1; } }
        public string AppFamilyName { get { return "PhonemeTest"; } }
    }

    // An interface implemented by recording its calls: property setters store, getters read back
    // (default when never set), other calls return the value stored under the method's name, else
    // the default value. It casts to any interface.
    public sealed class Calls<T> : RealProxy, System.Runtime.Remoting.IRemotingTypeInfo
    {
        public string TypeName { get; set; }
        /// <summary>
        /// Returning true for any interface lets the proxy be cast to interfaces other than T, as
        /// when a Calls&lt;IDetectionWorkflowEngine&gt; object is registered as an IWorkflow; calls
        /// made through that interface reach Invoke as well.
        /// </summary>
        public bool CanCastTo(Type fromType, object o) { return fromType.IsInterface; }

        /// <summary>
        /// Locked on every add because calls can arrive from several threads.
        /// </summary>
        public readonly List<IMethodCallMessage> Made = new List<IMethodCallMessage>();
        public readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        public Calls() : base(typeof(T)) { }

        public T Object { get { return (T)GetTransparentProxy(); } }

        /// <summary>
        /// Returns the arguments of each recorded call to the named method, in call order.
        /// </summary>
        public IEnumerable<object[]> Of(string method) { return Made.Where(m => m.MethodName == method).Select(m => m.Args); }

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            lock (Made) Made.Add(call);
            var method = (MethodInfo)call.MethodBase;
            object result = null;
            // A setter stores its value under the property name without the prefix, so
            // Values["SequenceInfo"] answers the get_SequenceInfo getter; other methods are looked
            // up under their full name.
            if (call.MethodName.StartsWith("set_")) Values[call.MethodName.Substring(4)] = call.Args[0];
            else if (call.MethodName.StartsWith("get_") && Values.TryGetValue(call.MethodName.Substring(4), out result)) { }
            else if (Values.TryGetValue(call.MethodName, out result)) { }
            else if (method.ReturnType.IsValueType && method.ReturnType != typeof(void)) result = Activator.CreateInstance(method.ReturnType);
            // A setter or an unmatched reference-type call returns null; no out arguments are set.
            return new ReturnMessage(result, null, 0, null, call);
        }
    }
}
