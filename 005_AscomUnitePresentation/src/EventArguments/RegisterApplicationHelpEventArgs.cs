/*
 * Plain data for registering application help: an assembly name and file path, plus a region view
 * whose OuterRegionView can link to an enclosing region view, and so on outward.
 */
namespace Ascom.Unite.Presentation.EventArguments
{
    public class RegisterApplicationHelpEventArgs
    {
        public RegisterApplicationHelpRegionView RegionView { get; set; }
        public string AssemblyName { get; set; }
        public string FilePath { get; set; }
    }

    public class RegisterApplicationHelpRegionView
    {
        public string RegionName { get; set; }
        public string ViewName { get; set; }
        public RegisterApplicationHelpRegionView OuterRegionView { get; set; }
    }
}
