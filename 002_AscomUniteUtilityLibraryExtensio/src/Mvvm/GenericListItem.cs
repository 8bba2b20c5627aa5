namespace Ascom.Unite.UtilityLibrary.Mvvm
{
    /// <summary>
    /// A value shown in a list under a display text.
    /// </summary>
    public class GenericListItem<T>
    {
        public GenericListItem(string itemText, T model)
            : this(itemText, null, model)
        {
        }

        public GenericListItem(string itemText, string description, T model)
        {
            this.ItemText = itemText;
            this.Description = description;
            this.Model = model;
        }

        public string ItemText { get; }

        public string Description { get; }

        public T Model { get; set; }
    }
}
