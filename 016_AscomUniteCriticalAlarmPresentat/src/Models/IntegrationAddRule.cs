using System;

using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models
{
    /// <summary>
    /// What the add form must hold before IntegrationsViewModel can add the integration; its
    /// plugins are asked after this.
    /// </summary>
    public static class IntegrationAddRule
    {
        public static bool HasWhatAddNeeds(IntegrationModel integration, bool isEditingLocationConditions)
        {
            // Adding needs a template, a site and a name; a module unless the template uses Event
            // Manager; and no location-condition edit in progress.
            return !((integration?.Template) is null
                || (integration.Module is null && false == integration.Template.UsesEventManager)
                || String.IsNullOrEmpty(integration.Name)
                || (integration.Site is null)
                || isEditingLocationConditions);
        }
    }
}
