using System;
using System.Reflection;
using System.Reflection.Emit;
using Xunit;

// Mono's loader is not safe when two threads resolve a stand-in assembly at once (the test host aborts,
// or a type load fails for the rest of the run), so the tests of a project that uses stand-ins run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Mono has no WPF. Code that only holds fields of WPF types, which a test never fills, loads once
/// empty types of those names answer for the WPF assembly. A test project answers from a module
/// initializer, before any of its tests loads a type: a WPF reference that fails once stays failed.
/// </summary>
public static class WpfStandIns
{
    public static void Answer(string assemblyName, string[] types, string[] enums = null)
    {
        var assembly = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName(assemblyName), AssemblyBuilderAccess.Run);
        var module = assembly.DefineDynamicModule(assemblyName);
        foreach (var type in types)
            module.DefineType(type, TypeAttributes.Public).CreateType();
        foreach (var type in enums ?? new string[0])
            module.DefineEnum(type, TypeAttributes.Public, typeof(int)).CreateType();
        AppDomain.CurrentDomain.AssemblyResolve += (sender, args) => new AssemblyName(args.Name).Name == assemblyName ? assembly : null;
    }
}

namespace System.Runtime.CompilerServices
{
    /// <summary>Marks a method that runs before any other code of its assembly (C# 9); .NET Framework lacks the type.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}
