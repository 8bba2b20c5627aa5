/*
 * Carries the text that a view shows in a message box.
 */
using System;

namespace Ascom.Unite.Installer.Unite.Presentation.Client.ViewModels
{
    public class MessageBoxDisplayEventArgs : EventArgs
    {
        public string Title { get; set; }
    }
}
