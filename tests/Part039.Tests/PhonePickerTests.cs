using System;
using System.Linq;
using System.Reflection;
using Ascom.Unite.Assign.Models;
using Ascom.Unite.Presentation.Facades.Models;
using Xunit;

namespace Part039.Tests
{
    /// <summary>
    /// The phone pickers (Change phone, and the staff overview) load the unit's functional and
    /// shared-with-extension phones and, where device-less assignments are allowed, drop the kind
    /// that has no device. The view models hold WPF types that Mono cannot load, so the filter
    /// their LoadDevices applies is run on its own, as the compiler emitted it.
    /// </summary>
    public class PhonePickerTests
    {
        [Theory]
        [InlineData("DeviceBadgeSelector.SelectDeviceBadgeViewModel")]
        [InlineData("StaffOverview.StaffOverviewViewModel")]
        public void ThePickerKeepsTheFunctionalAndSharedPhonesItLoads(string picker)
        {
            var lambdas = typeof(DeviceWithUserModel).Assembly.GetType("Ascom.Unite.Assign.ApplicationParts." + picker + "+<>c", true);
            var filter = lambdas.GetMethods(BindingFlags.Instance | BindingFlags.NonPublic)
                .Single(method => method.Name.StartsWith("<LoadDevices>") && method.ReturnType == typeof(bool));
            var instance = lambdas.GetField("<>9").GetValue(null);

            Assert.All(
                new[] { DeviceAddressKindModel.Functional, DeviceAddressKindModel.SharedWithDeviceExtension },
                kind => Assert.True((bool)filter.Invoke(instance, new object[] { new DeviceAddressModel { Kind = kind } }), kind.ToString()));
        }
    }
}
