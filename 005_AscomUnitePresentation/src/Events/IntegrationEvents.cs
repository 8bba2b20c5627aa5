/*
 * Declares Prism events for integrations and infrastructure. They cover template, directory and
 * integration-kind selection, a request to run a directory import, batch import progress,
 * infrastructure item selection and two bool busy flags. Each class only fixes its payload type,
 * and publishers and subscribers reach it through the event aggregator.
 */
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.ViewModels;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.DataContracts.Notification;

namespace Ascom.Unite.Presentation.Events
{
    public class IntegrationTemplateSelectedEvent : Prism.Events.PubSubEvent<IntegrationTemplateModel>
    {
    }

    public class ActiveDirectoryRunImportEvent : Prism.Events.PubSubEvent<ActiveDirectoryModel>
    {
    }

    public class ActiveDirectorySelectedEvent : Prism.Events.PubSubEvent<ActiveDirectoryModel>
    {
    }

    public class BatchFileImportProgressEvent : Prism.Events.PubSubEvent<ActiveDirectorySyncNotification>
    {
    }

    public class InfrastructureBusyEvent : Prism.Events.PubSubEvent<bool>
    {
    }

    public class InfrastructureItemSelectedEvent : Prism.Events.PubSubEvent<InfrastructureItemViewModel>
    {
    }

    public class IntegrationHelpEvent : Prism.Events.PubSubEvent<IntegrationKindModel>
    {
    }

    public class IntegrationIsBusyEvent : Prism.Events.PubSubEvent<bool>
    {
    }
}
