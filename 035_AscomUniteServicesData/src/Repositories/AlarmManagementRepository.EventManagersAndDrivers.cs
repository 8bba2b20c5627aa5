using Ascom.Unite.Services.Data.Converters;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.Data.Repositories;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.Exceptions;
using Ascom.Unite.UtilityLibrary.EntityFramework;
using Ascom.Unite.UtilityLibrary.Extensions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Globalization;
using System.Linq;

namespace Ascom.Unite.Services.Data.Repositories
{
    ///------------------------------------------------------------------------------------
    /// <summary>   Repository for the alarm management module. </summary>
    ///------------------------------------------------------------------------------------
    public partial class AlarmManagementRepository : Repository
    {
        ///-------------------------------------------------------------------------------------
        /// <summary>   Queries if a given integration is IntegrationC4CS82. </summary>
        /// <param name="integrationId">    Identifier for the integration. </param>
        /// <returns>   True if an integration is IntegrationC4CS82; otherwise false. </returns>
        ///-------------------------------------------------------------------------------------
        public virtual Boolean IsIntegrationC4CS82(Int32 integrationId)
        {
            using (Context db = new Context(connectionString))
            {
                // Counts as this kind only when the template's event manager version is above 1.
                // For example, version 1 gives false and version 2 gives true. An unknown id also
                // gives false instead of throwing.
                return db.Integrations.Any(item => item.Id == integrationId && item.Template.EventManagerVersion > 1);
            }
        }

        ///-------------------------------------------------------------------------------------
        /// <summary>   Queries if a given integration is a NurseCallIntegration. </summary>
        /// <param name="integrationId">    Identifier for the integration. </param>
        /// <returns>   True if an integration is a NurseCallIntegration; otherwise false. </returns>
        ///-------------------------------------------------------------------------------------
        public virtual Boolean IsIntegrationNurseCall(Int32 integrationId)
        {
            using (Context db = new Context(connectionString))
            {
                return db.Integrations.Any(item => item.Id == integrationId && item.Template.IntegratedNurseCall);
            }
        }

        ///-------------------------------------------------------------------------------------
        /// <summary>   Queries if a given integration is an Rtls integration. </summary>
        /// <param name="integrationId">    Identifier for the integration. </param>
        /// <returns>   True if an integration is an Rtls integration; otherwise false. </returns>
        ///-------------------------------------------------------------------------------------
        public virtual Boolean IsIntegrationRtls(Int32 integrationId)
        {
            using (Context db = new Context(connectionString))
            {
                // Unlike the other checks, an unknown id throws from Single instead of returning
                // false.
                return db.Integrations.Single(item => item.Id == integrationId).Template.Id == RtlsTemplateId;
            }
        }

