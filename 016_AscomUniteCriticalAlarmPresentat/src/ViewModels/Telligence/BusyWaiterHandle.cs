/*
 * Publishes IntegrationIsBusyNamedEvent with IsBusy true when a handle is created and with IsBusy
 * false when it is disposed, both under the same name, so a using block marks a named busy span.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using Ascom.Unite.Presentation.Events;
using Prism.Events;


namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels.Telligence
{
    internal class BusyWaiterHandle:IDisposable
    {
        public BusyWaiterHandle(IEventAggregator eventAggregator,string source)
        {
            this.eventAggregator= eventAggregator;
            this.source= source;
            eventAggregator.GetEvent<IntegrationIsBusyNamedEvent>().Publish(new IntegrationIsBusyNamedEventArgs() { Name = source, IsBusy = true });

        }

        private readonly String source;
        private readonly IEventAggregator eventAggregator;
        /// <summary>
        /// Each call publishes again; nothing records that the handle was already disposed.
        /// </summary>
        public void Dispose()
        {
            eventAggregator.GetEvent<IntegrationIsBusyNamedEvent>().Publish(new IntegrationIsBusyNamedEventArgs() { Name = source, IsBusy = false });

        }
    }

    internal static class BusyWaiterHandleHelper
    {
        public static IDisposable CreateBusyHandle(this IEventAggregator eventAggregator, String source)
        {
            return new BusyWaiterHandle(eventAggregator,source);
        }

        public static IDisposable CreateBusyHandle(this IEventAggregator eventAggregator, [CallerFilePath] string filePath="",[CallerMemberName] string memberName = "",
    [CallerLineNumber] int lineNumber = 0)
        {
            // Backslashes are turned into slashes so the file name is cut out correctly whichever
            // separator the path uses.
            var name=Path.GetFileNameWithoutExtension(filePath.Replace('\\','/'));
            var src = $"[{name}.{memberName.TrimStart('.')}, {lineNumber}]";
            return  new BusyWaiterHandle(eventAggregator, src);
        }
    }
}
