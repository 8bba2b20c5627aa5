namespace Ascom.Unite.Presentation.ServiceFaults
{
    /// <summary>
    /// A view model whose faults NotifyServiceFaultControl shows.
    /// </summary>
    public interface INotifyServiceFaultInfo
    {
        ServiceFaultInfoHandler ServiceFaultInfoHandler { get; }
    }
}
