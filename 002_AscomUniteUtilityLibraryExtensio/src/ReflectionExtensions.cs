/*
 * Finds extension methods in a given assembly whose first parameter is a given type, or optionally
 * its direct base type, and picks one by name and, when several share that name, by the remaining
 * parameter types. Both single-method lookups build on the enumeration and filter its results by
 * name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Ascom.Unite.UtilityLibrary.Extensions
{
    public static class ReflectionExtensions
    {
        #region Methods

        public static IEnumerable<MethodInfo> GetExtensionMethods(this Type type, Assembly extensionsAssembly, bool useBase = false)
        {
            // Only non-generic, non-nested types are scanned, because C# allows extension methods
            // to be declared only there. The attribute check then keeps only methods marked with
            // ExtensionAttribute.
            return (from t in extensionsAssembly.GetTypes()
                    where !(t.IsGenericType || t.IsNested)
                    from m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                    select new {t, m})
                .Where(b => b.m.IsDefined(typeof(ExtensionAttribute), false))
                .Where(b => (string.Equals(b.m.GetParameters()[0].ParameterType.FullName, type.BaseType?.FullName) && useBase) ||
                            string.Equals(b.m.GetParameters()[0].ParameterType.FullName, type.FullName))
                .Select(b => b.m);
        }

        public static MethodInfo GetExtensionMethod(this Type type, Assembly extensionsAssembly, string name)
        {
            // This overload ignores base-type methods and parameter types and returns the first
            // name match in enumeration order.
            return type.GetExtensionMethods(extensionsAssembly).FirstOrDefault(m => m.Name == name);
        }

        public static MethodInfo GetExtensionMethod(this Type type, Assembly extensionsAssembly, string name, Type[] types, bool useBase = false)
        {
            var methods = type.GetExtensionMethods(extensionsAssembly, useBase).Where(m => m.Name == name).ToList();

            if (!methods.Any())
            {
                return null;
            }

            // A single name match is returned without checking its parameter types.
            if (methods.Count == 1)
            {
                return methods.First();
            }

            foreach (var method in methods)
            {
                var methodTypes = method.GetParameters();
                // types lists only the parameters after the extended one, so the method's first
                // parameter is skipped through the +1 offset.
                if (methodTypes.Length - 1 == types.Length)
                {
                    var isEqual = true;
                    for (byte i = 0; i < types.Length; i++)
                    {
                        if (methodTypes[i + 1].ParameterType != types[i])
                        {
                            isEqual = false;
                        }
                    }

                    if (isEqual)
                    {
                        return method;
                    }
                }
            }

            return null;
        }

        #endregion
    }
}
