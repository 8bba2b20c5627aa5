using System;
using System.Windows;
using Ascom.Unite.Presentation.ViewModels;
using Ascom.Unite.Presentation.Views;
using Prism.Events;

namespace Ascom.Unite.Assign.OldAssignInterface
{
    /// <summary>
    /// Shell of the older assign interface, used for units that are not role based; its regions
    /// are filled by the modules the <see cref="OldAssignBootStrapper"/> composes. It shows the
    /// information and confirmation dialogs the older screens publish, as the admin app's shell does.
    /// </summary>
    public partial class OldMainShellUserControl
    {
        private readonly Object lockObj = new Object();
        private Boolean visible;
        private InformationWindow currentWindow;

        public OldMainShellUserControl(IEventAggregator eventAggregator)
        {
            InitializeComponent();

            eventAggregator.GetEvent<PubSubEvent<InformationViewModel>>().Subscribe(OnShowModalDialog, ThreadOption.UIThread);

            eventAggregator.GetEvent<PubSubEvent<ConfirmationViewModel>>().Subscribe(OnShowConfirmationDialog, ThreadOption.UIThread);
        }

        private void OnShowConfirmationDialog(ConfirmationViewModel cvm)
        {
            var window = new ConfirmationWindow() { DataContext = cvm, Owner = Application.Current.MainWindow };
            var dialogResult = window.ShowDialog();
            cvm.Result = dialogResult;
            if (cvm.Callback != null)
            {
                cvm.Callback(dialogResult);
            }
        }

        /// <summary>
        /// Only one information window is shown at a time. While it is visible, a new message is
        /// dropped unless it is important, and then it updates the open window.
        /// </summary>
        private void OnShowModalDialog(InformationViewModel ivm)
        {
            lock (lockObj)
            {
                if (!this.visible || ivm.IsImportant)
                {
                    this.visible = true;
                    if (this.currentWindow == null)
                    {
                        this.currentWindow = new InformationWindow() { DataContext = ivm, Owner = Application.Current.MainWindow };
                        var dialogResult = this.currentWindow.ShowDialog();
                        ivm.Result = dialogResult;
                        if (ivm.Callback != null)
                        {
                            ivm.Callback();
                        }
                        this.currentWindow = null;
                        this.visible = false;
                    }
                    else
                    {
                        this.currentWindow.UpdateInformation(ivm);
                    }
                }
            }
        }
    }
}
