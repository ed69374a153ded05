/*
 * Backs the server-picking dialog. It builds the server list from two sources, edits the user's
 * own entries and reports the choice back to the plugin. LoadConfigs merges remote console
 * endpoints fetched from the backend for the current session with the custom entries stored in the
 * plugin's Settings. It runs on construction and on Refresh. Add and Del change Servers and then
 * call Persist, which writes back only the custom entries. Connect and Cancel both clear IsOpen;
 * Cancel also clears ServerConfiguration, which the plugin checks after the dialog returns.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using NeocronSuite.Core.EventArgs;
using NeocronSuite.Core.ViewModels;
using uneX.Hurricane.Extensions;
using NeocronSuite.Core.EnvironmentManagement;
using uneX.Hurricane.Xaml;
using uneX.Hurricane.Communication;
using NeocronSuite.Core.DiagnosticsManagement;
using NeocronSuite.Core.Services;
using NeocronSuite.Core.Helpers;
using NeocronSuite.Plugins.NeocronRemoteConsole.Settings;

namespace NeocronSuite.Plugins.NeocronRemoteConsole.ViewModels
{
    public class ConnectionManagerViewModel : ManagedViewModel<ConnectionManagerViewModel>
    {
        private readonly NeocronRemoteConsolePlugin _neocronRemoteConsolePlugin;
        /// <summary>
        /// Current selection. Del removes it and Cancel nulls it; a null value after the dialog
        /// closes means no console is opened.
        /// </summary>
        private ServerConfiguration _serverConfiguration;
        /// <summary>
        /// These four values are copied into a new custom entry by AddCommand.
        /// </summary>
        private int _port;
        private string _password;
        private string _serverAddress;
        private string _configurationName;
        private ObservableCollection<ServerConfiguration> _servers;
        /// <summary>
        /// Starts true and is cleared by Connect and Cancel; nothing in this class sets it back to
        /// true.
        /// </summary>
        private bool _isOpen;

        public UiCommand ConnectCommand { get; set; }
        public UiCommand CancelCommand { get; set; }
        public UiCommand AddCommand { get; set; }
        public UiCommand DelCommand { get; set; }
        public UiCommand RefreshCommand { get; set; }

        public ObservableCollection<ServerConfiguration> Servers
        {
            get { return _servers; }
            set
            {
                _servers = value;
                Notify("Servers");
            }
        }

        public string ConfigurationName
        {
            get { return _configurationName; }
            set
            {
                _configurationName = value;
                Notify("ConfigurationName");
            }
        }

        public string ServerAddress
        {
            get { return _serverAddress; }
            set
            {
                _serverAddress = value;
                Notify("ServerAddress");
            }
        }

        public string Password
        {
            get { return _password; }
            set
            {
                _password = value;
                Notify("Password");
            }
        }

        public int Port
        {
            get { return _port; }
            set
            {
                _port = value;
                Notify("Port");
            }
        }

        public bool IsOpen
        {
            get { return _isOpen; }
            set { _isOpen = value; Notify("IsOpen"); }
        }

        public ServerConfiguration ServerConfiguration
        {
            get { return _serverConfiguration; }
            set { _serverConfiguration = value;
                Notify("ServerConfiguration");
            }
        }

        public ConnectionManagerViewModel(NeocronRemoteConsolePlugin neocronRemoteConsolePlugin)
        {
            _neocronRemoteConsolePlugin = neocronRemoteConsolePlugin;
            IsOpen = true;
            Servers = new ObservableCollection<ServerConfiguration>();
            // Starting port for new custom entries, the same value LoadConfigs gives every backend
            // entry.
            Port = 12000;
            CancelCommand = new UiCommand();
            CancelCommand.OnExecution += CancelCommand_OnExecution;

            ConnectCommand = new UiCommand();
            ConnectCommand.OnExecution += ConnectCommand_OnExecution;

            AddCommand = new UiCommand();
            AddCommand.OnExecution += AddCommand_OnExecution;

            DelCommand = new UiCommand();
            DelCommand.OnExecution += DelCommand_OnExecution;

            RefreshCommand = new UiCommand();
            RefreshCommand.OnExecution += RefreshCommand_OnExecution;

            // LoadConfigs replaces the whole collection, so the empty one created above is only a
            // placeholder until this call.
            LoadConfigs();
        }

        private void RefreshCommand_OnExecution(object sender, UiCommandEventArgs<object> e)
        {
            LoadConfigs();            
        }

        private void LoadConfigs()
        {
            // A new collection is built and assigned at the end rather than clearing the old one,
            // so bindings get a single Servers change.
            ObservableCollection<ServerConfiguration> configurations = new ObservableCollection<ServerConfiguration>();

            // Without a session, backend entries are skipped and only custom entries are listed.
            if (Session != null && Session.CurrentSession != null)
            {
                ServerConfigurationListResult result = NeocronBackend.DiagnosticsManagement.GetServerConfigurations(Session.CurrentSession.Token);

                // When the request does not succeed, the list ends up with only the custom
                // entries.
                if (result.RequestSucceeded)
                {
                    foreach (NeocronSuite.Core.DiagnosticsManagement.ServerConfiguration serverConfiguration in result.ServerConfigurations)
                    {
                        // Only servers carrying the remote console endpoint flag are listed.
                        if (serverConfiguration.Flags.HasEnumFlag(ServerFlags.IsRemoteConsoleEndpoint))
                        {                            
                            // A server named "main" in category "live" is shown as "MAIN (LIVE)".
                            // IsCustomConnection false keeps it out of what Persist saves.
                            ServerConfiguration c = new ServerConfiguration{IsCustomConnection = false , ConfigurationName = string.Format("{0} ({1})" , serverConfiguration.Name.ToUpper() , serverConfiguration.Category.ToUpper())};
                            
                            if (serverConfiguration.Addresses != null)
                            {
                                // Only the first address is used; an empty address list leaves
                                // ServerAddress null.
                                c.ServerAddress = serverConfiguration.Addresses.FirstOrDefault();
                            }

                            if (serverConfiguration.Credentials != null)
                            {
                                c.Password = serverConfiguration.Credentials.Password;
                            }

                            // Every backend entry gets 12000; no port is read from the backend
                            // record.
                            c.Port = 12000;
                            configurations.Add(c);
                        }
                    }
                }
                
            }

            // Custom entries go after backend ones and are the same instances held in Settings.
            if (_neocronRemoteConsolePlugin.Settings.Servers != null)
            {
                foreach (ServerConfiguration customConfiguration in _neocronRemoteConsolePlugin.Settings.Servers)
                {
                    configurations.Add(customConfiguration);
                }
            }

            Servers = configurations;
        }

        private void CancelCommand_OnExecution(object sender, UiCommandEventArgs<object> e)
        {
            // Null tells the plugin, after ShowDialog returns, that no console should be opened.
            ServerConfiguration = null;
            IsOpen = false;
        }

        private void ConnectCommand_OnExecution(object sender, UiCommandEventArgs<object> e)
        {
            // Keeps ServerConfiguration as selected; the plugin connects to it after the dialog
            // closes.
            IsOpen = false;
        }

        private void DelCommand_OnExecution(object sender, UiCommandEventArgs<object> e)
        {
            if (ServerConfiguration != null)
            {
                // Backend entries can be removed from the list too. Persist ignores them, so they
                // come back on the next load.
                Servers.Remove(ServerConfiguration);
            }

            // Runs even when nothing was selected, rewriting the same custom entries.
            Persist();
        }

        private void Persist()
        {
            // Only custom entries are kept, so backend servers are never written to the settings
            // file.
            _neocronRemoteConsolePlugin.Settings.Servers = Servers.Where(x => x.IsCustomConnection).ToArray();
            SettingsManager.SaveSettings(_neocronRemoteConsolePlugin.Settings);
        }

        private void AddCommand_OnExecution(object sender, UiCommandEventArgs<object> e)
        {
            // The new entry is a snapshot: editing these fields afterwards doesn't change it.
            ServerConfiguration configuration = new ServerConfiguration
                                                    {
                                                        ConfigurationName = ConfigurationName, Password = Password, Port = Port, ServerAddress = ServerAddress, IsCustomConnection = true
                                                    };


            Servers.Add(configuration);

            Persist();
        }

        protected override void ApplicationIsClosing(AppClosingEventArgs appClosingEventArgs)
        {
        }

        protected override void LoginHasChanged(LoginHasChangedEventArgs loginHasChangedEventArgs)
        {
        }

        protected override void HasVerifiedSession(SessionVerifiationEventArgs sessionVerifiationEvent)
        {
        }
    }
}
