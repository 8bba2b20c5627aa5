namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Converters.Telligence
{
	using System;
	using System.Globalization;
	using System.Windows;
	using System.Windows.Data;

	/// <summary>
	/// Provides extensions for applying style for TreeView item for every change in view
	/// </summary>
	public class BoolToBoldFontConverter : IValueConverter
	{
		/// <summary>
		/// Converts changes to <see cref="FontWeights"/>
		/// </summary>
		/// <param name="value">current value</param>
		/// <param name="targetType">target type for convertion. Not used.</param>
		/// <param name="parameter">converter parameter. Not used.</param>
		/// <param name="culture">culture. Not used.</param>
		/// <returns>instance of <see cref="FontWeights.Bold"/>, if value == true; otherwise - <see cref="FontWeights.Normal"/></returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// The value must be a boxed bool; null or another type throws when unboxed.
			return ((bool)value) ? FontWeights.Bold : FontWeights.Normal;
		}

		/// <summary>
		/// Unsupported operation.
		/// </summary>
		/// <param name="value">undefined value</param>
		/// <param name="targetType">undefined value</param>
		/// <param name="parameter">undefined value</param>
		/// <param name="culture">undefined value</param>
		/// <returns>nothing to return</returns>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// One-way only; the font weight is never written back to the source.
			throw new NotImplementedException();
		}
	}
}
