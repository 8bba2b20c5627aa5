using System.Globalization;
using System.Resources;
using Ascom.Unite.Presentation.Header;
using Xunit;

namespace Part014.Tests
{
    /// <summary>
    /// HeaderViewModel and HelpShellViewModel hold WPF types (Visibility, DispatcherTimer,
    /// HelpControl) and cannot load under Mono; the header texts and the logout confirmation they
    /// read by name can.
    /// </summary>
    public class HeaderTests
    {
        [Fact]
        public void HeaderAndLogoutTextsResolveUnderTheNameTheViewModelUses()
        {
            var resourceManager = new ResourceManager("Ascom.Unite.Presentation.Header.Resources.LocalizationResource", typeof(HeaderModule).Assembly);

            Assert.All(
                new[] { "Global_AscomUniteAdminDesktop", "Global_AscomUniteApplicationManager", "Header_LogoutFromInstalled_Title", "Header_LogoutFromInstalled_Statement", "Header_LogoutQuestion_Installed" },
                key => Assert.False(string.IsNullOrEmpty(resourceManager.GetString(key, CultureInfo.InvariantCulture))));
        }
    }
}
