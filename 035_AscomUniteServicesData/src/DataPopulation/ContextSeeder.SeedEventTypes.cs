/*
 * Writes a fixed catalogue of event kinds into the EventKinds set so the database always holds the
 * same predefined rows after seeding. The one method opens a single context, calls the Entity
 * Framework migrations AddOrUpdate extension once per kind, and commits everything with a single
 * SaveChanges at the end. Each AddOrUpdate first looks for an existing row with the same key, then
 * inserts the entity or overwrites that row's seeded properties. Running the method again gives
 * the same end state, so it can be called on every start-up or deployment. It is internal, so only
 * code in this assembly can call it.
 */
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using System.Data.Entity.Migrations;

namespace Ascom.Unite.Services.Data.DataPopulation
{
    /// <summary>
    /// Class that is used to seed the database context
    /// </summary>
    public static partial class ContextSeeder
    {
        /// <summary>
        /// Seeds the database with the predefined event kinds
        /// </summary>
        /// <remarks>
        ///  This method adds static values to the database. 
        ///  Values are added, or updated if they are already present in the database, identified by their id
        /// </remarks>
        /// <param name="connectionString">The connection string of the database</param>
        internal static void SeedEventTypes(string connectionString)
        {
            // The context is built from the caller's connection string and disposed when the using
            // block ends, even if a call throws. All the AddOrUpdate calls below must share this
            // one context, because the changes are only recorded in its change tracker until
            // SaveChanges runs. AddOrUpdate with just an entity argument matches on the entity
            // key, which the method remarks describe as the id. It copies every property set in
            // each initializer onto an existing row, so a Name, Description, AssignmentRule or
            // EventCategory changed in the database is reset here on each run. Rows whose ids are
            // not listed in this method are neither touched nor removed. AssignmentRule is 0 for
            // every kind except the assistance call, which uses 1.
            using (var context = new Context(connectionString))
            {
                // Patient monitor alarm (patient monitor)
                context.EventKinds.AddOrUpdate(
                    new EventKind
                    {
                        Id = EventKindGuids.PatientMonitor,
                        Description = "Patient monitor alarm",
                        AssignmentRule = 0,
                        Name = "Patient Monitor",
                        EventCategory = "Monitoring"
                    });
                // Patient monitor technical alarm (patient monitor)
                context.EventKinds.AddOrUpdate(
                    new EventKind
                    {
                        Id = EventKindGuids.PatientMonitorTechnical,
                        Description = "Patient monitor technical alarm",
                        AssignmentRule = 0,
                        Name = "PM Technical",
                        EventCategory = "PM Technical"
                    });
                // Nurse call
                context.EventKinds.AddOrUpdate(
                    new EventKind
                    {
                        Id = EventKindGuids.NurseCall,
                        Description = "Nurse call",
                        AssignmentRule = 0,
                        Name = "Nurse Call",
                        EventCategory = "NurseCall"
                    });
                // Assistance call
                context.EventKinds.AddOrUpdate(
                    new EventKind
                    {
                        Id = EventKindGuids.AssistanceCall,
                        Description = "Assistance call",
                        AssignmentRule = 1,
                        Name = "Assistance Call",
                        EventCategory = "NurseCall"
                    });
                // Service call
                context.EventKinds.AddOrUpdate(
                    new EventKind
                    {
                        Id = EventKindGuids.ServiceCall,
                        Description = "Service call",
                        AssignmentRule = 0,
                        Name = "Service Call",
                        EventCategory = "NurseCall"
                    });
                // Emergency call
                context.EventKinds.AddOrUpdate(
                    new EventKind
                    {
                        Id = EventKindGuids.EmergencyCall,
                        Description = "Emergency call",
                        AssignmentRule = 0,
                        Name = "Emergency Call",
                        EventCategory = "NurseCall"
                    });
                // Medical
                context.EventKinds.AddOrUpdate(
                    new EventKind
                    {
                        Id = EventKindGuids.Medical,
                        Description = "Medical",
                        AssignmentRule = 0, 
                        Name = "Medical",
                        EventCategory = "MedicalCall"
                    });
                // Technical call
                context.EventKinds.AddOrUpdate(
                    new EventKind
                    {
                        Id = EventKindGuids.TechnicalCall,
                        Description = "Technical call",
                        AssignmentRule = 0,
                        Name = "Technical Call",
                        EventCategory = "NurseCall"
                    }
                );
                // Toilet call
                context.EventKinds.AddOrUpdate(
                    new EventKind
                    {
                        Id = EventKindGuids.ToiletCall,
                        Description = "Bath/Toilet call",
                        AssignmentRule = 0,
                        Name = "Bath/Toilet Call",
                        EventCategory = "NurseCall"
                    });
                // Tasks
                context.EventKinds.AddOrUpdate(
                    new EventKind
                    {
                        Id = EventKindGuids.Task,
                        Description = "Task",
                        AssignmentRule = 0,
                        Name = "Task",
                        EventCategory = "Task"
                    });
                // None
                context.EventKinds.AddOrUpdate(
                    new EventKind
                    {
                        Id = EventKindGuids.None,
                        Description = "None",
                        AssignmentRule = 0,
                        Name = "None",
                        EventCategory = "NurseCall"
                    });
                // Zone Alarm (RTLS)
                context.EventKinds.AddOrUpdate(
                    new EventKind
                    {
                        Id = EventKindGuids.ZoneAlarm,
                        Description = "Zone Alarm",
                        AssignmentRule = 0,
                        Name = "Zone Alarm",
                        EventCategory = "RTLS"
                    }
                );
                // Temperature Alarm (RTLS)
                context.EventKinds.AddOrUpdate(
                    new EventKind
                    {
                        Id = EventKindGuids.TemperatureAlarm,
                        Description = "Temperature Alarm",
                        AssignmentRule = 0,
                        Name = "Temperature Alarm",
                        EventCategory = "RTLS"
                    }
                );
                // Push Button 1 (RTLS)
                context.EventKinds.AddOrUpdate(
                    new EventKind
                    {
                        Id = EventKindGuids.PushButton1,
                        Description = "Push Button 1",
                        AssignmentRule = 0,
                        Name = "Push Button 1",
                        EventCategory = "RTLS"
                    }
                );
                // Push Button 2 (RTLS)
                context.EventKinds.AddOrUpdate(
                    new EventKind
                    {
                        Id = EventKindGuids.PushButton2,
                        Description = "Push Button 2",
                        AssignmentRule = 0,
                        Name = "Push Button 2",
                        EventCategory = "RTLS"
                    }
                );
                // RTLS Alarm
                context.EventKinds.AddOrUpdate(
                    new EventKind
                    {
                        Id = EventKindGuids.RtlsAlarm,
                        Description = "RTLS Alarm",
                        AssignmentRule = 0,
                        Name = "RTLS Alarm",
                        EventCategory = "RTLS"
                    });
                // Location Update
                context.EventKinds.AddOrUpdate(
                    new EventKind
                    {
                        Id = EventKindGuids.LocationUpdate,
                        Description = "Location Update",
                        AssignmentRule = 0,
                        Name = "Location Update",
                        EventCategory = "NurseCall"
                    });
                // Workflow 1
                context.EventKinds.AddOrUpdate(
                    new EventKind
                    {
                        Id = EventKindGuids.WorkFlow1,
                        Description = "Workflow 1",
                        AssignmentRule = 0,
                        Name = "Workflow 1",
                        EventCategory = "WorkFlow"
                    }
                );
                // Workflow 2
                context.EventKinds.AddOrUpdate(
                    new EventKind
                    {
                        Id = EventKindGuids.WorkFlow2,
                        Description = "Workflow 2",
                        AssignmentRule = 0,
                        Name = "Workflow 2",
                        EventCategory = "WorkFlow"
                    }
                );
                // Workflow 3
                context.EventKinds.AddOrUpdate(
                    new EventKind
                    {
                        Id = EventKindGuids.WorkFlow3,
                        Description = "Workflow 3",
                        AssignmentRule = 0,
                        Name = "Workflow 3",
                        EventCategory = "WorkFlow",
                    }
                );
                // Workflow 4
                context.EventKinds.AddOrUpdate(
                    new EventKind
                    {
                        Id = EventKindGuids.WorkFlow4,
                        Description = "Workflow 4",
                        AssignmentRule = 0,
                        Name = "Workflow 4",
                        EventCategory = "WorkFlow"
                    }
                );
                // Workflow 5
                context.EventKinds.AddOrUpdate(
                    new EventKind
                    {
                        Id = EventKindGuids.WorkFlow5,
                        Description = "Workflow 5",
                        AssignmentRule = 0,
                        Name = "Workflow 5",
                        EventCategory = "WorkFlow"
                    }
                );
                // CodeA
                context.EventKinds.AddOrUpdate(
                    new EventKind
                    {
                        Id = EventKindGuids.CodeA,
                        Description = "CodeA",
                        AssignmentRule = 0,
                        Name = "CodeA",
                        EventCategory = "Code Blue"
                    }
                );
                // CodeB
                context.EventKinds.AddOrUpdate(
                    new EventKind
                    {
                        Id = EventKindGuids.CodeB,
                        Description = "CodeB",
                        AssignmentRule = 0,
                        Name = "CodeB",
                        EventCategory = "Code Blue"
                    });
                // Category A
                context.EventKinds.AddOrUpdate(
                    new EventKind
                    {
                        Id = EventKindGuids.CategoryA,
                        Description = "Category A",
                        AssignmentRule = 0,
                        Name = "Category A",
                        EventCategory = "Category A"
                    });
                // Category B
                context.EventKinds.AddOrUpdate(
                    new EventKind
                    {
                        Id = EventKindGuids.CategoryB,
                        Description = "Category B",
                        AssignmentRule = 0,
                        Name = "Category B",
                        EventCategory = "Category B"
                    });
                // Category C
                context.EventKinds.AddOrUpdate(
                    new EventKind
                    {
                        Id = EventKindGuids.CategoryC,
                        Description = "Category C",
                        AssignmentRule = 0,
                        Name = "Category C",
                        EventCategory = "Category C"
                    });
                // Category D
                context.EventKinds.AddOrUpdate(
                    new EventKind
                    {
                        Id = EventKindGuids.CategoryD,
                        Description = "Category D",
                        AssignmentRule = 0,
                        Name = "Category D",
                        EventCategory = "Category D"
                    });
                // Category E
                context.EventKinds.AddOrUpdate(
                    new EventKind
                    {
                        Id = EventKindGuids.CategoryE,
                        Description = "Category E",
                        AssignmentRule = 0,
                        Name = "Category E",
                        EventCategory = "Category E"
                    });
                // ADT
                context.EventKinds.AddOrUpdate(
                    new EventKind
                    {
                        Id = EventKindGuids.ADT,
                        Description = "ADT",
                        AssignmentRule = 0,
                        Name = "ADT",
                        EventCategory = "ADT"
                    });

                // Errors
                context.EventKinds.AddOrUpdate(
                    new EventKind
                    {
                        Id = EventKindGuids.Errors,
                        Description = "Errors",
                        AssignmentRule = 0,
                        Name = "Errors",
                        EventCategory = "Errors"
                    });

                // Security
                context.EventKinds.AddOrUpdate(
                    new EventKind
                    {
                        Id = EventKindGuids.Security,
                        Description = "Security",
                        AssignmentRule = 0,
                        Name = "Security",
                        EventCategory = "Security"
                    });

                // Presence
                context.EventKinds.AddOrUpdate(
                    new EventKind
                    {
                        Id = EventKindGuids.Presence,
                        Description = "Presence",
                        AssignmentRule = 0,
                        Name = "Presence",
                        EventCategory = "Presence"
                    });

                // Medical High is the first of three priority-based medical kinds. Unlike the
                // nurse call kinds, which share the "NurseCall" category, each of these three has
                // an EventCategory string of its own, equal to its Name. Code that groups kinds by
                // category string will therefore treat them as separate groups.
                context.EventKinds.AddOrUpdate(
                    new EventKind
                    {
                        Id = EventKindGuids.MedicalHigh,
                        Description = "Medical High",
                        AssignmentRule = 0,
                        Name = "Medical High",
                        EventCategory = "Medical High"
                    });

                // Medical Medium follows the same pattern as Medical High. Its Name, Description
                // and EventCategory are all the same text, and its AssignmentRule stays at 0 like
                // most of the kinds seeded here.
                context.EventKinds.AddOrUpdate(
                    new EventKind
                    {
                        Id = EventKindGuids.MedicalMedium,
                        Description = "Medical Medium",
                        AssignmentRule = 0,
                        Name = "Medical Medium",
                        EventCategory = "Medical Medium"
                    });

                // Medical Low completes the three medical priority kinds. Its id comes from
                // EventKindGuids like every other entry, so changing that constant would make the
                // next run insert a new row instead of updating the existing one.
                context.EventKinds.AddOrUpdate(
                    new EventKind
                    {
                        Id = EventKindGuids.MedicalLow,
                        Description = "Medical Low",
                        AssignmentRule = 0,
                        Name = "Medical Low",
                        EventCategory = "Medical Low"
                    });

                // VentilatorAlarms
                context.EventKinds.AddOrUpdate(
                    new EventKind
                    {
                        Id = EventKindGuids.VentilatorAlarms,
                        Description = "Ventilator Alarms",
                        AssignmentRule = 0,
                        Name = "Ventilator",
                        EventCategory = "Ventilator"
                    });

                // AnesthesiaAlarms
                context.EventKinds.AddOrUpdate(
                    new EventKind
                    {
                        Id = EventKindGuids.AnesthesiaDeliveryAlarms,
                        Description = "Anesthesia Delivery Alarms",
                        AssignmentRule = 0,
                        Name = "Anesthesia",
                        EventCategory = "Anesthesia deliver unit"
                    });

                // InfusionPumpAlarms
                context.EventKinds.AddOrUpdate(
                    new EventKind
                    {
                        Id = EventKindGuids.InfusionPumpAlarms,
                        Description = "Infusion Pump Alarms",
                        AssignmentRule = 0,
                        Name = "Infusion Pump",
                        EventCategory = "Infusion pump"
                    });

                // BloodFiltrationAlarms
                context.EventKinds.AddOrUpdate(
                    new EventKind
                    {
                        Id = EventKindGuids.BloodFiltrationAlarms,
                        Description = "Blood Filtration Alarms",
                        AssignmentRule = 0,
                        Name = "Blood Filtration",
                        EventCategory = "Blood filtration"
                    });

                // BloodGasAnalyzerAlarms
                context.EventKinds.AddOrUpdate(
                    new EventKind
                    {
                        Id = EventKindGuids.BloodGasAnalyzerAlarms,
                        Description = "Blood Gas Analyzer Alarms",
                        AssignmentRule = 0,
                        Name = "Blood Gas Analyzer",
                        EventCategory = "Blood gas analyzer"
                    });

                // HeartLungMachineAlarms
                context.EventKinds.AddOrUpdate(
                    new EventKind
                    {
                        Id = EventKindGuids.HeartLungMachineAlarms,
                        Description = "Heart Lung Machine Alarms",
                        AssignmentRule = 0,
                        Name = "Heart Lung",
                        EventCategory = "Heart lung machine"
                    });

                // IncubatorAlarms
                context.EventKinds.AddOrUpdate(
                    new EventKind
                    {
                        Id = EventKindGuids.IncubatorAlarms,
                        Description = "Incubator Alarms",
                        AssignmentRule = 0,
                        Name = "Incubator",
                        EventCategory = "Incubator"
                    });

                // Laboratory info
                context.EventKinds.AddOrUpdate(
                    new EventKind
                    {
                        Id = EventKindGuids.LaboratoryInfo,
                        Description = "Laboratory Info",
                        AssignmentRule = 0,
                        Name = "LaboratoryInfo",
                        EventCategory = "Monitoring"
                    });

                // Nothing reaches the database until this call, so without it every AddOrUpdate
                // above would be discarded when the context is disposed. In Entity Framework 6,
                // SaveChanges runs all the pending inserts and updates in one transaction by
                // default. If any statement fails, the exception leaves this method and none of
                // the seeded kinds from this run are stored.
                context.SaveChanges();
            }
        }
    }
}
