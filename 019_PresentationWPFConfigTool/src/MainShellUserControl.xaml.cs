/*
 * Hosts the shell's main content and turns published events into UI. Information and confirmation
 * view models become modal windows owned by the main window. Help events open, resize or hide the
 * help column. Facade license and error notifications are re-published through the event
 * aggregator. Every subscription uses ThreadOption.UIThread, so the handlers can touch WPF
 * elements and show dialogs directly. The help column's width stays between the collapsed width
 * and half the main window's width, and the width the user last dragged it to is remembered across
 * closing and reopening.
 */
using Ascom.Unite.Presentation.Common.CompositeEvents;
using Ascom.Unite.Presentation.Common.Icons;
using Ascom.Unite.Presentation.Events;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Users.CompositeEvents;
using Ascom.Unite.Presentation.ViewModels;
using Ascom.Unite.Presentation.Views;
using Microsoft.Practices.ServiceLocation;
using Prism.Events;
using Prism.Regions;

using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;

namespace Presentation.WPF.ConfigTool
{
    [Export]
    public partial class MainShellUserControl : UserControl
    {


        #region constants

        private const double HelpWidthCollapsed = 25.0;
        /// <summary>
        /// The open width is also the column's minimum width while help is open.
        /// </summary>
        private const double HelpWidthOpen = 250.0;

        #endregion

        #region fields

        /// <summary>
        /// Guards visible and currentWindow in OnShowModalDialog.
        /// </summary>
        private readonly Object lockObj = new Object();
        /// <summary>
        /// The help column's actual width at the moment it was last closed. Reopening restores it
        /// when it is wider than the open width.
        /// </summary>
        private double lastHelpWidth;
        private Visibility helpSplitterVisibility = Visibility.Collapsed;
        /// <summary>
        /// True while an information window is showing, including while it is being updated in
        /// place.
        /// </summary>
        private Boolean visible;
        /// <summary>
        /// Non-null only while ShowDialog for an information window is running.
        /// </summary>
        private InformationWindow currentWindow;

        #endregion

        [ImportingConstructor]
        public MainShellUserControl(IEventAggregator eventAggregator)
        {
            InitializeComponent();

            eventAggregator.GetEvent<PubSubEvent<InformationViewModel>>().Subscribe(OnShowModalDialog, ThreadOption.UIThread);

            eventAggregator.GetEvent<PubSubEvent<ConfirmationViewModel>>().Subscribe(OnShowConfirmationDialog, ThreadOption.UIThread);

            // Help
            eventAggregator.GetEvent<HelpClickedEvent>().Subscribe(this.OnHelpClicked, ThreadOption.UIThread);
            eventAggregator.GetEvent<HelpShowEvent>().Subscribe(this.OnHelpShow, ThreadOption.UIThread);

            // Forwarding these static facade events through the aggregator lets subscribers
            // receive them without referencing FacadeBase. The bool is passed on unchanged.
            FacadeBase.LicenseStatusChanged += (sender, licenseExists) =>
            {
                eventAggregator.GetEvent<LicenseStatusChangedEvent>().Publish(licenseExists);
            };

            // Facade errors are shown to the user as information dialogs.
            FacadeBase.ErrorOccured += (sender, context) => eventAggregator.GetEvent<PubSubEvent<InformationViewModel>>().Publish(new InformationViewModel(context));

        }

        /// <summary>
        /// Reuses the view registered as "ErrorMessageView" in the ModalDialog region, or creates
        /// and adds it the first time. The tooltip joins the outer and inner messages, so "Timeout"
        /// with an inner "Socket closed" gives "Timeout Socket closed".
        /// </summary>
        private void ShowSystemError(Exception error)
        {
            Ascom.Unite.Presentation.Facades.Dispatcher.BeginInvoke(() =>
            {
                var regionManager = ServiceLocator.Current.GetInstance<IRegionManager>();
                var region = regionManager.Regions["ModalDialog"];

                var errorMessageView = (Presentation.WPF.ConfigTool.Views.ErrorMessageView)region.GetView("ErrorMessageView");
                if (errorMessageView == null)
                {
                    errorMessageView = ServiceLocator.Current.GetInstance<Presentation.WPF.ConfigTool.Views.ErrorMessageView>();
                    region.Add(errorMessageView, "ErrorMessageView");
                }

                var errorMessageVM = (Ascom.Unite.Presentation.Silverlight.ViewModels.ErrorMessageViewModel)errorMessageView.DataContext;

                var resManager = new System.Resources.ResourceManager("Presentation.WPF.ConfigTool.Resources.LocalizationResource", System.Reflection.Assembly.GetExecutingAssembly());
               
                errorMessageVM.ErrorMessage = resManager.GetString("PubSubError");
                errorMessageVM.ToolTipError = error.InnerException != null ? (String.Format("{0} {1}", error.Message, error.InnerException.Message)) : error.Message;

                region.Activate(errorMessageView);

            });
        }

