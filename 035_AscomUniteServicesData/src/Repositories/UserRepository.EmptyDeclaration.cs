using System.Data.Entity;
using System.Security.Claims;
using Ascom.Unite.Services.Data.Extension.Interfaces;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Repositories;

public partial class UserRepository : Repository
{
}
