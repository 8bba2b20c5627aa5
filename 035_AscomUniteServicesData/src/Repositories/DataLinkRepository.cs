using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Configuration;
using System.Linq;
using System.Reflection;
using Ascom.Unite.Services.Data.Converters;
using Ascom.Unite.Services.Data.Extension.Interfaces;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.Exceptions;
using Application = Ascom.Unite.Services.Data.Models.Application;
using DataLink = Ascom.Unite.Services.Data.Models.DataLink;
using DataLinkKindEnum = Ascom.Unite.Services.Data.Models.DataLinkKindEnum;

namespace Ascom.Unite.Services.Data.Repositories
{
	/// <summary>
	/// connectionString, used by every method that opens its own Context, comes from the base
	/// Repository; methods that receive a Context never open one and never save.
	/// </summary>
	public class DataLinkRepository : Repository
	{
		/// <summary>
		/// Null until DeleteRelatedPost composes this instance. Lazy means a plugin object is only
		/// created when its Value is read, and the metadata carries the application identifier as a
		/// string that is parsed to a Guid for matching.
		/// </summary>
		[ImportMany(typeof(IDataLinkPlugin))]
		IEnumerable<Lazy<IDataLinkPlugin, IPluginMetadata>> plugins;

		/// <summary>
		/// Reads the connection string named "Context" from the application configuration; if that
		/// entry is absent the indexer returns null and reading ConnectionString throws
		/// NullReferenceException.
		/// </summary>
		public DataLinkRepository() : this(ConfigurationManager.ConnectionStrings["Context"].ConnectionString)
		{
		}

		public DataLinkRepository(string connectionString) : base(connectionString)
		{
		}

		/// <summary>
		/// Convenience overload that forwards the object's Id and the application's identifier to
		/// the int-keyed AddLink.
		/// </summary>
		public void AddLink<T>(IDataExtension uniteObject, string foreignObjectType, string foreignId, ApplicationDataContract application, DataLinkKindDataContract linkKind) where T : IDataExtension
		{
			AddLink<T>(uniteObject.Id, foreignObjectType, foreignId, application.ApplicationIdentifier, linkKind);
		}

		/// <summary>
		/// Same forwarding as above, for objects whose Id is a Guid.
		/// </summary>
		public void AddLink<T>(IDataExtensionGuid uniteObject, string foreignObjectType, string foreignId, ApplicationDataContract application, DataLinkKindDataContract linkKind) where T : IDataExtensionGuid
		{
			AddLink<T>(uniteObject.Id, foreignObjectType, foreignId, application.ApplicationIdentifier, linkKind);
		}

		/// <summary>
		/// Each Single call throws InvalidOperationException unless exactly one application, or
		/// exactly one target object, matches. If T matches none of the branches below, the link is
		/// stored with no platform reference, which makes it one of the links GetBrokenLinks
		/// reports.
		/// </summary>
		public void AddLink<T>(int id, string foreignObjectType, string foreignId, Guid applicationIdentifier, DataLinkKindDataContract linkKind) where T : IDataExtension
		{
			using (var context = new Context(connectionString))
			{
				// The cast maps the contract enum onto the model enum by numeric value, so the two
				// enums must keep matching numbers.
				var link = new Data.Models.DataLink { 
					Application = context.Applications.Single(app => app.ApplicationIdentifier == applicationIdentifier), 
					ForeignId = foreignId,
					ForeignObjectType = foreignObjectType,
					LinkKind = (DataLinkKindEnum)linkKind
				};

				if (typeof(T) == typeof(UserDataContract))
				{
					link.User = context.Users.Single(user => user.Id == id);
				}

				if (typeof(T) == typeof(LocationDataContract))
				{
					link.Location = context.Locations.Single(location => location.Id == id);
				}

				if (typeof(T) == typeof(OrganizationDataContract))
				{
					link.Organization = context.Organizations.Single(organization => organization.Id == id);
				}

				if (typeof(T) == typeof(MessagingGroupDataContract))
				{
					link.MessagingGroup = context.MessagingGroups.Single(messagingGroupDataContract => messagingGroupDataContract.Id == id);
				}

				if (typeof(T) == typeof(DeviceAddressDataContract))
				{
					link.DeviceAddress = context.DeviceAddresses.Single(deviceAddress => deviceAddress.Id == id);
				}

				if (typeof(T) == typeof(AssignmentAreaDataContract))
				{
					link.AssignmentArea = context.AssignmentAreas.Single(assignmentArea => assignmentArea.Id == id);
				}

				if (typeof(T) == typeof(IntegrationDataContract))
				{
					link.Integration = context.Integrations.Single(integration => integration.Id == id);
				}

				if (typeof(T) == typeof(EventDataContract))
				{
					link.Event = context.Events.Single(evnt => evnt.Id == id);
				}

				// A link is unique per application, foreign type and foreign id, not per platform
				// object; SingleOrDefault throws if more than one stored row already shares that
				// key.
				var existingDataLink = context.DataLinks.SingleOrDefault(item => item.Application.ApplicationIdentifier == link.Application.ApplicationIdentifier
					&& item.ForeignObjectType == link.ForeignObjectType
					&& item.ForeignId == link.ForeignId);

				// Example: linking user 5 to foreign ("Person", "A1") in application X. With no
				// row for (X, "Person", "A1") a new row is saved; if that row already points to
				// user 5 HandleExistingLink returns and nothing is written; if it points to user 7
				// an exception is thrown.
				if (existingDataLink == null)
				{
					context.DataLinks.Add(link);
					context.SaveChanges();
				}
				else
				{
					// No SaveChanges here: a matching existing link counts as already added, and a
					// mismatch throws before anything is written.
					HandleExistingLink<T>(existingDataLink, link);
				}
			}
		}

