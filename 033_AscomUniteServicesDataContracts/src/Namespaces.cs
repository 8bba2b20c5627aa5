namespace Ascom.Unite.Services.DataContracts
{
    public static class Namespaces
    {
        /// <summary>
        /// The WCF namespace of the service contracts.
        /// </summary>
        public const string UniteServiceNamespace = "http://ascom.com/Unite";
    }
}
