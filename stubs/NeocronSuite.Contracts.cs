// Stand-in for the host suite's contracts library, which is not in this repository: only the
// members the plug-in uses.
using System;
using System.Windows.Media;
using NeocronSuite.Contracts.Messages;

namespace NeocronSuite.Contracts
{
    public interface INeocronSuitePlugin
    {
        string Name { get; }
        string DisplayName { get; }
        Version Version { get; }
        ImageSource Icon { get; }
        IHostCommunicationManager CommunicationManager { get; set; }
        bool SupressStandardUiCreation { get; set; }
        void Start();
        void Stop();
        void Show();
        void Hide();
        void HandlePluginMessage(INeocronSuitePluginMessage pluginMessage);
        CanHandleRequestResult CanHandleMessage(INeocronSuitePluginMessage pluginMessage);
        void SaveNow();
    }

    /// <summary>
    /// What the host offers a plug-in: its ribbon and its view area.
    /// </summary>
    public interface IHostCommunicationManager
    {
        object GeneralTab();
        void CreateRibbonButton(object tab, string label, ImageSource icon, Action<object> onClick);
        void CreateView(string title, object view, ImageSource icon, string toolTip, bool canClose);
    }

    public class CanHandleRequestResult
    {
    }
}

namespace NeocronSuite.Contracts.Messages
{
    public interface INeocronSuitePluginMessage
    {
    }
}

namespace NeocronSuite.Contracts.Logging
{
    public enum LogLevel
    {
        Error
    }
}
