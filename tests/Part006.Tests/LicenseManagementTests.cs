/*
 * Initializes LicenseManagementModule over a real ApplicationRegistration and EventAggregator and
 * captures the header and help it publishes. It then loads the named help page from the module
 * assembly's compiled resources and deserializes it as an OnlineHelpPage.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Xml.Serialization;
using Ascom.Unite.Presentation;
using Ascom.Unite.Presentation.Common.Models;
using Ascom.Unite.Presentation.EventArguments;
using Ascom.Unite.Presentation.Events;
using Ascom.Unite.Presentation.LicenseManagement;
using Prism.Events;
using Xunit;

namespace Part006.Tests
{
    /// <summary>
    /// The view model's load, upload and delete paths reach WPF types (Application,
    /// OpenFileDialog, CommonDialogHelpers), so under Mono only the module's registrations run.
    /// </summary>
    public class LicenseManagementTests
    {
        [Fact]
        public void ModuleRegistersItsHeaderAndAHelpPageThatIsEmbeddedAndParses()
        {
            var eventAggregator = new EventAggregator();
            RegisterApplicationHelpEventArgs help = null;
            string header = null;
            eventAggregator.GetEvent<RegisterApplicationHelpEvent>().Subscribe(args => help = args.Single());
            // The header event carries a pair whose key is the header's view name.
            eventAggregator.GetEvent<RegisterApplicationHeaderEvent>().Subscribe(pair => header = pair.Key);

            new LicenseManagementModule(new ApplicationRegistration(eventAggregator)).Initialize();

            Assert.Equal(LicenseViewNames.LicenceManagementMain, header);
            Assert.Equal(LicenseViewNames.LicenceManagementMain, help.RegionView.ViewName);
            var assembly = Assembly.Load(help.AssemblyName);
            // The resources sit in a stream named after the assembly plus ".g.resources".
            var resources = new ResourceSet(assembly.GetManifestResourceStream(assembly.GetName().Name + ".g.resources"));
            // The help path gets ".xml" and is lower-cased to match how the compiled resource keys
            // are stored.
            var stream = (Stream)resources.GetObject((help.FilePath + ".xml").ToLowerInvariant());
            var page = (OnlineHelpPage)new XmlSerializer(typeof(OnlineHelpPage)).Deserialize(stream);
            Assert.NotEmpty(page.Title);
            // Every article needs content, not only the page title.
            Assert.All(page.Articles, article => Assert.NotEmpty(article.Content));
        }
    }
}
