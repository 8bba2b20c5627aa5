/*
 * Maps source locations between the module contract and the service contract, and compares one of
 * each field by field. Going to the service side, the location gets an empty Events collection and
 * no host. Going to the module side, events are flattened into an array of their SourceIds and the
 * host into its Id. Compare returns false at the first mismatch.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Ascom.Unite.Modules.Services.DataContracts;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Modules.Services.Converters
{
	public static class SourceLocationConverter
	{
		#region Conversion Methods

		public static SourceLocationDataContract Convert(this SourceLocationModuleDataContract locationDataContract)
		{
			if (locationDataContract == null)
				throw new ArgumentNullException(nameof(locationDataContract));
			// Null input throws ArgumentNullException. The int Type is cast to the enum with no
			// range check. The module's EventId and HostId are not read here, so Events starts
			// empty and Host stays unset.
			return new SourceLocationDataContract
			{
				Description = locationDataContract.Description,
				LocationString = locationDataContract.LocationString,
				SourceId = locationDataContract.Id,
				ParentSourceId = locationDataContract.ParentId,
				Type = (SourceLocationTypeDataContract)locationDataContract.Type,
				SwingLocationId = locationDataContract.SwingLocationId,
				SupportServiceTask = locationDataContract.SupportServiceTask,
				Events = new Collection<SourceEventDataContract>()
			};
		}

		public static SourceLocationModuleDataContract Convert(this SourceLocationDataContract locationDataContract)
		{
			if (locationDataContract == null)
				throw new ArgumentNullException(nameof(locationDataContract));
			// Events must be non-null because it is enumerated directly. A null Host gives HostId
			// 0.
			return new SourceLocationModuleDataContract
			{
				Description = locationDataContract.Description,
				LocationString = locationDataContract.LocationString,
				Id = locationDataContract.SourceId,
				ParentId = locationDataContract.ParentSourceId,
				Type = (int)locationDataContract.Type,
				EventId = locationDataContract.Events.Select(a => a.SourceId).ToArray(),
				HostId = locationDataContract.Host != null ? locationDataContract.Host.Id : 0,
				SwingLocationId = locationDataContract.SwingLocationId,
				SupportServiceTask = locationDataContract.SupportServiceTask
			};
		}

		/// <summary>
		/// Returns true only when ids, description, location string, parent, type, event set, host,
		/// swing location and the support-task flag all agree.
		/// </summary>
		public static bool Compare(this SourceLocationModuleDataContract moduleLocation, SourceLocationDataContract serviceLocation)
		{
			if (serviceLocation.SourceId != moduleLocation.Id)
				return false;
			if (serviceLocation.Description != moduleLocation.Description)
				return false;
			if (serviceLocation.LocationString != moduleLocation.LocationString)
				return false;
			if (serviceLocation.ParentSourceId != moduleLocation.ParentId)
				return false;
			if ((int)serviceLocation.Type != moduleLocation.Type)
				return false;
			// The XOR returns false when exactly one side has a null event list.
			if (serviceLocation.Events == null ^ moduleLocation.EventId == null)
				return false;
			if (serviceLocation.Events != null && moduleLocation.EventId != null)
			{
				var serviceLocationEvents = serviceLocation.Events.Select(a => a.SourceId).ToList();
				// Intersect yields distinct ids, so duplicates on the service side fail the test:
				// service [1,1] against module [1] intersects to [1], and 1 is not 2, so the
				// result is false.
				if (serviceLocationEvents.Intersect(moduleLocation.EventId).Count() != serviceLocationEvents.Count())
					return false;
				// Module ids missing from the service list fail too, so service [1] against module
				// [1,2] returns false.
				if (moduleLocation.EventId.Except(serviceLocationEvents).Any())
					return false;
			}
			// With no service host, the locations match only when the module HostId is negative.
			// HostId 0 here returns false.
			if (serviceLocation.Host == null && moduleLocation.HostId >= 0)
				return false;
			// When a service host is present, its Id must equal HostId.
			if (serviceLocation.Host != null && serviceLocation.Host.Id != moduleLocation.HostId)
				return false;
			if (serviceLocation.SwingLocationId != moduleLocation.SwingLocationId)
				return false;
			if (serviceLocation.SupportServiceTask != moduleLocation.SupportServiceTask)
				return false;
			return true;
		}

		#endregion
	}
}
