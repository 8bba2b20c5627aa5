using Prism.Mvvm;

namespace Ascom.Unite.Presentation.Common
{
    /// <summary>
    /// An element with a selection flag, e.g. a module in the access rights editor (010).
    /// </summary>
    public class GenericSelectionElement<T> : BindableBase
    {
        private bool isSelected;

        public GenericSelectionElement(T element)
        {
            this.Element = element;
        }

        public T Element { get; }

        public bool IsSelected
        {
            get => this.isSelected;
            set => this.SetProperty(ref this.isSelected, value);
        }
    }
}
