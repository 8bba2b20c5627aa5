using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using Ascom.Unite.Installer.Unite.Presentation.Client.DataContracts;
using Ascom.Unite.Installer.Unite.Presentation.Client.ViewModels;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Ascom.Unite.Installer.Unite.Presentation.Client
{
	/// <summary>
	/// This class is used to pass data between ViewModels and Presentation.
	/// </summary>
	public class Model
	{
		public const string AlarmAgentProductId = "AlarmAgentClient";
		public const string EventViewProductId = "EventViewClient";
		public const string UniteAmProductId = "UniteAMClient";
		public const string AssignProductId = "AssignClient";
		private const string BurnBundleLayoutDirectoryVariable = "WixBundleLayoutDirectory";
		private const string UniteAmSettingsName = "UniteAMClient";
		private Version version;

		/// <summary>
		/// Per-package state collected from engine events, keyed by package id in Packages.
		/// </summary>
		public struct PackageInformation
		{
			public InstallationState InstallationState;
			public InstallationState RelatedInstallationState;
			public Version InstalledVersion;
			public RequestState? RequestState;
			public int InstallSize;
			public Version MinimumUniteAmVersion;
			public Version MinimumHostRouterVersion;
		}

		/// <summary>
		/// Stores per-package information.
		/// </summary>
		private readonly Dictionary<string, PackageInformation> packages = new Dictionary<string, PackageInformation>();
        private readonly List<string> databases = new List<string>();

		/// <summary>
		/// Stores the command-like arguments after the bundle filename.
		/// </summary>
		public List<string> ParametersSetOnCommandLine { get; set; } = new List<string>();

		/// <summary>
		/// Constructs the Model instance.
		/// </summary>
		/// <param name="bootstrapper">Bootstrapper application for which the model is created.</param>
		public Model(PresentationBootstrapper bootstrapper)
		{
			Bootstrapper = bootstrapper;
		}

        /// <summary>
		/// Gets the ManagedBootstrapperApplication object (the core of WiX Burn).
		/// </summary>
		/// <value>BootstrapperApplication instance.</value>
		public PresentationBootstrapper Bootstrapper { get; private set; }
		
        /// <summary>
		/// Gets the <see cref="Command"/> structure that contains information about the command-line.
		/// </summary>
		/// <value>Command instance.</value>
		public Command Command
		{
			get
			{
				return this.Bootstrapper.Command;
			}
		}

		/// <summary>
		/// Gets the Engine object.
		/// </summary>
		/// <value>Engine instance</value>
		public Engine Engine
		{
			get
			{
				return this.Bootstrapper.Engine;
			}
		}

		/// <summary>
		/// Gets or sets the final result from the engine.
		/// </summary>
		public int Result { get; set; }

		/// <summary>
		/// Gets or sets the view for the current bootstrapper.
		/// </summary>
		public System.Windows.FrameworkElement View { get; set; }

		/// <summary>
		/// Gets the version number of the executing assembly.
		/// </summary>
		/// <value>Version instance.</value>
		public Version Version
		{
			get
			{
			    // The version is read once from the file version of this assembly and cached. new
			    // Version throws if FileVersion is not in dotted numeric form.
			    if ((Version)null == this.version)
			    {
					var fileVersion = FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
					this.version = new Version(fileVersion.FileVersion);
			    }

			    return this.version;
			}
		}

        public string LayoutDirectory
        {
			get {
				// Returns null when the engine has no layout directory variable, which
				// distinguishes that case from an empty value.
				return Engine.StringVariables.Contains(BurnBundleLayoutDirectoryVariable) ?
            		Engine.StringVariables[BurnBundleLayoutDirectoryVariable] : null;
			}
			set
			{
				this.Engine.StringVariables[BurnBundleLayoutDirectoryVariable] = value;
			}
        }

		/// <summary>
		/// Is set to true if the UniteAM will be installed.
		/// </summary>
		public bool IsUniteAmInstall { get; set; }

		/// <summary>
		/// Is set to true if the AlarmAgent will be installed.
		/// </summary>
		public bool IsAlarmAgentInstall { get; set; }

		/// <summary>
		/// Is set to true if the EventView will be installed.
		/// </summary>
		public bool IsEventViewInstall { get; set; }

		/// <summary>
		/// Is set to true if the Assign will be installed.
		/// </summary>
		public bool IsUniteAssignInstall { get; set; }

        public string InstallLocation { get; set; }

		public bool IsInteractive
		{
			get
			{
				// Only a full display counts as interactive. Passive and silent runs do not.
				return this.Command.Display == Display.Full;
			}
		}

		/// <summary>
		/// Gets the dictionary that stores per-package information.
		/// </summary>
		public Dictionary<string, PackageInformation> Packages
		{
			get { return this.packages; }
		}

		public SettingsDataContract Settings
		{
			get;
			set;
		}

		/// <summary>
		/// The same text as UniteAmProductId, but kept as a separate constant, so changing one does
		/// not change the other.
		/// </summary>
		public string UniteAmAppSettingsName
		{
			get
			{
				return UniteAmSettingsName;
			}
		}

		public string SqlUserName { get; set; }

		public string SqlPassword { get; set; }

		public List<string> Databases 
		{
            get 
			{
				return databases;
            }
            // The setter copies the given items into the existing list, so references obtained
            // earlier stay valid. A null value throws in AddRange after the list has already been
            // cleared.
            set 
			{
				databases.Clear();
                databases.AddRange(value);
            }
        }
    }
}
