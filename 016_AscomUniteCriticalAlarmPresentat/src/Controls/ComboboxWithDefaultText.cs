/*
 * Combo box that shows a placeholder string in the text block its template uses for the selection.
 * It keeps the stock ComboBox style; each time the template is applied it finds the part named
 * ContentPresenter and, if that part holds a TextBlock, copies DefaultText into it.
 */
using System.Windows;
using System.Windows.Controls;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Controls
{
    public class ComboBoxWithDefaultText : ComboBox
    {
        public ComboBoxWithDefaultText()
        {
            // Reuses the ComboBox style key, so this subclass needs no style of its own.
            DefaultStyleKey = typeof(ComboBox);
        }

        /// <summary>
        /// The default is a single space, not an empty string.
        /// </summary>
        public static readonly DependencyProperty DefaultTextProperty =
            DependencyProperty.Register(
                nameof(DefaultText),
                typeof(string),
                typeof(ComboBoxWithDefaultText),
                new PropertyMetadata(" "));

        public string DefaultText
        {
            get => (string)GetValue(DefaultTextProperty);
            set => SetValue(DefaultTextProperty, value);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            SetDefaultText();
        }

        private void SetDefaultText()
        {
            var presenter = GetTemplateChild("ContentPresenter") as ContentPresenter;
            if (presenter == null)
            {
                return;
            }

            var textBlock = presenter.Content as TextBlock;
            if (textBlock == null)
            {
                return;
            }

            textBlock.Text = DefaultText;
        }
    }
}
