namespace Ascom.Unite.Services.Data.Models
{
    /// <summary>
    /// Marks an entity whose changes are not written to the configuration audit.
    /// </summary>
    public interface IDoNotAuditedEntity
    {
    }
}