        ///-------------------------------------------------------------------------------------
        /// <summary>   Adds or updates catch net procedures. </summary>
        /// <param name="catchNetProcedures">   A variable-length parameters list containing
        ///                                     CatchNetProcedure data contract. </param>
        /// <returns>   An array of updated CatchNetProcedure data contracts. </returns>
        ///-------------------------------------------------------------------------------------
        public virtual IEnumerable<CatchNetProcedureDataContract> AddOrUpdateCatchNetProcedures(params CatchNetProcedureDataContract[] catchNetProcedures)
        {
            using (Context db = new Context(connectionString))
            {
                // Check for update conflicts.
                foreach (CatchNetProcedureDataContract catchNetProcedure in catchNetProcedures)
                {
                    var existingCatchNetProcedure = db.CatchNetProcedures.SingleOrDefault(cnp => cnp.Id == catchNetProcedure.Id);
                    if (existingCatchNetProcedure != null && !existingCatchNetProcedure.Timestamp.SequenceEqual(catchNetProcedure.Timestamp))
                    {
                        throw new UpdateConflictException(typeof(CatchNetProcedure), catchNetProcedure.Id, catchNetProcedure.Timestamp,
                            existingCatchNetProcedure.Timestamp);
                    }
                }

                List<CatchNetProcedure> updatedCatchNetProcedures = new List<CatchNetProcedure>();
                foreach (CatchNetProcedureDataContract catchNetProcedure in catchNetProcedures)
                {
                    // The row is fetched again rather than reusing the result of the conflict
                    // loop. Items with no row are created and tied to both their event and their
                    // organization. Event and Organization use Single, so an unknown id throws and
                    // the batch is not saved.
                    CatchNetProcedure dbCatchNetProcedure = db.CatchNetProcedures.SingleOrDefault(cnp => cnp.Id == catchNetProcedure.Id);
                    if (dbCatchNetProcedure == null)
                    {
                        dbCatchNetProcedure = new CatchNetProcedure()
                        {
                            Event = db.Events.Single(e => e.Id == catchNetProcedure.Event.Id),
                            Organization = db.Organizations.Single(o => o.Id == catchNetProcedure.Organization.Id)
                        };
                        // The new procedure is added to the event's collection as well as to the
                        // set, so the event already holds it during this unit of work.
                        dbCatchNetProcedure.Event.CatchNetProcedures.Add(dbCatchNetProcedure);
                        db.CatchNetProcedures.Add(dbCatchNetProcedure);
                    }

                    UpdateCatchNetProc(catchNetProcedure, dbCatchNetProcedure, db);
                    updatedCatchNetProcedures.Add(dbCatchNetProcedure);
                }

                // One SaveChanges for the whole batch: either all procedures are stored or none
                // are. Conversion happens after saving so the returned contracts carry the values
                // the database generated.
                db.SaveChanges();
                return updatedCatchNetProcedures.Select(cnp => CatchNetProcedureConverter.Convert(cnp)).ToList();
            }
        }
     
        ///-------------------------------------------------------------------------------------
        /// <summary>   Gets the integration module mappings. </summary>
        /// <returns>   An array of mapped IntegrationModuleMapping data contract. </returns>
        ///-------------------------------------------------------------------------------------
        public virtual IEnumerable<IntegrationModuleMappingDataContract> GetIntegrationModuleMappings()
        {
            using (Context db = new Context(connectionString))
            {
                // The rows are materialized first, so the converter runs in memory and not inside
                // the LINQ to Entities query.
                return db.IntegrationModuleMappings.ToList().Select(imm => IntegrationModuleMappingConverter.Convert(imm)).ToList();
            }
        }

        ///-------------------------------------------------------------------------------------
        /// <summary>   Gets template location kinds. </summary>
        /// <returns>   An array of <see cref="TemplateLocationKind"/>. </returns>
        ///-------------------------------------------------------------------------------------
        public virtual List<TemplateLocationKind> GetTemplateLocationKinds()
        {
            using (Context db = new Context(connectionString))
            {
                return db.TemplateLocationKinds.Select(item => item).ToList();
            }
        }

        ///-------------------------------------------------------------------------------------
        /// <summary>   Deletes a given location conditions. </summary>
        /// <param name="ids">  An array of IDs of the LocationConditions to delete. </param>
        ///-------------------------------------------------------------------------------------
        public virtual void DeleteLocationConditions(IEnumerable<Int32> ids)
        {
            using (Context db = new Context(connectionString))
            {
                // Deletion goes through a stored procedure helper and does not use the change
                // tracker, so no SaveChanges is needed. The ids are buffered into a list once
                // before the call.
                StoredProcedureHelper.DeleteLocationConditionsByIds(ids.ToList(), db);
            }
        }

        ///-------------------------------------------------------------------------------------
        /// <summary>   Query if integrationId is a custom connect integration. </summary>
        /// <param name="integrationId">    The identifier of the integration. </param>
        /// <returns>   True if custom connect integration, false if not. </returns>
        ///-------------------------------------------------------------------------------------
        public virtual Boolean IsIntegrationCustomConnect(Int32 integrationId)
        {
            IntegrationTemplateDataContract integrationTemplate = GetTemplateByIntegration(integrationId);
            return integrationTemplate.IntegrationKind == IntegrationKindDataContract.CustomConnect;
        }

