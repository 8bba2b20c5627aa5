/*
 * Stores audit trail rows and reads them back as data contracts. Each method opens and disposes
 * its own Context from the stored connection string, so no context is shared between calls. The
 * write overloads stamp the current user name and UTC time, add the row, save it and return its
 * Id. The read methods pass each entity through AuditTrailConverter and collect the results before
 * the context is disposed.
 */
using Ascom.Unite.Services.Data.Converters;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using Newtonsoft.Json;
using System;
using System.Configuration;
using System.Collections.Generic;
using System.Linq;
using Ascom.Unite.UtilityLibrary.DotNet;

namespace Ascom.Unite.Services.Data.Repositories
{
    public class AuditTrailRepository : Repository
    {
        #region Constructors

        /// <summary>
        /// Reads the "Context" entry from the application configuration; if that entry is absent,
        /// the indexer returns null and reading ConnectionString throws.
        /// </summary>
        public AuditTrailRepository()
            : this(ConfigurationManager.ConnectionStrings["Context"].ConnectionString)
        {
        }

        public AuditTrailRepository(string connectionString)
            : base(connectionString)
        {
        }

        #endregion

        /// <summary>
        /// Add an audit trail
        /// </summary>
        /// <param name="operation">Indicates the type of operation that has performed the change</param>
        /// <param name="auditEntity">Refers to the of the table in which the change has happened</param>
        /// <param name="auditId">Refers to the of the affected dataset</param>
        /// <param name="auditData">Description of the affected dataset after the change</param>
        /// <returns>The id of the saved audit trail</returns>
        public virtual int AddAuditTrail(char operation, string auditEntity, string auditId, string auditData)
        {
            using (var context = new Context(this.connectionString))
            {
                // The operation char is stored as a one-character string, so 'U' becomes "U"; the
                // read-by-operation overload relies on this to match rows.
                AuditTrail auditTrail = new AuditTrail
                {
                    Username = CurrentUser.GetUserName(),
                    OccuredAt = DateTime.UtcNow,
                    AuditId = auditId,
                    Operation = operation.ToString(System.Globalization.CultureInfo.InvariantCulture),
                    AuditEntity = auditEntity,
                    AuditData = auditData
                };
                context.AuditTrails.Add(auditTrail);
                context.SaveChanges();
                // Id is read only after SaveChanges, so the caller receives the value as it stands
                // once the row has been saved.
                return auditTrail.Id;
            }
        }

        /// <summary>
        /// Same as the string overload, except the payload object is first serialized to JSON and
        /// stored as AuditData.
        /// </summary>
        public virtual int AddAuditTrail(char operation, string auditEntity, string auditId, AuditTrailData auditData)
        {
           // NullValueHandling.Ignore drops null properties from the JSON, keeping the stored text
           // shorter; a null auditData itself serializes to "null".
           var auditDataJson = JsonConvert.SerializeObject(auditData,
                    new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
            using (var context = new Context(this.connectionString))
            {
                AuditTrail auditTrail = new AuditTrail
                {
                    Username = CurrentUser.GetUserName(),
                    OccuredAt = DateTime.UtcNow,
                    AuditId = auditId,
                    Operation = operation.ToString(System.Globalization.CultureInfo.InvariantCulture),
                    AuditEntity = auditEntity,
                    AuditData = auditDataJson
                };
                context.AuditTrails.Add(auditTrail);
                context.SaveChanges();
                return auditTrail.Id;
            }
        }

        public AuditTrailDataContract GetAuditTrail(int id)
        {
            using (var context = new Context(this.connectionString))
            {
                // SingleOrDefault returns null when no row has this id, and throws if more than
                // one does.
                var result = context.AuditTrails.SingleOrDefault(t => t.Id == id);

                // A missing row yields null instead of calling the converter.
                return result == null ? null : result.Convert(AuditTrailConverter.Convert);
            }
        }

        public IEnumerable<AuditTrailDataContract> GetAuditTrails()
        {
            using (var context = new Context(this.connectionString))
            {
                // Results are copied into a list inside the using block, so callers can enumerate
                // them after the context is disposed.
                var result = new LinkedList<AuditTrailDataContract>();
                // Loads every audit row with no filter or paging.
                foreach (var authTrail in context.AuditTrails)
                {
                    result.AddLast(authTrail.Convert(AuditTrailConverter.Convert));
                }
                return result;
            }
        }

        public IEnumerable<AuditTrailDataContract> GetAuditTrails(string auditId)
        {
            using (var context = new Context(this.connectionString))
            {
                var result = new LinkedList<AuditTrailDataContract>();
                // Only rows whose AuditId equals the argument exactly are returned; no match gives
                // an empty list.
                foreach (var authTrail in context.AuditTrails.Where(t => t.AuditId == auditId))
                {
                    result.AddLast(authTrail.Convert(AuditTrailConverter.Convert));
                }
                return result;
            }
        }

        public IEnumerable<AuditTrailDataContract> GetAuditTrails(char operation)
        {
            using (var context = new Context(this.connectionString))
            {
                var result = new LinkedList<AuditTrailDataContract>();
                // Converts the char to a string for comparison with the stored Operation column,
                // which holds the string written by AddAuditTrail.
                string operations = operation.ToString();
                foreach (var authTrail in context.AuditTrails.Where(t => t.Operation == operations))
                {
                    result.AddLast(authTrail.Convert(AuditTrailConverter.Convert));
                }
                return result;
            }
        }
    }
}