		/// <summary>
		/// Guid-keyed counterpart of the method above. Only event kinds and message templates are
		/// resolved here, and duplicates are handled the same way.
		/// </summary>
		public void AddLink<T>(Guid id, string foreignObjectType, string foreignId, Guid applicationIdentifier, DataLinkKindDataContract linkKind) where T : IDataExtensionGuid
		{
			using (var context = new Context(connectionString))
			{
				var link = new Data.Models.DataLink { 
					Application = context.Applications.Single(app => app.ApplicationIdentifier == applicationIdentifier), 
					ForeignId = foreignId,
					ForeignObjectType = foreignObjectType,
					LinkKind = (DataLinkKindEnum)linkKind
				};

				if (typeof(T) == typeof(EventKindDataContract))
				{
					link.EventKind = context.EventKinds.Single(ek => ek.Id == id);
				}

				if (typeof(T) == typeof(MessageTemplateDataContract))
				{
					link.MessageTemplate = context.MessageTemplates.Single(mt => mt.Id == id);
				}

				var existingDataLink = context.DataLinks.SingleOrDefault(item => item.Application.ApplicationIdentifier == link.Application.ApplicationIdentifier
					&& item.ForeignObjectType == link.ForeignObjectType
					&& item.ForeignId == link.ForeignId);

				if (existingDataLink == null)
				{
					context.DataLinks.Add(link);
					context.SaveChanges();
				}
				else
				{
					HandleExistingLink<T>(existingDataLink, link);
				}
			}
		}

		/// <summary>
		/// Deletes every link of the application for this foreign type and id, whatever platform
		/// object it points to, and saves at once.
		/// </summary>
		public void RemoveLink(string foreignObjectType, string foreignId, Guid applicationIdentifier)
		{
			using (var context = new Context(connectionString))
			{
				RemoveLink(foreignObjectType, foreignId, applicationIdentifier, context);
				context.SaveChanges();
			}
		}

		/// <summary>
		/// Only marks the matching rows Deleted in the given context. The caller must call
		/// SaveChanges, which DeleteRelatedPost relies on through the save done by the public
		/// AssertAndEffectuateDataLink.
		/// </summary>
		public void RemoveLink(string foreignObjectType, string foreignId, Guid applicationIdentifier, Context context)
		{
			foreach (var link in context.DataLinks.Where(link => link.ForeignObjectType == foreignObjectType
				&& link.ForeignId == foreignId
				&& link.Application.ApplicationIdentifier == applicationIdentifier))
			{
				context.Entry(link).State = System.Data.Entity.EntityState.Deleted;
			}
		}

		/// <summary>
		/// Deletes the application's links that point to platform object objectId of kind T, then
		/// saves.
		/// </summary>
		public void RemoveLink<T>(int objectId, Guid applicationIdentifier)
		{
			using (var context = new Context(connectionString))
			{
				RemoveLink<T>(objectId, applicationIdentifier, context);
				context.SaveChanges();
			}
		}
		
