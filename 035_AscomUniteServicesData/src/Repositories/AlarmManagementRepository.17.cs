namespace Ascom.Unite.Services.Data.Repositories
{
    public partial class AlarmManagementRepository : Repository
    {
    }
}
