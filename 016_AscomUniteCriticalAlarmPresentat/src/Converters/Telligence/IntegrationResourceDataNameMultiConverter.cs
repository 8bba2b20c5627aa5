namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Converters.Telligence
{
	using System;
	using System.Globalization;
	using System.Linq;
	using System.Reflection;
	using System.Resources;
	using System.Threading;
	using System.Windows;
	using System.Windows.Data;

	/// <summary>
	/// Provides extension for getting values from resources by composition of keys, which consists from condition and value.
	/// </summary>
	public class IntegrationResourceDataNameMultiConverter : IMultiValueConverter
	{
		#region Static fields

		private static readonly ResourceManager ResourceManager = new ResourceManager(
			"Ascom.Unite.CriticalAlarm.Presentation.Configuration.Resources.LocalizationResource",
			Assembly.GetExecutingAssembly());

		#endregion

		#region Public methods

		/// <summary>
		/// Converts values to localized string
		/// </summary>
		/// <param name="values">array of converter arguments</param>
		/// <param name="targetType">target type for convertion. Not used.</param>
		/// <param name="parameter">posfix for key</param>
		/// <param name="culture">culture. Not used.</param>
		/// <returns>value from resources by compositional key</returns>
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			// if property value is not ready to convert, return null
			if (values.Any(v => v == DependencyProperty.UnsetValue) || values.Length == 0)
			{
				// UnsetValue appears while a bound source is not resolved yet. Any is false on an
				// empty array, hence the separate length check.
				return null;
			}

			// Every value must be a string or null; any other type throws InvalidCastException.
			var key = (string)values[0];

			// The second value is optional. Null, empty or whitespace adds no segment, so no
			// double dot appears.
			var second = values.Length > 1 ? (string)values[1] : string.Empty;
			if (!string.IsNullOrWhiteSpace(second))
			{
				key += "." + second;
			}

			var postfix = (string)parameter;
			// Example: values "Alarm" and "High" with parameter "Name" give "Alarm.High.Name". A
			// blank second value gives "Alarm.Name".
			key += "." + postfix;

			// Uses the thread UI culture rather than the culture argument. ResourceManager returns
			// null when no resource has the key.
			return ResourceManager.GetString(key, Thread.CurrentThread.CurrentUICulture);
		}

		/// <summary>
		/// Unsupported operation.
		/// </summary>
		/// <param name="value">undefined value</param>
		/// <param name="targetTypes">undefined value</param>
		/// <param name="parameter">undefined value</param>
		/// <param name="culture">undefined value</param>
		/// <returns>nothing to return</returns>
		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			// One-way only; bindings using this converter must not write back.
			throw new NotImplementedException();
		}

		#endregion
	}
}
