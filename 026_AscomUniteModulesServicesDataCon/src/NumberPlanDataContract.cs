/*
 * Number plan entry with an integer mode, a string prefix and a forwarding address whose C# name
 * ForwardingAddress maps to forwardAddr.
 */
namespace Ascom.Unite.Modules.Services.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class NumberPlanDataContract
    {
        [DataMember(Name = "mode")]
        public int Mode { get; set; }

        [DataMember(Name = "prefix")]
        public string Prefix { get; set; }

        [DataMember(Name = "forwardAddr")]
        public string ForwardingAddress { get; set; }
    }
}
