// Stand-in for the host suite's core library, which is not in this repository: only the members
// the plug-in and its host use. The session and the backend stand for the suite's sign-in service
// and server: the host signs a session in and hands the backend its server configurations.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Xml.Serialization;
using NeocronSuite.Contracts.Logging;
using NeocronSuite.Core.DiagnosticsManagement;
using NeocronSuite.Core.EnvironmentManagement;
using NeocronSuite.Core.EventArgs;

namespace NeocronSuite.Core.Helpers
{
    /// <summary>
    /// Keeps one XML file per settings type in the user's application data folder.
    /// </summary>
    public static class SettingsManager
    {
        private static string PathOf(Type type)
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "NeocronSuite", "Settings");
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, string.Format("{0}.xml", type.FullName));
        }

        public static T GetSettings<T>() where T : new()
        {
            string path = PathOf(typeof(T));
            if (!File.Exists(path))
            {
                return new T();
            }

            using (FileStream stream = File.OpenRead(path))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }

        public static void SaveSettings<T>(T settings)
        {
            using (FileStream stream = File.Create(PathOf(typeof(T))))
            {
                new XmlSerializer(typeof(T)).Serialize(stream, settings);
            }
        }
    }

    public static class ImageSourceHelper
    {
        /// <summary>
        /// Loads a WPF resource of the calling assembly, the path starting at its root.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static BitmapImage GetResourceImage(string path)
        {
            string assembly = Assembly.GetCallingAssembly().GetName().Name;
            return new BitmapImage(new Uri(string.Format("pack://application:,,,/{0};component{1}", assembly, path)));
        }
    }
}

namespace NeocronSuite.Core.EventArgs
{
    public class AppClosingEventArgs : System.EventArgs
    {
    }

    public class LoginHasChangedEventArgs : System.EventArgs
    {
    }

    public class SessionVerifiationEventArgs : System.EventArgs
    {
    }
}

namespace NeocronSuite.Core.EnvironmentManagement
{
    /// <summary>
    /// Stand-in for the suite's sign-in: no CurrentSession until the host signs one in.
    /// </summary>
    public class SessionManager
    {
        public static readonly SessionManager Instance = new SessionManager();

        public UserSession CurrentSession { get; private set; }

        public void SignIn(string token)
        {
            CurrentSession = new UserSession { Token = token };
        }
    }

    public class UserSession
    {
        public string Token { get; set; }
    }
}

namespace NeocronSuite.Core.ViewModels
{
    public abstract class ViewModel<T> : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void Notify(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// A view model that knows the session, works off the UI thread and reports to the log.
    /// </summary>
    public abstract class ManagedViewModel<T> : ViewModel<T>
    {
        private readonly Dispatcher _dispatcher = Dispatcher.CurrentDispatcher;

        public SessionManager Session
        {
            get { return SessionManager.Instance; }
        }

        /// <summary>
        /// Runs the action on a worker thread, then the optional completion on the UI thread.
        /// </summary>
        protected void DoBusyAction(Action action, Action completed, string busyMessage)
        {
            Trace.WriteLine(busyMessage);
            Task.Run(() =>
                         {
                             action();
                             if (completed != null)
                             {
                                 ExecuteInUiThread(completed, DispatcherPriority.Normal);
                             }
                         });
        }

        protected void ExecuteInUiThread(Action action, DispatcherPriority priority)
        {
            _dispatcher.BeginInvoke(action, priority);
        }

        protected void Log(string message, LogLevel level)
        {
            Trace.WriteLine(string.Format("{0}: {1}", level, message));
        }

        protected abstract void ApplicationIsClosing(AppClosingEventArgs appClosingEventArgs);
        protected abstract void LoginHasChanged(LoginHasChangedEventArgs loginHasChangedEventArgs);
        protected abstract void HasVerifiedSession(SessionVerifiationEventArgs sessionVerifiationEvent);
    }
}

namespace NeocronSuite.Core.DiagnosticsManagement
{
    [Flags]
    public enum ServerFlags
    {
        IsRemoteConsoleEndpoint = 1
    }

    public class ServerCredentials
    {
        public string Password { get; set; }
    }

    public class ServerConfiguration
    {
        public string Name { get; set; }
        public string Category { get; set; }
        public string[] Addresses { get; set; }
        public ServerCredentials Credentials { get; set; }
        public ServerFlags Flags { get; set; }
    }

    public class ServerConfigurationListResult : uneX.Hurricane.Communication.RequestResult
    {
        public List<ServerConfiguration> ServerConfigurations { get; set; }
    }
}

namespace NeocronSuite.Core.Services
{
    /// <summary>
    /// Stand-in for the suite's backend server: answers with the configurations the host gave it.
    /// </summary>
    public static class NeocronBackend
    {
        public static class DiagnosticsManagement
        {
            public static readonly List<ServerConfiguration> ServerConfigurations = new List<ServerConfiguration>();

            public static ServerConfigurationListResult GetServerConfigurations(string token)
            {
                return new ServerConfigurationListResult { RequestSucceeded = true, ServerConfigurations = ServerConfigurations };
            }
        }
    }
}
