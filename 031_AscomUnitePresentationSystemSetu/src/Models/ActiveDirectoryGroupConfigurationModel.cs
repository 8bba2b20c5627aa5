namespace Ascom.Unite.Presentation.SystemSetup.Models
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using Ascom.Unite.Presentation.Common;
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Presentation.Facades.ValidationRules;
    using Ascom.Unite.UtilityLibrary.Helpers;
    using Ascom.Unite.UtilityLibrary.Mvvm;
    using Prism.Mvvm;

    /// <summary>
    /// Row model for AC Directory configuration.
    /// </summary>
    public class ActiveDirectoryGroupConfigurationModel : BindableBase
    {
        /// <summary>
        /// Only one of the Is* content flags is expected to be set per row; the view uses them to
        /// pick which editor to show, and nothing here clears the others when one is set.
        /// </summary>
        private string rowHeader;
        private bool isComboBox;
        private bool isEditableCombobox;
        private bool isComboBoxMultiSelect;
        private bool isOrganizationComboBoxTreeView;
        private bool isTextField;
        private string warningToolTip;
        /// <summary>
        /// Starts true so a freshly built row shows no warning until validation runs and clears it.
        /// </summary>
        private bool isValidField = true;
        private Dictionary<int, string> comboBoxItems;
        private ObservableCollection<GenericListItem<object>> comboBoxMultiItems;
        private ObservableCollection<object> comboBoxMultiItemsSelected;
        private ObservableCollection<OrganizationModel> selectedOrganizations;
        private string stringContent;
        private string comboboxStringContent;
        private int? selectedItemIndex;
        /// <summary>
        /// A divider row carries no content; its other fields are left at their defaults.
        /// </summary>
        private bool isDivider = false;
        private bool isEnabled;

        /// <summary>
        /// Occurs when [selection changed].
        /// </summary>
        public event EventHandler SelectionChanged;

        /// <summary>
        /// Occurs when [editable combobox edited].
        /// </summary>
        public event EventHandler EditableComboboxEdited;

        /// <summary>
        /// Occurs when [errors changed].
        /// </summary>
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        /// <summary>
        /// Gets or sets the index.
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// Gets or sets the row header.
        /// </summary>
        public string RowHeader
        {
            get
            {
                return this.rowHeader;
            }

            set
            {
                this.rowHeader = value;
                this.OnPropertyChanged(() => this.RowHeader);
            }
        }

        /// <summary>
        /// Gets or sets the combo box items.
        /// </summary>
        public Dictionary<int, string> ComboBoxItems
        {
            get
            {
                return this.comboBoxItems;
            }

            set
            {
                this.comboBoxItems = value;
                this.OnPropertyChanged(() => this.ComboBoxItems);
            }
        }

        /// <summary>
        /// Gets or sets the combo box multi items.
        /// </summary>
        public ObservableCollection<GenericListItem<object>> ComboBoxMultiItems
        {
            get
            {
                return this.comboBoxMultiItems;
            }

            set
            {
                this.comboBoxMultiItems = value;
                this.OnPropertyChanged(() => this.ComboBoxMultiItems);
                // The selected-items collection stays the same instance when the item source is
                // replaced, so bindings are told to re-read it as well.
                this.OnPropertyChanged(() => this.ComboBoxMultiItemsSelected);
            }
        }

        /// <summary>
        /// Gets or sets the selected organizations.
        /// </summary>
        public ObservableCollection<OrganizationModel> SelectedOrganizations
        {
            // Created lazily on first read, so bindings never see null even when no organizations
            // were assigned.
            get => this.selectedOrganizations ?? (this.selectedOrganizations = new ObservableCollection<OrganizationModel>());
            set
            {
                this.selectedOrganizations = value;
                this.OnPropertyChanged(() => this.SelectedOrganizations);
            }
        }

        /// <summary>
        /// Gets the combo box multi items selected.
        /// </summary>
        public ObservableCollection<object> ComboBoxMultiItemsSelected => this.comboBoxMultiItemsSelected ?? (this.comboBoxMultiItemsSelected = new ObservableCollection<object>());

        /// <summary>
        /// Gets or sets the string content.
        /// </summary>
        public string StringContent
        {
            get
            {
                return this.stringContent;
            }

            set
            {
                this.stringContent = value;
                this.OnPropertyChanged(() => this.StringContent);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the content is ComboBox.
        /// </summary>
        public bool IsComboBox
        {
            get
            {
                return this.isComboBox;
            }

            set
            {
                this.isComboBox = value;
                this.OnPropertyChanged(() => this.IsComboBox);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the content is EditableCombobox.
        /// </summary>
        public bool IsEditableCombobox
        {
            get
            {
                return this.isEditableCombobox;
            }

            set
            {
                this.isEditableCombobox = value;
                this.OnPropertyChanged(() => this.IsEditableCombobox);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the content has ComboBoxMulti items.
        /// </summary>
        public bool IsComboBoxMultiSelect
        {
            get
            {
                return this.isComboBoxMultiSelect;
            }

            set
            {
                this.isComboBoxMultiSelect = value;
                // Raises IsTextField as well, so templates that choose between text and
                // multi-select re-evaluate; the value of IsTextField itself is not changed here.
                this.OnPropertyChanged(() => this.IsTextField);
                this.OnPropertyChanged(() => this.IsComboBoxMultiSelect);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the content is OrganizationComboBox.
        /// </summary>
        public bool IsOrganizationComboBoxTreeView
        {
            get
            {
                return this.isOrganizationComboBoxTreeView;
            }

            set
            {
                this.isOrganizationComboBoxTreeView = value;
                this.OnPropertyChanged(() => this.IsOrganizationComboBoxTreeView);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the content is TextField.
        /// </summary>
        public bool IsTextField
        {
            get
            {
                return this.isTextField;
            }

            set
            {
                this.isTextField = value;
                this.OnPropertyChanged(() => this.IsTextField);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the row is a divider.
        /// </summary>
        public bool IsDivider
        {
            get
            {
                return this.isDivider;
            }

            set
            {
                this.isDivider = value;
                this.OnPropertyChanged(() => this.IsDivider);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the content is valid.
        /// </summary>
        public bool IsValid
        {
            get
            {
                return this.isValidField;
            }

            set
            {
                this.isValidField = value;
                this.OnPropertyChanged(() => this.IsValid);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is enabled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is enabled; otherwise, <c>false</c>.
        /// </value>
        public bool IsEnabled
        {
            get
            {
                return this.isEnabled;
            }

            set
            {
                // Skips the notification when the value is unchanged, so re-setting the same state
                // does not retrigger enable-dependent bindings.
                if (value.Equals(this.isEnabled))
                {
                    return;
                }

                this.isEnabled = value;
                this.OnPropertyChanged(() => this.IsEnabled);
            }
        }

        /// <summary>
        /// Gets or sets the WarningToolTip.
        /// </summary>
        public string WarningToolTip
        {
            get => this.warningToolTip;
            set
            {
                this.warningToolTip = value;
                this.OnPropertyChanged(() => this.WarningToolTip);
            }
        }

        /// <summary>
        /// Gets or sets the SelectedIndex for a ComboBox.
        /// </summary>
        public int? SelectedItemIndex
        {
            get
            {
                return this.selectedItemIndex;
            }

            set
            {
                // SelectionChanged fires only on a real change, including a change to or from
                // null, and it fires before PropertyChanged, so handlers see the new value before
                // the bindings update.
                if (this.selectedItemIndex != value)
                {
                    this.selectedItemIndex = value;

                    this.SelectionChanged?.Invoke(this, null);

                    this.OnPropertyChanged(() => this.SelectedItemIndex);
                }
            }
        }

        /// <summary>
        /// Gets or sets the ComboBox StringContent.
        /// </summary>
        public string ComboboxStringContent
        {
            get
            {
                return this.comboboxStringContent;
            }

            set
            {
                // Equal text, null included, returns early, so EditableComboboxEdited is never
                // raised twice for the same content.
                if (this.comboboxStringContent == value)
                {
                    return;
                }

                this.comboboxStringContent = value;
                this.OnPropertyChanged(() => this.ComboboxStringContent);

                // Inform only if user types on the keyboard directly in the UI element.
                // Invalid items set by code in the view model CANNOT enter in the watcher as we check it here.
                if (!this.SelectedItemIndex.HasValue && this.IsEditableCombobox)
                {
                    // Fires only while no list item is selected, so text that comes from picking
                    // an entry, or a null index cleared in code, is not reported as user typing.
                    this.EditableComboboxEdited?.Invoke(this, new EventArgs());
                }
            }
        }
    }
}
