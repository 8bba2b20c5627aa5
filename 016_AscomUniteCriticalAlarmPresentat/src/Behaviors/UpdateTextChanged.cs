/*
 * Pushes a TextBox's Text binding to its source on every text change, rather than on the binding's
 * usual trigger, subscribing on attach and unsubscribing on detach.
 */
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Behaviors
{
    public class UpdateTextChanged : Behavior<TextBox>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.TextChanged += AssociatedObjectTextChanged;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.TextChanged -= AssociatedObjectTextChanged;
        }

        private void AssociatedObjectTextChanged(object sender, TextChangedEventArgs e)
        {
            var binding = AssociatedObject.GetBindingExpression(TextBox.TextProperty);

            // A text box with no binding on Text is skipped.
            if (binding != null)
            {
                binding.UpdateSource();
            }
        }
    }
}
