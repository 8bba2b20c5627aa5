// Test helper: a self-signed certificate for 127.0.0.1 made with openssl at test time, served by Mono's HttpListener on a free port and trusted for this user (Mono's BTLS store) until disposed.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;

internal sealed class LoopbackTls : IDisposable
{
    private static readonly string MonoFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ".mono");
    private readonly List<string> files = new List<string>();

    public LoopbackTls()
    {
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        Port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();

        var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        do
        {
            OpenSsl($"genrsa -out {dir}/key.pem 2048");
            OpenSsl($"rsa -in {dir}/key.pem -outform PVK -pvk-none -out {dir}/key.pvk");
        }
        while (!MonoTlsAccepts(File.ReadAllBytes($"{dir}/key.pvk")));
        OpenSsl($"req -x509 -key {dir}/key.pem -days 1 -subj /CN=127.0.0.1/O=test{Port} -addext subjectAltName=IP:127.0.0.1 -out {dir}/cert.pem");
        OpenSsl($"x509 -in {dir}/cert.pem -outform DER -out {dir}/cert.cer");
        Install($"{dir}/cert.cer", "httplistener", Port + ".cer");
        Install($"{dir}/key.pvk", "httplistener", Port + ".pvk");
        Install($"{dir}/cert.pem", "new-certs/Trust", OpenSsl($"x509 -in {dir}/cert.pem -noout -hash").Trim() + ".0");
        Directory.Delete(dir, true);
    }

    public int Port { get; }

    public string BaseAddress => $"https://127.0.0.1:{Port}/";

    public void Dispose() => files.ForEach(File.Delete);

    /// <summary>
    /// Mono hands the key to its TLS server as DER with each private part at its full width, so a part whose
    /// top byte is zero and whose next byte is below 0x80 (about one key in twenty, mostly D) carries a redundant
    /// leading zero, which the server refuses: every handshake is then closed. Such a key is made again.
    /// </summary>
    private static bool MonoTlsAccepts(byte[] pvk)
    {
        // PVK: 24-byte file header, 8-byte blob header, RSAPUBKEY (magic, bit length, exponent), then the
        // little-endian modulus, P, Q, DP, DQ, InverseQ (half width each) and D.
        var width = BitConverter.ToInt32(pvk, 36) / 8;
        var end = 44 + width;
        foreach (var field in new[] { width / 2, width / 2, width / 2, width / 2, width / 2, width })
        {
            end += field;
            if (pvk[end - 1] == 0 && pvk[end - 2] < 0x80)
            {
                return false;
            }
        }
        return true;
    }

    private void Install(string source, string folder, string name)
    {
        var target = Path.Combine(Directory.CreateDirectory(Path.Combine(MonoFolder, folder)).FullName, name);
        File.Copy(source, target, true);
        files.Add(target);
    }

    private static string OpenSsl(string arguments)
    {
        var start = new ProcessStartInfo("openssl", arguments) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
        using (var process = Process.Start(start))
        {
            var output = process.StandardOutput.ReadToEnd();
            var error = process.StandardError.ReadToEnd();
            process.WaitForExit();
            if (process.ExitCode != 0) throw new InvalidOperationException("openssl " + arguments + ": " + error);
            return output;
        }
    }
}
