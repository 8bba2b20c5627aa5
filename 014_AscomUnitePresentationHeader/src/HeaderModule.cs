/*
 * Exports the header module to Prism's MEF module catalog; its initialization does nothing.
 */
using System.ComponentModel.Composition;
using Prism.Modularity;
using Prism.Mef.Modularity;

namespace Ascom.Unite.Presentation.Header
{
	[ModuleExport(typeof(HeaderModule))]
	public class HeaderModule : IModule
	{
		public void Initialize()
		{
		}
	}
}
