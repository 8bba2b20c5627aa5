/*
 * Empty bindable base shared by location nodes and both top-level tree nodes.
 */
using Prism.Mvvm;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels.AlertTemplate
{
    public abstract class NodeBaseViewModel : BindableBase
    {
    }
}
