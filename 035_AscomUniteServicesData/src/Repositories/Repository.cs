/*
 * Base class for data repositories: each helper opens its own Context from the stored connection
 * string, runs caller code with automatic change detection turned off, and disposes the context
 * when done. The save variants run one explicit DetectChanges pass and then SaveChanges. The
 * generic variants pass the model through convert while the context is still open. Only the
 * connection string is shared between calls.
 */
using System;
using System.Data.Entity.SqlServer;


namespace Ascom.Unite.Services.Data.Repositories
{
    public abstract class Repository
    {
        /// <summary>
        /// Stays null when the parameterless constructor is used, and Context then receives null.
        /// </summary>
        protected readonly string connectionString = null;

        protected Repository()
        {
            // Referencing SqlProviderServices ties this assembly to the Entity Framework SQL
            // Server provider assembly; the resulting string is discarded.
            var dummy = typeof(SqlProviderServices).ToString();
        }

        protected Repository(string connectionString)
        {

            this.connectionString = connectionString;
        }

        protected TResult UsingContextWithSaveWithoutDetectChanges<TModel, TResult>(Func<Context, TModel> func, Func<TModel, TResult> convert)
        {
            using (var context = new Context(connectionString))
            {
                try
                {
                    context.Configuration.AutoDetectChangesEnabled = false;
                    TModel result = func(context);
                    // SaveChanges does not detect changes while auto-detection is off, so this
                    // single pass is what picks up property edits made by func.
                    context.ChangeTracker.DetectChanges();
                    context.SaveChanges();

                    return convert(result);
                }
                finally
                {
                    // Runs even if func, convert or SaveChanges throws, just before the context is
                    // disposed.
                    context.Configuration.AutoDetectChangesEnabled = true;
                }
            }
        }

        protected void UsingContextWithSaveWithoutDetectChanges(Action<Context> action)
        {
            using (var context = new Context(connectionString))
            {
                try
                {
                    context.Configuration.AutoDetectChangesEnabled = false;
                    action(context);
                    context.ChangeTracker.DetectChanges();
                    context.SaveChanges();
                }
                finally
                {
                    context.Configuration.AutoDetectChangesEnabled = true;
                }
            }
        }

        protected void UsingContextWithoutDetectChanges(Action<Context> action)
        {
            using (var context = new Context(connectionString))
            {
                try
                {
                    context.Configuration.AutoDetectChangesEnabled = false;
                    action(context);
                }
                finally
                {
                    context.Configuration.AutoDetectChangesEnabled = true;
                }
            }
        }

        protected TResult UsingContextWithoutDetectChanges<TModel, TResult>(Func<Context, TModel> func, Func<TModel, TResult> convert)
        {
            using (var context = new Context(connectionString))
            {
                try
                {
                    context.Configuration.AutoDetectChangesEnabled = false;
                    TModel result = func(context);
                    // Nothing is saved here; convert runs inside the using block, so the model is
                    // still attached to a live context.
                    return convert(result);
                }
                finally
                {
                    context.Configuration.AutoDetectChangesEnabled = true;
                }
            }
        }
    }
}
