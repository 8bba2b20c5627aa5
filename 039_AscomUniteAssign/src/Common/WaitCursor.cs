/*
 * Disposable scope that sets the mouse override cursor to the wait cursor and marks the busy
 * waiter busy for the calling member, restoring both on dispose.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Ascom.Unite.Presentation.ViewModels;


namespace Ascom.Unite.Assign.Common
{
    /// <summary>
    /// Shows the wait cursor, and marks the busy waiter busy for the source, until disposed.
    /// </summary>
    public sealed class WaitCursor : IDisposable
    {
        private readonly BusyWaiter busyWaiter;
        private readonly string source;
        private readonly Cursor previousCursor;

        public WaitCursor(BusyWaiter busyWaiter = null, [CallerMemberName] string source = null)
        {
            this.busyWaiter = busyWaiter;
            this.source = source;
            // Saving the previous override lets nested scopes restore in reverse order, leaving
            // whatever was set before the outermost scope.
            previousCursor = Mouse.OverrideCursor;
            Mouse.OverrideCursor = Cursors.Wait;
            busyWaiter?.SetBusyState(source);
        }

        public void Dispose()
        {
            busyWaiter?.SetBusyState(source, false);
            Mouse.OverrideCursor = previousCursor;
        }
    }
}
