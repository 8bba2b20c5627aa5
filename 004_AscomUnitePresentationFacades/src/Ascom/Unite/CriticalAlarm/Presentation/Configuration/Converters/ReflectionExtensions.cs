/*
 * Finds extension methods by reflection. GetExtensionMethods scans every top-level, non-generic
 * type of the given assembly for static methods marked with ExtensionAttribute whose first
 * parameter is exactly the given type. The two GetExtensionMethod overloads then filter that
 * sequence by name and, in one overload, also by the types of the remaining parameters. The
 * assembly is scanned again on every call, and nothing is cached.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Converters
{
    public static class ReflectionExtensions
    {
        /// <summary>
        ///  Gets the extension methods.
        /// </summary>
        /// <returns>The extension methods.</returns>
        /// <param name="type">Type.</param>
        /// <param name="extensionsAssembly">Extensions type.</param>
        public static IEnumerable<MethodInfo> GetExtensionMethods(this Type type, Assembly extensionsAssembly)
        {
        // The first parameter must equal the type exactly, with no assignability check. For
        // typeof(string), a method declared as "this string s" is returned, but one declared as
        // "this object o" is not.
        return
            from
                t in extensionsAssembly.GetTypes()
            where !t.IsGenericType && !t.IsNested
            from m in t.GetMethods(BindingFlags.Static
                | BindingFlags.Public
                | BindingFlags.NonPublic)
            where m.IsDefined(typeof(ExtensionAttribute), false)
            where m.GetParameters()[0].ParameterType == type
            select m;
        }

        /// <summary>
        /// Gets the extension method by name.
        /// </summary>
        /// <returns>The extension method.</returns>
        /// <param name="type">Type.</param>
        /// <param name="name">Name.</param>
        public static MethodInfo GetExtensionMethod(this Type type, Assembly extensionsAssembly, string name)
        {
            return type.GetExtensionMethods(extensionsAssembly).FirstOrDefault(m => m.Name == name);
        }

        /// <summary>
        /// Gets the extension method by name and params.
        /// </summary>
        /// <returns>The extension method.</returns>
        /// <param name="type">Type.</param>
        /// <param name="name">Name.</param>
        public static MethodInfo GetExtensionMethod(this Type type, Assembly extensionsAssembly, string name, Type[] types)
        {
            // The first parameter is the extended instance, so a match needs one parameter more
            // than types holds. For example, types {typeof(int)} keeps only overloads with two
            // parameters.
            var extensionMethods = type.GetExtensionMethods(extensionsAssembly).Where(m => m.Name == name && m.GetParameters().Count() == types.Length + 1).ToList();

            if (!extensionMethods.Any())
            {
                return null;
            }
            // When only one candidate remains, it is returned after the count check alone, and its
            // parameter types are not compared.
            if (extensionMethods.Count() == 1)
            {
                return extensionMethods.First();
            }

            foreach (var extensionMethod in extensionMethods)
            {
                var extensionMethodParameters = extensionMethod.GetParameters();
                var methodMatch = true;

                // Parameter i + 1 is compared with types[i] by exact equality. The first candidate
                // in scan order whose types all match wins, and null is returned if none match.
                for (byte i = 0; i < types.Length; i++)
                {
                    if (extensionMethodParameters[i + 1].ParameterType != types[i])
                    {
                        methodMatch = false; 
                    }
                }

                if (methodMatch)
                {   
                    return extensionMethod;
                }
            }

            return null;
        }

    }

}
