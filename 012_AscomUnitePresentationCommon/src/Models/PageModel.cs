/*
 * Builds pager entries from a search state: one PageModel per batch of results. Each has a 1-based
 * number and a command that passes the page and the batch's start index to a callback.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Ascom.Unite.Presentation.Facades.Models;
using Prism.Commands;
using Prism.Mvvm;

namespace Ascom.Unite.Presentation.Common.Models
{
    public class PageModel : BindableBase
    {
        public PageModel(int index, int number, Action<PageModel, int> command)
        {
            this.Number = number;
            this.GotoCommand = new DelegateCommand(() =>
            {
                command(this, index);
            });
        }

        public int Number { get; set; }

        public DelegateCommand GotoCommand { get; private set; }

        public static IEnumerable<PageModel> Create(SearchStateModel searchState, Action<PageModel, int> command)
        {
            // The loop below would never advance with a zero or negative batch size. This is an
            // iterator method, so the exception is thrown only when enumeration starts.
            if (searchState.TotalCount > 0 && searchState.BatchCount <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(searchState), string.Format(CultureInfo.InvariantCulture, "SearchStateModel.BatchCount must be greater than zero (the total count is {0})", searchState.Count));
            }

            int index = 0;
            int number = 1;
            // For example, TotalCount 25 and BatchCount 10 yield indexes 0, 10 and 20 with numbers
            // 1, 2 and 3; a total of zero yields nothing.
            while (index < searchState.TotalCount)
            {
                yield return new PageModel(index, number++, command);
                index += searchState.BatchCount;
            }
        }
    }
}
