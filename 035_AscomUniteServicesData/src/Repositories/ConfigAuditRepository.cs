using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Text;
using Ascom.Unite.Services.Data.Converters;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using Newtonsoft.Json;

namespace Ascom.Unite.Services.Data.Repositories
{
	/// <summary>
	/// Config Audit Repository that contains db handling methods
	/// </summary>
	public class ConfigAuditRepository : Repository
    {
		/// <summary>
		/// Initialize the repo with default connection string
		/// </summary>
        public ConfigAuditRepository() : this(ConfigurationManager.ConnectionStrings["Context"].ConnectionString)
		{
			
		}

		/// <summary>
		/// Initialize the repo with provided connection string
		/// </summary>
		/// <param name="connectionString"></param>
        public ConfigAuditRepository(string connectionString) : base(connectionString)
		{

		}


		/// <summary>
		/// Get number of <see cref="ConfigAudit"/> objects from db
		/// </summary>
		/// <param name="batchSize"></param>
		/// <returns></returns>
        public List<ConfigAuditDataContract> GetAllConfigAudit(int batchSize)
        {
            // The caller gets a new list each time; an empty table yields an empty list, not null.
            var configAuditDataContracts = new List<ConfigAuditDataContract>();
            // Disposing the context ends the connection before the converted list is returned.
            using (var context = new Context(connectionString))
			{
                // get audits based on batch size
                foreach (var item in context.ConfigAudit.Take(batchSize).ToList())
				{
                    // converts the db model to data contract then add it to the list
                    configAuditDataContracts.Add(ConfigAuditConverter.Convert(item));
				}
                // return
                return configAuditDataContracts;
			}
        }

		/// <summary>
		/// Update the <see cref="ConfigAudit"/> record. Inserts the values in the first position of the JsonData
		/// </summary>
		/// <param name="configAuditDataContract"></param>
		/// <returns></returns>
        internal ConfigAuditDataContract UpdateConfigAudit(ConfigAuditDataContract configAuditDataContract)
        {
            // One context per call; the record is read and written inside it so change tracking
            // sees the JsonData assignment.
            using (var context = new Context(connectionString))
            {
                // get the single audit item
                var audit = context.ConfigAudit.SingleOrDefault(item => item.Id == configAuditDataContract.Id);
                // deserialize each json into <see cref="JsonAuditDataContract"/>, create one if object is empty
                var auditJson = JsonConvert.DeserializeObject<List<JsonAuditDataContract>>(Encoding.UTF8.GetString(audit.JsonData)) ?? new List<JsonAuditDataContract>();
                // The incoming JsonData is decoded as UTF-8, like the stored value, and a null
                // JSON result becomes an empty list, so a body of "null" prepends nothing.
                var newJson = JsonConvert.DeserializeObject<List<JsonAuditDataContract>>(Encoding.UTF8.GetString(configAuditDataContract.JsonData)) ?? new List<JsonAuditDataContract>();
                // create a list of <see cref="JsonAuditDataContract"/> then merge the two objects
                var combinedJson = new List<JsonAuditDataContract>();
                // New entries go first so the stored history stays newest-first: stored [A,B] plus
                // incoming [C] is saved as [C,A,B].
                combinedJson.AddRange(newJson);
                // Existing entries follow unchanged, so repeated calls keep growing the single
                // stored array and never trim it.
                combinedJson.AddRange(auditJson);
                // serialize the combined object and then convert it to db model
                audit.JsonData = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(combinedJson));
                // The whole merged array replaces the old bytes in one save, so the old and new
                // entries are committed together.
                context.SaveChanges();
                // return a data contract
                return ConfigAuditConverter.Convert(audit);
            }
        }

		/// <summary>
		/// Delete <see cref="ConfigAudit"/> record from db
		/// </summary>
		/// <param name="configAuditDataContract"></param>
		/// <returns></returns>
        internal int DeleteConfigAudit(ConfigAuditDataContract configAuditDataContract)
        {
            // The lookup, removal and save share one context, so Remove acts on the tracked entity
            // it just loaded.
            using (var context = new Context(connectionString))
            {
                // find the audit based on the DataContract Id
                var audit = context.ConfigAudit.SingleOrDefault(item => item.Id == configAuditDataContract.Id);
                // delete the audit and save the changes
                context.ConfigAudit.Remove(audit);
                // Returns the number of rows EF wrote in this save.
                return context.SaveChanges();
            }
        }

		/// <summary>
		/// Create a new <see cref="ConfigAudit"/> record
		/// </summary>
		/// <param name="configAuditDataContract"></param>
		/// <returns></returns>
        internal ConfigAuditDataContract CreateConfigAudit(ConfigAuditDataContract configAuditDataContract)
        {
            using (var context = new Context(connectionString))
            {
                //convert data contract to db model
                var configAudit = new ConfigAudit();
                // Populate copies the contract into the new entity before Add, so EF inserts the
                // filled values.
                ConfigAuditConverter.Populate(configAudit, configAuditDataContract);
                context.ConfigAudit.Add(configAudit);
                // After the save, the store-generated values are on the entity, so the returned
                // contract reflects the inserted row.
                context.SaveChanges();
                // return data contract
                return ConfigAuditConverter.Convert(configAudit);
            }
        }
    }
}
