namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Converters.Telligence
{
	using System;
	using System.Globalization;
	using System.Resources;

	using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;
	using Ascom.Unite.Presentation.Facades;

	/// <summary>
	/// Provides extensions for getting values from resources by composition of keys, which consists from condition and value.
	/// </summary>
	public class IntegrationResourceDataNameConverter : LocalizationConverter
	{
		/// <summary>
		/// Converts a value.
		/// </summary>
		/// <param name="value">The value produced by the binding source.</param>
		/// <param name="targetType">The type of the binding target property.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>A converted value. If the method returns null, the valid null value will be used.</returns>
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Value and parameter must be strings or null; any other type throws
			// InvalidCastException.
			var key = (string)value;
			var postfix = (string)parameter;
			// Example: value "Source" and parameter "Name" give "Source.Name". A null part leaves
			// an empty segment, so "Source." or ".Name".
			key = key + "." + postfix;

			// The composite key travels as the converter parameter, and the value is passed as
			// null to the base lookup.
			return base.Convert(null, targetType, key, culture);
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
			// One-way only; bindings using this converter must not write back.
			throw new NotImplementedException();
		}
	}
}
