using System;
using System.Reflection;
using System.Reflection.Emit;

/// <summary>
/// Mono has no WPF. Code that only holds fields of WPF types, which a test never fills, loads once
/// empty types of those names answer for the WPF assembly.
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
