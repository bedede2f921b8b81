/*
 * Runs the app end to end. Run picks a free loopback port and starts the catalog server on it with
 * a JSON file. It waits until the server accepts connections, then starts the device with a
 * settings home and the catalog URL in its environment. The gesture script goes to the device's
 * standard input one gesture per line, and everything the device prints comes back with its exit
 * code. Screen cuts that output at each prompt to pick out one screen.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace ChooseMyPhone.Tests
{
    /// <summary>
    /// Starts the app on the device stand-in, as its users do, with the catalog stand-in serving a file on
    /// 127.0.0.1, plays the gestures and gives back what the device printed.
    /// </summary>
    public static class Phone
    {
        /// <summary>
        /// Catalog files copied next to the test assembly; Run uses Mobile.json when a test names
        /// none.
        /// </summary>
        public static string TestCatalog => Path.Combine(AppContext.BaseDirectory, "Catalog.json");
        public static string StubCatalog => Path.Combine(AppContext.BaseDirectory, "Mobile.json");

        /// <summary>
        /// Creates a new empty directory on each call, named by a fresh GUID, to use as the
        /// settings home; runs see each other's stored values only when a test passes them the same
        /// home.
        /// </summary>
        public static string NewHome() => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "choosemyphone-" + Guid.NewGuid().ToString("N"))).FullName;

        public static (string Output, int ExitCode) Run(string gestures, string catalog = null, string home = null)
        {
            // Binding to port 0 lets the OS choose a free port. The listener is stopped at once so
            // the catalog server can bind the same number.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            using var server = Start("CatalogServer.dll", port + " " + (catalog ?? StubCatalog));
            // Polls up to 100 times, 100 ms apart (about 10 seconds), for the server to accept
            // connections; after that the device starts anyway.
            for (var tries = 0; tries < 100 && !Listening(port); tries++)
            {
                Thread.Sleep(100);
            }
            using var device = Start("Device.dll", "", home ?? NewHome(), "http://127.0.0.1:" + port + "/");
            // Each "; " becomes a newline, so "tap a; back" is sent as two lines. Closing input
            // gives the device end of input after the last gesture.
            device.StandardInput.Write(gestures.Replace("; ", "\n") + "\n");
            device.StandardInput.Close();
            // Reading the output starts before the wait so a full pipe can't stall the device; a
            // device still running after two minutes is killed.
            var output = device.StandardOutput.ReadToEndAsync();
            if (!device.WaitForExit(120000))
            {
                device.Kill();
            }
            // The server is killed whether or not the device finished.
            server.Kill();
            return (output.Result, device.ExitCode);
        }

        /// <summary>The screen printed after the nth (from 1) gesture of the run.</summary>
        public static string Screen(this (string Output, int ExitCode) run, int gesture)
        {
            // Splitting at each newline followed by the prompt puts the text before the first
            // prompt at index 0 (the start screen), then one piece for each gesture. An index past
            // the end gives an empty string.
            return run.Output.Split("\n> ").ElementAtOrDefault(gesture) ?? "";
        }

        private static bool Listening(int port)
        {
            try
            {
                using var probe = new TcpClient();
                // Succeeds once something accepts on the port; a refused connection throws
                // SocketException and counts as not yet listening.
                probe.Connect(IPAddress.Loopback, port);
                return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }

        private static Process Start(string program, string arguments, string home = null, string catalogUrl = null)
        {
            // Runs the built assembly found beside the tests through dotnet.
            var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, program) + " " + arguments)
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = program == "CatalogServer.dll",
            };
            // On Linux, .NET places LocalApplicationData under XDG_DATA_HOME, so the settings
            // stub's file lands in the given home.
            start.Environment["XDG_DATA_HOME"] = home;
            start.Environment["CHOOSEMYPHONE_CATALOG_URL"] = catalogUrl;
            // Decoding as UTF-8 keeps the Hindi text and the ₹ sign intact for the tests' string
            // comparisons.
            start.StandardOutputEncoding = System.Text.Encoding.UTF8;
            return Process.Start(start);
        }
    }
}
