namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// Common base of the service contracts.
    /// </summary>
    public interface IServiceBase
    {
    }
}
