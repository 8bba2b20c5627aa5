/*
 * Backs a page telling the user that an older version was found and offering to uninstall it.
 */
using Ascom.Unite.Installer.Unite.Common;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Ascom.Unite.Installer.Unite.Presentation.Client.ViewModels
{
    public class UninstallViewModel : PageViewModel
    {
        private string _InfoText;
        private string _InfoVersion;
        private string _InfoName;

        /// <summary>
        /// The fields are assigned directly, so only InfoText raises a notification here. Name X
        /// and version 1.0 give "Old version of X 1.0 was found, press OK to uninstall".
        /// </summary>
        public UninstallViewModel(Info info)
        {
            _InfoVersion = info.Version;
            _InfoName = info.Name;
            InfoText = "Old version of " + InfoName + " " + InfoVersion + " was found, press OK to uninstall";
        }
        /// <summary>
        /// Header and Description have no setter or initializer, so they stay null on this page.
        /// </summary>
        public override string Header { get; }
        public override string Description { get; }
        public string InfoText
        {
            get { return _InfoText; }
            set { _InfoText = value; RaisePropertyChanged(() => InfoText); }
        }
        /// <summary>
        /// Setting InfoName or InfoVersion later does not rebuild InfoText.
        /// </summary>
        public string InfoName
        {
            get { return _InfoName; }
            set { _InfoName = value; RaisePropertyChanged(() => InfoName); }
        }
        public string InfoVersion
        {
            get { return _InfoVersion; }
            set { _InfoVersion = value; RaisePropertyChanged(() => InfoVersion); }
        }
    }
}
