/*
 * Implements IBootstrapperEngine in memory: string variables live in a dictionary and log messages
 * are collected, while the other engine calls do nothing or report NotFound. TestBootstrapper
 * attaches such an engine to a BootstrapperApplication by reflection. It builds the library's
 * Engine wrapper around the engine and sets the application's Engine property, so code under test
 * reads and writes variables through the usual Engine API.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Part008.Tests
{
    /// <summary>
    /// Stands in for the Burn engine: holds the declared bundle variables and records log lines.
    /// </summary>
    internal class FakeEngine : IBootstrapperEngine
    {
        private const int NotFound = unchecked((int)0x80070490);
        private const int MoreData = unchecked((int)0x800700EA);

        public Dictionary<string, string> Variables { get; } = new Dictionary<string, string>();
        public List<string> LogLines { get; } = new List<string>();

        /// <summary>
        /// Follows a two-call buffer rule. An unknown name returns NotFound. A null buffer, or a
        /// size not above the value's length, returns MoreData with the size needed, counting the
        /// terminator. Otherwise the value is copied and the length without the terminator is
        /// returned. For "abc" sent with size 3, the answer is 4 and MoreData; a second call with 4
        /// copies four chars and sets the size to 3.
        /// </summary>
        public int GetVariableString(string wzVariable, IntPtr wzValue, ref int pcchValue)
        {
            if (!Variables.TryGetValue(wzVariable, out var value)) return NotFound;
            if (wzValue == IntPtr.Zero || pcchValue <= value.Length)
            {
                pcchValue = value.Length + 1;
                return MoreData;
            }
            // Marshal.Copy of a char array writes UTF-16 units, so the buffer must hold
            // value.Length + 1 of them.
            Marshal.Copy((value + "\0").ToCharArray(), 0, wzValue, value.Length + 1);
            pcchValue = value.Length;
            return 0;
        }

        /// <summary>
        /// Reads the value as a null-terminated UTF-16 string and replaces any earlier value of
        /// that name.
        /// </summary>
        public void SetVariableString(string wzVariable, IntPtr wzValue) => Variables[wzVariable] = Marshal.PtrToStringUni(wzValue);
        public void Log(LogLevel level, string wzMessage) => LogLines.Add(wzMessage);

        public void GetPackageCount(out int pcPackages) => pcPackages = 0;
        public int GetVariableNumeric(string wzVariable, out long pllValue) { pllValue = 0; return NotFound; }
        public int GetVariableVersion(string wzVariable, out long pqwValue) { pqwValue = 0; return NotFound; }
        public int FormatString(string wzIn, StringBuilder wzOut, ref int pcchOut) => NotFound;
        public int EscapeString(string wzIn, StringBuilder wzOut, ref int pcchOut) => NotFound;
        public void EvaluateCondition(string wzCondition, out bool pf) => pf = false;
        public void SendEmbeddedError(int dwErrorCode, string wzMessage, int dwUIHint, out int pnResult) => pnResult = 0;
        public void SendEmbeddedProgress(int dwProgressPercentage, int dwOverallProgressPercentage, out int pnResult) => pnResult = 0;
        public void SetUpdate(string wzLocalSource, string wzDownloadSource, long qwValue, UpdateHashType hashType, byte[] rgbHash, int cbHash) { }
        public void SetLocalSource(string wzPackageOrContainerId, string wzPayloadId, string wzPath) { }
        public void SetDownloadSource(string wzPackageOrContainerId, string wzPayloadId, string wzUrl, string wzUser, string wzPassword) { }
        public void SetVariableNumeric(string wzVariable, long llValue) { }
        public void SetVariableVersion(string wzVariable, long qwValue) { }
        public void CloseSplashScreen() { }
        public void Detect(IntPtr hwndParent) { }
        public void Plan(LaunchAction action) { }
        public int Elevate(IntPtr hwndParent) => 0;
        public void Apply(IntPtr hwndParent) { }
        public void Quit(int dwExitCode) { }
        public void LaunchApprovedExe(IntPtr hwndParent, string wzApprovedExeForElevationId, string wzArguments, int dwWaitForInputIdleTimeout) { }
    }
}

namespace Part008.Tests
{
    /// <summary>
    /// A bootstrapper application wired to a fake engine, as Burn's host wires the real one.
    /// </summary>
    internal class TestBootstrapper : BootstrapperApplication
    {
        public TestBootstrapper(IBootstrapperEngine engine)
        {
            Wire(this, engine);
        }

        public static void Wire(BootstrapperApplication application, IBootstrapperEngine engine)
        {
            var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
            // GetConstructor returns null if Engine has no non-public constructor taking
            // IBootstrapperEngine, and the Invoke then throws.
            var wrapped = typeof(Engine).GetConstructor(flags, null, new[] { typeof(IBootstrapperEngine) }, null).Invoke(new object[] { engine });
            typeof(BootstrapperApplication).GetProperty(nameof(Engine)).SetValue(application, wrapped);
        }

        protected override void Run()
        {
        }
    }
}
