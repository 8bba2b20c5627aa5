using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ascom.Unite.Presentation.Facades.Converters;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Presentation.Facades
{
	/// <summary>
	/// This class contains methods for retrieving, adding, updating and deleting system
	/// setup data (organizations, sites, locations, operators, etc.).
	/// </summary>
	public partial class SystemSetupFacadeWeb : FacadeWeb<ISystemSetupServiceAsync>, ISystemSetupFacade, IFacadeBase
	{
		#region Locations

		/// <summary>
		/// Gets list of all locations
		/// </summary>
		/// <param name="site">Site model instance</param>
		/// <returns>Sequence of locations</returns>
		public virtual Task<IEnumerable<LocationModel>> GetAllLocationsSmall(SiteModel site)
		{
			// Requests the whole list in one page: start index 0 and int.MaxValue as the page
			// size, so the service applies no practical limit. A caller that needs paging has to
			// call the client directly, because this method never passes any other window.
			return FromAsync((client, callback) => client.BeginGetAllLocationsSmall(
				SiteConverter.Convert(site), 0, int.MaxValue, callback, null),
				(client, asyncResult) => client.EndGetAllLocationsSmall(asyncResult).Result.Select(item => LocationConverter.Convert(item))
			);
		}

		/// <summary>
		/// Adds location
		/// </summary>
		/// <param name="location">Location model instance</param>
		/// <param name="error">Error handler</param>
		/// <returns>Instance of added location model</returns>
		public virtual Task<LocationModel> AddLocation(LocationModel location, Func<Exception, bool> error = null)
		{
			return FromAsync((client, callback) => client.BeginAddLocation(LocationConverter.Convert(location), callback, null),
				(client, asyncResult) => LocationConverter.Convert(client.EndAddLocation(asyncResult)), error);
		}

		/// <summary>
		/// Get all locations by organization
		/// </summary>
		/// <param name="organizationId">Organization id</param>
		/// <param name="site">Site model instance</param>
		/// <returns>Sequence of locations</returns>
		public virtual Task<IEnumerable<LocationModel>> GetLocationsByOrganization(int organizationId, SiteModel site)
		{
			// The same single page from 0 to int.MaxValue as GetAllLocationsSmall, filtered by
			// organization on the service side. The mapping to LocationModel is deferred until
			// enumeration.
			return FromAsync((client, callback) => client.BeginGetLocationsByOrganization(
				organizationId, SiteConverter.Convert(site), 0, int.MaxValue, callback, null),
				(client, asyncResult) => client.EndGetLocationsByOrganization(asyncResult).Result.Select(item => LocationConverter.Convert(item))
			);
		}

		/// <summary>
		/// Get all locations by organization
		/// </summary>
		/// <param name="organizationId">Organization id</param>
		/// <param name="site">Site model instance</param>
		/// <returns>Sequence of locations</returns>
		public virtual Task<IEnumerable<LocationExModel>> GetLocationsExByOrganization(int organizationId, SiteModel site)
		{
			// Returns the extended models, so it uses LocationExConverter rather than
			// LocationConverter. Mixing the two converters would produce the wrong model type for
			// the returned sequence.
			return FromAsync((client, callback) => client.BeginGetLocationsExByOrganization(
				organizationId, SiteConverter.Convert(site), 0, int.MaxValue, callback, null),
				(client, asyncResult) => client.EndGetLocationsExByOrganization(asyncResult).Result.Select(item => LocationExConverter.Convert(item))
			);
		}

		/// <summary>
		/// Gets dictionary of location ids and their parent ids
		/// </summary>
		/// <param name="site">Site model instance</param>
		/// <returns>Dictionary of location ids and their parent ids</returns>
		public virtual Task<Dictionary<int, int>> GetLocationIdsWithParentIds(SiteModel site)
		{
			// The service dictionary is returned as is, with no conversion, so it is keyed by
			// location id and each value is that location's parent id. A location can occur only
			// once as a key.
			return FromAsync((client, callback) => client.BeginGetLocationIdsWithParentIds(
				SiteConverter.Convert(site), callback, null),
				(client, asyncResult) => client.EndGetLocationIdsWithParentIds(asyncResult)
			);
		}

		/// <summary>
		/// Imports locations to the selected site.
		/// </summary>
		/// <param name="xml">Xml string of locations.</param>.
		/// <param name="site">The selected site model.</param>
		/// <param name="error">Error handler</param>
		/// <returns>The list of imported locations.</returns>
		public virtual Task<IEnumerable<LocationModel>> ImportLocationsToSite(string xml, SiteModel site, Func<Exception, bool> error = null)
		{
			// Unlike the paged queries, the End result here is enumerated directly, with no
			// .Result step. The import response is the collection itself, not a paged wrapper.
			return FromAsync((client, callback) => client.BeginImportLocationsToSite(xml, SiteConverter.Convert(site),
					callback, null),
				(client, asyncResult) => client.EndImportLocationsToSite(asyncResult).Select(item => LocationConverter.Convert(item)), error);
		}

		/// <summary>
		/// Imports locations to the parent.
		/// </summary>
		/// <param name="xml">Xml string of locations.</param>.
		/// <param name="site">The selected site model.</param>
		/// <param name="parentId">The parent id.</param>
		/// <param name="error">Error handler</param>
		/// <returns>The list of imported locations.</returns>
		public virtual Task<IEnumerable<LocationModel>> ImportLocationsToParent(string xml, SiteModel site,
			int parentId, Func<Exception, bool> error = null)
		{
			// This is the same import as ImportLocationsToSite, except that the new locations are
			// placed under parentId inside the given site.
			return FromAsync((client, callback) => client.BeginImportLocationsToParent(xml, SiteConverter.Convert(site),
					parentId, callback, null),
				(client, asyncResult) => client.EndImportLocationsToParent(asyncResult).Select(item => LocationConverter.Convert(item)), error);
		}

		/// <summary>
		/// Add single locations data
		/// </summary>
		/// <param name="selectedSite">The selected site.</param>
		/// <param name="parentLocation">The parent location <see cref="LocationExModel"/>.</param>
		/// <param name="singleLocation">The single location data <see cref="LocationExModel"/>.</param>
		/// <param name="singleInputNumber">The total count of imput locations to be saved<see cref="int"/>.</param>
		/// <param name="error">Error handler</param>
		/// <returns></returns>
		public virtual Task<IEnumerable<LocationExModel>> AddSingleLocationData(SiteModel selectedSite,
			LocationExModel parentLocation, LocationExModel singleLocation, int singleInputNumber, Func<Exception, bool> error = null)
		{
			// singleInputNumber is the count of locations to create from the single template. The
			// service returns every location it created, so the sequence can hold more than one
			// item.
			return FromAsync((client, callback) => client.BeginAddSingleLocationData(
					SiteConverter.Convert(selectedSite), LocationExConverter.Convert(parentLocation),
					LocationExConverter.Convert(singleLocation), singleInputNumber, callback, null),
					(client, asyncResult) => client.EndAddSingleLocationData(asyncResult).Select(item => LocationExConverter.Convert(item)), error);
		}

		/// <summary>
		/// Add multiple locations data
		/// </summary>
		/// <param name="selectedSite">The selected site.</param>
		/// <param name="parentLocation">The parent location <see cref="LocationExModel"/>.</param>
		/// <param name="listToBeAdded">The sequence of location kind with the number of inputs of each of them<see cref="LocationKindDataContract"/>.</param>
		/// <param name="siblingNames">The sequence of names of sibling locations existing<see cref="List{T}"/>.</param>
		/// <param name="error">Error handler</param>
		/// <returns></returns>
		public Task<IEnumerable<LocationExModel>> AddMultipleLocationData(SiteModel selectedSite,
			LocationExModel parentLocation, List<Tuple<LocationKindDataContract, int, string>> listToBeAdded,
			List<string> siblingNames, Func<Exception, bool> error = null)
		{
			// listToBeAdded holds raw data contracts and is sent without conversion. Each tuple
			// carries a kind, the number of inputs for that kind, and a string. siblingNames lists
			// the names that already exist under the parent.
			return FromAsync((client, callback) => client.BeginAddMultipleLocationData(
					SiteConverter.Convert(selectedSite), LocationExConverter.Convert(parentLocation),
					listToBeAdded, siblingNames, callback, null),
					(client, asyncResult) => client.EndAddMultipleLocationData(asyncResult).Select(item => LocationExConverter.Convert(item)), error);
		}

		/// <summary>
		/// Add Copied locations data
		/// </summary>
		/// <param name="selectedSite">The selected site.</param>
		/// <param name="parentLocation">The parent location <see cref="LocationExModel"/>.</param>
		/// <param name="locationToCopy">The location to copy <see cref="LocationExModel"/>.</param>
		/// <param name="error">Error handler</param>
		/// <returns></returns>
		public Task<IEnumerable<LocationExModel>> AddCopiedLocationData(SiteModel selectedSite,
			LocationExModel parentLocation, LocationExModel locationToCopy,
			 Func<Exception, bool> error = null)
		{
			// This method is not virtual either. Copying can yield several locations, for example
			// the copied location together with its descendants, so the result is returned as a
			// sequence.
			return FromAsync((client, callback) => client.BeginAddCopiedLocationData(
					SiteConverter.Convert(selectedSite), LocationExConverter.Convert(parentLocation),
					LocationExConverter.Convert(locationToCopy), callback, null),
					(client, asyncResult) => client.EndAddCopiedLocationData(asyncResult).Select(item => LocationExConverter.Convert(item)), error);
		}

		/// <summary>
		/// Update location
		/// </summary>
		/// <param name="location">Location model instance</param>
		/// <param name="error">Error handler</param>
		/// <returns>Instance of updated location model</returns>
		public virtual Task<LocationModel> UpdateLocation(LocationModel location, Func<Exception, bool> error = null)
		{
			// Only the error-handling overloads pass the optional error callback to FromAsync. The
			// read methods above pass none, so a failure in them is handled by FromAsync's default
			// path.
			return FromAsync((client, callback) => client.BeginUpdateLocation(LocationConverter.Convert(location), callback, null),
				(client, asyncResult) => LocationConverter.Convert(client.EndUpdateLocation(asyncResult)), error);
		}

		/// <summary>
		/// Update location Ex
		/// </summary>
		/// <param name="location">Location model instance</param>
		/// <param name="error">Error handler</param>
		/// <returns>Instance of updated location model</returns>
		public virtual Task<LocationExModel> UpdateLocationEx(LocationExModel location, Func<Exception, bool> error = null)
		{
			// This is the extended-model variant of UpdateLocation. Keep the LocationEx converter
			// on both the request side and the response side.
			return FromAsync((client, callback) => client.BeginUpdateLocationEx(LocationExConverter.Convert(location), callback, null),
				(client, asyncResult) => LocationExConverter.Convert(client.EndUpdateLocationEx(asyncResult)), error);
		}

		/// <summary>
		/// Moves location
		/// </summary>
		/// <param name="location">Location model instance</param>
		/// <param name="error">Error handler</param>
		/// <returns>Instance of moved location model</returns>
		public virtual Task<LocationModel> MoveLocation(LocationModel location, Func<Exception, bool> error = null)
		{
			// The moved location is returned as the service reports it after the move. Callers
			// should replace their local instance with it, so that the parent and hierarchy data
			// stay current.
			return FromAsync((client, callback) => client.BeginMoveLocation(LocationConverter.Convert(location), callback, null),
				(client, asyncResult) => LocationConverter.Convert(client.EndMoveLocation(asyncResult)), error);
		}

		/// <summary>
		/// Moves location Ex
		/// </summary>
		/// <param name="location">Location model instance</param>
		/// <param name="error">Error handler</param>
		/// <returns>Instance of moved location model</returns>
		public virtual Task<LocationExModel> MoveLocationEx(LocationExModel location, Func<Exception, bool> error = null)
		{
			// This is the extended-model variant of MoveLocation. The same rule applies: use the
			// returned instance after the move.
			return FromAsync((client, callback) => client.BeginMoveLocationEx(LocationExConverter.Convert(location), callback, null),
				(client, asyncResult) => LocationExConverter.Convert(client.EndMoveLocationEx(asyncResult)), error);
		}

		/// <summary>
		/// Adds location for specified organization
		/// </summary>
		/// <param name="location">Location model instance</param>
		/// <param name="organization">Organization model instance</param>
		/// <param name="cascade">Cascade mode</param>
		/// <param name="error">Error handler</param>
		public virtual Task AddLocationToOrganization(LocationModel location, OrganizationModel organization,
			bool cascade, Func<Exception, bool> error = null)
		{
			// The End call returns nothing useful, so the task only signals completion or failure.
			// The cascade flag is forwarded unchanged to the service.
			return FromAsync((client, callback) => client.BeginAddLocationToOrganization(LocationConverter.Convert(location),
					OrganizationConverter.Convert(organization), cascade, callback, null),
				(client, asyncResult) => client.EndAddLocationToOrganization(asyncResult), error);
		}

		/// <summary>
		/// Adds location Ex for specified organization
		/// </summary>
		/// <param name="location">Location model instance</param>
		/// <param name="organization">Organization model instance</param>
		/// <param name="cascade">Cascade mode</param>
		/// <param name="error">Error handler</param>
		public virtual Task AddLocationExToOrganization(LocationExModel location, OrganizationModel organization,
			bool cascade, Func<Exception, bool> error = null)
		{
			// This is the extended-model variant of AddLocationToOrganization. It shares the same
			// cascade flag and the same completion-only task.
			return FromAsync((client, callback) => client.BeginAddLocationExToOrganization(LocationExConverter.Convert(location),
					OrganizationConverter.Convert(organization), cascade, callback, null),
				(client, asyncResult) => client.EndAddLocationExToOrganization(asyncResult), error);
		}

		/// <summary>
		/// Removes location from organization
		/// </summary>
		/// <param name="location">Location model instance</param>
		/// <param name="organization">Organization model instance</param>
		/// <param name="error">Error handler</param>
		public virtual Task RemoveLocationFromOrganization(LocationModel location, OrganizationModel organization,
			Func<Exception, bool> error = null)
		{
			// This method has no cascade parameter, unlike the add and reset operations. Only the
			// given location and organization pair is sent to the service.
			return FromAsync((client, callback) => client.BeginRemoveLocationFromOrganization(LocationConverter.Convert(location),
					OrganizationConverter.Convert(organization), callback, null),
				(client, asyncResult) => client.EndRemoveLocationFromOrganization(asyncResult), error);
		}

		/// <summary>
		/// Removes location Ex from organization
		/// </summary>
		/// <param name="location">Location model instance</param>
		/// <param name="organization">Organization model instance</param>
		/// <param name="error">Error handler</param>
		public virtual Task RemoveLocationExFromOrganization(LocationExModel location, OrganizationModel organization,
			Func<Exception, bool> error = null)
		{
			// This is the extended-model variant of RemoveLocationFromOrganization.
			return FromAsync((client, callback) => client.BeginRemoveLocationExFromOrganization(LocationExConverter.Convert(location),
					OrganizationConverter.Convert(organization), callback, null),
				(client, asyncResult) => client.EndRemoveLocationExFromOrganization(asyncResult), error);
		}

		/// <summary>
		/// Resets organization location
		/// </summary>
		/// <param name="location">Location model instance</param>
		/// <param name="organization">Organization model instance</param>
		/// <param name="cascade">Cascade mode</param>
		/// <param name="error">Error handler</param>
		public virtual Task ResetOrganizationLocation(LocationModel location, OrganizationModel organization,
			bool cascade, Func<Exception, bool> error = null)
		{
			// The cascade flag is forwarded as is. Its effect on child locations is decided by the
			// service.
			return FromAsync((client, callback) => client.BeginResetOrganizationLocation(LocationConverter.Convert(location),
					OrganizationConverter.Convert(organization), cascade, callback, null),
				(client, asyncResult) => client.EndResetOrganizationLocation(asyncResult), error);
		}

		/// <summary>
		/// Deletes given location
		/// </summary>
		/// <param name="locationId">Location id</param>
		/// <param name="site">Site model instance</param>
		/// <param name="error">Error handler</param>
		public virtual Task DeleteLocation(int locationId, SiteModel site, Func<Exception, bool> error = null)
		{
			// Deletion is addressed by id together with the site, not by a model instance. The
			// completed task carries no result.
			return FromAsync((client, callback) => client.BeginDeleteLocation(locationId, SiteConverter.Convert(site), callback, null),
				(client, asyncResult) => client.EndDeleteLocation(asyncResult), error);
		}
		#endregion
    }
}
