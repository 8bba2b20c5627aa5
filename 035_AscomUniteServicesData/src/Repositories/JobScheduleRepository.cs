/*
 * Stores and reads scheduled job records. JobConverter turns data contracts into Job entities on
 * the way in and turns entities back into contracts on the way out. Each method opens its own
 * Context from the connection string and disposes it before returning, so no tracked entities
 * survive between calls. Deletes load the matching entities, mark them Deleted and write every
 * removal with one SaveChanges. Lookups that match nothing return an empty list or the default
 * value.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Entity;
using System.Linq;

using Ascom.Unite.Services.Data.Converters;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Repositories
{
    public class JobScheduleRepository : Repository
    {
        public JobScheduleRepository() : this(
            ConfigurationManager.ConnectionStrings["Context"].ConnectionString)
        {
        }

        public JobScheduleRepository(string connectionString) : base(connectionString)
        {
        }

        public JobDataContract AddJob(JobDataContract jobDataContract)
        {
            using (var context = new Context(connectionString))
            {
                var model = new Job();
                // Populate fills the new entity from the contract before the entity is tracked and
                // saved.
                JobConverter.Populate(model, jobDataContract);
                context.Jobs.Add(model);
                context.SaveChanges();
                // Conversion runs after SaveChanges, so the returned contract is built from the
                // entity as it was saved.
                return JobConverter.Convert(model);
            }
            
        }

        public IEnumerable<JobDataContract> AddJobs(params JobDataContract[] jobDataContracts)
        {
            using (var context = new Context(connectionString))
            {
                var modelList = new List<Job>();
                foreach (var jobDataContract in jobDataContracts)
                {
                    var model = new Job();
                    JobConverter.Populate(model, jobDataContract);
                    context.Jobs.Add(model);
                    modelList.Add(model);
                }
                // One SaveChanges writes every added job together; an empty argument adds nothing
                // and returns an empty list.
                context.SaveChanges();
                // ToList builds the contracts once, so enumerating the result later does not
                // convert them again.
                return modelList.Select(job => JobConverter.Convert(job)).ToList();
            }
        }

        public void DeleteJob(int jobId)
        {
            using (var context = new Context(connectionString))
            {
                // Find returns null for an unknown id, so a missing job is skipped and SaveChanges
                // then has nothing to write.
                var job = context.Jobs.Find(jobId);
                if (job != null)
                {
                    context.Entry(job).State = EntityState.Deleted;
                }
                context.SaveChanges();
            }
        }

        public void DeleteJobs(params int[] jobIds)
        {
            using (var context = new Context(connectionString))
            {
                foreach (var jobId in jobIds)
                {
                    // Ids with no matching row are skipped; the others are removed together by the
                    // single SaveChanges below.
                    var job = context.Jobs.Find(jobId);
                    if (job != null)
                    {
                        context.Entry(job).State = EntityState.Deleted;
                    }
                }
                context.SaveChanges();
            }
        }

        public void DeleteJobsByGroup(string group)
        {
            using (var context = new Context(connectionString))
            {
                
                // Matching rows are first loaded and then marked Deleted one by one, so the save
                // issues a delete for each job.
                foreach (var jobTrigger in context.Jobs.Where(job => job.Group == group))
                {
                    context.Entry(jobTrigger).State = EntityState.Deleted;
                }
                context.SaveChanges();
            }
        }

        public void DeleteJobsByType(string type)
        {
            using (var context = new Context(connectionString))
            {
                
                // Same load-then-mark steps as the group delete, matched on Type instead.
                foreach (var jobTrigger in context.Jobs.Where(job => job.Type == type))
                {
                    context.Entry(jobTrigger).State = EntityState.Deleted;
                }
                context.SaveChanges();
            }
        }

        public JobDataContract GetJob(int jobId)
        {
            using (var context = new Context(connectionString))
            {
                var job = context.Jobs.Find(jobId);
                // Returns the default value of JobDataContract when no job has this id.
                return job == null ? default(JobDataContract) : JobConverter.Convert(job);
            }
        }

        public IEnumerable<JobDataContract> GetJobs()
        {
            using (var context = new Context(connectionString))
            {
                
                // The first ToList pulls the rows into memory, so JobConverter.Convert runs as
                // ordinary code instead of being translated to SQL. The second ToList finishes the
                // results before the context is disposed.
                return context.Jobs.ToList().Select(job => JobConverter.Convert(job)).ToList();
            }
        }

        public IEnumerable<JobDataContract> GetJobsByType(string type)
        {
            using (var context = new Context(connectionString))
            {
                // The Type filter runs in the database, and conversion runs in memory after the
                // first ToList.
                return context.Jobs.Where(job => job.Type == type).ToList().Select(job => JobConverter.Convert(job)).ToList();                
            }
        }

        public IEnumerable<JobDataContract> GetJobsByGroup(string group)
        {
            using (var context = new Context(connectionString))
            {
                return context.Jobs.Where(job => job.Group == group).ToList().Select(job => JobConverter.Convert(job)).ToList();
            }
        }
    }
}
