/*
 * Returns the interfaces a type implements beyond those its base type already implements, or all
 * of them when there is no base type.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ascom.Unite.UtilityLibrary.Extensions
{
    public static class TypeExtensions
    {
        public static IEnumerable<Type> GetUninheritedInterfaces(this Type type)
        {
            if (type.BaseType == null) return type.GetInterfaces();
            return type.GetInterfaces().Except(type.BaseType.GetInterfaces());
        }
    }
}
