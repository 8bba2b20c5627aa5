using AutoMapper;

using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.Commands;

namespace Ascom.Unite.Presentation.Facades
{
	/// <summary>
	/// Holds the swappable gateway for DataLink calls.
	/// </summary>
	public class DataLinkFacade
	{
		#region Properties

		/// <summary>
		/// The default IDataLinkFacade processor. 
		/// You can register your own implementation using any dependancy injection pattern.
		/// </summary>
		private static IDataLinkFacade instance;
		/// <summary>
		/// Get and set the default IDataLinkFacade for accessing DataLink by CommandService
		/// </summary>
		public static IDataLinkFacade Instance
		{
			// Built lazily on first read without locking; a value assigned before that read is
			// used instead and no default is created.
			get { return instance ?? (instance = new DataLinkFacadeWeb()); }
			set { instance = value; }
		}
		#endregion Properties

	}
}
