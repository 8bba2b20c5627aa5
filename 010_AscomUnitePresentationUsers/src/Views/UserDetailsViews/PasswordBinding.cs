/*
 * Bridges a PasswordBox and a bound string in both directions. A bound value change writes the
 * box's Password, and each PasswordChanged event in the box writes the bound value back. The two
 * handlers compare before writing, so a change does not bounce between them.
 */
namespace Ascom.Unite.Presentation.Users.Views.UserDetailsViews
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;

    /// <summary>
    /// Lets a PasswordBox bind its password, which WPF does not expose as a dependency property:
    /// typing writes the bound value and a new bound value is shown in the box.
    /// </summary>
    public static class PasswordBinding
    {
        public static readonly DependencyProperty PasswordProperty = DependencyProperty.RegisterAttached(
            "Password", typeof(string), typeof(PasswordBinding),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnPasswordChanged));

        static PasswordBinding()
        {
            // Registered once, in the static constructor, as a class handler, so it runs for every
            // PasswordBox in the application and not only for boxes that use the attached
            // property.
            EventManager.RegisterClassHandler(typeof(PasswordBox), PasswordBox.PasswordChangedEvent, new RoutedEventHandler(BoxPasswordChanged));
        }

        public static string GetPassword(DependencyObject box) => (string)box.GetValue(PasswordProperty);

        public static void SetPassword(DependencyObject box, string value) => box.SetValue(PasswordProperty, value);

        private static void OnPasswordChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var box = (PasswordBox)sender;
            // Assigning Password raises PasswordChanged and so reaches BoxPasswordChanged. The
            // equality check stops that round trip, and a null bound value is shown as an empty
            // box.
            if (box.Password != ((string)e.NewValue ?? string.Empty))
            {
                box.Password = (string)e.NewValue ?? string.Empty;
            }
        }

        private static void BoxPasswordChanged(object sender, RoutedEventArgs e)
        {
            var box = (PasswordBox)sender;
            // Only boxes with a binding on the property are written. SetCurrentValue updates the
            // value while leaving the binding in place.
            if (BindingOperations.IsDataBound(box, PasswordProperty) && box.Password != (GetPassword(box) ?? string.Empty))
            {
                box.SetCurrentValue(PasswordProperty, box.Password);
            }
        }
    }
}
