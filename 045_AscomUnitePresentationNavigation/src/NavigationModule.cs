using System.ComponentModel.Composition;
using Prism.Modularity;
using Prism.Mef.Modularity;

namespace Ascom.Unite.Presentation.Navigation
{
	/// <summary>
	/// MEF discovers this module through the export; its about window is opened by the header.
	/// </summary>
	[ModuleExport(typeof(NavigationModule))]
	public class NavigationModule : IModule
	{
		public void Initialize()
		{
		}
	}
}