		/// <summary>
		/// Loads every link of every application into memory and sets each one to DeleteAllowed in
		/// a single save. After that, AssertAndEffectuateDataLink only clears platform references
		/// and never blocks a delete or calls a plugin.
		/// </summary>
		public void SetDeleteAllowedOnAllLinks()
		{
			using (var context = new Context(connectionString))
			{
				var dataLinks = context.DataLinks.ToList();
				foreach (var dataLink in dataLinks)
				{
					DataLinkConverter.ConvertLite(dataLink);
					dataLink.LinkKind = DataLinkKindEnum.DeleteAllowed;
				}
				context.SaveChanges();	
			}
			
		}
		
		/// <summary>
		/// Guid-keyed counterpart of RemoveLink&lt;T&gt;(int, Guid).
		/// </summary>
		public void RemoveLink<T>(Guid objectId, Guid applicationIdentifier)
		{
			using (var context = new Context(connectionString))
			{
				RemoveLink<T>(objectId, applicationIdentifier, context);
				context.SaveChanges();
			}
		}

		/// <summary>
		/// FirstOrDefault means duplicate links are tolerated and the first row returned wins. The
		/// result is null when no link exists, when the link has no reference of kind T, or when T
		/// is not a supported contract type.
		/// </summary>
		public T GetObjectByLink<T>(string foreignObjectType, string foreignId, Guid applicationIdentifier) where T : class
		{
			using (var context = new Context(connectionString))
			{
				var link = context.DataLinks.FirstOrDefault(item => item.Application.ApplicationIdentifier == applicationIdentifier
					&& item.ForeignObjectType == foreignObjectType
					&& item.ForeignId == foreignId);

				if (link == null)
				{
					return (T) ((object) null);
				}

				// The reference is read inside the using block, before the context is disposed.
				if (typeof(T) == typeof(UserDataContract))
				{
					if (link.User == null)
					{
						return (T) ((object) null);
					}

					var convertedUser = UserConverter.Convert(link.User);
					// Convert.ChangeType returns the value unchanged only when its runtime type is
					// exactly T; for a value of any other type that is not IConvertible it throws
					// InvalidCastException, so each converter must return T itself.
					return (T) Convert.ChangeType(convertedUser, typeof(T));
				}

				if (typeof(T) == typeof(LocationDataContract))
				{
					if (link.Location == null)
					{
						return (T) ((object) null);
					}

					var convertedLocation = LocationConverter.Convert(link.Location);
					return (T) Convert.ChangeType(convertedLocation, typeof(T));
				}

				if (typeof(T) == typeof(OrganizationDataContract))
				{
					if (link.Organization == null)
					{
						return (T) ((object) null);
					}

					var convertedOrganization = OrganizationConverter.Convert(link.Organization);
					return (T) Convert.ChangeType(convertedOrganization, typeof(T));
				}

				if (typeof(T) == typeof(MessagingGroupDataContract))
				{
					if (link.MessagingGroup == null)
					{
						return (T) ((object) null);
					}

					var convertedGroup = MessagingGroupConverter.Convert(link.MessagingGroup);
					return (T)Convert.ChangeType(convertedGroup, typeof(T));
				}

				if (typeof(T) == typeof(DeviceAddressDataContract))
				{
					if (link.DeviceAddress == null)
					{
						return (T) ((object) null);
					}

					var convertedDeviceAddress = DeviceAddressConverter.Convert(link.DeviceAddress);
					return (T) Convert.ChangeType(convertedDeviceAddress, typeof(T));
				}

				if (typeof(T) == typeof(EventKindDataContract))
				{
					if (link.EventKind == null)
					{
						return (T) ((object) null);
					}

					var convertedEventType = EventTypeConverter.Convert(link.EventKind);
					return (T) Convert.ChangeType(convertedEventType, typeof(T));
				}

				if (typeof(T) == typeof(AssignmentAreaDataContract))
				{
					if (link.AssignmentArea == null)
					{
						return (T) ((object) null);
					}

					var convertedAssignmentArea = AssignmentAreaConverter.Convert(link.AssignmentArea);
					return (T) Convert.ChangeType(convertedAssignmentArea, typeof(T));
				}

				if (typeof(T) == typeof(IntegrationDataContract))
				{
					if (link.Integration == null)
					{
						return (T) ((object) null);
					}

					var convertedIntegration = IntegrationConverter.Convert(link.Integration);
					return (T) Convert.ChangeType(convertedIntegration, typeof(T));
				}

				if (typeof(T) == typeof(EventDataContract))
				{
					if (link.Event == null)
					{
						return (T) ((object) null);
					}

					var convertedEvent = EventConverter.Convert(link.Event, false);
					return (T) Convert.ChangeType(convertedEvent, typeof(T));
				}

				if (typeof(T) == typeof(MessageTemplateDataContract))
				{
					if (link.MessageTemplate == null)
					{
						return (T) ((object) null);
					}

					var convertedMessageTemplate = MessageTemplateConverter.Convert(link.MessageTemplate);
					return (T) Convert.ChangeType(convertedMessageTemplate, typeof(T));
				}

				return (T) ((object) null);
			}
		}

