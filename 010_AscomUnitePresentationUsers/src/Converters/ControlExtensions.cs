namespace Ascom.Unite.Presentation.Users.Converters
{
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    ///  Implement new features in the <see cref="Control"/> class.
    /// </summary>
    public static class ControlExtensions
    {
        /// <summary>
        /// Gets a value indicating whether the control value is in focus.
        /// </summary>
        /// <param name="control">
        /// The control.
        /// </param>
        /// <returns>
        /// True if control is focused.
        /// </returns>
        public static bool IsFocused(this Control control)
        {
            // Compares against the focused element in the control's focus scope, not the keyboard
            // focus, so it can be true while another window holds the keyboard.
            return FocusManager.GetFocusedElement(control) == control;
        }
    }
}
