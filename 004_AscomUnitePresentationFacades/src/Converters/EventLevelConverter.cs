/*
 * Builds event levels by hand in both directions, with no AutoMapper call. The nested event goes
 * through EventConverter: Convert when reading a contract and ConvertAlarmManagement when writing
 * one.
 */
namespace Ascom.Unite.Presentation.Facades.Converters
{
	using System;

	using Ascom.Unite.Presentation.Facades.Models;
	using Ascom.Unite.Services.DataContracts;

	using AutoMapper;

    /// <summary>
    /// Provides the methods convert between data contract and user interface model.
    /// </summary>
	public static class EventLevelConverter
	{
        public static EventLevelModel Convert(this EventLevelDataContract dataContract)
        {
            // Event.Convert throws ArgumentNullException when the contract has no event.
            // KindAssigned is cast by numeric value, so both enums must keep matching values.
            return new EventLevelModel
                       {
                           Id = dataContract.Id, 
                           AssignmentRoleId = dataContract.AssignmentRoleId, 
                           Event = dataContract.Event.Convert(), 
                           Level = dataContract.Level, 
                           ForAllAssigned = dataContract.ForAllAssigned, 
                           KindAssigned = (KindAssignedEnum)dataContract.KindAssigned,
                           AssignmentAreaId = dataContract.AssignmentAreaId
                       };
        }

        public static EventLevelDataContract Convert(this EventLevelModel model)
        {
            // ConvertAlarmManagement sets the event's integration by hand from
            // model.Event.Integration.Template, so the event needs an integration with a template
            // here.
            return new EventLevelDataContract
                       {
                           Id = model.Id, 
                           AssignmentRoleId = model.AssignmentRoleId, 
                           Event = model.Event.ConvertAlarmManagement(), 
                           Level = model.Level, 
                           ForAllAssigned = model.ForAllAssigned, 
                           KindAssigned = (KindAssignedEnumDataContract)model.KindAssigned, 
                           AssignmentAreaId = model.AssignmentAreaId
                       };
        }
	}
}