		/// <summary>
		/// Call this before deleting a platform object. It throws DeleteProhibitedException if any
		/// link forbids the delete; otherwise it applies each link's effect and saves.
		/// </summary>
		public virtual void AssertAndEffectuateDataLink<T>(T uniteObject) where T : IDataExtension
		{
			this.AssertAndEffectuateDataLink<T>(uniteObject.Id);
		}

		/// <summary>
		/// Wraps the Context-taking overload in its own context, so the plugin deletes, link
		/// removals and cleared references are all saved by the one SaveChanges that follows.
		/// </summary>
		public virtual void AssertAndEffectuateDataLink<T>(int id) where T : IDataExtension
		{
			using (var context = new Context(connectionString))
			{
				AssertAndEffectuateDataLink<T>(id, context);
				context.SaveChanges();
			}
		}

		/// <summary>
		/// Guid-keyed wrapper; it works the same way for event kinds and message templates.
		/// </summary>
		public virtual void AssertAndEffectuateDataLink<T>(Guid id) where T : IDataExtensionGuid
		{
			using (var context = new Context(connectionString))
			{
				AssertAndEffectuateDataLink<T>(id, context);
				context.SaveChanges();
			}
		}

		/// <summary>
		/// Uses the caller's context and returns the links of every kind that point to object id of
		/// kind T. If T matches none of the branches, no filter is added and every stored link is
		/// returned.
		/// </summary>
		public IEnumerable<DataLinkDataContract> GetLinks<T>(int id, Context context) where T : IDataExtension
		{
			var links = context.DataLinks
				.Select(item => item);

			if (typeof (T) == typeof (UserDataContract)) 
			{
				// Translated to SQL, so a link with no user simply does not match; it does not
				// throw on the null reference.
				links = links.Where(link => link.User.Id == id);
			}

			if (typeof(T) == typeof (LocationDataContract))
			{
				links = links.Where(link => link.Location.Id == id);
			}

			if (typeof(T) == typeof(OrganizationDataContract))
			{
				links = links.Where(link => link.Organization.Id == id);
			}

			if (typeof(T) == typeof(MessagingGroupDataContract))
			{
				links = links.Where(link => link.MessagingGroup.Id == id);
			}

			if (typeof(T) == typeof(DeviceAddressDataContract))
			{
				links = links.Where(link => link.DeviceAddress.Id == id);
			}

			if (typeof(T) == typeof(AssignmentAreaDataContract))
			{
				links = links.Where(link => link.AssignmentArea.Id == id);
			}

			if (typeof(T) == typeof(IntegrationDataContract))
			{
				links = links.Where(link => link.Integration.Id == id);
			}

			if (typeof(T) == typeof(EventDataContract))
			{
				links = links.Where(link => link.Event.Id == id);
			}

		
			// The query runs with ToList first, and ConvertLite then works on the loaded entities
			// in memory.
			return links.ToList().Select(u =>
			{
			   return DataLinkConverter.ConvertLite(u);
		   }).ToList();
		}

		/// <summary>
		/// Returns the application's links of one foreign type that no longer reference any
		/// platform object, for example links left behind by DeleteRelationshipToPlatform or added
		/// with an unsupported T.
		/// </summary>
		public IEnumerable<DataLinkDataContract> GetBrokenLinks(string foreignObjectType, Guid applicationIdentifier)
		{
			using (var context = new Context(connectionString))
			{
				//This conversion is being performed because of GuidConverter issue in EF when calling .ToList()
				return context.DataLinks.Where(link => link.Application.ApplicationIdentifier == applicationIdentifier
					&& link.ForeignObjectType == foreignObjectType
					&& link.DeviceAddress == null
					&& link.EventKind == null
					&& link.Location == null
					&& link.MessagingGroup == null
					&& link.AssignmentArea == null
					&& link.Organization == null
					&& link.User == null
					&& link.Integration == null
					&& link.Event == null
					&& link.MessageTemplate == null).ToList().Select(link =>
					{
						 return DataLinkConverter.ConvertLite(link);
					  }).ToList();
			}
		}

