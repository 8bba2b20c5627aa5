namespace Ascom.Unite.Presentation.Controls.ApplicationSettings
{
	#region usings

    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using Ascom.Unite.Presentation.ViewModels;
    using Models = Ascom.Unite.Presentation.Models;

    #endregion usings

    /// <summary>
    /// Interaction logic for ApplicationSettingsView.xaml
    /// </summary>
    public partial class ApplicationSettingsView : UserControl
	{
		#region Fields, constructor

		string previousSettingKey;

		public ApplicationSettingsView()
		{
			InitializeComponent();

			// This is just a dirty trick to get date-time entry fields behaving correctly
			// The proper language should be able to picked up from the WPF binding!!!
			this.Language = System.Windows.Markup.XmlLanguage.GetLanguage(System.Threading.Thread.CurrentThread.CurrentCulture.Name);

			this.HelpPopup.Show = false;
		}

		#endregion

		#region Properties

		public ApplicationSettingsViewModel ViewModel
		{
			get
			{
				// The view model is taken from the XAML resource keyed "ViewModel" and cast
				// without a null check.
				return (ApplicationSettingsViewModel)this.Resources["ViewModel"];
			}
		}

		#endregion

		#region Help popup

		private void HelpButton_Click(object sender, RoutedEventArgs e)
		{
			Button button = (sender as Button);
			if (button == null)
				return;
			
			// Get the parent setting
			var settingModel = (Models.ApplicationSettingModel)button.Tag;
			if (settingModel != null)
			{
				// A second click on the same setting's button while the popup is open closes it;
				// any other click reopens it for that setting.
				if ((settingModel.SettingKey != this.previousSettingKey) || !this.HelpPopup.Show)
				{
					this.previousSettingKey = settingModel.SettingKey;
					// A non-empty description becomes a "## " heading line above the help text.
					this.HelpText.Text = (string.IsNullOrEmpty(settingModel.Description) ? string.Empty : "## " + settingModel.Description + Environment.NewLine) + settingModel.HelpText;
					this.HelpPopup.Show = true;

					// The button's top-left corner in Settings coordinates drives the popup's
					// vertical margin.
					System.Windows.Point relativeLocation = button.TransformToVisual(Settings).Transform(new Point(0, 0));
					var margin = this.HelpPopup.Margin;
					// This uses the popup's size at this moment, so a height change from the new
					// text may not be reflected yet.
					double popupHeight = this.HelpPopup.GetMainContainerActualSize().Height;
					double buttonHeight = button.ActualHeight;

					// Set popup position
					if (relativeLocation.Y + buttonHeight/2 - 14 + popupHeight <= this.SettingsScrollViewer.ActualHeight || relativeLocation.Y + button.ActualHeight - popupHeight < 0)
					{
						margin.Top = relativeLocation.Y + buttonHeight/2 - 14;
						this.HelpPopup.ShowHelpPopupArrow(PopupDialog.PopupArrows.RightTop);

						// Scroll viewer a bit if this is required
						this.SettingsScrollViewer.ScrollToVerticalOffset(margin.Top - 4);
					}
					else
					{
						margin.Top = relativeLocation.Y + button.ActualHeight - popupHeight;
						this.HelpPopup.ShowHelpPopupArrow(PopupDialog.PopupArrows.RightBottom);
					}

					this.HelpPopup.Margin = margin;
                }
				else
				{
					this.HelpPopup.Show = false;
				}
			}			
		}

		

		private void ChildGotFocus(object sender, RoutedEventArgs e)
		{
			// When a help popup is visible and the child with focus belongs to another setting, close the popup
			if (this.HelpPopup.Show)
			{
				var fElement = (sender as FrameworkElement);
				// Editors carry the setting as DataContext, while help buttons carry it in Tag;
				// other senders leave the popup open.
				var model = (fElement.DataContext as Models.ApplicationSettingModel) ?? (fElement.Tag as Models.ApplicationSettingModel);
				if (model != null)
				{
					if (this.previousSettingKey != model.SettingKey)
					{
						this.HelpPopup.Show = false;
					}
				}
			}
		}

		private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
		{
			// A password box can't be bound; its text is the setting's string value.
			var passwordBox = (PasswordBox)sender;
			((Models.ApplicationSettingModel)passwordBox.DataContext).StringValue = passwordBox.Password;
		}

		private void Navigation_Click(object sender, RoutedEventArgs e)
		{
			// When a help popup is visible, the user presses forward or back navigation
			// close the help popup
			this.HelpPopup.Show = false;
		}

		#endregion

		#region Events

		private void SettingsScrollViewer_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			// Caps the help document 18 below the viewport height so the popup stays within the
			// settings area.
			this.FlowDocumentViewer.MaxHeight = this.SettingsScrollViewer.ActualHeight - 18;
		}

		private void TreeViewControl_KeyDown(object sender, KeyEventArgs e)
		{
			if (Keyboard.Modifiers == ModifierKeys.None)
			{
				if (e.Key == Key.Enter || e.Key == Key.Space)
				{
					var item = Keyboard.FocusedElement as TreeViewItem;
					if (item != null)
					{
						var model = (item.DataContext as Models.ApplicationSettingMenuItem);

						if (model != null)
						{
							// Leaf items navigate, and items with children toggle expansion
							// instead.
							if (!item.HasItems)
							{
								this.ViewModel.MenuNavigateCommand.Execute(model);
							}
							else
							{
								model.IsExpanded = !model.IsExpanded;
							}
						}
					}
				}
			}
		}

		private void MenuHeader_MouseDown(object sender, MouseButtonEventArgs e)
		{
			if (e.LeftButton == MouseButtonState.Pressed)
			{
				var textBlock = sender as TextBlock;
				if (textBlock != null)
				{
					var model = (textBlock.DataContext as Models.ApplicationSettingMenuItem);

					if (model != null)
					{
						model.IsExpanded = !model.IsExpanded;
					}
				}
			}
		}

		private void MenuScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
		{
			// Skip the automatic mouse wheel event handling and scroll the menu element wise

			var scrollViewer = (ScrollViewer)sender;

			// Delta is applied in raw units (120 per notch), and marking it handled stops the
			// default three-line scroll.
			scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - e.Delta);
			e.Handled = true;
		}

		#endregion


    }
}
