/*
 * Tests the auto-updater against an in-memory HTTP server on a loopback port. It checks that the
 * launcher's command line parses back into the same values, that the manifest version check flags
 * only a differing version, and that downloading and applying a zip payload rewrites the install
 * folder. SplitLikeWindows gives the parser exactly the argument array a started process would
 * receive. Main is the entry point used when the test assembly is executed in a second application
 * domain, because the version check reads the entry executable's version.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace Ascom.Unite.AutoUpdater.Tests
{
    public class AutoUpdateTests
    {
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ArgumentsWrittenByTheLauncherParseBackIntoTheSameValues(bool updateApplication)
        {
            // Every value holds a space, and two paths end in a backslash that comes just before a
            // closing quote, so the round trip only holds if quoting and that backslash survive
            // the Windows splitting rules below.
            var commandLine = AutoUpdate.GetAutoUpdaterCommandLine(updateApplication, "auto update.zip", new Uri("https://server/Unite Admin/"),
                @"C:\Program Files\Unite\", @"C:\Program Files\Unite\Admin.exe", "Admin");

            // The parser is handed the split array, as a launched process would receive it in
            // Main.
            var args = new AutoUpdaterArguments(SplitLikeWindows(commandLine));

            Assert.Equal(updateApplication, args.OperationUpdate);
            Assert.Equal("auto update.zip", args.RemoteFile);
            Assert.Equal("https://server/Unite Admin/", args.RemotePath);
            Assert.Equal(@"C:\Program Files\Unite\", args.Location);
            Assert.Equal(@"C:\Program Files\Unite\Admin.exe", args.StartApplication);
            Assert.Equal("Admin", args.ProcessName);
        }

        [Fact]
        public void ManifestWithAnotherVersionNeedsAnUpdateAndWithTheSameVersionNot()
        {
            var exe = Assembly.GetExecutingAssembly().Location;
            var localVersion = FileVersionInfo.GetVersionInfo(exe).FileVersion;
            var newer = new Version(new Version(localVersion).Major + 1, 0, 0, 0);
            using (var server = new FileServer())
            {
                server.Files["/updates/new/manifest.xml"] = Encoding.UTF8.GetBytes($"<manifest><version>{newer}</version><payload>autoupdate.zip</payload></manifest>");
                server.Files["/updates/same/manifest.xml"] = Encoding.UTF8.GetBytes($"<manifest><version>{localVersion}</version><payload>autoupdate.zip</payload></manifest>");

                // Main returns 1 only when an update is needed, the payload is autoupdate.zip and
                // the remote path is the manifest's own folder.
                Assert.Equal(1, RunAsApplication(exe, new Uri(server.BaseUri, "updates/new/manifest.xml")));
                Assert.Equal(0, RunAsApplication(exe, new Uri(server.BaseUri, "updates/same/manifest.xml")));
            }
        }

        // ApplicationNeedsUpdate compares with the version of the entry exe: run it from this exe in a domain of its own.
        private static int RunAsApplication(string exe, Uri manifestUri)
        {
            // The new domain reuses this domain's setup information, so it resolves the same
            // assemblies from the same base folder.
            var domain = AppDomain.CreateDomain("Application", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                // ExecuteAssembly makes the test assembly the entry assembly of that domain,
                // passes the manifest URI as args[0] and returns Main's int result.
                return domain.ExecuteAssembly(exe, new[] { manifestUri.ToString() });
            }
            finally
            {
                // Unloading in finally frees the domain even when the executed assembly throws.
                AppDomain.Unload(domain);
            }
        }

        public static int Main(string[] args)
        {
            // Result blocks until the check finishes; the tuple holds whether an update is needed,
            // the payload name and the remote folder.
            var status = AutoUpdate.ApplicationNeedsUpdate(new Uri(args[0])).Result;
            return status.Item1 && status.Item2 == "autoupdate.zip" && status.Item3 == new Uri(new Uri(args[0]), ".") ? 1 : 0;
        }

        [Fact]
        public async Task DownloadedZipReplacesTheOldFiles()
        {
            var location = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(location, "Sub"));
            // Obsolete.dll and Sub/old.txt are absent from the zip, so the test expects the update
            // to remove them.
            File.WriteAllText(Path.Combine(location, "Admin.exe"), "old");
            File.WriteAllText(Path.Combine(location, "Obsolete.dll"), "old");
            File.WriteAllText(Path.Combine(location, "Sub", "old.txt"), "old");
            // The zip carries its own AppSettings.config, and the test expects the local copy to
            // win.
            File.WriteAllText(Path.Combine(location, "AppSettings.config"), "local");

            using (var server = new FileServer())
            {
                server.Files["/updates/autoupdate.zip"] = Zip(("Admin.exe", "new"), ("Sub/new.txt", "new"), ("AppSettings.config", "server"));

                // DownloadUpdate fetches the payload relative to the given folder URI and returns
                // the local path of the downloaded file.
                var updateFile = await AutoUpdate.DownloadUpdate("autoupdate.zip", new Uri(server.BaseUri, "updates/"), null);
                var updated = AutoUpdate.PerformUpdate(true, location, updateFile, "Admin", null, null, null);

                Assert.True(updated);
                Assert.Equal("new", File.ReadAllText(Path.Combine(location, "Admin.exe")));
                Assert.Equal("new", File.ReadAllText(Path.Combine(location, "Sub", "new.txt")));
                Assert.Equal("local", File.ReadAllText(Path.Combine(location, "AppSettings.config")));
                Assert.False(File.Exists(Path.Combine(location, "Obsolete.dll")));
                Assert.False(File.Exists(Path.Combine(location, "Sub", "old.txt")));
                // The downloaded zip is expected to be removed once it has been applied.
                Assert.False(File.Exists(updateFile));
            }
            Directory.Delete(location, true);
        }

        [Fact]
        public void AZipWithFolderEntriesIsApplied()
        {
            var location = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(location);
            File.WriteAllText(Path.Combine(location, "Admin.exe"), "old");
            // The zip sits outside the install folder, so applying it cannot delete it as an
            // obsolete file.
            var updateFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".zip");
            // As most zip tools write a folder: an entry of its own, then its files.
            File.WriteAllBytes(updateFile, Zip(("Admin.exe", "new"), ("Sub/", null), ("Sub/new.txt", "new")));

            var updated = AutoUpdate.PerformUpdate(true, location, updateFile, "Admin", null, null, null);

            Assert.True(updated);
            Assert.Equal("new", File.ReadAllText(Path.Combine(location, "Sub", "new.txt")));
            Directory.Delete(location, true);
        }

        private static byte[] Zip(params (string Name, string Text)[] entries)
        {
            using (var stream = new MemoryStream())
            {
                // The archive must be disposed before ToArray, because disposal writes the zip's
                // central directory; ToArray still works on the MemoryStream that disposal closes.
                using (var archive = new ZipArchive(stream, ZipArchiveMode.Create))
                {
                    foreach (var entry in entries)
                    {
                        // A null text marks a folder entry: the entry is created with no data, and
                        // its name ends in "/".
                        if (entry.Text == null)
                        {
                            archive.CreateEntry(entry.Name);
                            continue;
                        }
                        // Disposing the writer flushes the text into the entry and closes the
                        // entry's stream before the next entry is created.
                        using (var writer = new StreamWriter(archive.CreateEntry(entry.Name).Open()))
                        {
                            writer.Write(entry.Text);
                        }
                    }
                }
                return stream.ToArray();
            }
        }

        // How Windows splits a command line into arguments (CommandLineToArgvW).
        private static string[] SplitLikeWindows(string commandLine)
        {
            var args = new List<string>();
            var current = new StringBuilder();
            bool inQuotes = false, started = false;
            for (var i = 0; i < commandLine.Length; i++)
            {
                // Counts a run of backslashes. The loop stops before the last character, so a
                // backslash at the very end is handled as an ordinary character below.
                var backslashes = 0;
                while (commandLine[i] == '\\' && i + 1 < commandLine.Length)
                {
                    backslashes++;
                    i++;
                }
                var c = commandLine[i];
                if (c == '"')
                {
                    // Before a quote, each pair of backslashes yields one backslash. An odd one
                    // out makes the quote literal; otherwise the quote toggles quoting. For
                    // example, \\" gives one backslash and toggles, while \\\" gives a backslash
                    // and a quote.
                    current.Append('\\', backslashes / 2);
                    if (backslashes % 2 == 1) current.Append('"'); else inQuotes = !inQuotes;
                    started = true;
                }
                else if (c == ' ' && !inQuotes)
                {
                    // Backslashes that are not followed by a quote stay literal.
                    current.Append('\\', backslashes);
                    // The started flag lets "" produce an empty argument, while a run of spaces
                    // produces none.
                    if (started) args.Add(current.ToString());
                    current.Clear();
                    started = false;
                }
                else
                {
                    current.Append('\\', backslashes).Append(c);
                    started = true;
                }
            }
            // Adds the last argument, which no trailing space closed.
            if (started) args.Add(current.ToString());
            return args.ToArray();
        }

        // Serves files from memory on a free loopback port.
        private sealed class FileServer : IDisposable
        {
            private readonly HttpListener listener = new HttpListener();

            public Dictionary<string, byte[]> Files { get; } = new Dictionary<string, byte[]>();

            public Uri BaseUri { get; }

            public FileServer()
            {
                // Binding port 0 makes the system pick a free port, which is read and released
                // before HttpListener takes it.
                var tcp = new TcpListener(IPAddress.Loopback, 0);
                tcp.Start();
                var port = ((IPEndPoint)tcp.LocalEndpoint).Port;
                tcp.Stop();
                BaseUri = new Uri($"http://127.0.0.1:{port}/");
                listener.Prefixes.Add(BaseUri.ToString());
                listener.Start();
                // Requests are served on the thread pool while the test runs.
                Task.Run(Serve);
            }

            private async Task Serve()
            {
                while (listener.IsListening)
                {
                    var context = await listener.GetContextAsync();
                    // Keys are matched against the request's absolute path, so they must start
                    // with "/".
                    if (Files.TryGetValue(context.Request.Url.AbsolutePath, out var content))
                    {
                        context.Response.ContentLength64 = content.Length;
                        await context.Response.OutputStream.WriteAsync(content, 0, content.Length);
                    }
                    else
                    {
                        // Any path not in Files gets a 404 with an empty body.
                        context.Response.StatusCode = 404;
                    }
                    // Closing the response sends it to the client, which is needed before the next
                    // request is taken.
                    context.Response.Close();
                }
            }

            public void Dispose()
            {
                // Closing the listener ends the IsListening loop in Serve.
                listener.Close();
            }
        }
    }
}