		/// <summary>
		/// Returns the ids of platform objects of kind T linked in the application. A null or empty
		/// foreignObjectType means any foreign type, an unsupported T gives an empty list, and an
		/// object linked from several foreign ids appears once for each link.
		/// </summary>
		public IEnumerable<int> GetLinkedPlatformIdsByApplicationIdentifier<T>(Guid applicationIdentifier, string foreignObjectType) where T : class
		{
			using (var context = new Context(connectionString))
			{
				var links = context.DataLinks.Where(link => link.Application.ApplicationIdentifier == applicationIdentifier);

				if (!string.IsNullOrEmpty(foreignObjectType))
				{
					links = links.Where(link => link.ForeignObjectType == foreignObjectType);
				}

				if (typeof(T) == typeof(UserDataContract))
				{
					links = links.Where(link => link.User != null);

					return links.Select(link => link.User.Id).ToList();
				}

				if (typeof(T) == typeof(LocationDataContract))
				{
					links = links.Where(link => link.Location != null);

					return links.Select(link => link.Location.Id).ToList();
				}

				if (typeof(T) == typeof(OrganizationDataContract))
				{
					links = links.Where(link => link.Organization != null);

					return links.Select(link => link.Organization.Id).ToList();
				}

				if (typeof(T) == typeof(MessagingGroupDataContract))
				{
					links = links.Where(link => link.MessagingGroup != null);

					return links.Select(link => link.MessagingGroup.Id).ToList();
				}

				if (typeof(T) == typeof(DeviceAddressDataContract))
				{
					links = links.Where(link => link.DeviceAddress != null);

					return links.Select(link => link.DeviceAddress.Id).ToList();
				}

				if (typeof(T) == typeof(AssignmentAreaDataContract))
				{
					links = links.Where(link => link.AssignmentArea != null);

					return links.Select(link => link.AssignmentArea.Id).ToList();
				}

				if (typeof(T) == typeof(IntegrationDataContract))
				{
					links = links.Where(link => link.Integration != null);

					return links.Select(link => link.Integration.Id).ToList();
				}

				if (typeof(T) == typeof(EventDataContract))
				{
					links = links.Where(link => link.Event != null);

					return links.Select(link => link.Event.Id).ToList();
				}

				return new List<int>();
			}
		}

		/// <summary>
		/// Guid-keyed counterpart for event kinds and message templates; any other T gives an empty
		/// list.
		/// </summary>
		public IEnumerable<Guid> GetLinkedPlatformGuidsByApplicationIdentifier<T>(Guid applicationIdentifier, string foreignObjectType) where T : class
		{
			using (var context = new Context(connectionString))
			{
				var links = context.DataLinks.Where(link => link.Application.ApplicationIdentifier == applicationIdentifier);

				if (!string.IsNullOrEmpty(foreignObjectType))
				{
					links = links.Where(link => link.ForeignObjectType == foreignObjectType);
				}

				if (typeof(T) == typeof(EventKindDataContract))
				{
					links = links.Where(link => link.EventKind != null);

					return links.Select(link => link.EventKind.Id).ToList();
				}

				if (typeof(T) == typeof(MessageTemplateDataContract))
				{
					links = links.Where(link => link.MessageTemplate != null);

					return links.Select(link => link.MessageTemplate.Id).ToList();
				}

				return new List<Guid>();
			}
		}

		/// <summary>
		/// Returns every link of the application regardless of kind or target, converted to the
		/// small contract after the rows are loaded.
		/// </summary>
		public IEnumerable<DataLinkSmallDataContract> GetDataLinks(Guid applicationIdentifier)
		{
			using (var context = new Context(connectionString))
			{
				//this is an important rewrite, since ef tries to convert all guid types into DBNull.dbvalue 
				//https://connect.microsoft.com/VisualStudio/feedback/details/3140157/efbindingconversion2-throws-an-exception-when-accessing-objects-with-guid-primary-ke
				//efbindingconversion.cs in private ConvertToProviderType(string targetType, object sourceValue)

				return context.DataLinks.Where(datalink => datalink.Application.ApplicationIdentifier == applicationIdentifier)
					.ToList()
					.Select(datalink => DataLinkConverter.ConvertSmall(datalink))
					.ToList();
			}
		}

