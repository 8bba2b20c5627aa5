/*
 * A WPF user control that shows one service fault for its Key, taken from a DataContext that
 * implements INotifyServiceFaultInfo. Whenever the DataContext changes, RefreshBindings removes
 * the handler attached to the previous model and attaches a new FaultsChanged handler to the new
 * model's ServiceFaultInfoHandler. On each event that handler fetches the faults for Key and
 * chooses one, preferring Error, then Warning, then Information. SetFault resets the view through
 * Clear and then applies the chosen fault's message, icon and colours; with no faults, only Clear
 * runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Ascom.Unite.Presentation.ServiceFaults;

namespace Ascom.Unite.Presentation.Controls {
    /// <summary>
    ///     Notification UI component.
    /// </summary>
    /// <example>
    /// <code>
    /// <![CDATA[
    /// <xamControls:NotifyServiceFaultControl Grid.Row="2" Margin="0,0,0,8" DataContext="{Binding}" Key="service-fault-1" />
    /// ]]>
    /// </code>
    /// </example>
    public partial class NotifyServiceFaultControl : UserControl, INotifyPropertyChanged {
        /// <summary>
        /// Backing field for Message. Message is a plain CLR property rather than a dependency
        /// property, so XAML bindings learn of changes through PropertyChanged.
        /// </summary>
        private string message;

        /// <summary>
        /// Delegate that removes the FaultsChanged handler currently attached, or null when none is
        /// attached. Keeping it lets RefreshBindings hold at most one subscription at a time.
        /// </summary>
        private Action unsubscribeFaultsChanged;

        /// <summary>
        /// Key is read only inside the FaultsChanged handler and has no change callback, so a new
        /// Key takes effect on the next FaultsChanged event, not immediately.
        /// </summary>
        public static readonly DependencyProperty KeyProperty =
            DependencyProperty.Register("Key", typeof(string), typeof(NotifyServiceFaultControl), new PropertyMetadata(null));

        public static readonly DependencyProperty ContentMarginProperty = DependencyProperty.Register(
            "ContentMargin", typeof(Thickness), typeof(NotifyServiceFaultControl), new PropertyMetadata(default(Thickness)));

        public static readonly DependencyProperty ContentPaddingProperty = DependencyProperty.Register(
            "ContentPadding", typeof(Thickness), typeof(NotifyServiceFaultControl), new PropertyMetadata(default(Thickness)));

        public static readonly DependencyProperty IconWidthProperty = DependencyProperty.Register(
            "IconWidth", typeof(double), typeof(NotifyServiceFaultControl), new PropertyMetadata(20D));

        public NotifyServiceFaultControl() {
            this.InitializeComponent();
            // The control starts Hidden, which keeps its layout space. It changes only when a
            // FaultsChanged event runs, which then sets Visible or Collapsed.
            this.Visibility = Visibility.Hidden;

            // Covers a DataContext that is already set at construction. The DataContextChanged
            // subscription below handles every later change.
            RefreshBindings();

            this.DataContextChanged += (sender, args) => RefreshBindings();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public double IconWidth {
            get {
                return (double)GetValue(IconWidthProperty);
            }

            set {
                SetValue(IconWidthProperty, value);
            }
        }

        public string Key {
            get {
                return (string)GetValue(KeyProperty);
            }

            set {
                SetValue(KeyProperty, value);
            }
        }

        public Thickness ContentMargin {
            get {
                return (Thickness)GetValue(ContentMarginProperty);
            }

            set {
                SetValue(ContentMarginProperty, value);
            }
        }

        public Thickness ContentPadding {
            get {
                return (Thickness)GetValue(ContentPaddingProperty);
            }

            set {
                SetValue(ContentPaddingProperty, value);
            }
        }

        public string Message {
            get {
                return message;
            }

            private set {
                message = value;
                OnPropertyChanged("Message");
            }
        }

        /// <summary>
        /// Copying the delegate to a local means a handler removed between the null check and the
        /// call cannot cause a null invocation.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName) {
            var handler = PropertyChanged;
            if (handler != null) {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Returns the first fault of the given kind in list order, or null when there is none, for
        /// example when the list is empty.
        /// </summary>
        private static ServiceFaultInfo FirstOrDefault(
            IEnumerable<ServiceFaultInfo> faults,
            ServiceFaultKind kind) {
            var faultsOfGivenKind = faults
                .Where(fault => fault.Kind == kind)
                .ToArray();
            if (faultsOfGivenKind.Any()) {
                return faultsOfGivenKind
                    .First();
            }

            return null;
        }

        private void RefreshBindings() {
            // Detach from the previous model first, so that its events no longer update this
            // control and handlers do not pile up.
            if (unsubscribeFaultsChanged != null) {
                unsubscribeFaultsChanged();
                unsubscribeFaultsChanged = null;
            }

            // If the DataContext is null or lacks the interface, no handler is attached and the
            // control keeps whatever it last showed.
            var model = DataContext as INotifyServiceFaultInfo;
            if (model != null) {
                // The handler object is captured once, so the unsubscribe lambda below removes the
                // handler from the same instance it was added to.
                var serviceFaultInfoHandler = model.ServiceFaultInfoHandler;
                EventHandler<NotifyServiceFaultEventArgs> faultsChangedHandler = (sender, args) => {
                    // Materialised once, so the count and the selection below work on one
                    // snapshot.
                    var faults = serviceFaultInfoHandler
                        .GetFaults(Key)
                        .ToList();
                    // Example: with faults [Warning, Information, Error], the Error fault is
                    // shown; with [Information, Warning], the Warning fault is shown; with a
                    // single fault, its kind decides nothing.
                    switch (faults.Count()) {
                    case 0:
                        Clear();
                        break;
                    case 1:
                        SetFault(faults.Single());
                        break;
                    default:
                        // Multiple faults, pick by priority (i.e. Error -> Warning -> Information)
                        var errorFault = FirstOrDefault(faults, ServiceFaultKind.Error);
                        if (errorFault != null) {
                            SetFault(errorFault);
                            break;
                        }

                        var warningFault = FirstOrDefault(faults, ServiceFaultKind.Warning);
                        if (warningFault != null) {
                            SetFault(warningFault);
                            break;
                        }

                        var informationFault = FirstOrDefault(faults, ServiceFaultKind.Information);
                        if (informationFault != null) {
                            SetFault(informationFault);
                        }
                        else {
                            // Reached only when there are two or more faults and none has the
                            // Error, Warning or Information kind.
                            throw new InvalidOperationException(
                                string.Format(
                                    System.Globalization.CultureInfo.InvariantCulture,
                                    "Found one or more unsupported ServiceFaultKind items: {0}",
                                    faults.Select(fault => fault.Kind))
                            );
                        }
                        
                        break;
                    }

                    // Visibility is set from the handler's HasFaults after every event, with
                    // Collapsed removing the control from layout.
                    this.Visibility = serviceFaultInfoHandler.HasFaults ? Visibility.Visible : Visibility.Collapsed;
                };
                serviceFaultInfoHandler.FaultsChanged += faultsChangedHandler;
                // Captures both the handler object and this specific lambda, because removing a
                // delegate only works with the same instance.
                unsubscribeFaultsChanged = () => serviceFaultInfoHandler.FaultsChanged -= faultsChangedHandler;
            }
        }

        /// <summary>
        /// Restores the empty state: no message, all three icons hidden, black text and a
        /// transparent background.
        /// </summary>
        private void Clear() {
            Message = null;
            informationIcon.Visibility = Visibility.Hidden;
            errorIcon.Visibility = Visibility.Hidden;
            warningIcon.Visibility = Visibility.Hidden;
            textBlock.Foreground = new SolidColorBrush(Colors.Black);
            contentBackground.Background = new SolidColorBrush(Colors.Transparent);
        }

        private void SetFault(ServiceFaultInfo fault) {
            // Clearing first hides any icon from the previous fault, so only the icon for the
            // current kind is visible.
            Clear();
            Message = fault.LocalizedMessage;
            switch (fault.Kind) {
            case ServiceFaultKind.Information:
                informationIcon.Visibility = Visibility.Visible;
                // Only Information changes the text colour. Error and Warning keep the black text
                // from Clear and set a partly transparent background through the alpha byte.
                textBlock.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x71, 0x22, 0x61));
                contentBackground.Background = new SolidColorBrush(Colors.Transparent);
                break;
            case ServiceFaultKind.Error:
                errorIcon.Visibility = Visibility.Visible;
                contentBackground.Background = new SolidColorBrush(Color.FromArgb(0x99, 0xCC, 0x30, 0x27));
                break;
            case ServiceFaultKind.Warning:
                warningIcon.Visibility = Visibility.Visible;
                contentBackground.Background = new SolidColorBrush(Color.FromArgb(0xCC, 0xD7, 0xAB, 0x48));
                break;
            default:
                // By this point Clear has run and Message already holds the fault's text, so the
                // message stays shown without an icon when this throws.
                throw new ArgumentOutOfRangeException(
                    "fault",
                    string.Format(
                        System.Globalization.CultureInfo.InvariantCulture,
                        "ServiceFaultKind {0} is not supported",
                        fault.Kind));
            }
        }
    }
}
