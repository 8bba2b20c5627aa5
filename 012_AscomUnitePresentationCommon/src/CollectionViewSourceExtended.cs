using System.Windows.Data;

namespace Ascom.Unite.Presentation.Common
{
    /// <summary>
    /// Collection view source whose items learn their position from the (sorted/filtered) view.
    /// </summary>
    public class CollectionViewSourceExtended<T> : CollectionViewSource where T : IKnowMyPosition<T>
    {
        /// <summary>
        /// Hands every item the view-based index/last functions and tells it its index may have changed.
        /// </summary>
        public void RaiseIndexPropertyChangedForAllItems()
        {
            if (!(this.View is CollectionView view))
            {
                return;
            }

            foreach (T item in view)
            {
                item.IndexMethod = x => view.IndexOf(x);
                item.IsLastMethod = x => view.IndexOf(x) == view.Count - 1;
                item.RaiseIndexChanged();
            }
        }
    }
}