		/// <summary>
		/// The order of the loops matters. All DeleteNotAllowed links are checked first, so a
		/// refusal throws before any plugin is called or any link is touched; plugin deletes then
		/// run before references are cleared. Nothing is saved here.
		/// </summary>
		internal void AssertAndEffectuateDataLink<T>(int id, Context context) where T : IDataExtension
		{
			var links = context.DataLinks.Select(item => item);

			if (typeof(T) == typeof(UserDataContract))
			{
				links = links.Where(link => link.User.Id == id);
			}

			if (typeof(T) == typeof(LocationDataContract))
			{
				links = links.Where(link => link.Location.Id == id);
			}

			if (typeof(T) == typeof(OrganizationDataContract))
			{
				links = links.Where(link => link.Organization.Id == id);
			}

			if (typeof(T) == typeof(MessagingGroupDataContract))
			{
				links = links.Where(link => link.MessagingGroup.Id == id);
			}

			if (typeof(T) == typeof(DeviceAddressDataContract))
			{
				links = links.Where(link => link.DeviceAddress.Id == id);
			}

			if (typeof(T) == typeof(AssignmentAreaDataContract))
			{
				links = links.Where(link => link.AssignmentArea.Id == id);
			}

			if (typeof(T) == typeof(IntegrationDataContract))
			{
				links = links.Where(link => link.Integration.Id == id);
			}

			if (typeof(T) == typeof(EventDataContract))
			{
				links = links.Where(link => link.Event.Id == id);
			}


			// The body throws on the first match, so this loop works as an existence check. The
			// exception names T and the blocking link's application identifier and description.
			foreach (var link in links.Where(link => link.LinkKind == DataLinkKindEnum.DeleteNotAllowed))
			{
				throw new DeleteProhibitedException(DeleteProhibitedReason.DeleteNotAllowedStatedInDataLink, typeof (T).Name, link.Application.ApplicationIdentifier, link.Application.Description, "Delete not allowed");
			}

			// The application's plugin deletes the foreign object, then the matching links are
			// marked Deleted in this same context.
			foreach (var link in links.Where(link => link.LinkKind == DataLinkKindEnum.DeleteSupportedApiSupplied))
			{
				DeleteRelatedPost(link.ForeignObjectType, link.ForeignId, link.Application, context);
			}

			// The foreign object is left alone. The link row is kept with its platform reference
			// cleared, so it becomes a broken link tied only to the foreign object.
			foreach (var link in links.Where(link => link.LinkKind == DataLinkKindEnum.DeleteAllowed))
			{
				DeleteRelationshipToPlatform(link.ForeignObjectType, link.ForeignId, link.Application, context);
			}
		}

		/// <summary>
		/// Guid-keyed counterpart, with the same order of checks, for event kinds and message
		/// templates.
		/// </summary>
		internal void AssertAndEffectuateDataLink<T>(Guid id, Context context) where T : IDataExtensionGuid
		{
			var links = context.DataLinks.Select(item => item);

			if (typeof(T) == typeof(EventKindDataContract))
			{
				links = links.Where(link => link.EventKind.Id == id);
			}

			if (typeof(T) == typeof(MessageTemplateDataContract))
			{
				links = links.Where(link => link.MessageTemplate.Id == id);
			}

			foreach (var link in links.Where(link => link.LinkKind == DataLinkKindEnum.DeleteNotAllowed))
			{
				throw new DeleteProhibitedException(DeleteProhibitedReason.DeleteNotAllowedStatedInDataLink, typeof (T).Name, link.Application.ApplicationIdentifier, link.Application.Description, "Delete not allowed");
			}

			foreach (var link in links.Where(link => link.LinkKind == DataLinkKindEnum.DeleteSupportedApiSupplied))
			{
				DeleteRelatedPost(link.ForeignObjectType, link.ForeignId, link.Application, context);
			}

			foreach (var link in links.Where(link => link.LinkKind == DataLinkKindEnum.DeleteAllowed))
			{
				DeleteRelationshipToPlatform(link.ForeignObjectType, link.ForeignId, link.Application, context);
			}
		}

