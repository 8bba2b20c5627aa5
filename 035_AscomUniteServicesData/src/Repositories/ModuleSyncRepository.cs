/*
 * Keeps a capped table of synchronization run timestamps and serves them for reading. StartRun
 * prunes the oldest rows and adds a new UTC timestamp. GetLatestRun returns the newest timestamp,
 * or null when the table is empty. GetRuns pages through the timestamps in ascending order, with
 * the page size capped by maxBatchCount. Each method opens its own Context from the inherited
 * connectionString, so calls share no state except the database.
 */
using Ascom.Unite.Services.Data.Extension.Interfaces;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using System;
using System.Configuration;
using System.Data.Entity;
using System.Linq;

namespace Ascom.Unite.Services.Data.Repositories
{
    public class ModuleSyncRepository : Repository
    {
        /// <summary>
        /// Upper bound on page size for GetRuns; the first two constructors set it to 1000.
        /// </summary>
        private readonly int maxBatchCount;

        /// <summary>
        /// Reads the connection string named "Context" from application configuration.
        /// </summary>
        public ModuleSyncRepository() : this(ConfigurationManager.ConnectionStrings["Context"].ConnectionString, 1000)
        {
        }

        public ModuleSyncRepository(string connectionString) : this(connectionString, 1000)
        {
        }

        public ModuleSyncRepository(string connectionString, int maxBatchCount)
            : base(connectionString)
        {
            this.maxBatchCount = maxBatchCount;
        }

        public int MaxRunCount
        {
            get { return 100; }
        }

        public int MaxBatchCount
        {
            get { return maxBatchCount; }
        }

        /// <summary>
        /// Starts a new run, stores latest run date and prunes previous runs
        /// </summary>
        public virtual DateTime StartRun()
        {
            using (var context = new Context(connectionString))
            {
                var runCount = context.ModuleSyncRuns.Count();

                // Deletes enough of the oldest rows to leave room for the new one. With 100 rows,
                // 100 - 100 + 1 = 1 is deleted; with 105 rows, 6 are deleted. Either way, 100
                // remain after the insert.
                if (runCount >= MaxRunCount)
                {
                    foreach (var run in context.ModuleSyncRuns.OrderBy(item => item.DateTime)
                        .Take(runCount - MaxRunCount + 1))
                    {
                        // The deletions and the insert below are sent together by the single
                        // SaveChanges call.
                        context.Entry(run).State = EntityState.Deleted;
                    }
                }

                var moduleRun = new ModuleSyncRun { DateTime = DateTime.UtcNow };

                context.ModuleSyncRuns.Add(moduleRun);
                context.SaveChanges();

                //return last stored run
                return moduleRun.DateTime;
            }
        }

        public virtual DateTime? GetLatestRun()
        {
            using (var context = new Context(connectionString))
            {
                if (context.ModuleSyncRuns.Any())
                {
                    // Loads every row in ascending order, so Last() yields the newest timestamp.
                    var runTimeStamps = context.ModuleSyncRuns.OrderBy(item => item.DateTime).ToArray();
                    return runTimeStamps.Last().DateTime;
                }
                else
                {
                    return null;
                }
            }
        }

        public virtual DateTimeResultDataContract GetRuns(int index, int batchCount)
        {
            var validBatchCount = LimitBatchCount(batchCount);
            using (var context = new Context(connectionString))
            {
                var items = context.ModuleSyncRuns;
                // The query is not materialized here; Count and Select below each run it against
                // the database.
                var result = items.OrderBy(item => item.DateTime).Skip(index).Take(validBatchCount);

                // Index is the position after this page, so a caller can pass it back to get the
                // next page. For example, index 0 with 1500 rows and a cap of 1000 returns Index
                // 1000 and TotalCount 1500.
                return new DateTimeResultDataContract
                {
                    Index = index + result.Count(),
                    TotalCount = items.Count(),
                    BatchCount = validBatchCount,
                    Result = result.Select(item => item.DateTime).ToArray()
                };
            }
        }

        /// <summary>
        /// Caps only from above: a request for 5000 with the default cap gives 1000, while smaller
        /// values pass unchanged.
        /// </summary>
        private int LimitBatchCount(int batchCount)
        {
            return Math.Min(maxBatchCount, batchCount);
        }
    }
}
