using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Ascom.Unite.Presentation.Controls
{
    public partial class AutoCompleteBox
    {
        /// <summary>
        ///     Dependency property for ItemsSource.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            "ItemsSource",
            typeof(IEnumerable),
            typeof(AutoCompleteBox),
            new UIPropertyMetadata(null));

        /// <summary>
        ///     Dependency property for Text.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            "Text",
            typeof(string),
            typeof(AutoCompleteBox),
            new UIPropertyMetadata(string.Empty));

        /// <summary>
        ///     Dependency property for SelectedObject.
        /// </summary>
        public static readonly DependencyProperty SelectedObjectProperty = DependencyProperty.Register(
            "SelectedObject",
            typeof(object),
            typeof(AutoCompleteBox),
            new UIPropertyMetadata(string.Empty));

        /// <summary>
        ///     Dependency property for DisplayMemberPath.
        /// </summary>
        public static readonly DependencyProperty DisplayMemberPathProperty = DependencyProperty.Register(
            "DisplayMemberPath",
            typeof(string),
            typeof(AutoCompleteBox),
            new UIPropertyMetadata(string.Empty));

        /// <summary>
        ///     Dependency property for ItemTemplate.
        /// </summary>
        public static readonly DependencyProperty ItemTemplateProperty = DependencyProperty.Register(
            "ItemTemplate",
            typeof(DataTemplate),
            typeof(AutoCompleteBox),
            new PropertyMetadata(null));

        /// <summary>
        ///     Dependency property for SearchCommand.
        /// </summary>
        public static readonly DependencyProperty SearchCommandProperty = DependencyProperty.Register(
            "SearchCommand",
            typeof(ICommand),
            typeof(AutoCompleteBox),
            new UIPropertyMetadata(null));

        /// <summary>
        ///     Dependency property for ResultMustStartWithSearchText.
        /// </summary>
        public static readonly DependencyProperty ResultMustStartWithSearchTextProperty = DependencyProperty.Register(
            "ResultMustStartWithSearchText",
            typeof(bool),
            typeof(AutoCompleteBox),
            new UIPropertyMetadata(true));

        /// <summary>
        ///     Determines if any searchs are already in progress.
        /// </summary>
        private int searchCount;

        #region Construction
        /// <summary>
        ///     Initializes a new instance of the AutoCompleteBox class.
        /// </summary>
        public AutoCompleteBox()
            : base()
        {
            InitializeComponent();

            autocompleteTextBox.TextChanged += AutocompleteTextBoxTextChanged;
            autocompleteTextBox.PreviewKeyDown += AutocompleteTextBoxPreviewKeyDown;
            suggestionListBox.SelectionChanged += SuggestionListBoxSelectionChanged;
            LostFocus += AutoCompleteBoxLostFocus;
            autocompleteTextBox.SizeChanged += AutocompleteTextBoxSizeChanged;
        }
        #endregion

        #region Properties

        /// <summary>
        ///     Get or sets The ItemsSource property.
        /// </summary>
        public IEnumerable ItemsSource
        {
            get
            {
                return (IEnumerable)GetValue(ItemsSourceProperty);
            }

            set
            {
                SetValue(ItemsSourceProperty, value);
            }
        }

        /// <summary>
        ///     Gets or sets The Text of the text box control in the AutoCompleteBox.
        /// </summary>
        public string Text
        {
            get
            {
                return (string)GetValue(TextProperty);
            }

            set
            {
                SetValue(TextProperty, value);
            }
        }

        /// <summary>
        ///     Gets or sets The selected object in the AutoCompleteBox.
        /// </summary>
        public object SelectedObject
        {
            get
            {
                return GetValue(SelectedObjectProperty);
            }

            set
            {
                SetValue(SelectedObjectProperty, value);
            }
        }

        /// <summary>
        ///     Gets or sets The DisplayMemberPath of the list box control in the AutoCompleteBox.
        /// </summary>
        public string DisplayMemberPath
        {
            get
            {
                return (string)GetValue(DisplayMemberPathProperty);
            }

            set
            {
                SetValue(DisplayMemberPathProperty, value);
            }
        }

        /// <summary>
        ///     Gets or sets The item template of the ListBox See
        ///     <see cref="DisplayMemberPath">DisplayMemberPath</see>
        ///     for more information.
        /// </summary>
        public DataTemplate ItemTemplate
        {
            get
            {
                return (DataTemplate)GetValue(ItemTemplateProperty);
            }

            set
            {
                SetValue(ItemTemplateProperty, value);
            }
        }

        /// <summary>
        ///     Gets or sets command to search auto complete text asynchronously.
        /// </summary>
        public ICommand SearchCommand
        {
            get
            {
                return (ICommand)GetValue(SearchCommandProperty);
            }

            set
            {
                SetValue(SearchCommandProperty, value);
            }
        }

        /// <summary>
        ///     Gets or sets Determines if the search result has to include the entire search term at the beginning.
        /// </summary>
        public bool ResultMustStartWithSearchText
        {
            get
            {
                return (bool)GetValue(ResultMustStartWithSearchTextProperty);
            }

            set
            {
                SetValue(ResultMustStartWithSearchTextProperty, value);
            }
        }


        #endregion

        /// <summary>
        ///     Occurs when the textbox changes size.
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The event arguments.</param>
        private void AutocompleteTextBoxSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The top margin pushes the list just below the text box, and the equal negative
            // bottom margin lets it hang outside the control without growing the grid. Example: a
            // text box 23 high gives Thickness(0, 23, 0, -23).
            suggestionListBox.Margin = new Thickness(0, e.NewSize.Height, 0, -e.NewSize.Height);
        }

        /// <summary>
        ///     Occurs when the textbox loses focus.
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The event arguments.</param>
        private void AutoCompleteBoxLostFocus(object sender, RoutedEventArgs e)
        {
            // Any loss of focus inside the control hides the suggestions but keeps the list's
            // items.
            suggestionListBox.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Function to be invokes when search is done with result.
        /// </summary>
        public void SearchDone()
        {
            // Every Search adds one to the counter, and every callback takes one away. Only the
            // callback that brings it down from 1 updates the list, so earlier replies are
            // dropped. Example: three searches in flight give a count of 3; the first two
            // callbacks return (3 and 2), and the third sees 1, goes on, and leaves 0.
            if (searchCount-- > 1)
            {
                return;
            }

            // The filter uses the text and ItemsSource as they are now, not the text that started
            // the search. If the box was cleared in the meantime, the list stays hidden.
            if (autocompleteTextBox.Text.Length > 0)
            {
                var search = new List<object>();

                // The search command must have set ItemsSource before it calls back, because a
                // null ItemsSource throws here.
                foreach (var item in ItemsSource)
                {
                    // When the flag is off, every item the command returned is kept. When it is
                    // on, DisplayMemberPath must name a public string property declared on the
                    // item's type, and the match is a case-insensitive prefix. Example: text "an"
                    // keeps "Anna" because "anna" starts with "an".
                    if (!ResultMustStartWithSearchText
                        || ((string)item.GetType().GetProperty(DisplayMemberPath).GetValue(item, null)).ToLower()
                            .StartsWith(autocompleteTextBox.Text.ToLower()))
                    {
                        search.Add(item);
                    }
                }

                if (search.Any())
                {
                    suggestionListBox.ItemsSource = search;
                    suggestionListBox.Visibility = Visibility.Visible;

                    // A template takes precedence over DisplayMemberPath for display. Filtering
                    // and the text taken on selection still use DisplayMemberPath.
                    if (ItemTemplate != null)
                    {
                        suggestionListBox.ItemTemplate = ItemTemplate;
                    }
                    else
                    {
                        suggestionListBox.DisplayMemberPath = DisplayMemberPath;
                    }
                }
                else
                {
                    suggestionListBox.Visibility = Visibility.Hidden;
                    suggestionListBox.ItemsSource = null;
                }
            }
            else
            {
                suggestionListBox.Visibility = Visibility.Hidden;
                suggestionListBox.ItemsSource = null;
            }

            // New results always open scrolled to the first entry.
            if (suggestionListBox.Items.Count > 0)
            {
                suggestionListBox.ScrollIntoView(suggestionListBox.Items[0]);
            }
        }

        /// <summary>
        ///     When the text in the text box changes start a search.
        /// </summary>
        /// <param name="sender">Text box that caused the event.</param>
        /// <param name="e">The event arguments.</param>
        private void AutocompleteTextBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            // Typing drops any earlier pick, so SelectedObject is null until a suggestion is
            // chosen again.
            SelectedObject = null;
            suggestionListBox.ItemsSource = null;
            suggestionListBox.Visibility = Visibility.Hidden;

            Search();
        }

        /// <summary>
        /// Search
        /// </summary>
        private void Search()
        {
            // With no command or with empty text, no search starts and the counter is left
            // unchanged.
            if (SearchCommand != null && autocompleteTextBox.Text.Length > 0)
            {
                searchCount++;
                // The command must invoke FilterComplete exactly once per Execute. A missing call
                // leaves the counter high and suppresses the next result.
                var parm = new FilterAsyncParameters(SearchDone, autocompleteTextBox.Text);
                SearchCommand.Execute(parm);
            }
        }

        /// <summary>
        ///     Switch between suggestable items and set appropriate properties on ListView if Up or Down
        ///     keys were pressed and finish autocomplete filtering if Return or Tab is pressed.
        /// </summary>
        /// <param name="sender">Text box that caused the event.</param>
        /// <param name="e">The event arguments.</param>
        private void AutocompleteTextBoxPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Return is marked handled so it stops here. Tab is left unhandled so focus still
            // moves on.
            if (e.Key == Key.Return || e.Key == Key.Tab)
            {
                suggestionListBox.ItemsSource = null;
                suggestionListBox.Visibility = Visibility.Hidden;
                e.Handled = e.Key == Key.Return;
            }

            if (e.Key == Key.Escape)
            {
                suggestionListBox.ItemsSource = null;
                suggestionListBox.Visibility = Visibility.Hidden;
            }

            // From SelectedIndex -1, Down selects the first item. The bound stops it at the last
            // item.
            if (e.Key == Key.Down && suggestionListBox.Items.Count > suggestionListBox.SelectedIndex + 1)
            {
                suggestionListBox.SelectedIndex = suggestionListBox.SelectedIndex + 1;
            }

            // Up stops at the first item. It never goes back to "no selection".
            if (e.Key == Key.Up && suggestionListBox.SelectedIndex > 0)
            {
                suggestionListBox.SelectedIndex = suggestionListBox.SelectedIndex - 1;
            }
        }

        /// <summary>
        ///     When an item in the suggest box is selected update the text in the text box.
        /// </summary>
        /// <param name="sender">ListBox where suggested items are found and selected.</param>
        /// <param name="e">The event arguments.</param>
        private void SuggestionListBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clearing ItemsSource to null also raises SelectionChanged. This guard ignores that
            // case.
            if (suggestionListBox.ItemsSource != null)
            {
                // The handler is detached while the chosen text is written. Otherwise the write
                // would start a new search, clear SelectedObject and hide the list.
                autocompleteTextBox.TextChanged -= AutocompleteTextBoxTextChanged;
                if (suggestionListBox.SelectedIndex != -1)
                {
                    autocompleteTextBox.Text =
                        (string)
                        suggestionListBox.SelectedItem.GetType().GetProperty(DisplayMemberPath).GetValue(
                            suggestionListBox.SelectedItem,
                            null);
                    // No SelectedValuePath is set, so SelectedValue is the item itself.
                    SelectedObject = suggestionListBox.SelectedValue;
                }

                autocompleteTextBox.TextChanged += AutocompleteTextBoxTextChanged;
            }
        }
    }

    /// <summary>
    /// Parameternter for asyncrona sökningar
    /// </summary>
    public class FilterAsyncParameters
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        public FilterAsyncParameters(System.Action filterComplete, string filterCriteria)
        {
            FilterComplete = filterComplete;
            FilterCriteria = filterCriteria;
        }

        /// <summary>
        /// Action
        /// </summary>
        public System.Action FilterComplete { get; private set; }

        /// <summary>
        /// Kriterier
        /// </summary>
        public string FilterCriteria { get; private set; }
    }
}
