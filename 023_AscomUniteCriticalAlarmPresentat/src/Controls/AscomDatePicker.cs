/*
 * Extends the WPF DatePicker with one string dependency property, ContentText, which defaults to
 * null and is there for bindings and templates; the class adds no behaviour of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace Ascom.Unite.CriticalAlarm.Presentation.Common.Controls
{
	public class AscomDatePicker : DatePicker
	{
		public static readonly DependencyProperty ContentTextProperty = DependencyProperty.Register(nameof(ContentText), typeof(string), typeof(AscomDatePicker), new PropertyMetadata(null));

		public string ContentText
		{
			get => (string)GetValue(ContentTextProperty);
			set => SetValue(ContentTextProperty, value);
		}
	}
}
