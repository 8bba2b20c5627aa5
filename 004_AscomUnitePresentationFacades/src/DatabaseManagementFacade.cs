/*
 * Holds one replaceable process-wide database management facade, creating the web-based
 * implementation on first read unless one was assigned.
 */
using System.Runtime.CompilerServices;

using Ascom.Unite.Services.DataContracts;
namespace Ascom.Unite.Presentation.Facades
{
	public class DatabaseManagementFacade
	{
		private static IDatabaseManagementFacade instance;
		public static IDatabaseManagementFacade Instance
		{
			get { return instance ?? (instance = new DatabaseManagementFacadeWeb()); }
			// Assigning null makes the next read create a new DatabaseManagementFacadeWeb.
			set { instance = value; }
		}
	}
}
