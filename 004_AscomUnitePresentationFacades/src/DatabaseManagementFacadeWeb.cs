using System;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;

using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Presentation.Facades
{
	/// <summary>
	/// This class provides access to the DataLink service by using the web protocol.
	/// </summary>
	public class DatabaseManagementFacadeWeb
		: FacadeWeb<IDatabaseManagementServiceAsync>, IDatabaseManagementFacade
	{
		#region Constructors

		public DatabaseManagementFacadeWeb()
			: base(new Uri("Services/DataLinkServiceHost.svc", UriKind.Relative))
		{ }

		#endregion Constructors

		#region Properties

		/// <summary>
		/// Gets the singleton instance of the client to the dataLink service.
		/// </summary>
		public static DatabaseManagementFacadeWeb Instance
		{
			// A fixed, eagerly created object; replacing DatabaseManagementFacade.Instance does
			// not affect it.
			get { return FacadeFacade; }
		}
		/// <summary>
		/// The singleton instance of the DatabaseManagementFacadeWeb class.
		/// </summary>	
		private static readonly DatabaseManagementFacadeWeb FacadeFacade = new DatabaseManagementFacadeWeb();

		#endregion Properties

		#region Methods

		/// <summary>
		/// Passes no operation name, so logging relies on whatever the base helper does with a null
		/// name.
		/// </summary>
		public Task BackupDatabase(string path, Func<Exception, bool> error = null)
		{
			return FromAsync(
				 (client, callback) => client.BeginBackupDatabase(path, callback, null),
				 (client, asyncResult) => client.EndBackupDatabase(asyncResult),
				 error, null);
		}

		#endregion Methods
	}
}
