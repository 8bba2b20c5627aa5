// Stand-in for Blend's Microsoft.Expression.Controls PathListBox: a plain ListBox with StartItemIndex (items are not laid out along a path).
[assembly: System.Windows.Markup.XmlnsDefinition("http://schemas.microsoft.com/expression/2010/controls", "Microsoft.Expression.Controls")]

namespace Microsoft.Expression.Controls
{
    using System.Windows;
    using System.Windows.Controls;

    public class PathListBox : ListBox
    {
        public static readonly DependencyProperty StartItemIndexProperty = DependencyProperty.Register(
            nameof(StartItemIndex), typeof(double), typeof(PathListBox), new PropertyMetadata(0d));

        /// <summary>
        /// Index of the first item shown.
        /// </summary>
        public double StartItemIndex
        {
            get => (double)this.GetValue(StartItemIndexProperty);
            set => this.SetValue(StartItemIndexProperty, value);
        }
    }
}