		/// <summary>
		/// Clears every platform reference on every link of this application, foreign type and
		/// foreign id, not only the reference to the object being deleted. The changes are saved
		/// only by the caller's SaveChanges.
		/// </summary>
		static void DeleteRelationshipToPlatform(string foreignObjectType, string foreignId, Application application, Context context)
		{
			var links = context.DataLinks.Where(link => link.ForeignObjectType == foreignObjectType
				&& link.ForeignId == foreignId
				&& link.Application.ApplicationIdentifier == application.ApplicationIdentifier);

			foreach (var dataLink in links)
			{
				if (dataLink.DeviceAddress != null)
				{
					dataLink.DeviceAddress = null;
				}

				if (dataLink.EventKind != null)
				{
					dataLink.EventKind = null;
				}

				if (dataLink.Location != null)
				{
					dataLink.Location = null;
				}

				if (dataLink.MessagingGroup != null)
				{
					dataLink.MessagingGroup = null;
				}

				if (dataLink.Organization != null)
				{
					dataLink.Organization = null;
				}

				if (dataLink.User != null)
				{
					dataLink.User = null;
				}

				if (dataLink.AssignmentArea != null)
				{
					dataLink.AssignmentArea = null;
				}

				if (dataLink.Integration != null)
				{
					dataLink.Integration = null;
				}

				if (dataLink.Event != null)
				{
					dataLink.Event = null;
				}

				if (dataLink.MessageTemplate != null)
				{
					dataLink.MessageTemplate = null;
				}
			}
		}

		/// <summary>
		/// The application filter always applies. If T matches none of the branches, every link of
		/// that application is marked Deleted.
		/// </summary>
		static void RemoveLink<T>(int objectId, Guid applicationIdentifier, Context context)
		{
			var links = context.DataLinks.Where(link => link.Application.ApplicationIdentifier == applicationIdentifier);

			if (typeof(T) == typeof(UserDataContract))
			{
				links = links.Where(link => link.User.Id == objectId);
			}

			if (typeof(T) == typeof(LocationDataContract))
			{
				links = links.Where(link => link.Location.Id == objectId);
			}

			if (typeof(T) == typeof(OrganizationDataContract))
			{
				links = links.Where(link => link.Organization.Id == objectId);
			}

			if (typeof(T) == typeof(MessagingGroupDataContract))
			{
				links = links.Where(link => link.MessagingGroup.Id == objectId);
			}

			if (typeof(T) == typeof(DeviceAddressDataContract))
			{
				links = links.Where(link => link.DeviceAddress.Id == objectId);
			}

			if (typeof(T) == typeof(AssignmentAreaDataContract))
			{
				links = links.Where(link => link.AssignmentArea.Id == objectId);
			}

			if (typeof(T) == typeof(IntegrationDataContract))
			{
				links = links.Where(link => link.Integration.Id == objectId);
			}

			if (typeof(T) == typeof(EventDataContract))
			{
				links = links.Where(link => link.Event.Id == objectId);
			}

			foreach (var link in links)
			{
				context.Entry(link).State = System.Data.Entity.EntityState.Deleted;
			}
		}

		/// <summary>
		/// Same rule as the int overload: with a T other than the two Guid-keyed kinds, every link
		/// of the application is marked Deleted.
		/// </summary>
		static void RemoveLink<T>(Guid objectId, Guid applicationIdentifier, Context context)
		{
			var links = context.DataLinks.Where(link => link.Application.ApplicationIdentifier == applicationIdentifier);

			if (typeof(T) == typeof(EventKindDataContract))
			{
				links = links.Where(link => link.EventKind.Id == objectId);
			}

			if (typeof(T) == typeof(MessageTemplateDataContract))
			{
				links = links.Where(link => link.MessageTemplate.Id == objectId);
			}

			foreach (var link in links)
			{
				context.Entry(link).State = System.Data.Entity.EntityState.Deleted;
			}
		}

