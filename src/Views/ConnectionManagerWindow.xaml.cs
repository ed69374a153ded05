/*
 * Code-behind for the connection dialog: it loads its markup and closes the window when the
 * attached button handler fires.
 */
using System.Windows;
using System.Windows.Controls;

namespace NeocronSuite.Plugins.NeocronRemoteConsole.Views
{
    /// <summary>
    /// Interaktionslogik für ConnectionManagerWindow.xaml
    /// </summary>
    public partial class ConnectionManagerWindow
    {
        public ConnectionManagerWindow()
        {
            InitializeComponent();
        }

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
