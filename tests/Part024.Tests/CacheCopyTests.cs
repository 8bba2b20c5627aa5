using System.Linq;
using Ascom.Unite.Assign.Data;
using Ascom.Unite.Presentation.Facades.Models;
using Xunit;

namespace Part024.Tests
{
    /// <summary>
    /// A cached model is updated in place by its accessor's Copy, with the maps that
    /// AutoMapperInitializer registers at login.
    /// </summary>
    public class CacheCopyTests
    {
        /// <summary>
        /// Mono has no PresentationCore. Some registered models hold BitmapImage fields that no map
        /// fills, so an empty type of that name lets the registration run.
        /// </summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void RegisterStandInsAndMaps()
        {
            WpfStandIns.Answer("PresentationCore", new[] { "System.Windows.Media.Imaging.BitmapImage" });
            AutoMapperInitializer.Initialize();
        }

        [Fact]
        public void ACopiedLocationKeepsTheOrganizationsOfANewChildLocation()
        {
            var room = new LocationModel { Id = 2, Organizations = new[] { new OrganizationModel { Id = 5 } } };
            var cachedWard = new LocationModel { Id = 1 };

            new LocationAccessor(null).Copy(new LocationModel { Id = 1, Locations = new[] { room } }, cachedWard);

            Assert.Equal(new[] { 5 }, cachedWard.Locations.Single().Organizations.Select(o => o.Id));
        }

        [Fact]
        public void ACopiedWorkShiftAssignmentKeepsTheCallIdOfItsDeviceAddressUser()
        {
            var cached = new WorkShiftAssignmentModel { Id = 1 };

            new WorkShiftAssignmentAccessor(null).Copy(new WorkShiftAssignmentModel { Id = 1, DeviceAddress = new DeviceAddressModel { Id = 2, CallId = "1001", User = new UserModel { Id = 3, CallId = "2002" } } }, cached);

            Assert.Equal("1001", cached.DeviceAddress.CallId);
            Assert.Equal("2002", cached.DeviceAddress.User.CallId);
        }
    }
}
