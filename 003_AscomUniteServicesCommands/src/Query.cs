/*
 * Non-abstract root of all queries; its known-type list is every exported, non-open-generic Query
 * subclass in its assembly.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands
{
    [DataContract]
    [KnownType(nameof(GetKnownTypes))]
    public class Query
    {
        public static IEnumerable<Type> GetKnownTypes()
        {
            return KnownTypesHelper.GetKnownTypes<Query>();
        }
    }
}
