namespace Ascom.AssignmentReport.Presentation.Module.WPF.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    /// <summary>
    /// The bool to any converter.
    /// </summary>
    public class BoolToAnyConverter : IValueConverter
    {
        /// <summary>
        /// Default values.
        /// </summary>
        public BoolToAnyConverter()
        {
            // The defaults are strings, so a binding with no explicit values shows the text "True"
            // or "False".
            FalseValue = "False";
            TrueValue = "True";
        }
        
        /// <summary>
        /// Gets or sets the false value.
        /// </summary>
        public object FalseValue { get; set; }

        /// <summary>
        /// Gets or sets the true value.
        /// </summary>
        public object TrueValue { get; set; }

        /// <summary>
        /// The convert.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <param name="targetType">
        /// The target type.
        /// </param>
        /// <param name="parameter">
        /// The parameter.
        /// </param>
        /// <param name="culture">
        /// The culture.
        /// </param>
        /// <returns>
        /// If value is null or false will return <see cref="FalseValue" />, otherwise will return <see cref="TrueValue" />.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value is treated like false instead of failing on the cast.
            if (value == null)
            {
                return this.FalseValue;
            }

            // The cast throws when the value is not null and not a bool, so only bool sources
            // should be bound.
            if ((bool) value == false)
            {
                return this.FalseValue;
            }

            return this.TrueValue;
        }

        /// <summary>
        /// The convert back.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <param name="targetType">
        /// The target type.
        /// </param>
        /// <param name="parameter">
        /// The parameter.
        /// </param>
        /// <param name="culture">
        /// The culture.
        /// </param>
        /// <exception cref="NotImplementedException">Is not implemented.</exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The converter is one-way only; a two-way binding that writes back through it throws.
            throw new NotImplementedException();
        }
    }
}
