/*
 * Fault with an integer OperationStatus, a contract name, detailed results and a module Uri.
 */
namespace Ascom.Unite.Services.DataContracts.ServiceFaults
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class ModuleOperationServiceFault : ServiceFault
    {
        /// <summary>
        /// Plain int; ModuleOperationStatus gives named values for it, such as 105 for ItemExists,
        /// and an int outside those names still serializes.
        /// </summary>
        [DataMember]
        public int OperationStatus { get; set; }

        [DataMember]
        public string ContractName { get; set; }

        [DataMember]
        public IEnumerable<ResultDetailDataContract> DetailedResult { get; set; }

        [DataMember]
        public Uri Uri { get; set; }
    }
}
