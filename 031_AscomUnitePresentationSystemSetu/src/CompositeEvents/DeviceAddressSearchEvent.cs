using System;
using Ascom.Unite.Presentation.Facades.Models;
using Prism.Events;

namespace Ascom.Unite.Presentation.SystemSetup.CompositeEvents
{
    /// <inheritdoc />
    public class DeviceAddressSearchEvent : PubSubEvent<Tuple<string, DeviceAddressSearchFilterModel>>
    {
    }
}