        ///-------------------------------------------------------------------------------------
        /// <summary>   Ensures the event is unchanged or not in use. </summary>
        /// <exception cref="ItemNotFoundException">    Thrown when the mapped event from client was not
        ///                                             found in the database. </exception>
        /// <exception cref="UserAssignmentsExistForEventException"> Thrown when the operation cannot complete because
        ///                                                 the event is in use by user assignments. </exception>
        /// <param name="event">    The event. </param>
        ///-------------------------------------------------------------------------------------
        public virtual void AssertEventUnchangedTypeOrNotInUse(EventDataContract @event)
        {
            using (Context db = new Context(connectionString))
            {
                // Checked before the lookup because the kind comparison below needs the incoming
                // Kind. A null Kind would otherwise fail there with a null reference instead of a
                // clear argument error.
                if (@event.Kind == null)
                {
                    throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "Cannot assert event not in use " +
                        "without specifying event type"));
                }

                Event dbEvent = db.Events.SingleOrDefault(item => item.Id == @event.Id);
                if (dbEvent == null)
                {
                    throw new ItemNotFoundException(String.Format(CultureInfo.InvariantCulture, "The event {0} was not found. The changes will not be "
                        + "applied to the missing Event.", @event.Name)) { Name = @event.Name };
                }
                else if (dbEvent.Kind.Id != @event.Kind.Id) // Event type has been modified.
                {
                    // GetEventUseCount fills this list, and its ids go into the exception message
                    // so the caller can see which work shifts block the change.
                    List<int> workShifts = new List<int>();
                    Int32 eventUseCount = this.GetEventUseCount(@event.Id, @event.Integration.Id, db, workShifts);
                    if (eventUseCount > 0)
                    {
                        throw new UserAssignmentsExistForEventException(String.Format(CultureInfo.InvariantCulture,
                            "Unable to change event type of event {0}:{1} since it is in use by {2} user assignments. " +
                                "Work shifts = {3}",
                            @event.Id, @event.Name, eventUseCount,
                            workShifts.ToString(id => id.ToString(CultureInfo.InvariantCulture))), eventUseCount);
                    }
                }
            }
        }
        /// <summary>
        /// Adds a new event manager.
        /// </summary>
        /// <param name="eventManager">Event manager data contract to add.</param>
        /// <returns>Added event manager.</returns>
        public virtual EventManagerDataContract AddEventManager(EventManagerDataContract eventManager)
        {
            using (Context db = new Context(connectionString))
            {
                EventManager dbEventManager = new EventManager();
                EventManagerConverter.Populate(dbEventManager, eventManager);
                // An IntegrationId of zero or below means no integration is attached. A positive
                // id that does not exist makes Single throw, and nothing is saved.
                if (eventManager.IntegrationId > 0)
                {
                    Integration integration = db.Integrations.Single(item => item.Id == eventManager.IntegrationId);
                    dbEventManager.Integration = integration;
                }
                db.EventManagers.Add(dbEventManager);
                db.SaveChanges();
                return EventManagerConverter.Convert(dbEventManager);
            }
        }
        /// <summary>
        /// Updates a given event manager.
        /// </summary>
        /// <param name="eventManager">Event manager to update.</param>
        /// <exception cref="UpdateConflictException">
        ///     Thrown if the event manager being updated has been changed since 
        ///     it was last read. 
        /// </exception>
        /// <returns>updated event manager.</returns>
        public virtual EventManagerDataContract UpdateEventManager(EventManagerDataContract eventManager)
        {
            using (Context db = new Context(connectionString))
            {
                EventManager dbEventManager = db.EventManagers.Single(item => item.Id == eventManager.Id);
                // Optimistic concurrency: the caller must send back the timestamp it read. Any
                // difference rejects the update before the entity is changed. Single throws if the
                // id does not exist.
                if (!dbEventManager.Timestamp.SequenceEqual(eventManager.Timestamp))
                {
                    throw new UpdateConflictException(typeof(EventManager), eventManager.Id, eventManager.Timestamp, dbEventManager.Timestamp);
                }

                EventManagerConverter.Populate(dbEventManager, eventManager);

                db.SaveChanges();
                return EventManagerConverter.Convert(dbEventManager);
            }
        }
        /// <summary>
        /// Gets a given event manager.
        /// </summary>
        /// <param name="eventManagerId">Id of event manager to get.</param>
        /// <returns>Requested event manager.</returns>
        public virtual EventManagerDataContract GetEventManager(Int32 eventManagerId)
        {
            using (Context db = new Context(connectionString))
            {
                return EventManagerConverter.Convert(db.EventManagers.Single(item => item.Id == eventManagerId));
            }
        }
        /// <summary>
        /// Deletes a given event manager.
        /// </summary>
        /// <param name="eventManagerId">Id of event manager to delete.</param>
        public virtual void DeleteEventManager(Int32 eventManagerId)
        {
            using (Context db = new Context(connectionString))
            {
                EventManager dbEventManager = db.EventManagers.Single(item => item.Id == eventManagerId);
                // The entity is marked Deleted and removed when SaveChanges runs. An unknown id
                // throws from Single before anything happens.
                db.Entry(dbEventManager).State = System.Data.Entity.EntityState.Deleted;
                db.SaveChanges();
            }
        }

        #region Driver		                  
        /// <summary>
        /// Adds a new driver.
        /// </summary>
        /// <param name="driver">Driver data contract to add.</param>
        /// <returns> added driver.</returns>
        public virtual DriverDataContract AddDriver(DriverDataContract driver)
        {
            using (Context db = new Context(connectionString))
            {
                Driver dbDriver = new Driver();                
                DriverConverter.Populate(dbDriver, driver);
                // LastUpdate and Created use local time, not UTC, and each reads the clock
                // separately, so the two can differ by a few ticks.
                dbDriver.LastUpdate = DateTime.Now;
                dbDriver.Created = DateTime.Now;
                // Same rule as for event managers: zero or below leaves the driver without an
                // integration.
                if (driver.IntegrationId > 0)
                {
                    Integration integration = db.Integrations.Single(item => item.Id == driver.IntegrationId);
                    dbDriver.Integration = integration;
                }

                // A null Settings list leaves the driver's Settings as the entity built it. Each
                // new setting is populated with the update flag off.
                if (driver.Settings != null)
                {
                    dbDriver.Settings = new List<Setting>();
                    foreach (var setting in driver.Settings)
                    {
                        var newSetting = new Setting();
                        SettingConverter.Populate(newSetting, setting, db, false);
                        dbDriver.Settings.Add(newSetting);
                    }
                }

                db.Drivers.Add(dbDriver);
                db.SaveChanges();
                return DriverConverter.Convert(dbDriver);
            }
        }

        /// <summary>
        /// Updates a given driver.
        /// </summary>
        /// <param name="driver">Driver to update.</param>
        /// <exception cref="UpdateConflictException">
        ///     Thrown if the driver being updated has been changed since 
        ///     it was last read. 
        /// </exception>
        /// <returns>updated driver.</returns>
        public virtual DriverDataContract UpdateDriver(DriverDataContract driver)
        {
            using (Context db = new Context(connectionString))
            {
                // Settings and their GroupSettings are loaded eagerly so the settings comparison
                // below works on the full stored set.
                Driver dbDriver = db.Drivers.
                        Include(a => a.Integration).
                        Include(a => a.Settings).
                        Include(a => a.Settings.Select(b => b.GroupSettings)).
                        Single(item => item.Id == driver.Id);
                // Same stale-edit rule as for event managers. The check comes before Populate so
                // that a rejected request leaves the tracked entity untouched.
                if (!dbDriver.Timestamp.SequenceEqual(driver.Timestamp))
                {
                    throw new UpdateConflictException(typeof(Driver), driver.Id, driver.Timestamp, dbDriver.Timestamp);
                }
                DriverConverter.Populate(dbDriver, driver);
                dbDriver.LastUpdate = DateTime.Now;

                // A call whose Settings is null leaves the stored settings untouched. Every stored setting whose
                // Id is absent from the incoming list is marked Deleted, so the incoming list is
                // the complete set, not a partial patch. ToList takes a snapshot so the loop does
                // not walk the live collection while entries change state.
                foreach (var setting in dbDriver.Settings.ToList())
                {
                    if (driver.Settings != null && driver.Settings.All(s => s.Id != setting.Id))
                        db.Entry(setting).State = EntityState.Deleted;
                }

                if (driver.Settings != null)
                {
                    if (dbDriver.Settings == null)
                        dbDriver.Settings = new List<Setting>();

                    foreach (var setting in driver.Settings)
                    {
                        // Incoming settings whose Id matches a stored one are updated in place
                        // with the update flag set. Any other Id, including one the database has
                        // not assigned yet, becomes a new Setting. So a stored setting left out of
                        // the list is deleted, and one listed with an unknown Id is added.
                        if (dbDriver.Settings.Any(s => s.Id == setting.Id))
                        {
                            SettingConverter.Populate(dbDriver.Settings.Single(s => s.Id == setting.Id), setting, db, true);
                        }
                        else
                        {
                            var newSetting = new Setting();
                            SettingConverter.Populate(newSetting, setting, db, false);
                            dbDriver.Settings.Add(newSetting);
                        }
                    }
                }

                db.SaveChanges();
                return DriverConverter.Convert(dbDriver);
            }
        }

        /// <summary>
        /// Updates a driver settings.
        /// </summary>
        /// <param name="driver">driver data contract.</param>
        /// <returns>updated driver.</returns>
        public virtual DriverDataContract UpdateDriverSettings(DriverDataContract driver)
        {
            using (Context db = new Context(connectionString))
            {
                // EnumOptions are loaded as well, unlike in UpdateDriver, presumably so
                // PopulateValue can use them.
                Driver dbDriver = db.Drivers.
                         Include(a => a.Integration).
                         Include(a => a.Settings).
                         Include(a => a.Settings.Select(b => b.GroupSettings)).
                         Include(a => a.Settings.Select(b => b.EnumOptions)).
                         Single(item => item.Id == driver.Id); 
                if (!dbDriver.Timestamp.SequenceEqual(driver.Timestamp))
                {
                    throw new UpdateConflictException(typeof(Driver), driver.Id, driver.Timestamp, dbDriver.Timestamp);
                }
                // Only values of settings the driver already has are written. Incoming settings
                // with no stored match are ignored, and stored settings missing from the request
                // keep their values. Nothing is added or removed here, unlike UpdateDriver.
                foreach (var setting in dbDriver.Settings)
                {
                    SettingDataContract settingDataContract = driver.Settings.FirstOrDefault(a => a.Id == setting.Id);
                    if (settingDataContract != null)
                    {
                        SettingConverter.PopulateValue(setting, settingDataContract);
                    }
                }
                db.SaveChanges();
                return DriverConverter.Convert(dbDriver);
            }
        }

        /// <summary>
        /// Gets all the drivers.
        /// </summary>
        /// <returns>all the drivers</returns>
        public virtual IEnumerable<DriverDataContract> GetDrivers()
        {
            using (Context db = new Context(connectionString))
            {
                return db.Drivers.
                    Include(a => a.Integration).                    
                    Include(a => a.Settings).
                    Include(a => a.Settings.Select(b => b.EnumOptions)).
                    Include(a => a.Settings.Select(b => b.GroupSettings)).
                    ToList().Select(a => DriverConverter.Convert(a)).ToList();
            }
        }
        #endregion
    }
}
