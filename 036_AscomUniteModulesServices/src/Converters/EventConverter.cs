/*
 * Converts event definitions between module and service contracts, renaming most fields and
 * offsetting AssignableLevels by one so that a round trip restores the starting count. Icon and
 * group references travel as strings on the module side and as Guids on the service side. The
 * service-to-module path also carries Category, UniteId and static event element values.
 */
#pragma warning disable 1591

namespace Ascom.Unite.Modules.Services.Converters
{
	using System;
    using System.Linq;

	using Ascom.Unite.Modules.Services.DataContracts;
	using Ascom.Unite.Services.DataContracts;

	public static class EventConverter
	{
		#region Public Methods and Operators

		public static Ascom.Unite.Services.DataContracts.EventDataContract Convert(
			this DataContracts.EventDataContract moduleEvent)
		{
			if (moduleEvent == null)
			{
				throw new ArgumentNullException("moduleEvent");
			}

			// AssignableLevels drops by one, so module 3 becomes service 2. IconRef and GroupRef
			// become Guid.Empty when they are null or empty. Any other text must parse as a Guid,
			// or the Guid constructor throws FormatException.
			return new Ascom.Unite.Services.DataContracts.EventDataContract
				   {
				       ModuleEventId = moduleEvent.Id, 
				       Name = moduleEvent.Name, 
				       AssignableLevels = moduleEvent.AssignableLevels - 1, 
				       Description = moduleEvent.Description, 
				       ShowInView = moduleEvent.ReportEventState, 
				       Dispatchable = moduleEvent.Dispatchable, 
				       OperatorMode = moduleEvent.EnableOperatorMode, 
				       RunMessagingEscalation = moduleEvent.RunMessagingEscalation, 
				       ExternalClear = moduleEvent.RequiresExternalClear, 
				       IconRef =
				           !string.IsNullOrEmpty(moduleEvent.IconRef)
				               ? new Guid(moduleEvent.IconRef)
				               : Guid.Empty,
				       GroupRef =
				           !string.IsNullOrEmpty(moduleEvent.GroupRef)
				               ? new Guid(moduleEvent.GroupRef)
				               : Guid.Empty,
				   };
		}

		public static DataContracts.EventDataContract Convert(
			this Ascom.Unite.Services.DataContracts.EventDataContract serviceEvent)
		{
			if (serviceEvent == null)
			{
				throw new ArgumentNullException("serviceEvent");
			}

			// This adds the level back, so service 2 returns to module 3. A Guid.Empty icon maps
			// to null. The group reference is read from Kind.Id and is null when Kind is absent.
			// Static element values go through StaticEventElementConverter.
			return new DataContracts.EventDataContract()
				   {
				       Id = serviceEvent.ModuleEventId, 
				       Name = serviceEvent.Name, 
				       AssignableLevels = serviceEvent.AssignableLevels + 1, 
				       Description = serviceEvent.Description, 
				       Category = serviceEvent.LogCategory, 
				       ReportEventState = serviceEvent.ShowInView, 
				       Dispatchable = serviceEvent.Dispatchable, 
				       EnableOperatorMode = serviceEvent.OperatorMode, 
				       RunMessagingEscalation = serviceEvent.RunMessagingEscalation, 
				       RequiresExternalClear = serviceEvent.ExternalClear, 
				       IconRef = serviceEvent.IconRef == Guid.Empty ? null : serviceEvent.IconRef.ToString(), 
				       GroupRef = serviceEvent.Kind == null ? null : serviceEvent.Kind.Id.ToString(), 
				       UniteId = serviceEvent.UniteId, 
				       StaticEventElements =
				           serviceEvent.StaticEventElementValues == null
				               ? null
				               : serviceEvent.StaticEventElementValues.Select(
				                   e => e.Convert()).ToArray()
				   };
		}

		#endregion
	}
}
