/*
 * Drives one open console session and holds the types it displays. RemoteConsoleViewModel gets a
 * remote console client from IoC and subscribes to its connection, login and message events. It
 * then connects, as a busy action, to the server chosen in the connection dialog. Incoming
 * messages become RemoteConsoleEntry items: console, prefixed and login notices go to Entries and
 * chat goes to ChatEntries, each added through ExecuteInUiThread. The fixed-command buttons do
 * nothing while disconnected. ServerConfiguration is the server record listed and chosen by
 * ConnectionManagerViewModel.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Threading;
using Neocron.Pegasus.Net.EventArgs;
using Neocron.Pegasus.Net.RemoteConsole;
using NeocronSuite.Contracts.Logging;
using NeocronSuite.Core.EventArgs;
using NeocronSuite.Core.ViewModels;
using uneX.Hurricane.Xaml;
using uneX.Hurricane;

namespace NeocronSuite.Plugins.NeocronRemoteConsole.ViewModels
{
    public class RemoteConsoleViewModel : ManagedViewModel<RemoteConsoleViewModel>
    {
        private readonly NeocronRemoteConsolePlugin _neocronRemoteConsolePlugin;
        private readonly ConnectionManagerViewModel _connectionManagerViewModel;
        /// <summary>
        /// Client resolved from IoC in the constructor; every command and event handler goes
        /// through it.
        /// </summary>
        private readonly INeocronRemoteConsole _remoteConsole;
        /// <summary>
        /// Starts false. It is set true on connect, on successful login or after Connect returns,
        /// and false on disconnect or failed login.
        /// </summary>
        private bool _isEnabled;
        private string _message;
        private ObservableCollection<RemoteConsoleEntry> _entries;
        private ObservableCollection<RemoteConsoleEntry> _chatEntries;
        private string _chatMessage;

        public UiCommand SendMessage { get; set; }
        public UiCommand SendChatMessage { get; set; }
        public UiCommand ListServersCommand { get; set; }
        public UiCommand ListClientsCommand { get; set; }
        public UiCommand ListWorldsCommand { get; set; }
        public UiCommand CancelShutdownCommand { get; set; }
        public UiCommand ShowStatsCommand { get; set; }
        public UiCommand ToggleDebugCommand { get; set; }
        /// <summary>
        /// Local record of the last toggle. It starts false and is never read back from the server.
        /// </summary>
        public bool _debugModeEnabled;

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                _isEnabled = value;
                Notify("IsEnabled");
            }
        }

        public string Message
        {
            get { return _message; }
            set
            {
                _message = value;
                Notify("Message");
            }
        }

        public string ChatMessage
        {
            get { return _chatMessage; }
            set
            {
                _chatMessage = value;
                Notify("ChatMessage");
            }
        }

        public ObservableCollection<RemoteConsoleEntry> Entries
        {
            get { return _entries; }
            set
            {
                _entries = value;
                Notify("Entries");
            }
        }

        public ObservableCollection<RemoteConsoleEntry> ChatEntries
        {
            get { return _chatEntries; }
            set
            {
                _chatEntries = value;
                Notify("ChatEntries");
            }
        }

        public RemoteConsoleViewModel(NeocronRemoteConsolePlugin neocronRemoteConsolePlugin, ConnectionManagerViewModel connectionManagerViewModel)
        {
            _neocronRemoteConsolePlugin = neocronRemoteConsolePlugin;
            _connectionManagerViewModel = connectionManagerViewModel;
            SendMessage = new UiCommand();
            SendMessage.OnExecution += SendMessage_OnExecution;

            SendChatMessage = new UiCommand();
            SendChatMessage.OnExecution += SendChatMessage_OnExecution;

            Entries = new ObservableCollection<RemoteConsoleEntry>();
            ChatEntries = new ObservableCollection<RemoteConsoleEntry>();
            // Handlers are attached before Connect runs below, so events raised during connecting
            // reach them.
            _remoteConsole = IoC.Get<INeocronRemoteConsole>(false);
            _remoteConsole.HasConnected += _remoteConsole_HasConnected;
            _remoteConsole.HasDisconnected += _remoteConsole_HasDisconnected;
            _remoteConsole.ChatMessageHasArrived += _remoteConsole_ChatMessageHasArrived;
            _remoteConsole.PrefixedMessageHasArrived += _remoteConsole_PrefixedMessageHasArrived;
            _remoteConsole.HasIdentificationReceived += _remoteConsole_HasIdentificationReceived;
            _remoteConsole.LoginHasFailed += _remoteConsole_LoginHasFailed;
            _remoteConsole.LoginIsSuccessful += _remoteConsole_LoginIsSuccessful;

            _remoteConsole.RemoteConsoleMessageHasArrived += _remoteConsole_RemoteConsoleMessageHasArrived;
            _remoteConsole.CharacterHasLoggedIn += _remoteConsole_CharacterHasLoggedIn;

            ListServersCommand = new UiCommand();
            ListServersCommand.OnExecution += ListServersCommand_OnExecution;

            ListClientsCommand = new UiCommand();
            ListClientsCommand.OnExecution += ListClientsCommand_OnExecution;

            ListWorldsCommand = new UiCommand();
            ListWorldsCommand.OnExecution += ListWorldsCommand_OnExecution;

            CancelShutdownCommand = new UiCommand();
            CancelShutdownCommand.OnExecution += CancelShutdownCommand_OnExecution;

            ShowStatsCommand = new UiCommand();
            ShowStatsCommand.OnExecution += ShowStatsCommand_OnExecution;

            ToggleDebugCommand = new UiCommand();
            ToggleDebugCommand.OnExecution += ToggleDebugCommand_OnExecution;

            // The selected object is captured here, and Connect uses the values it holds when the
            // busy action runs.
            ServerConfiguration serverConfiguration = connectionManagerViewModel.ServerConfiguration;
            IsEnabled = false;
            // The busy message carries the configuration name, for example "Connecting to 'MAIN
            // (LIVE)' ...".
            DoBusyAction(() =>
                             {
                                 try
                                     {
                                         _remoteConsole.Connect(serverConfiguration.ServerAddress , serverConfiguration.Port , serverConfiguration.Password);
                                         // Reached only when Connect returns without throwing. The
                                         // flag is set through the UI thread.
                                         ExecuteInUiThread(() =>
                                                               {
                                                                   IsEnabled = true;
                                                               }, DispatcherPriority.Background);
                                     }
                                 catch (Exception e)
                                     {
                                         // The full exception text is logged. IsEnabled stays
                                         // false because only the success path sets it.
                                         Log(string.Format("Error creating a connection. {0}" , e) , LogLevel.Error);
                                        
                                     }
                             } , null , "Connecting to '" + serverConfiguration.ConfigurationName + "' ...");


        }

        private void ToggleDebugCommand_OnExecution(object sender, UiCommandEventArgs<object> e)
        {
            // Each fixed command in this class returns without sending when the client isn't
            // connected.
            if (_remoteConsole.IsConnected == false) return;


            // The first toggle sends "-setlogvalue 3", the next "-setlogvalue 0", and so on,
            // alternating by the local flag flipped below.
            _remoteConsole.SendCommand(_debugModeEnabled == false ? "-setlogvalue 3" : "-setlogvalue 0");
            _debugModeEnabled = !_debugModeEnabled;
        }

        private void _remoteConsole_CharacterHasLoggedIn(object sender, RemoteCharacterInfoEventArgs e)
        {
            ExecuteInUiThread(() =>
                                  {
                                      // Produces a line like "LOGIN: <user> has logged in
                                      // <character> on world <id> from endpoint <address>", with
                                      // no timestamp or sender.
                                      Entries.Add(new RemoteConsoleEntry{Message = string.Format("LOGIN: {0} has logged in {1} on world {2} from endpoint {3}" , e.User , e.Character , e.WorldIdentifier , e.EndpointAdress)});
                                  } , DispatcherPriority.Background);
        }

        private void ShowStatsCommand_OnExecution(object sender, UiCommandEventArgs<object> e)
        {
            if (_remoteConsole.IsConnected == false) return;
            
            _remoteConsole.SendCommand("-showstats");
        }

        private void CancelShutdownCommand_OnExecution(object sender, UiCommandEventArgs<object> e)
        {
            if (_remoteConsole.IsConnected == false) return;

            _remoteConsole.SendCommand("-open");
        }

        private void ListWorldsCommand_OnExecution(object sender, UiCommandEventArgs<object> e)
        {
            if (_remoteConsole.IsConnected == false) return;

            // The command spellings differ in letter case between these buttons and are sent
            // exactly as written.
            _remoteConsole.SendCommand( "-Listworlds");
        }

        private void ListClientsCommand_OnExecution(object sender, UiCommandEventArgs<object> e)
        {
            if (_remoteConsole.IsConnected == false) return;

            _remoteConsole.SendCommand("-ListClients");
        }

        private void ListServersCommand_OnExecution(object sender, UiCommandEventArgs<object> e)
        {
            if (_remoteConsole.IsConnected == false) return;

            _remoteConsole.SendCommand("-Listservers");
        }

        private void _remoteConsole_PrefixedMessageHasArrived(object sender, RemotePrefixedMessageEventArgs e)
        {
            ExecuteInUiThread(() =>
                                  {
                                      Entries.Add(new RemoteConsoleEntry
                                      {
                                          Message = e.Message,
                                          Sender = e.Prefix,
                                          TimeStamp = DateTime.Now.ToString()
                                      });
                                  } , DispatcherPriority.Background);
        }

        private void SendChatMessage_OnExecution(object sender, UiCommandEventArgs<object> e)
        {
            _remoteConsole.SendServerAdminMessage(ChatMessage);
            // Cleared only after the call returns, so an exception leaves the typed text in place.
            ChatMessage = string.Empty;
        }

        private void SendMessage_OnExecution(object sender, UiCommandEventArgs<object> e)
        {
            // The dash prefix is added here, so typing "showstats" sends "-showstats".
            _remoteConsole.SendCommand("-" + Message);
            Message = String.Empty;
        }

        private void _remoteConsole_RemoteConsoleMessageHasArrived(object sender, RemoteMessageEventArgs e)
        {
            ExecuteInUiThread(() =>
            {
                Entries.Add(new RemoteConsoleEntry
                {
                    Message = e.Message.Replace("\0", string.Empty),
                    TimeStamp = DateTime.Now.ToString()
                });
            }, DispatcherPriority.Background);
        }

        private void _remoteConsole_LoginIsSuccessful(object sender, System.EventArgs e)
        {
            IsEnabled = true;
            // Chat logging starts only after a successful login, so ChatEntries stays empty until
            // then.
            _remoteConsole.StartLoggingChat();
        }

        private void _remoteConsole_LoginHasFailed(object sender, System.EventArgs e)
        {
            // A failed login only turns IsEnabled off; the client is not disconnected here.
            IsEnabled = false;
        }

        private void _remoteConsole_HasIdentificationReceived(object sender, RemoteConsoleIdentificationEventArgs e)
        {
        }

        private void _remoteConsole_ChatMessageHasArrived(object sender, RemoteChatMessageEventArgs e)
        {
            ExecuteInUiThread(() =>
            {
                ChatEntries.Add(new RemoteConsoleEntry
                {
                    Message = e.Message,
                    Sender = e.Character,
                    Channel = e.Channel,
                    TimeStamp = DateTime.Now.ToString(CultureInfo.InvariantCulture),
                });
            }, DispatcherPriority.Background);
        }

        private void _remoteConsole_HasDisconnected(object sender, System.EventArgs e)
        {
            // Set directly on the event's thread, unlike entry additions, which go through
            // ExecuteInUiThread.
            IsEnabled = false;
        }

        private void _remoteConsole_HasConnected(object sender, System.EventArgs e)
        {
            IsEnabled = true;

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

    /// <summary>
    /// One line in the console or chat list; each property raises a change notification under its
    /// own name. Sender and Channel stay null for entry kinds that don't set them.
    /// </summary>
    public class RemoteConsoleEntry : ViewModel<RemoteConsoleEntry>
    {
        public RemoteConsoleEntry()
        {
        }

        private string _timeStamp;
        private string _message;
        private string _sender;
        private string _channel;

        public string TimeStamp
        {
            get { return _timeStamp; }
            set
            {
                _timeStamp = value;
                Notify("TimeStamp");
            }
        }

        public string Message
        {
            get { return _message; }
            set
            {
                _message = value;
                Notify("Message");
            }
        }

        public string Sender
        {
            get { return _sender; }
            set
            {
                _sender = value;
                Notify("Sender");
            }
        }

        public string Channel
        {
            get { return _channel; }
            set
            {
                _channel = value;
                Notify("Channel");
            }
        }
        
    }

    /// <summary>
    /// One connectable server. It is listed by the connection dialog, stored in RconSettings when
    /// IsCustomConnection is true, and read by RemoteConsoleViewModel to connect.
    /// </summary>
    public class ServerConfiguration : ViewModel<ServerConfiguration>
    {
        private string _configurationName;
        private string _serverAddress;
        private int _port;
        private string _password;
        private bool _isCustomConnection;

        public string ConfigurationName
        {
            get { return _configurationName; }
            set { _configurationName = value;
                Notify("ConfigurationName");
            }
        }

        public string ServerAddress
        {
            get { return _serverAddress; }
            set { _serverAddress = value;
                Notify("ServerAddress");
            }
        }

        public int Port
        {
            get { return _port; }
            set { _port = value;
                Notify("Port");
            }
        }

        public string Password
        {
            get { return _password; }
            set { _password = value;
                Notify("Password");
            }
        }

        public bool IsCustomConnection
        {
            get { return _isCustomConnection; }
            // True only for entries the user added. Persist saves only these, and backend entries
            // get false.
            set { _isCustomConnection = value; 
                Notify("IsCustomConnection");
            }
        }
    }

}
