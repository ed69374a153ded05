// Example host: does the host suite's part for the plug-in and no more. It registers the stand-in
// remote console, signs a stand-in session in, gives the stand-in backend two servers, shows a
// window with a button row and a tab area, and starts the plug-in in it.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Neocron.Pegasus.Net.RemoteConsole;
using NeocronSuite.Contracts;
using NeocronSuite.Core.DiagnosticsManagement;
using NeocronSuite.Core.EnvironmentManagement;
using NeocronSuite.Core.Services;
using NeocronSuite.Plugins.NeocronRemoteConsole;
using uneX.Hurricane;

namespace RemoteConsoleHost
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            // Created first: it registers the pack URIs that the plug-in's icons are loaded from.
            Application application = new Application();

            IoC.Register<INeocronRemoteConsole, RemoteConsole>();
            SessionManager.Instance.SignIn("example-token");
            NeocronBackend.DiagnosticsManagement.ServerConfigurations.Add(new ServerConfiguration
                                                                              {
                                                                                  Name = "Test", Category = "Console", Addresses = new[] { "localhost" },
                                                                                  Credentials = new ServerCredentials { Password = "secret" }, Flags = ServerFlags.IsRemoteConsoleEndpoint
                                                                              });
            NeocronBackend.DiagnosticsManagement.ServerConfigurations.Add(new ServerConfiguration { Name = "Patch", Category = "Update", Addresses = new[] { "localhost" } });

            HostWindow window = new HostWindow();
            NeocronRemoteConsolePlugin plugin = new NeocronRemoteConsolePlugin();
            plugin.CommunicationManager = window;
            plugin.Start();
            application.Run(window);
        }
    }

    /// <summary>
    /// The host's main window: a button row standing for the ribbon's general tab, and a tab per view.
    /// </summary>
    public class HostWindow : Window, IHostCommunicationManager
    {
        private readonly StackPanel _buttons = new StackPanel { Orientation = Orientation.Horizontal };
        private readonly TabControl _views = new TabControl();

        public HostWindow()
        {
            Title = "Remote Console Host";
            DockPanel panel = new DockPanel();
            DockPanel.SetDock(_buttons, Dock.Top);
            panel.Children.Add(_buttons);
            panel.Children.Add(_views);
            Content = panel;
        }

        public object GeneralTab()
        {
            return _buttons;
        }

        public void CreateRibbonButton(object tab, string label, ImageSource icon, Action<object> onClick)
        {
            StackPanel content = new StackPanel { Orientation = Orientation.Horizontal };
            content.Children.Add(new Image { Source = icon, Width = 16, Height = 16 });
            content.Children.Add(new TextBlock { Text = label });
            Button button = new Button { Content = content };
            button.Click += (sender, e) => onClick(sender);
            ((Panel)tab).Children.Add(button);
        }

        public void CreateView(string title, object view, ImageSource icon, string toolTip, bool canClose)
        {
            _views.Items.Add(new TabItem { Header = title, Content = view });
            _views.SelectedIndex = _views.Items.Count - 1;
        }
    }
}
