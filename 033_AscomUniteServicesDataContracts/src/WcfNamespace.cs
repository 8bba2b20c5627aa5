namespace Ascom.Unite.Services.DataContracts
{
    public static class WcfNamespace
    {
        /// <summary>
        /// The WCF namespace of the service contracts.
        /// </summary>
        public const string BaseNamespace = Namespaces.UniteServiceNamespace;
    }
}
