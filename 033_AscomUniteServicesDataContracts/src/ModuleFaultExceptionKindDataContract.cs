/*
 * Module fault exception kinds, serialized by name.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// Module fault exception kind. 
    /// </summary>
    [DataContract]
    [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1602:EnumerationItemsMustBeDocumented", Justification = "Obvious")]
    public enum ModuleFaultExceptionKindDataContract
    {
        /// <summary>
        /// 0, the default.
        /// </summary>
        [EnumMember]
        GeneralException = 0,

        [EnumMember]
        ModuleSynchronizationException = 1,

        [EnumMember]
        ModuleOperationException = 2,

        [EnumMember]
        ModuleCommunicationException = 3,

        [EnumMember]
        ModuleAssertionException = 4,

        /// <summary>
        /// The last two kinds are narrower assertion kinds next to the general assertion kind, with
        /// values 5 and 6 following 4.
        /// </summary>
        [EnumMember]
        MissingCategoriesModuleAssertionException = 5,

        [EnumMember]
        UserWithUnsupportedCategoryModuleAssertionException = 6
    }
}
