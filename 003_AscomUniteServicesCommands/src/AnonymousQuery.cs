/*
 * Serializable query base plus an empty generic subclass; the serializer learns concrete subtypes
 * through GetKnownTypes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands
{
    [DataContract]
    [KnownType(nameof(GetKnownTypes))]
    public class AnonymousQuery
    {
        /// <summary>
        /// The helper skips the open AnonymousQuery&lt;T&gt; definition.
        /// </summary>
        public static IEnumerable<Type> GetKnownTypes()
        {
            return KnownTypesHelper.GetKnownTypes<AnonymousQuery>();
        }
    }


    [DataContract]
    public class AnonymousQuery<T> : AnonymousQuery
    {
    }
}
