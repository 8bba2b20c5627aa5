/*
 * Reads, adds, updates and deletes CatchNet procedures, opening a new Entity Framework context for
 * each call and converting between entities and data contracts with CatchNetProcedureConverter.
 * Each method that changes procedures also looks up the one assignment area containing the
 * affected organization and sets its IsCatchNetChanged flag. The flag and the procedure change are
 * then committed by the same single SaveChanges call. When adding, the related event,
 * organization, device addresses and messaging groups are loaded from the same context, so
 * existing rows are linked rather than inserted.
 */
using Ascom.Unite.Services.Data.Converters;
using Ascom.Unite.Services.Data.Extension.Interfaces;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.Exceptions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace Ascom.Unite.Services.Data.Repositories
{
    using Ascom.Unite.ApplicationProperties;

    public partial class AlarmManagementRepository : Repository
    {
        /// <summary>
        /// Returns every procedure linked to at least one of the given device address ids. For
        /// example, ids {3, 7} match a procedure linked to addresses 7 and 9. An empty array gives
        /// an empty list.
        /// </summary>
        public virtual IEnumerable<CatchNetProcedureDataContract> GetCatchNetProceduresByDeviceAddresses (params int[] deviceAddressIds)
        {
            using (Context c = new Context(connectionString))
            {
                // The first ToList runs the query with the four related collections loaded, so the
                // converter then works in memory on complete objects before the context is
                // disposed.
                return c.CatchNetProcedures.Where(cnp => cnp.DeviceAddresses.Any(da => deviceAddressIds.Contains(da.Id)))
                    .Include(e => e.Event)
                    .Include(e => e.Organization)
                    .Include(e => e.DeviceAddresses)
                    .Include(e => e.MessagingGroups)
                    .ToList()
                    .Select(cnp => CatchNetProcedureConverter.Convert(cnp))
                    .ToList();
            }
        }

        public virtual CatchNetProcedureDataContract AddCatchNetProcedure(CatchNetProcedureDataContract catchNetProcedure)
        {
            using (Context c = new Context(connectionString))
            {
                var dbCatchNetProc = new CatchNetProcedure();
                CatchNetProcedureConverter.Populate(dbCatchNetProc, catchNetProcedure);

                // Single throws when the event or organization id has no row, so nothing is saved
                // in that case.
                var ev = c.Events.Single(e => e.Id == catchNetProcedure.Event.Id);
                var org = c.Organizations.Single(o => o.Id == catchNetProcedure.Organization.Id);

                if (catchNetProcedure.DeviceAddresses != null)
                {
                    var deviceAddressIds = catchNetProcedure.DeviceAddresses.Select(da => da.Id);
                    // Only rows whose ids appear in the incoming list are linked. Ids with no
                    // matching row are skipped without error, and the rows come from this context
                    // so they are attached, not duplicated.
                    foreach (var selectedDeviceAddress in c.DeviceAddresses.Where(da => deviceAddressIds.Contains(da.Id)))
                    {
                        dbCatchNetProc.DeviceAddresses.Add(selectedDeviceAddress);
                    }
                }

                if (catchNetProcedure.MessagingGroups != null)
                {
                    var messagingGroupIds = catchNetProcedure.MessagingGroups.Select(mg => mg.Id);
                    foreach (var selectedMessagingGroup in c.MessagingGroups.Where(da => messagingGroupIds.Contains(da.Id)))
                    {
                        dbCatchNetProc.MessagingGroups.Add(selectedMessagingGroup);
                    }
                }

                dbCatchNetProc.Event = ev;
                dbCatchNetProc.Organization = org;

                // Adding the procedure to the event's collection and to the set registers it for
                // insertion.
                ev.CatchNetProcedures.Add(dbCatchNetProc);
                c.CatchNetProcedures.Add(dbCatchNetProc);

                // SingleOrDefault throws if more than one assignment area contains the
                // organization. If no area contains it, nothing is flagged.
                var assignmentArea = c.AssignmentAreas.SingleOrDefault(aa =>aa.Organizations.Any(org2 => org2.Id == dbCatchNetProc.Organization.Id));
                if (assignmentArea != null)
                {
                    assignmentArea.IsCatchNetChanged = true;
                }

                // The insert and the flag are committed together, so values generated on save are
                // on the entity when it is converted.
                c.SaveChanges();
                
                return CatchNetProcedureConverter.Convert(dbCatchNetProc);
            }
        }

        public virtual void DeleteCatchNetProcedure(int id)
        {
            using (Context c = new Context(connectionString))
            {
                // Single throws for an unknown id before any flag is set.
                var catchNetProc = c.CatchNetProcedures.Single(cnp => cnp.Id == id);
                var assignmentArea = c.AssignmentAreas.SingleOrDefault(aa => aa.Organizations.Any(org => org.Id == catchNetProc.Organization.Id));
                if (assignmentArea != null)
                {
                    assignmentArea.IsCatchNetChanged = true;
                }
                // Marking the entity Deleted removes it on the following save, together with the
                // area flag change.
                c.Entry(catchNetProc).State = EntityState.Deleted;
                c.SaveChanges();
            }
        }

        public virtual IEnumerable<CatchNetProcedureDataContract> DeleteCatchNetProceduresForOrganization(int orgId)
        {
            using (Context c = new Context(connectionString))
            {

                // The related collections are loaded so the associations can be cleared on tracked
                // objects.
                var allAssociatedCatchNetProcedures = c.CatchNetProcedures
                    .Where(cnp => cnp.Organization.Id == orgId)
                    .Include(e => e.Event)
                    .Include(e => e.Organization)
                    .Include(e => e.DeviceAddresses)
                    .Include(e => e.MessagingGroups)
                    .ToList();

                // Explicitly delete M:N associations as these could not be 
                // deleted automatically in Repository.DeleteNoSaveChanges
                foreach (var catchNetProc in allAssociatedCatchNetProcedures)
                {
                    catchNetProc.DeviceAddresses.Clear();
                    catchNetProc.MessagingGroups.Clear();
                    c.Entry(catchNetProc).State = EntityState.Deleted;
                }

                // The organization is read here because its id is copied into each returned
                // contract.
                var org = c.Organizations.SingleOrDefault(o => o.Id == orgId);              

                var assignmentArea = c.AssignmentAreas.SingleOrDefault(aa => aa.Organizations.Any(o => o.Id == orgId));
                if (assignmentArea != null)
                {
                    assignmentArea.IsCatchNetChanged = true;
                }
                c.SaveChanges();

                // The result is built from the in-memory list after the rows are gone and carries
                // only each deleted id and the organization id.
                return allAssociatedCatchNetProcedures.Select(e => new CatchNetProcedureDataContract
                {
                    Id = e.Id,
                    Organization = OrganizationConverter.ConvertIdOnly(org)
                }).ToList();
            }
        }

        public virtual CatchNetProcedureDataContract UpdateCatchNetProcedure(CatchNetProcedureDataContract catchNetProcedure)
        {
            using (Context c = new Context(connectionString))
            {
                var dbCatchNetProc = c.CatchNetProcedures
                    .Include(e => e.Event)
                    .Include(e => e.Organization)
                    .Include(e => e.DeviceAddresses)
                    .Include(e => e.MessagingGroups)
                    .Single(cnp => cnp.Id == catchNetProcedure.Id);

                // Optimistic concurrency check: the caller's timestamp must match the stored one
                // byte for byte. For example, if the caller read version A and another save
                // produced B, the update is rejected with both values.
                if (!dbCatchNetProc.Timestamp.SequenceEqual(catchNetProcedure.Timestamp))
                {
                    throw new UpdateConflictException(typeof(CatchNetProcedure), catchNetProcedure.Id, catchNetProcedure.Timestamp, dbCatchNetProc.Timestamp);
                }

                // The incoming values are applied to the tracked entity through the same context,
                // so they are saved by the call below.
                UpdateCatchNetProc(catchNetProcedure, dbCatchNetProc, c);

                // The organization is read after the update helper has run, so the area flagged
                // matches the entity as it will be saved.
                var assignmentArea = c.AssignmentAreas.SingleOrDefault(aa => aa.Organizations.Any(org => org.Id == dbCatchNetProc.Organization.Id));
                if (assignmentArea != null)
                {
                    assignmentArea.IsCatchNetChanged = true;
                }

                c.SaveChanges();

                return CatchNetProcedureConverter.Convert(dbCatchNetProc);
            }
        }
    }
}
