using System;
using System.Collections.Generic;
using System.Linq;

namespace Ascom.Unite.Presentation.Common.Models
{
    /// <summary>
    /// Picks the page buttons the pager shows.
    /// </summary>
    public static class Pager
    {
        /// <summary>
        /// At most <paramref name="maxPages"/> pages, placed so that the current page (index from
        /// 0) sits in the middle where possible; near either end the window stops at the end.
        /// </summary>
        public static IEnumerable<PageModel> Page(IEnumerable<PageModel> pages, int currentPageIndex, int maxPages)
        {
            var all = pages.ToList();
            var first = Math.Max(0, Math.Min(currentPageIndex - maxPages / 2, all.Count - maxPages));

            return all.Skip(first).Take(maxPages).ToList();
        }
    }
}
