namespace Ascom.Unite.Presentation
{
    /// <summary>
    /// Export metadata of a view: the region it is shown in.
    /// </summary>
    public interface IViewRegionRegistration
    {
        string RegionName { get; }
    }
}
