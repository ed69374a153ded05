// Stand-in for the Neocron.Pegasus.Net library, which is not in this repository: the remote
// console interface the plug-in uses, its event arguments, and RemoteConsole, a plain stand-in
// for a game server's remote console that the host registers in IoC.
using System;

namespace Neocron.Pegasus.Net.EventArgs
{
    public class RemoteCharacterInfoEventArgs : System.EventArgs
    {
        public string User { get; set; }
        public string Character { get; set; }
        public string WorldIdentifier { get; set; }
        public string EndpointAdress { get; set; }
    }

    public class RemotePrefixedMessageEventArgs : System.EventArgs
    {
        public string Prefix { get; set; }
        public string Message { get; set; }
    }

    public class RemoteMessageEventArgs : System.EventArgs
    {
        public string Message { get; set; }
    }

    public class RemoteConsoleIdentificationEventArgs : System.EventArgs
    {
    }

    public class RemoteChatMessageEventArgs : System.EventArgs
    {
        public string Channel { get; set; }
        public string Character { get; set; }
        public string Message { get; set; }
    }
}

namespace Neocron.Pegasus.Net.RemoteConsole
{
    using Neocron.Pegasus.Net.EventArgs;

    public interface INeocronRemoteConsole
    {
        event EventHandler HasConnected;
        event EventHandler HasDisconnected;
        event EventHandler LoginHasFailed;
        event EventHandler LoginIsSuccessful;
        event EventHandler<RemoteChatMessageEventArgs> ChatMessageHasArrived;
        event EventHandler<RemotePrefixedMessageEventArgs> PrefixedMessageHasArrived;
        event EventHandler<RemoteConsoleIdentificationEventArgs> HasIdentificationReceived;
        event EventHandler<RemoteMessageEventArgs> RemoteConsoleMessageHasArrived;
        event EventHandler<RemoteCharacterInfoEventArgs> CharacterHasLoggedIn;

        bool IsConnected { get; }
        void Connect(string address, int port, string password);
        void SendCommand(string command);
        void SendServerAdminMessage(string message);
        void StartLoggingChat();
    }

    /// <summary>
    /// Stand-in for a game server's remote console: it opens no connection. An empty password
    /// fails the login; a command sent while connected comes back as a console message, and an
    /// admin message comes back as chat once chat logging was started.
    /// </summary>
    public class RemoteConsole : INeocronRemoteConsole
    {
        private bool _isLoggingChat;

        public event EventHandler HasConnected;
        public event EventHandler HasDisconnected;
        public event EventHandler LoginHasFailed;
        public event EventHandler LoginIsSuccessful;
        public event EventHandler<RemoteChatMessageEventArgs> ChatMessageHasArrived;
        public event EventHandler<RemotePrefixedMessageEventArgs> PrefixedMessageHasArrived;
        public event EventHandler<RemoteConsoleIdentificationEventArgs> HasIdentificationReceived;
        public event EventHandler<RemoteMessageEventArgs> RemoteConsoleMessageHasArrived;
        public event EventHandler<RemoteCharacterInfoEventArgs> CharacterHasLoggedIn;

        public bool IsConnected { get; private set; }

        public void Connect(string address, int port, string password)
        {
            if (string.IsNullOrEmpty(password))
            {
                Raise(LoginHasFailed, System.EventArgs.Empty);
                return;
            }

            IsConnected = true;
            Raise(HasConnected, System.EventArgs.Empty);
            Raise(LoginIsSuccessful, System.EventArgs.Empty);
        }

        public void SendCommand(string command)
        {
            if (IsConnected)
            {
                Raise(RemoteConsoleMessageHasArrived, new RemoteMessageEventArgs { Message = command });
            }
        }

        public void SendServerAdminMessage(string message)
        {
            if (_isLoggingChat)
            {
                Raise(ChatMessageHasArrived, new RemoteChatMessageEventArgs { Message = message });
            }
        }

        public void StartLoggingChat()
        {
            _isLoggingChat = true;
        }

        private void Raise(EventHandler handler, System.EventArgs e)
        {
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void Raise<T>(EventHandler<T> handler, T e)
        {
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
