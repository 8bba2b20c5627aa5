/*
 * Exports an empty Prism bindable view model through MEF, where importing parts receive it.
 */
using System.ComponentModel.Composition;
using Prism.Mvvm;

namespace Ascom.Unite.Presentation.Users.ViewModels
{
    /// <summary>
    /// The Shared creation policy makes the container give every importer the same instance.
    /// </summary>
    [Export]
    [PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.Shared)]
    public class UserShellViewModel : BindableBase
    {
        public UserShellViewModel()
        {
        }
    }
}
