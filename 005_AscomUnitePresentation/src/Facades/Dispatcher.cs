/*
 * Sends work to the current WPF application's UI dispatcher. BeginInvoke queues the work, and
 * Invoke waits for it to finish. When Application.Current is null, every call does nothing.
 */
using System;
using System.Windows;

namespace Ascom.Unite.Presentation.Facades
{
    public static class Dispatcher
    {
        public static void BeginInvoke(Action action)
        {
            System.Windows.Application.Current?.Dispatcher.BeginInvoke(action);
        }

        public static void BeginInvoke(Delegate d, params object[] args)
        {
            System.Windows.Application.Current?.Dispatcher.BeginInvoke(d, args);
        }

        public static void Invoke(Action action)
        {
            System.Windows.Application.Current?.Dispatcher.Invoke(action);
        }
    }
}
