/*
 * Backs the welcome page, which shows a fixed heading and text and exposes the license agreement
 * read from an RTF resource embedded in this assembly. CanProceed mirrors LicenseAccepted whenever
 * that flag is set, so accepting the license is what lets the wizard move on.
 */
using System.IO;
using System.Linq.Expressions;
using System.Reflection;

namespace Ascom.Unite.Installer.Unite.Presentation.Client.ViewModels
{
	public class InformationViewModel : PageViewModel
	{
		private readonly Stream licenseDocument;
		private string information;
		private string heading;
		private bool licenseAccepted;
		private Model model;
		private string netVersion;
		private bool isHitTestVisible = true;

		public InformationViewModel()
		{
			heading = "Welcome to the Unite Platform Clients Installer!";
			information = "This wizard will help you through the installation of the Unite Platform Clients. Please read and accept the license agreement to continue!";

			// GetManifestResourceStream returns null when no resource has exactly this name, so
			// the name must match the resource's namespace path.
			licenseDocument = Assembly.GetExecutingAssembly().GetManifestResourceStream("Ascom.Unite.Installer.Unite.Presentation.Client.Resources.License.rtf");

			// Runs before any handler can subscribe and sets CanProceed to false from the default
			// licenseAccepted.
			RefreshInformation();
		}

		public bool IsHitTestVisible
		{
			get { return isHitTestVisible; }
			set
			{
				isHitTestVisible = value;
				RaisePropertyChanged(() => IsHitTestVisible);
			}
		}

		public override string Header => "Welcome";
		public override string Description => string.Empty;

		public string Information
		{
			get { return information; }
			set
			{
				information = value;
				RaisePropertyChanged(() => Information);
			}
		}

		public string Heading
		{
			get { return heading; }
			set
			{
				heading = value;
				RaisePropertyChanged(() => Heading);
			}
		}

		public bool LicenseAccepted
		{
			get { return licenseAccepted; }
			set
			{
				licenseAccepted = value;
				RefreshInformation();
				RaisePropertyChanged(() => LicenseAccepted);
			}
		}

		public Stream LicenseDocument => licenseDocument;

		private void RefreshInformation()
		{
			CanProceed = licenseAccepted;
		}
	}
}
