namespace Ascom.Unite.Services.Authorization
{
    /// <summary>
    /// Marks an attribute that states what a caller needs to call a service operation.
    /// </summary>
    public interface IRequireAttribute
    {
    }
}
