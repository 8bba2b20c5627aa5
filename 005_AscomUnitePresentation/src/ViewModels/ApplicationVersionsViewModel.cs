namespace Ascom.Unite.Presentation.ViewModels
{
	using System;
	using System.Collections.ObjectModel;
	using System.ComponentModel;
	using System.Linq;
	using System.Reflection;

	using ApplicationProperties;

	using Ascom.Unite.Presentation.Extensions;
	using Ascom.Unite.Presentation.Facades;
	using Ascom.Unite.Services.Commands.AnonymousQueries;
	using Ascom.Unite.Services.Commands.DataContracts;
	using Ascom.Unite.Services.Commands.QueryResults;

	/// <summary>
	/// Class ApplicationVersionsViewModel.
	/// Implements the <see cref="INotifyPropertyChanged" />
	/// </summary>
	/// <seealso cref="INotifyPropertyChanged" />
	public class ApplicationVersionsViewModel : INotifyPropertyChanged
	{
		/// <summary>
		/// The applications
		/// </summary>
		private readonly ObservableCollection<ApplicationLightContract> applications;

		/// <summary>
		/// The is release
		/// </summary>
		private bool isRelease;

		/// <summary>
		/// The about box version
		/// </summary>
		private string aboutBoxVersion;

		/// <summary>
		/// The front page version
		/// </summary>
		private string frontPageVersion;

		/// <summary>
		/// The application version error
		/// </summary>
		private bool applicationVersionError;

		/// <summary>
		/// Initializes a new instance of the <see cref="ApplicationVersionsViewModel"/> class.
		/// </summary>
		public ApplicationVersionsViewModel()
		{
			// This runs before the query, so the versions from the executing assembly are shown at
			// once and are overwritten if the matching application entry arrives.
			this.GetFileInformation();

			// The collection is created once and never replaced; its contents change through the
			// Applications setter.
			this.applications = [];

			// In in-process mode no query is sent, so the list stays empty and only the assembly
			// versions are shown.
			if (!ApplicationPropertiesSingleton.Instance.UseInProcessService)
			{
				// The task is discarded on purpose; the results and errors are handled through the
				// continuation and the error handler.
				_ = CommandFacade.SendAnonymousQuery<ApplicationLightQueryResult>(new ApplicationLightAnonymousQuery(true), this.ApplicationVersionsErrorHandler).ContinueWith(task =>
				{
					// A faulted task is skipped here; the error handler passed to the query
					// reports failures.
					if (!task.IsFaulted)
					{
						// The bound collection is changed only on the dispatcher, because WPF
						// bindings need changes on the UI thread.
						Dispatcher.BeginInvoke(() =>
						{
							// The entries are sorted by description before they are added, so the
							// list is shown in alphabetical order.
							this.applications.AddRange(task.Result.ApplicationLights.OrderBy(a => a.Description).ToList());

							// The versions are replaced only if this exact application identifier
							// is present.
							var AscomDevices = this.applications.FirstOrDefault(a => a.ApplicationIdentifier.Equals(new Guid("848439F5-B8FD-480E-90B1-F5B78DD5CCB2")));
							if (AscomDevices != null)
							{
								this.SetVersions(AscomDevices.Version);
							}

							// A notification for the whole property is raised once after the batch
							// is added.
							this.OnPropertyChanged(() => this.Applications);
						});
					}
				});
			}
		}

		/// <summary>
		/// Applications the versions error handler.
		/// </summary>
		/// <param name="exception">The exception.</param>
		/// <returns><c>true</c> if successful, <c>false</c> otherwise.</returns>
		private bool ApplicationVersionsErrorHandler(Exception exception)
		{
			// The error flag is set on the dispatcher, because bindings observe it.
			Dispatcher.BeginInvoke(() =>
			{
				this.ApplicationVersionError = true;
			});

			// This returns true to the query facade after the error flag has been scheduled.
			return true;
		}

		/// <summary>
		/// Occurs when a property value changes.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Gets or sets the applications.
		/// </summary>
		/// <value>The applications.</value>
		public ObservableCollection<ApplicationLightContract> Applications
		{
			get => this.applications;
			set
			{
				// Because the contents are replaced in place, bindings keep the same collection
				// instance.
				this.applications.Clear();
				this.applications.AddRange(value);
				this.OnPropertyChanged(() => this.Applications);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether [application version error].
		/// </summary>
		/// <value><c>true</c> if [application version error]; otherwise, <c>false</c>.</value>
		public bool ApplicationVersionError
		{
			get => this.applicationVersionError;
			set
			{
				this.applicationVersionError = value;
				this.OnPropertyChanged(() => this.ApplicationVersionError);
			}
		}

		/// <summary>
		/// Gets or sets the front page version.
		/// </summary>
		/// <value>The front page version.</value>
		public string FrontPageVersion
		{
			get => this.frontPageVersion;
			set
			{
				this.frontPageVersion = value;
				this.OnPropertyChanged(() => this.FrontPageVersion);
			}
		}

		/// <summary>
		/// Gets or sets the about box version.
		/// </summary>
		/// <value>The about box version.</value>
		public string AboutBoxVersion
		{
			get => this.aboutBoxVersion;
			set
			{
				this.aboutBoxVersion = value;
				this.OnPropertyChanged(() => this.AboutBoxVersion);
			}
		}

		/// <summary>
		/// Occurs when a property value changes.
		/// </summary>
		/// <typeparam name="T">The type of the t.</typeparam>
		/// <param name="lambda">The lambda.</param>
		private void OnPropertyChanged<T>(System.Linq.Expressions.Expression<Func<T>> lambda)
		{
			// The property name is taken from the expression, so renaming the property keeps the
			// notification correct.
			var propertyName = Prism.Mvvm.PropertySupport.ExtractPropertyName(lambda);
			this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Reads the build configuration and version of the executing assembly.
		/// </summary>
		private void GetFileInformation()
		{
			var appref = Assembly.GetExecutingAssembly();

			// Buildstyle
			var customAttributes = appref.GetCustomAttributes(typeof(AssemblyConfigurationAttribute), false);
			// This is true only when the first configuration attribute says exactly "Release"; if
			// there is none, the value is false.
			this.isRelease = customAttributes.FirstOrDefault() is AssemblyConfigurationAttribute { Configuration: "Release" };

			// Version
			customAttributes = appref.GetCustomAttributes(typeof(AssemblyInformationalVersionAttribute), false);
			// If the assembly has no informational version, the version strings stay null.
			if (customAttributes.Length == 0)
			{
				return;
			}

			if (customAttributes[0] is not AssemblyInformationalVersionAttribute AIV)
			{
				return;
			}

			// Only the first informational version attribute is used.
			this.SetVersions(AIV.InformationalVersion);
		}

		/// <summary>
		/// Sets the versions.
		/// </summary>
		/// <param name="informationalVersion">The informational version.</param>
		private void SetVersions(string informationalVersion)
		{
			// For example, "1.2.3 (abc)" becomes "v1.2.3 (abc)".
			this.AboutBoxVersion = "v" + informationalVersion;
			// Release builds cut the text at the first '(', so "v1.2.3 (abc)" becomes "v1.2.3 "
			// with the trailing space kept. Other builds show the full text.
			this.FrontPageVersion = this.isRelease ? this.aboutBoxVersion.Split(new[] { '(' })[0] : this.aboutBoxVersion;
		}
	}
}