		/// <summary>
		/// Lets AddLink proceed without writing only when the existing link already points to the
		/// same platform object of kind T. Any other case, including a T with no branch below,
		/// leaves allowOverwrite false and throws.
		/// </summary>
		static void HandleExistingLink<T>(Data.Models.DataLink existingDataLink, Data.Models.DataLink newLink)
		{
			//if this if statement is hit that means a call to AddLink has been made without first removing the old DataLink.
			//This is not supported as of now.
			var allowOverwrite = false;

			if (typeof(T) == typeof(UserDataContract))
			{
				allowOverwrite = existingDataLink.User.Id == newLink.User.Id;
			}

			if (typeof(T) == typeof(LocationDataContract))
			{
				allowOverwrite = existingDataLink.Location.Id == newLink.Location.Id;
			}

			if (typeof(T) == typeof(OrganizationDataContract))
			{
				allowOverwrite = existingDataLink.Organization.Id == newLink.Organization.Id;
			}

			if (typeof(T) == typeof(MessagingGroupDataContract))
			{
				allowOverwrite = existingDataLink.MessagingGroup.Id == newLink.MessagingGroup.Id;
			}

			if (typeof(T) == typeof(DeviceAddressDataContract))
			{
				allowOverwrite = existingDataLink.DeviceAddress.Id == newLink.DeviceAddress.Id;
			}

			if (typeof(T) == typeof(AssignmentAreaDataContract))
			{
				allowOverwrite = existingDataLink.AssignmentArea.Id == newLink.AssignmentArea.Id;
			}

			if (typeof (T) == typeof (EventKindDataContract))
			{
				// Compares the Guid text forms, which are equal exactly when the Guids are equal.
				allowOverwrite = existingDataLink.EventKind.Id.ToString() == newLink.EventKind.Id.ToString();
			}

			if (typeof(T) == typeof(IntegrationDataContract))
			{
				allowOverwrite = existingDataLink.Integration.Id == newLink.Integration.Id;
			}

			if (typeof(T) == typeof(EventDataContract))
			{
				allowOverwrite = existingDataLink.Event.Id == newLink.Event.Id;
			}

			if (typeof(T) == typeof(MessageTemplateDataContract))
			{
				allowOverwrite = existingDataLink.MessageTemplate.Id == newLink.MessageTemplate.Id;
			}

			if (!allowOverwrite)
			{
				throw new DataLinkMissingException("The link already exists and could not be added." +
				                                   " The API does not support update of existing links, use RemoveLink() first in order to add a new link for: " +
				                                   $"ApplicationIdentifier = {newLink.Application.ApplicationIdentifier}, " +
				                                   $"ForeignObjectType = {newLink.ForeignObjectType}, " +
				                                   $"ForeignId = {newLink.ForeignId}");
			}
		}

		/// <summary>
		/// Loads plugins on first use from the application's DataLinkPluginFolder. It then picks
		/// the plugin whose metadata identifier equals the application's, has it delete the foreign
		/// object, and marks the links Deleted for the caller to save.
		/// </summary>
		void DeleteRelatedPost(string foreignObjectType, string foreignId, Application application, Context context)
		{
			if (plugins == null)
			{
				var container = new CompositionContainer(
					new AggregateCatalog()
					{
						Catalogs = { new DirectoryCatalog(application.DataLinkPluginFolder) }
					});
				
				try
				{
					container.ComposeParts(this);
				}
				catch (Exception e)
				{
					// A ReflectionTypeLoadException with loader errors is wrapped, with the first
					// loader error as its inner exception. Every other failure is rethrown with
					// its original stack.
					if (e is ReflectionTypeLoadException)
					{
						var typeLoadException = e as ReflectionTypeLoadException;
						var loaderExceptions = typeLoadException.LoaderExceptions;
						if (loaderExceptions.Any())
						{
							throw new DataLinkMissingException($"Error loading the interface for application {application.ApplicationIdentifier} from the folder {application.DataLinkPluginFolder}. \n\r See inner exception for details.",loaderExceptions.First());
						}
					}
					
					throw;
				}
				
			}

			// new Guid throws FormatException if a plugin's metadata identifier is not a Guid.
			// FirstOrDefault stops at the first match, so only that plugin's Value is created.
			var plugin = plugins.Where(x => new Guid(x.Metadata.ApplicationIdentifier) == application.ApplicationIdentifier).Select(x => x.Value).FirstOrDefault();
			// If the plugins were composed earlier from another application's folder, this
			// composes this instance again from the current application's folder, replacing the
			// plugins collection before searching once more.
			if (plugin == null)
			{
				var container = new CompositionContainer(
					new AggregateCatalog()
					{
						Catalogs = { new DirectoryCatalog(application.DataLinkPluginFolder) }
					});
				container.ComposeParts(this);
				plugin = plugins.Where(x => new Guid(x.Metadata.ApplicationIdentifier) == application.ApplicationIdentifier).Select(x => x.Value).FirstOrDefault();
			}

			if (plugin != null)
			{
				// DeleteObject runs before the links are removed; if it throws, no link is removed
				// and the outer SaveChanges is never reached.
				plugin.DeleteObject(foreignObjectType, foreignId);
				RemoveLink(foreignObjectType, foreignId, application.ApplicationIdentifier, context);
			}
			else
			{
				// No plugin for this application was found even after recomposing.
				throw new DataLinkMissingException();
			}
		}
	}
}
