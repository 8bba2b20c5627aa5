using System.Windows;
using System.Windows.Controls;

namespace Ascom.Unite.CriticalAlarm.Presentation.PatientAssignment.Views
{
    /// <summary>
    /// An event icon user control
    /// </summary>
    public partial class EventIconUserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EventIconUserControl"/> class.
        /// </summary>
        public EventIconUserControl()
        {
            this.InitializeComponent();
            // Subscribing after InitializeComponent means the control does not react to its first
            // enabled value until IsEnabled changes.
            this.IsEnabledChanged += this.ChangeState;
        }

        /// <summary>
        /// Changes the state correctly of the control
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">the <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data</param>
        public void ChangeState(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The state names "Normal" and "Disabled" must match the VisualStateGroup in the XAML,
            // or GoToState silently does nothing.
            if ((bool)e.NewValue)
            {
                VisualStateManager.GoToState(this, "Normal", true);
            }
            else
            {
                VisualStateManager.GoToState(this, "Disabled", true);
            }
        }
    }
}
