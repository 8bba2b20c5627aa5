namespace Ascom.Unite.Presentation.SystemSetup.ViewModels
{
    using Ascom.Unite.Presentation.Facades.Models;
    using Prism.Mvvm;

    /// <summary>
    /// One step of the synchronization wizard: the kind it synchronizes and the view it opens.
    /// </summary>
    public class SynchronizationStep : BindableBase
    {
        private bool isCompleted;

        public ModuleSynchronizationKindModel Kind { get; set; }

        public string NavigateUrl { get; set; }

        public bool IsCompleted
        {
            get => isCompleted;
            set => SetProperty(ref isCompleted, value);
        }
    }

    /// <summary>
    /// The divider shown between two steps.
    /// </summary>
    public class DividerSynchronizationStep : SynchronizationStep
    {
        private bool isVisible;

        public bool IsVisible
        {
            get => isVisible;
            set => SetProperty(ref isVisible, value);
        }
    }
}
