namespace Ascom.Unite.Modules.Services.DataContracts
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Module-side kind of a device. Named by the module communicator helpers; no caller reads a
    /// value of it yet.
    /// </summary>
    [DataContract]
    public enum DeviceKindDataContract
    {
    }
}
