// Stands in for Microsoft.Deployment.WindowsInstaller.Session (WiX DTF): the Windows Installer session
// that msiexec hands to a custom action. Properties, CustomActionData, mode, language, log and
// messages are kept in memory; stubs/CustomActionRunner builds the session as msiexec would.
using System.Collections.Generic;
using System.Globalization;

namespace Microsoft.Deployment.WindowsInstaller
{
    public sealed class Session
    {
        private readonly Dictionary<string, string> _properties;
        private readonly InstallRunMode? _mode;

        /// <summary>
        /// An immediate session: the action reads and sets the installer properties.
        /// </summary>
        public Session(IDictionary<string, string> properties)
        {
            _properties = new Dictionary<string, string>(properties);
            CustomActionData = new CustomActionData();
        }

        /// <summary>
        /// A deferred session (mode Scheduled, Rollback or Commit): the action sees no properties,
        /// only the CustomActionData that the installer passed on.
        /// </summary>
        public Session(CustomActionData customActionData, InstallRunMode mode)
        {
            _properties = new Dictionary<string, string>();
            CustomActionData = customActionData;
            _mode = mode;
        }

        public CustomActionData CustomActionData { get; private set; }

        public int Language { get; set; }

        /// <summary>
        /// The properties the action set, in the order it set them.
        /// </summary>
        public List<KeyValuePair<string, string>> SetProperties { get; } = new List<KeyValuePair<string, string>>();

        public List<string> LogLines { get; } = new List<string>();

        public List<KeyValuePair<InstallMessage, Record>> Messages { get; } = new List<KeyValuePair<InstallMessage, Record>>();

        /// <summary>
        /// Like Windows Installer, an unknown property reads as the empty string.
        /// </summary>
        public string this[string property]
        {
            get
            {
                string value;
                return _properties.TryGetValue(property, out value) ? value : string.Empty;
            }
            set
            {
                _properties[property] = value;
                SetProperties.Add(new KeyValuePair<string, string>(property, value));
            }
        }

        public bool GetMode(InstallRunMode mode)
        {
            return _mode == mode;
        }

        public void Log(string msg)
        {
            LogLines.Add(msg);
        }

        public void Log(string format, params object[] args)
        {
            Log(string.Format(CultureInfo.InvariantCulture, format, args));
        }

        /// <summary>
        /// No user interface takes the message here, so nothing answers it.
        /// </summary>
        public MessageResult Message(InstallMessage messageType, Record record)
        {
            Messages.Add(new KeyValuePair<InstallMessage, Record>(messageType, record));
            return MessageResult.None;
        }
    }
}
