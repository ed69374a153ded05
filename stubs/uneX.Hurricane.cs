// Stand-in for the uneX.Hurricane framework library, which is not in this repository: only the
// members the plug-in and its host use.
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace uneX.Hurricane
{
    /// <summary>
    /// A small container: the host registers an implementation for each type the plug-in asks for.
    /// </summary>
    public static class IoC
    {
        private static readonly Dictionary<Type, Type> Registrations = new Dictionary<Type, Type>();
        private static readonly Dictionary<Type, object> Shared = new Dictionary<Type, object>();

        public static void Register<TService, TImplementation>() where TImplementation : TService, new()
        {
            Registrations[typeof(TService)] = typeof(TImplementation);
        }

        /// <summary>
        /// With shared set, every call returns the same instance; otherwise each call gets a new one.
        /// </summary>
        public static T Get<T>(bool shared)
        {
            if (!shared)
            {
                return (T)Activator.CreateInstance(Registrations[typeof(T)]);
            }

            object instance;
            if (!Shared.TryGetValue(typeof(T), out instance))
            {
                instance = Activator.CreateInstance(Registrations[typeof(T)]);
                Shared[typeof(T)] = instance;
            }
            return (T)instance;
        }
    }
}

namespace uneX.Hurricane.Communication
{
    /// <summary>
    /// Base of every backend answer.
    /// </summary>
    public class RequestResult
    {
        public bool RequestSucceeded { get; set; }
    }
}

namespace uneX.Hurricane.Xaml
{
    /// <summary>
    /// A command for bindings that hands its execution to the OnExecution handlers.
    /// </summary>
    public class UiCommand : ICommand
    {
        public event EventHandler<UiCommandEventArgs<object>> OnExecution;

        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            EventHandler<UiCommandEventArgs<object>> handler = OnExecution;
            if (handler != null)
            {
                handler(this, new UiCommandEventArgs<object>());
            }
        }
    }

    public class UiCommandEventArgs<T> : EventArgs
    {
    }
}

namespace uneX.Hurricane.Extensions
{
    public static class EnumExtensions
    {
        public static bool HasEnumFlag(this Enum value, Enum flag)
        {
            return value.HasFlag(flag);
        }
    }
}