        private void OnShowConfirmationDialog(ConfirmationViewModel cvm)
        {
            var window = new ConfirmationWindow() { DataContext = cvm, Owner = Application.Current.MainWindow };
            // ShowDialog blocks until the window closes. If the window closes without DialogResult
            // being set, it returns false, and that value goes to Result and to the callback.
            var dialogResult = window.ShowDialog();
            cvm.Result = dialogResult;
            if (cvm.Callback != null)
            {
                cvm.Callback(dialogResult);
            }
        }

        #region properties

        public Visibility HelpSplitterVisibility
        {
            get
            {
                return helpSplitterVisibility;
            }
            set
            {
                helpSplitterVisibility = value;
                // The splitter and its icon always share one visibility.
                this.gridSplitter.Visibility = helpSplitterVisibility;
                this.splitterIcon.Visibility = helpSplitterVisibility;
            }
        }
        #endregion

        private void OnShowModalDialog(InformationViewModel ivm)
        {
            lock (lockObj)
            {
                // ShowDialog runs a nested message loop on this same thread, so a second publish
                // can re-enter here while a window is open, and Monitor locks are re-entrant for
                // the owning thread. An important message then updates the open window instead of
                // opening a second one. A message that isn't important is dropped while a window
                // is visible.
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

        /// <summary>
        /// "HelpClicked_Open" restores a remembered width, capped at half the main window. With a
        /// 1200-wide window the cap is 600, so a last width of 400 stays 400, 800 becomes 600, and
        /// 200 is replaced by 250. "HelpClicked_Custom" only shows the splitter and keeps the
        /// current widths. Any other value remembers the current width and collapses the column.
        /// </summary>
        private void OnHelpClicked(string position)
        {
            switch (position)
            {
                case "HelpClicked_Open":
                    HelpSplitterVisibility = Visibility.Visible;
                    this.helpColumn.Width = new GridLength(HelpWidthOpen);
                    this.helpColumn.MaxWidth = Application.Current.MainWindow.ActualWidth / 2;
                    if (lastHelpWidth > HelpWidthOpen)
                    {
                        if (lastHelpWidth <= helpColumn.MaxWidth)
                        {
                            this.helpColumn.Width = new GridLength(lastHelpWidth);
                        }
                        else
                        {
                            this.helpColumn.Width = new GridLength(helpColumn.MaxWidth);
                        }
                    }
                    this.helpColumn.MinWidth = HelpWidthOpen;
                    break;
                case "HelpClicked_Custom":
                    HelpSplitterVisibility = Visibility.Visible;
                    break;
                default:
                    this.lastHelpWidth = this.helpColumn.ActualWidth;
                    this.helpColumn.MinWidth = HelpWidthCollapsed;
                    HelpSplitterVisibility = Visibility.Collapsed;
                    this.helpColumn.Width = new GridLength(HelpWidthCollapsed);
                    break;
            }
        }

        private void OnHelpShow(bool show)
        {
            // Showing leaves a 25-wide strip with no minimum width. Hiding gives the column zero
            // width. Neither case changes the splitter's visibility.
            if (show == true)
            {
                this.helpColumn.MaxWidth = Application.Current.MainWindow.ActualWidth / 2;
                this.helpColumn.MinWidth = 0.0;
                this.helpColumn.Width = new GridLength(HelpWidthCollapsed);
            }
            else
            {
                this.helpColumn.MinWidth = 0.0;
                this.helpColumn.Width = new GridLength(0.0);

            }
        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Keeps the cap at half the main window's current width, so the help column can't stay
            // wider than that after the window shrinks.
            this.helpColumn.MaxWidth = Application.Current.MainWindow.ActualWidth / 2;
        }
    }
}
