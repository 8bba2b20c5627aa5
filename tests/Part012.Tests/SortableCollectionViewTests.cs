/*
 * Checks that changing the sort inside a DeferRefresh block raises OnRefresh once, when the block
 * is disposed, and leaves the items in their added order.
 */
using System.ComponentModel;
using Ascom.Unite.Presentation.Common;
using Xunit;

namespace Part012.Tests
{
    public class SortableCollectionViewTests
    {
        [Fact]
        public void ASortChangeAsksTheOwnerOnceToRefetchAndLeavesTheItemsInPlace()
        {
            var view = new SortableCollectionView<string> { "b", "a" };
            var refreshes = 0;
            view.OnRefresh += (sender, e) => refreshes++;

            using (((ICollectionView)view).DeferRefresh())
            {
                view.SortDescriptions.Clear();
                view.SortDescriptions.Add(new SortDescription("Length", ListSortDirection.Ascending));
            }

            Assert.Equal(1, refreshes);
            Assert.Equal(new[] { "b", "a" }, view);
        }
    }
}
