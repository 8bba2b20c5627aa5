/*
 * Lists pairs of entities whose relationship has been added or deleted in a DbContext and not yet
 * saved. It reads relationship entries from the underlying ObjectContext state manager and
 * resolves the keys at both ends into entity objects.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Core;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Infrastructure;
using System.Linq;

namespace Ascom.Unite.UtilityLibrary.EntityFramework
{

    public static class DbContextExtensions
    {
        public static IEnumerable<Tuple<object, object>> GetAddedRelationships(this DbContext context)
        {
            return GetRelationships(context, EntityState.Added, (e, i) => e.CurrentValues[i]);
        }
        public static IEnumerable<Tuple<object, object>> GetDeletedRelationships(this DbContext context)
        {
            // Deleted relationship entries expose their end keys only through OriginalValues.
            // Added entries use CurrentValues.
            return GetRelationships(context, EntityState.Deleted, (e, i) => e.OriginalValues[i]);
        }

        private static IEnumerable<Tuple<object, object>> GetRelationships(this DbContext context, EntityState relationshipState, Func<ObjectStateEntry, int, object> getValue)
        {
            // Change detection runs first, so relationships changed on tracked objects are
            // recorded as entries before they are queried. Filtering and key lookups happen later,
            // when the result is enumerated.
            context.ChangeTracker.DetectChanges();
            var objectContext = ((IObjectContextAdapter)context).ObjectContext;
            return (from e in objectContext.ObjectStateManager.GetObjectStateEntries(relationshipState)
                    where e.State != EntityState.Detached && e.IsRelationship
                    select Tuple.Create(
                        objectContext.GetObjectByKey((EntityKey)getValue(e, 0)),
                        objectContext.GetObjectByKey((EntityKey)getValue(e, 1))));
        }
    }

}
