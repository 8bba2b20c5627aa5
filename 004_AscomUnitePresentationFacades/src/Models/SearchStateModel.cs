using System.Linq;

namespace Ascom.Unite.Presentation.Facades.Models
{
    /// <summary>
    /// Encapsulates search state model.
    /// </summary>
    public class SearchStateModel : NotificationModel
    {
        #region Main properties

        /// <summary>
        /// Holds field value for <see cref="TotalCount"/> property.
        /// </summary>
        private int totalCount;

        /// <summary>
        /// Holds field value for <see cref="BatchCount"/> property.
        /// </summary>
        private int batchCount;

        /// <summary>
        /// Holds field value for <see cref="Index"/> property.
        /// </summary>
        private int index;

        /// <summary>
        /// Holds field value for <see cref="Count"/> property.
        /// </summary>
        private int count;

        /// <summary>
        /// Gets model for previous search.
        /// </summary>
        public SearchStateModel Previous
            => new SearchStateModel
            {
                Count = Count,
                Index = System.Math.Max(0, Index - Count - BatchCount),
                BatchCount = this.BatchCount,
                TotalCount = this.TotalCount
            };

        /// <summary>
        /// Jumps to the start of the result set while keeping the batch size and total, so paging
        /// stays consistent.
        /// </summary>
        public SearchStateModel FirstModel =>
            new SearchStateModel { Count = Count, Index = 0, BatchCount = this.BatchCount, TotalCount = this.TotalCount };

        public SearchStateModel LastModel
        {
            get
            {
                // BatchCount must be nonzero, or the division throws DivideByZeroException. The
                // test checks whether TotalCount leaves a remainder after whole batches. For
                // TotalCount 53 and BatchCount 25 the remainder is 3, so the last page starts at
                // Index 50.
                if (this.TotalCount - this.TotalCount / this.BatchCount * this.BatchCount > 0)
                {
                    return new SearchStateModel
                    {
                        Count = Count,
                        Index = this.TotalCount / this.BatchCount * this.BatchCount,
                        BatchCount = this.BatchCount,
                        TotalCount = this.TotalCount
                    };
                }
                else
                {
                    // The total divides evenly into batches, so the last page is one full batch
                    // back. For TotalCount 50 and BatchCount 25, Index is 25.
                    return new SearchStateModel
                    {
                        Count = Count,
                        Index = this.TotalCount - this.BatchCount,
                        BatchCount = this.BatchCount,
                        TotalCount = this.TotalCount
                    };
                }

            }
        }

        /// <summary>
        /// Gets total count.
        /// </summary>
        public int TotalCount
        {
            get => this.totalCount;
            set
            {
                // TotalCount is taken as given; the paging properties assume it is not negative.
                this.totalCount = value;
                this.OnPropertyChanged(() => this.TotalCount);
            }
        }

        /// <summary>
        /// Gets batch count.
        /// </summary>
        public int BatchCount
        {
            get => this.batchCount;
            set
            {
                this.batchCount = value;
                this.OnPropertyChanged(() => this.BatchCount);
            }
        }

        /// <summary>
        /// Gets count.
        /// </summary>
        public int Count
        {
            get => this.count;
            set
            {
                this.count = value;
                this.OnPropertyChanged(() => this.Count);
            }
        }

        /// <summary>
        /// Gets index.
        /// </summary>
        public int Index
        {
            get => this.index;
            set
            {
                this.index = value;
                this.OnPropertyChanged(() => this.Index);
            }
        }
        #endregion

        #region Computed properties

        /// <summary>
        /// Index marks the last item shown, so the first one is Count-1 positions before it. For
        /// Index 50 and Count 25, First is 26. With no items, First is 0.
        /// </summary>
        public int First => count == 0 ? 0 : index - count + 1;

        /// <summary>
        /// Index is the position of the last item shown, not the first.
        /// </summary>
        public int Last => index;
        #endregion
        #region Conditions for tools

        /// <summary>
        /// Gets a value indicating whether more data are available
        /// </summary>
        public bool More => this.index < this.totalCount;

        /// <summary>
        /// Gets a value indicating whether previous data are available
        /// </summary>
        public bool Less => this.index - this.count > 0;
        #endregion
        #region Methods
        /// <summary>
        /// Creates an empty search state model.
        /// </summary>
        /// <param name="batchCount">Initial batch count.</param>
        public static SearchStateModel Empty(int batchCount)
            => new SearchStateModel { BatchCount = batchCount };

        /// <summary>
        /// Creates a model for refresh of current 
        /// </summary>
        public SearchStateModel Refresh()
        {
            // This branch applies when the items before the current page reach TotalCount-1, which
            // means the total has dropped below the page start. It then steps back one more batch,
            // clamped at 0. For Index 75, Count 25, BatchCount 25 and TotalCount 51, the new Index
            // is 25.
            if (this.TotalCount-1 == this.Index - this.Count)
            {
                return new SearchStateModel
                {
                    Count = Count,
                    Index = System.Math.Max(0, Index - Count - BatchCount),
                    BatchCount = BatchCount,
                    TotalCount = TotalCount
                };
            }
            else
            {
                // Otherwise the current page is re-fetched from its start. For Index 50 and Count
                // 25, the new Index is 25.
                return new SearchStateModel
                {
                    Count = Count,
                    Index = Index - Count,
                    BatchCount = BatchCount,
                    TotalCount = TotalCount
                };
            }
        }
        #endregion
    }
}
