/*
 * Shows a delete button only while the pointer is over the control. When the control loads, it
 * hooks the mouse enter and leave events of its Grid content. Those handlers switch the
 * IsDeleteButtonVisible dependency property on and off, and bindings on the control can follow
 * that property.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Ascom.Unite.CriticalAlarm.Presentation.Common.Controls
{
    /// <summary>
    /// User control whose grid content shows its delete button while the mouse is over it.
    /// </summary>
    public class DeleteButtonUserControl : UserControl
    {
        /// <summary>
        /// The default is false, so the button stays hidden until the first MouseEnter on the grid.
        /// </summary>
        public static readonly DependencyProperty IsDeleteButtonVisibleProperty = DependencyProperty.Register(nameof(IsDeleteButtonVisible), typeof(bool), typeof(DeleteButtonUserControl), new PropertyMetadata(false));

        public DeleteButtonUserControl()
        {
            // Loaded can fire again when the control is put back into the visual tree, so removing
            // the handlers before adding them keeps each one attached just once.
            Loaded += (sender, e) =>
            {
                // Content that is not a Grid gets no handlers, and the flag then stays false.
                if (Content is Grid grid)
                {
                    grid.MouseEnter -= OnGridMouseEnter;
                    grid.MouseLeave -= OnGridMouseLeave;
                    grid.MouseEnter += OnGridMouseEnter;
                    grid.MouseLeave += OnGridMouseLeave;
                }
            };
        }

        public bool IsDeleteButtonVisible
        {
            get => (bool)GetValue(IsDeleteButtonVisibleProperty);
            set => SetValue(IsDeleteButtonVisibleProperty, value);
        }

        protected virtual void OnGridMouseEnter(object sender, MouseEventArgs e)
        {
            IsDeleteButtonVisible = true;
        }

        protected virtual void OnGridMouseLeave(object sender, MouseEventArgs e)
        {
            IsDeleteButtonVisible = false;
        }
    }
}
