/*
 * Code-behind for the console view: it only loads its markup, and its data comes from the
 * DataContext the plugin sets.
 */
using System.Windows.Controls;
using NeocronSuite.Plugins.NeocronRemoteConsole.ViewModels;

namespace NeocronSuite.Plugins.NeocronRemoteConsole.Views
{
    /// <summary>
    /// Interaktionslogik für RemoteConsoleView.xaml
    /// </summary>
    public partial class RemoteConsoleView
    {

        public RemoteConsoleView()
        {
            InitializeComponent();
        }
    }
}
