/*
 * Registers a plugin that adds a ribbon button for opening remote console sessions. The
 * constructor loads RconSettings through SettingsManager and sets the name, version and icon
 * before the host calls Start. Start needs CommunicationManager to be assigned by the host. Each
 * button click shows the connection manager as a modal dialog, then opens a console view only when
 * the dialog left a server selected. The plugin instance is handed to both view models, which read
 * and write its Settings, so that settings object is state shared by the dialog and every open
 * console.
 */
using System;
using System.Windows.Media;
using Neocron.Pegasus.Net.RemoteConsole;
using NeocronSuite.Contracts;
using NeocronSuite.Contracts.Messages;
using NeocronSuite.Core.Helpers;
using NeocronSuite.Plugins.NeocronRemoteConsole.Settings;
using NeocronSuite.Plugins.NeocronRemoteConsole.ViewModels;
using NeocronSuite.Plugins.NeocronRemoteConsole.Views;
using uneX.Hurricane;
using uneX.Hurricane.Xaml;

namespace NeocronSuite.Plugins.NeocronRemoteConsole
{
    public class NeocronRemoteConsolePlugin : INeocronSuitePlugin
    {
        public NeocronRemoteConsolePlugin()
        {
            Settings = SettingsManager.GetSettings<RconSettings>();
            Name = "Neocron Remote Console";
            DisplayName = "Neocron Remote Console";
            // Read from the assembly that holds this class, so it reports the plugin's own build
            // version.
            Version = GetType().Assembly.GetName().Version;
            Icon = ImageSourceHelper.GetResourceImage("/Assets/Icons/server_40.png");
            this.SupressStandardUiCreation = true;
        }

        public string Name { get; private set; }
        public string DisplayName { get; private set; }
        public Version Version { get; private set; }
        public ImageSource Icon { get; private set; }
        /// <summary>
        /// Assigned by the host. Start uses it to add the button and open views, so it must be set
        /// before Start runs.
        /// </summary>
        public IHostCommunicationManager CommunicationManager { get; set; }

        public bool SupressStandardUiCreation { get; set; }
        /// <summary>
        /// Shared with both view models: the dialog reads custom servers from it and replaces its
        /// Servers array when saving.
        /// </summary>
        public RconSettings Settings {get; set;}

        public void Start()
        {
            CommunicationManager.CreateRibbonButton(CommunicationManager.GeneralTab() , "Open Remote Console" , ImageSourceHelper.GetResourceImage("/Assets/Icons/rcon.png") ,
                                                    x =>
                                                        {
                                                            ConnectionManagerViewModel cvm = new ConnectionManagerViewModel(this);
                                                            // ShowDialog blocks until the window closes, so the
                                                            // check below sees the selection as Connect or
                                                            // Cancel left it; Cancel sets it to null.
                                                            new ConnectionManagerWindow(){DataContext = cvm}.ShowDialog();

                                                            if (cvm.ServerConfiguration == null)
                                                                return;

                                                            // The console view model starts connecting in its
                                                            // constructor, so the connection attempt begins as
                                                            // soon as this view is built.
                                                            RemoteConsoleView view = new RemoteConsoleView(){DataContext = new RemoteConsoleViewModel (this ,  cvm)};
                                                            // For a configuration named "MAIN (LIVE)" the tab
                                                            // title becomes "Remote Console - MAIN (LIVE)".
                                                            CommunicationManager.CreateView(string.Format("Remote Console - {0}" , cvm.ServerConfiguration.ConfigurationName) , view , Icon , String.Empty , true);
                                                        } );
        }

        public void Stop()
        {
        }

        public void Show()
        {
        }

        public void Hide()
        {
        }

        public void HandlePluginMessage(INeocronSuitePluginMessage pluginMessage)
        {
        }

        public CanHandleRequestResult CanHandleMessage(INeocronSuitePluginMessage pluginMessage)
        {
            return null;
        }

        public void SaveNow()
        {

        }
    }
}
