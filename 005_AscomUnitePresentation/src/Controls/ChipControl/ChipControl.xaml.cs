/*
 * Edits a bound list of strings shown as removable chips: text typed into MyTextBox is validated
 * and added, delete buttons remove entries, and each change rechecks the entry count against
 * MinLength and MaxLength. Validation depends on Mode. The numeric modes need an integer accepted
 * by ApplicationSettingModel.CheckRanges and keep the list in ascending order. String mode checks
 * the length against Ranges and an optional RegExp, then appends. Failures are stored per property
 * name and reported through INotifyDataErrorInfo and ChipError. ModeConverter turns an entry and
 * the Mode into display text.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Ascom.Unite.Presentation.Models;

namespace Ascom.Unite.Presentation.Controls.ChipControl
{
	/// <summary>
	/// Interaction logic for ChipControl.xaml
	/// </summary>
	public partial class ChipControl : UserControl, INotifyPropertyChanged, INotifyDataErrorInfo
	{
		#region properties
		public enum ModeType
		{
			String,
			Integer,
			HoursAndMinutes,
			Minutes
		}

		public static readonly DependencyProperty DataListProperty =
			DependencyProperty.Register("DataList", typeof(IEnumerable<string>), typeof(ChipControl));
		public IEnumerable<string> DataList
		{
			get { return (IEnumerable<string>)GetValue(DataListProperty); }
			set { SetValue(DataListProperty, value); }
		}

		public string EditString
		{
			get;
			set;
		}

		public static readonly DependencyProperty ModeProperty =
			DependencyProperty.Register("Mode", typeof(ModeType), typeof(ChipControl));
		public ModeType Mode
		{
			get { return (ModeType)GetValue(ModeProperty); }
			set { SetValue(ModeProperty, value); }
		}

		public static readonly DependencyProperty ChipErrorProperty =
			DependencyProperty.Register("ChipError", typeof(string), typeof(ChipControl));
		public string ChipError
		{
			get { return (string)GetValue(ChipErrorProperty); }
			set { SetValue(ChipErrorProperty, value); }
		}

		public static readonly DependencyProperty ContentHeightProperty =
			DependencyProperty.Register("ContentHeight", typeof(double), typeof(ChipControl), new PropertyMetadata(23.0));
		public double ContentHeight
		{
			get { return (double)GetValue(ContentHeightProperty); }
			set { SetValue(ContentHeightProperty, value); }
		}

		public static readonly DependencyProperty ButtonHeightProperty =
			DependencyProperty.Register("ButtonHeight", typeof(double), typeof(ChipControl), new PropertyMetadata(23.0));
		public double ButtonHeight
		{
			get { return (double)GetValue(ButtonHeightProperty); }
			set { SetValue(ButtonHeightProperty, value); }
		}

		/// <summary>
		/// Lower bound on the number of entries in DataList, not on text length; the default of 0
		/// sets no minimum.
		/// </summary>
		public static readonly DependencyProperty MinLengthProperty =
			DependencyProperty.Register("MinLength", typeof(int), typeof(ChipControl), new PropertyMetadata(0));
		public int MinLength
		{
			get { return (int)GetValue(MinLengthProperty); }
			set { SetValue(MinLengthProperty, value); }
		}

		/// <summary>
		/// Upper bound on the number of entries; 0 or less turns the check off.
		/// </summary>
		public static readonly DependencyProperty MaxLengthProperty =
			DependencyProperty.Register("MaxLength", typeof(int), typeof(ChipControl), new PropertyMetadata(0));
		public int MaxLength
		{
			get { return (int)GetValue(MaxLengthProperty); }
			set { SetValue(MaxLengthProperty, value); }
		}

		public static readonly DependencyProperty RegExpProperty =
			DependencyProperty.Register("RegExp", typeof(string), typeof(ChipControl), new PropertyMetadata(string.Empty));
		public string RegExp
		{
			get { return (string)GetValue(RegExpProperty); }
			set { SetValue(RegExpProperty, value); }
		}

		/// <summary>
		/// The default dictionary in this metadata is a single instance shared by every ChipControl
		/// that does not set Ranges.
		/// </summary>
		public static readonly DependencyProperty RangesProperty =
			DependencyProperty.Register("Ranges", typeof(Dictionary<int, int>), typeof(ChipControl), 
				new PropertyMetadata(new Dictionary<int, int>()));
		public Dictionary<int, int> Ranges
		{
			get { return (Dictionary<int, int>)GetValue(RangesProperty); }
			set { SetValue(RangesProperty, value); }
		}
		#endregion

		#region INotifyDataErrorInfo
		/// <summary>
		/// One message per property name, since Dictionary.Add throws on a duplicate key; each
		/// validation pass starts with ClearErrors to free the keys.
		/// </summary>
		private readonly Dictionary<string, string> errors = new Dictionary<string, string>();

		public event PropertyChangedEventHandler PropertyChanged;
		public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

		/// <summary>
		/// EditStringError and HasErrors are computed from errors, so they get change notices here;
		/// ErrorsChanged names EditString, the property input errors are filed under.
		/// </summary>
		public void OnErrorsChanged()
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(EditStringError)));
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(HasErrors)));
			ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(nameof(EditString)));
		}

		public System.Collections.IEnumerable GetErrors(string propertyName)
		{
			// Returns a one-message array when the property has an error, otherwise null.
			return errors.TryGetValue(propertyName, out var rc) ? new[] { rc } : null;
		}

		public string EditStringError => errors.TryGetValue(nameof(EditString), out var rc) ? rc : null;

		public bool HasErrors => errors.Any();

		private void ClearErrors()
		{
			errors.Clear();
			ChipError = null;
			OnErrorsChanged();
		}

		private void AddError(string property, string error)
		{
			errors.Add(property, error);
			// Only count errors put their exact text into ChipError; input errors show a generic
			// message, and the details stay in EditStringError.
			ChipError = property == nameof(DataList) ? error : "Input error";
			OnErrorsChanged();
		}
		#endregion

		public ChipControl()
		{
			InitializeComponent();
		}

		private void CheckDataList()
		{
			// Clearing first removes a stale input error once an entry has been added or removed.
			ClearErrors();
			if (MaxLength > 0)
			{
				if (DataList.Count() > MaxLength)
				{
					AddError(nameof(DataList), $"Maximum number of entries {MaxLength} has been exceeded.");
				}
			}
			if (MinLength > DataList.Count())
			{
				AddError(nameof(DataList), $"Minimum number of entries {MinLength} is not met.");
			}
		}

		#region Control events

		private void ButtonClick(object sender, RoutedEventArgs e)
		{
			if (MyTextBox.Text != string.Empty)
			{
				// Only an ObservableCollection is edited in place; with any other DataList the
				// click does nothing.
				if (DataList is ObservableCollection<string> dataList)
				{
					ClearErrors();
					var editString = MyTextBox.Text;
					if (!string.IsNullOrEmpty(editString))
					{
						// Exact, case-sensitive comparison.
						if (dataList.Contains(editString))
						{
							AddError(nameof(EditString), "The value: " + editString + " already exists in the collection");
							// Returning early skips clearing the text box, so the rejected text
							// stays for the user to correct.
							return;
						}
						else if (Mode == ModeType.HoursAndMinutes || Mode == ModeType.Minutes || Mode == ModeType.Integer)
						{
							if (!int.TryParse(editString, out var minuteValue))
							{
								AddError(nameof(EditString), "Value is not an integer");
								return;
							}
							else if (!ApplicationSettingModel.CheckRanges(minuteValue, Ranges))
							{
								AddError(nameof(EditString), "Invalid value. Allowed range: " + ApplicationSettingModel.RangesToString(Ranges));
								return;
							}
							else
							{
								// Inserts before the first larger entry so the list stays
								// ascending; addAtEnd turns true once that insert has happened.
								// Example: 5,10,30 plus 20 stops at index 2 and gives 5,10,20,30,
								// while 40 finds nothing larger and is appended. Existing entries
								// must parse with int.Parse.
								var addAtEnd = false;
								for (var i = 0; i < dataList.Count(); i++)
								{
									if (minuteValue < int.Parse(dataList[i]))
									{
										addAtEnd = true;
										dataList.Insert(i, editString);
										break;
									}
								}
								if (!addAtEnd)
								{
									dataList.Add(editString);
								}
								CheckDataList();
							}
						}
						else
						{
							// Here Ranges limits the character count, and the new entry is
							// appended unsorted.
							if (!ApplicationSettingModel.CheckRanges(editString.Length, Ranges))
							{
								AddError(nameof(EditString), "Invalid string length. Allowed length(s): " + ApplicationSettingModel.RangesToString(Ranges));
								return;
							}
							else if (!string.IsNullOrEmpty(RegExp) && !Regex.IsMatch(editString, RegExp))
							{
								AddError(nameof(EditString), "Invalid string format.");
								return;
							}
							else
							{
								dataList.Add(editString);
								CheckDataList();
							}
						}
					}
					MyTextBox.Text = string.Empty;
				}
			}
		}

		private void BtnDeleteClick(object sender, RoutedEventArgs e)
		{
			if (sender is Button button)
			{
				if (button.Tag is string tag)
				{
					if (DataList is ObservableCollection<string> dataList)
					{
						// Each delete button's Tag holds its entry's text; Remove drops the first
						// equal entry.
						dataList.Remove(tag);
						CheckDataList();
					}
				}
			}
		}

		private void MyTextBoxKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Return)
			{
				// Enter goes through the add path; the null arguments are fine because ButtonClick
				// never reads them.
				ButtonClick(null, null);
				e.Handled = true;
			}
			else if (e.Key == Key.Escape)
			{
				MyTextBox.Text = string.Empty;
				e.Handled = true;
			}
		}
		#endregion
	}

	/// <summary>
	/// values[0] is the entry text and values[1] the mode. Any other mode value, or text that does
	/// not parse in a time mode, returns the entry unchanged.
	/// </summary>
	public class ModeConverter : DependencyObject, IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			var mode = values[1];
			if (mode is ChipControl.ModeType && mode is ChipControl.ModeType enumMode)
			{
				switch (enumMode)
				{
					case ChipControl.ModeType.HoursAndMinutes:
						{
							if (int.TryParse((string)values[0], out var minutes))
							{
								var result = new StringBuilder();
								// Zero parts are left out and each part picks singular or plural.
								// Example: 1501 minutes gives 1 day 1 hour 1 minute, and 120
								// builds "2 hours " whose trailing space Trim removes. Zero or
								// negative input gives an empty string.
								var timeSpan = TimeSpan.FromMinutes(minutes);
								if (timeSpan.Days > 0)
								{
									if (timeSpan.Days > 1)
									{
										result.Append($"{timeSpan.Days} days ");
									}
									else
									{
										result.Append($"{timeSpan.Days} day ");
									}
								}
								if (timeSpan.Hours > 0)
								{
									if (timeSpan.Hours > 1)
									{
										result.Append($"{timeSpan.Hours} hours ");
									}
									else
									{
										result.Append($"{timeSpan.Hours} hour ");
									}
								}
								if (timeSpan.Minutes > 0)
								{
									if (timeSpan.Minutes > 1)
									{
										result.Append($"{timeSpan.Minutes} minutes");
									}
									else
									{
										result.Append($"{timeSpan.Minutes} minute");
									}
								}
								return result.ToString().Trim();
							}
						}
						break;
					case ChipControl.ModeType.Minutes:
						{
							if (int.TryParse((string)values[0], out var minutes))
							{
								var result = new StringBuilder();
								// Example: 90 gives 90 minutes, 1 gives 1 minute, and 0 or less
								// gives an empty string.
								if (minutes > 0)
								{
									if (minutes > 1)
									{
										result.Append($"{minutes} minutes");
									}
									else
									{
										result.Append($"{minutes} minute");
									}
								}
								return result.ToString();
							}
						}
						break;
					case ChipControl.ModeType.String:
						return values[0];
					default:
						return values[0];
				}
			}
			return values[0];
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			// Conversion runs one way only; turning display text back into an entry is not
			// supported.
			throw new NotSupportedException();
		}
	}
}
