/*
 * Exposes a fixed user name and password as compile-time constants.
 */
namespace Ascom.Unite.Services.DataContracts
{
    public class Cleanminder
    {
        public const string UserName = "Cleanminder_{A16D2CD7-048C-4C75-A29F-B71F2FE1C35F}";
        public const string Password = "<CLEANMINDER_PASSWORD>";
    }
}
