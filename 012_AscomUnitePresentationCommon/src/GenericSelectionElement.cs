/*
 * Wraps an element with selected and enabled flags that bindings can watch, since both setters go
 * through Prism's SetProperty and raise PropertyChanged.
 */
using Prism.Mvvm;

namespace Ascom.Unite.Presentation.Common
{
    /// <summary>
    /// An element with a selection flag, e.g. a module in the access rights editor.
    /// </summary>
    public class GenericSelectionElement<T> : BindableBase
    {
        private bool isSelected;
        private bool isEnabled;

        public GenericSelectionElement(T element, bool isSelected = false, bool isEnabled = true)
        {
            this.Element = element;
            // Writing the fields rather than the properties raises no change notification while
            // the object is built.
            this.isSelected = isSelected;
            this.isEnabled = isEnabled;
        }

        public T Element { get; }

        public bool IsSelected
        {
            get => this.isSelected;
            // SetProperty stores the value and raises PropertyChanged only when it differs from
            // the current one.
            set => this.SetProperty(ref this.isSelected, value);
        }

        public bool IsEnabled
        {
            get => this.isEnabled;
            set => this.SetProperty(ref this.isEnabled, value);
        }
    }
}
