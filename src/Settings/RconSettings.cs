/*
 * Holds the user-added server entries saved between plugin sessions.
 */
using NeocronSuite.Plugins.NeocronRemoteConsole.ViewModels;

namespace NeocronSuite.Plugins.NeocronRemoteConsole.Settings
{
    public class RconSettings
    {
        public ServerConfiguration[] Servers;
    }
}
