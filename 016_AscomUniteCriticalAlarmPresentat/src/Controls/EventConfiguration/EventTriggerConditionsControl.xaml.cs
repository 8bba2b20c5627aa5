using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels;
using Prism.Commands;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows;
using System.ComponentModel.Composition;
using Ascom.Unite.Presentation;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using ListView = System.Windows.Controls.ListView;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Controls.EventConfiguration
{
    /// <summary>
    /// Event condition control.
    /// </summary>
    public partial class EventTriggerConditionsControl
    {
        /// <summary>
        /// Command the host supplies to delete a condition. It is registered without metadata, so
        /// it stays null until bound or set.
        /// </summary>
        public DelegateCommand<EventConditionGuiModel> DeleteEventConditionCommand
        {
            get { return (DelegateCommand<EventConditionGuiModel>)GetValue(DeleteEventConditionCommandProperty); }
            set { SetValue(DeleteEventConditionCommandProperty, value); }
        }
        
        /// <summary>
        /// No default is registered, so this is false until the host binds or sets it.
        /// </summary>
        public bool IsEditing
        {
            get { return (bool)GetValue(IsEditingProperty); }
            set { SetValue(IsEditingProperty, value); }
        }




        // Using a DependencyProperty as the backing store for DeleteEventConditionCommand.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty DeleteEventConditionCommandProperty =
            DependencyProperty.Register("DeleteEventConditionCommand", typeof(DelegateCommand<EventConditionGuiModel>), typeof(EventTriggerConditionsControl));

        // Using a DependencyProperty as the backing store for IsEditing.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty IsEditingProperty =
            DependencyProperty.Register("IsEditing", typeof(bool), typeof(EventTriggerConditionsControl));

        /// <summary>
        /// Loads the XAML markup, which can bind to both dependency properties above once they are
        /// set.
        /// </summary>
        public EventTriggerConditionsControl()
        {
            InitializeComponent();

        }
    }
}
