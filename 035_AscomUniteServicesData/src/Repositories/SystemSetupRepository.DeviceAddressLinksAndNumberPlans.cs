/*
 * Performs Entity Framework reads and writes for device addresses, modules, organizations and
 * number plans. Each method opens its own Context on connectionString, loads entities by id,
 * changes them and writes everything in a single SaveChanges before the context is disposed.
 * Single and First lookups throw when an id is unknown, so a bad id stops the call before anything
 * is saved. No state is shared between calls except the connection string, so the methods need no
 * particular call order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.Data.Converters;
using System.Globalization;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Services.Data.Repositories
{
    public partial class SystemSetupRepository : Repository
    {
        /// <summary>
        /// Sets the flags in one pass over the user's addresses, then moves the user's work shift
        /// assignments to the new main address. Example: the user has address 5 (main) and 7, and 7
        /// is requested. Address 5 is cleared and becomes the old id, and 7 is flagged and becomes
        /// the new id. Assignments on 5 whose area does not use functional addresses then point to
        /// 7.
        /// </summary>
        public virtual DeviceAddressDataContract SetMainDeviceAddressForUser(int deviceAddressId, int userId)
        {
            using (Context context = new Context(connectionString))
            {
                var deviceAdresses = context.DeviceAddresses.Where(item => item.User.Id == userId);
                // Single throws for an id that is not among the user's addresses, before any flag
                // is changed.
                deviceAdresses.Single(item => item.Id == deviceAddressId);

                // A value of 0 means no address changed in that direction. For example, both stay
                // 0 when the requested address is already main and no other address is.
                var oldMainDeviceAddressId = 0;
                var newMainDeviceAddressId = 0;
                // Enumerating runs the query. The context tracks the loaded entities, so the flag
                // changes are written by the SaveChanges below.
                foreach (var deviceAddress in deviceAdresses)
                {

                    //reset old main device address
                    if (deviceAddress.IsUserMainDeviceAddress && deviceAddress.Id != deviceAddressId)
                    {
                        deviceAddress.IsUserMainDeviceAddress = false;
                        oldMainDeviceAddressId = deviceAddress.Id;
                    }
                    
                    //set new main device address
                    if (!deviceAddress.IsUserMainDeviceAddress && deviceAddress.Id == deviceAddressId)
                    {
                        deviceAddress.IsUserMainDeviceAddress = true;
                        newMainDeviceAddressId = deviceAddress.Id;
                    }
                }

                //update existing active assignments
                foreach (var workShiftAssignment in context.WorkShiftAssignments.Where(assignment => assignment.DeviceAddress.Id == oldMainDeviceAddressId && assignment.User.Id == userId))
                {
                    // Assignments in areas that use functional device addresses keep the address
                    // they already have.
                    if (!workShiftAssignment.WorkShift.AssignmentArea.UsesFunctionalDeviceAddresses)
                    {
                        // Runs only when an old main address was found; the requested address
                        // is one of the user's own (checked above).
                        workShiftAssignment.DeviceAddress = context.DeviceAddresses.Single(deviceAddress => deviceAddress.Id == newMainDeviceAddressId);
                    }
                }

                // Flag changes and assignment moves are written together in one save.
                context.SaveChanges();

                // The requested address is the user's own (checked above) and is now flagged as
                // main.
                return DeviceAddressConverter.Convert(context.DeviceAddresses.Single(item => (item.Id == deviceAddressId && item.IsUserMainDeviceAddress)));
            }
        }

        /// <summary>
        /// Links the address by setting its Organization reference, which replaces any organization
        /// it had before. Both ids must exist or Single throws.
        /// </summary>
        public virtual void AddDeviceAddressToOrganization(int deviceAddressId, int organizationId)
        {
            using (Context context = new Context(connectionString))
            {
                DeviceAddress deviceAddress = context.DeviceAddresses.Single(item => item.Id == deviceAddressId);
                Organization organization = context.Organizations.Single(item => item.Id == organizationId);

                deviceAddress.Organization = organization;

                context.SaveChanges();
            }
        }

        /// <summary>
        /// Unlinks the address through the organization's collection. If the address is not in that
        /// collection, Remove returns false and the relation stays as it was.
        /// </summary>
        public virtual void RemoveDeviceAddressFromOrganization(int deviceAddressId, int organizationId)
        {
            using (Context context = new Context(connectionString))
            {
                DeviceAddress deviceAddress = context.DeviceAddresses.Single(item => item.Id == deviceAddressId);
                Organization organization = context.Organizations.Single(item => item.Id == organizationId);

                organization.DeviceAddresses.Remove(deviceAddress);

                context.SaveChanges();
            }
        }

        /// <summary>
        /// Both entities must exist. The link is recorded through the address's Modules collection.
        /// </summary>
        public virtual void AddModuleToDeviceAddress(int moduleId, int deviceAddressId)
        {
            using (Context context = new Context(connectionString))
            {
                var module = context.Modules.Single(item => item.Id == moduleId);
                var deviceAddress = context.DeviceAddresses.Single(item => item.Id == deviceAddressId);

                deviceAddress.Modules.Add(module);

                context.SaveChanges();
            }
        }

        public virtual void RemoveModuleFromDeviceAddress(int moduleId, int deviceAddressId)
        {
            using (Context context = new Context(connectionString))
            {
                var module = context.Modules.Single(item => item.Id == moduleId);
                var deviceAddress = context.DeviceAddresses.Single(item => item.Id == deviceAddressId);

                deviceAddress.Modules.Remove(module);

                context.SaveChanges();
            }
        }

        /// <summary>
        /// Returns one page of number plans. The page size comes from LimitBatchCount. Ordering by
        /// Id keeps pages stable between calls.
        /// </summary>
        public virtual NumberPlanResultDataContract GetNumberPlans(int index, int batchCount)
        {
            var batchSize = LimitBatchCount(batchCount);

            using (Context context = new Context(connectionString))
            {
                var numberPlans = context.NumberPlans;

                var numberPlanPage = numberPlans.OrderBy(item => item.Id).Skip(index).Take(batchSize);

                var numberPlanPageResult = new NumberPlanResultDataContract();

                // Index is where the next page starts. Example: index 20, batch size 10 and 25
                // plans give a page of 5, so Index is 25 and TotalCount is 25. Each Count runs its
                // own query.
                numberPlanPageResult.Index = index + numberPlanPage.Count();
                numberPlanPageResult.TotalCount = numberPlans.Count();
                numberPlanPageResult.BatchCount = batchSize;

                // ToList loads the page first, so the converter runs in memory rather than inside
                // the query.
                numberPlanPageResult.Result = numberPlanPage.ToList().Select(item => NumberPlanConverter.Convert(item)).ToList();

                return numberPlanPageResult;
            }
        }

        public virtual NumberPlanDataContract GetNumberPlan(int numberPlanId)
        {
            using (Context context = new Context(connectionString))
            {
                return NumberPlanConverter.Convert(context.NumberPlans.Single(item => item.Id == numberPlanId));
            }
        }

        public virtual NumberPlanDataContract GetNumberPlanBySite(int siteId)
        {
            using (Context context = new Context(connectionString))
            {
                // Returns null when no plan covers the site. SingleOrDefault throws if more than
                // one plan does.
                var numberPlan = context.NumberPlans.SingleOrDefault(item => item.Sites.Any(site => site.Id == siteId));
                return numberPlan == null ? null : NumberPlanConverter.Convert(numberPlan);
            }
        }

        public virtual NumberPlanDataContract AddNumberPlan(NumberPlanDataContract numberPlan)
        {
            // Rejects a plan with no sites before any context is opened.
            if (numberPlan.Sites.Any() == false)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Number plan must have one or more sites."));
            }

            using (Context context = new Context(connectionString))
            {
                var newNumberPlan = new NumberPlan();

                NumberPlanConverter.Populate(newNumberPlan, numberPlan);

                // Each site is loaded by id as a tracked entity, so the plan is linked to existing
                // rows. An unknown site id throws before anything is saved.
                foreach (var site in numberPlan.Sites)
                {
                    newNumberPlan.Sites.Add(context.Sites.Single(item => item.Id == site.Id));
                }

                context.NumberPlans.Add(newNumberPlan);

                context.SaveChanges();

                // Converted after SaveChanges, so values the database sets on insert are present
                // in the result.
                return NumberPlanConverter.Convert(newNumberPlan);
            }
        }

        public virtual void DeleteNumberPlan(int numberPlanId)
        {
            using (Context context = new Context(connectionString))
            {
                var numberPlan = context.NumberPlans.Single(item => item.Id == numberPlanId);

                // The plan is loaded first, so an unknown id throws instead of issuing an empty
                // delete.
                context.Entry(numberPlan).State = System.Data.Entity.EntityState.Deleted;

                context.SaveChanges();
            }
        }

        public virtual IEnumerable<int> GetOrganizationIdsFromOrganization(int orgId)
        {
            using (Context context = new Context(connectionString))
            {
                // First throws when the organization id is unknown.
                var organizationsPage = context.Organizations.First(o => o.Id == orgId);
                // Walks the hierarchy through Children. ToList gathers the ids before the context
                // is disposed, because the enumeration reads through that context.
                return organizationsPage.FlattenHierarchy(item => item.Children).Select(o => o.Id).ToList();
            }              
        }
    }
}
