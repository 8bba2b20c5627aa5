namespace Ascom.Unite.Presentation.Facades.Converters
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Services.DataContracts;

    using AutoMapper;

    /// <summary>
    /// Provides the methods convert between data contract and user interface model.
    /// </summary>
    public static class EventConverter
    {
        /// <summary>
        /// Creates a user interface model from the specified data contract.
        /// </summary>
        /// <param name="dataContract">The data contract to be converted.</param>
        /// <returns>A concrete instance of <see cref="EventModel" /> that is based on the data contract.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="dataContract" /> is <c>null</c>.</exception>
        public static EventModel Convert(this EventDataContract dataContract)
        {
            // This class has no static constructor and builds the model by hand. However, the
            // nested Convert calls go through converters that initialise the mapper.
            if (dataContract == null) throw new ArgumentNullException("dataContract");

            // A missing kind becomes a placeholder with Guid.Empty named "All". A missing
            // procedure list becomes an empty list. StaticEventElementValues is not checked for
            // null, so a null value throws.
            var result = new EventModel
                             {
                                 Id = dataContract.Id,
                                 Timestamp = dataContract.Timestamp,
                                 Name = dataContract.Name,
                                 AssignableLevels = dataContract.AssignableLevels,
                                 ShowInView = dataContract.ShowInView,
                                 Dispatchable = dataContract.Dispatchable,
                                 OperatorMode = dataContract.OperatorMode,
                                 RunMessagingEscalation = dataContract.RunMessagingEscalation,
                                 ExternalClear = dataContract.ExternalClear,
                                 Description = dataContract.Description,
                                 ModuleEventId = dataContract.ModuleEventId,
                                 Kind = dataContract.Kind == null ? new EventKindModel{Id = Guid.Empty, AssignmentRule = EventKindAssignmentRuleEnumModel.Normal, Name = "All", Description = "All Event"} : dataContract.Kind.Convert(),
                                 Integration = dataContract.Integration == null ? null : dataContract.Integration.Convert(),
                                 CatchNetProcedures = dataContract.CatchNetProcedures != null ? dataContract.CatchNetProcedures.Select(cnp => cnp.ConvertLite()).ToList() : new List<CatchNetProcedureModel>(),
                                 ShowInMapping = dataContract.ShowInMapping,
                                 AllowMapping = dataContract.AllowMapping,
                                 LogCategory = string.IsNullOrEmpty(dataContract.LogCategory) ? dataContract.Kind?.EventCategory : dataContract.LogCategory,
                                 IconRef = dataContract.IconRef,
                                 StaticEventElementValues = dataContract.StaticEventElementValues.Select(x=>x.Convert()).ToList()
                             };
            return result;
        }

        /// <summary>
        /// Creates a user interface model from the specified data contract.
        /// </summary>
        /// <param name="dataContract">The data contract to be converted.</param>
        /// <returns>A concrete instance of <see cref="EventModel" /> that is based on the data contract.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="dataContract" /> is <c>null</c>.</exception>
        public static EventModel ConvertLite(this EventDataContract dataContract)
        {
            // Lighter variant: procedures are left null, Integration carries only its Id, and
            // static element values and IconRef are not copied. LogCategory gets no fallback to
            // the kind's category.
            if (dataContract == null) throw new ArgumentNullException("dataContract");

            var result = new EventModel
            {
                Id = dataContract.Id,
                Timestamp = dataContract.Timestamp,
                Name = dataContract.Name,
                AssignableLevels = dataContract.AssignableLevels,
                ShowInView = dataContract.ShowInView,
                Dispatchable = dataContract.Dispatchable,
                OperatorMode = dataContract.OperatorMode,
                RunMessagingEscalation = dataContract.RunMessagingEscalation,
                ExternalClear = dataContract.ExternalClear,
                Description = dataContract.Description,
                ModuleEventId = dataContract.ModuleEventId,
                Kind = dataContract.Kind == null ? new EventKindModel { Id = Guid.Empty, AssignmentRule = EventKindAssignmentRuleEnumModel.Normal, Name = "All", Description = "All Event" } : dataContract.Kind.Convert(),
                Integration = dataContract.Integration == null ? null : new IntegrationModel { Id = dataContract.Integration.Id },
                CatchNetProcedures = null,
                ShowInMapping = dataContract.ShowInMapping,
                AllowMapping = dataContract.AllowMapping,
                LogCategory = dataContract.LogCategory
            };
            return result;
        }        

        /// <summary>
        /// Creates a data contract from the specified user interface model.
        /// </summary>
        /// <param name="model">The model to be converted.</param>
        /// <returns>A concrete instance of <see cref="EventDataContract" /> that is based on the model.</returns>
        public static EventDataContract ConvertAlarmManagement(this EventModel model)
        {
            // Procedures are emptied for the mapping so they are not sent, then restored on the
            // model. If the mapping throws, the model is left with an empty list.
            var savedCatchNetProcedures = model.CatchNetProcedures;
            model.CatchNetProcedures = new List<CatchNetProcedureModel>();
            var result = Mapper.Map<EventDataContract>(model);
            model.CatchNetProcedures = savedCatchNetProcedures;
            // Integration is rebuilt by hand with only Id and UsesEventManager. A null Integration
            // or Template throws here.
            result.Integration = new IntegrationDataContract { Id = model.Integration.Id, Template = new IntegrationTemplateDataContract { UsesEventManager = model.Integration.Template.UsesEventManager} };// do not use automapper since it does not work in device category
            return result;
        }

        /// <summary>
        /// The protect callback is set to true around the copy and reset to false, even on failure.
        /// </summary>
        public static void Project(this EventModel source, EventModel target, Action<bool> protect)
        {
            protect(true);
            try
            {
                Project(source, target);
            }
            finally
            {
                protect(false);
            }
        }

        /// <summary>
        /// Copies onto the existing target instance, so anything bound to it sees the new values.
        /// </summary>
        public static void Project(this EventModel source, EventModel target)
        {
            Mapper.Map(source, target);
        }
    }
}
