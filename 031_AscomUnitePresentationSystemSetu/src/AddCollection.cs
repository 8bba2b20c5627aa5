namespace Ascom.Unite.Presentation.SystemSetup
{
    using System.Collections.ObjectModel;

    /// <summary>
    /// A list that ends with one "add" placeholder item; items added later go before it.
    /// </summary>
    public class AddCollection<T, TAdd> : ObservableCollection<T> where TAdd : T, new()
    {
        public AddCollection()
        {
            base.InsertItem(0, new TAdd());
        }

        protected override void InsertItem(int index, T item)
        {
            if (!(item is TAdd) && index == Count && Count > 0 && this[Count - 1] is TAdd)
            {
                index--;
            }

            base.InsertItem(index, item);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            base.InsertItem(0, new TAdd());
        }
    }
}
