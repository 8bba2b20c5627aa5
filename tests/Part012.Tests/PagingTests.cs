/*
 * Checks the paging helpers on one search state. They cover pages made per batch with a goto
 * callback that receives the page's first index, the neighbouring states, and Pager.Page's window
 * of ten around a position.
 */
using System.Collections.Generic;
using System.Linq;
using Ascom.Unite.Presentation.Common.Models;
using Ascom.Unite.Presentation.Facades.Models;
using Xunit;

namespace Part012.Tests
{
    /// <summary>
    /// The paging SearchViewModel builds from a search result (RefreshCore): page buttons from the
    /// returned state, the pager window, and the states First/Previous/Next/Last search with.
    /// </summary>
    public class PagingTests
    {
        // The server returned items 21..30 of 53, ten per page.
        private readonly SearchStateModel result = new SearchStateModel { TotalCount = 53, BatchCount = 10, Count = 10, Index = 30 };

        [Fact]
        public void AResultGetsOnePagePerBatchAndAPageSearchesFromItsFirstItem()
        {
            var searched = new List<int>();
            var pages = PageModel.Create(result, (page, index) => searched.Add(index)).ToList();

            // 53 items at 10 per batch round up to 6 pages.
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, pages.Select(p => p.Number));
            pages[5].GotoCommand.Execute();
            // Page 6 starts at (6 - 1) * 10 = 50.
            Assert.Equal(new[] { 50 }, searched);
        }

        [Fact]
        public void TheNavigationStatesStepThroughTheResult()
        {
            Assert.True(result.More);
            Assert.True(result.Less);
            // Index 30 ends the current batch, which starts at 20, so the previous batch starts at
            // 10 and the last starts at 50.
            Assert.Equal(10, result.Previous.Index);
            Assert.Equal(0, result.FirstModel.Index);
            Assert.Equal(50, result.LastModel.Index);
            // Index 53 equals TotalCount, so nothing is left.
            Assert.False(new SearchStateModel { TotalCount = 53, BatchCount = 10, Count = 3, Index = 53 }.More);
        }

        [Fact]
        public void ThePagerShowsAtMostTenPagesAroundTheCurrentOne()
        {
            var pages = PageModel.Create(new SearchStateModel { TotalCount = 300, BatchCount = 10 }, (page, index) => { }).ToList();

            Assert.Equal(Enumerable.Range(1, 10), Pager.Page(pages, 0, 10).Select(p => p.Number));
            // Position 14 is page 15 and gets pages 10 to 19, while the last position, 29, is
            // clamped to the last ten.
            Assert.Equal(Enumerable.Range(10, 10), Pager.Page(pages, 14, 10).Select(p => p.Number));
            Assert.Equal(Enumerable.Range(21, 10), Pager.Page(pages, 29, 10).Select(p => p.Number));
            Assert.Equal(3, Pager.Page(pages.Take(3), 1, 10).Count());
        }
    }
}
