using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace PhotoSlideshow.Tests
{
    /// <summary>The built phone host (stubs/PhoneHost) run on a fresh home folder, fed commands as a user types them.</summary>
    internal sealed class Phone : IDisposable
    {
        private Process process;

        public string Home { get; } = Path.Combine(Path.GetTempPath(), "phone-" + Guid.NewGuid().ToString("N"));

        public string Pictures { get { return Path.Combine(Home, "Pictures"); } }

        public Phone()
        {
            Directory.CreateDirectory(Home);
        }

        private static readonly Lazy<string> inProcessHome = new Lazy<string>(() =>
        {
            var phone = new Phone();
            phone.AddPicture("a.jpg", 32, 24);
            Microsoft.Xna.Framework.Media.PhoneHome.Folder = phone.Home;
            return phone.Home;
        });

        /// <summary>The home of the app that tests run in this process: one picture, a.jpg.</summary>
        public static string InProcessHome { get { return inProcessHome.Value; } }

        /// <summary>A text as the host prints it and takes it: on one line, its line breaks written \n.</summary>
        public static string Printed(string text)
        {
            return text.Replace("\r\n", "\\n").Replace("\n", "\\n");
        }

        /// <summary>A phone whose library holds these pictures, each 32x24.</summary>
        public static Phone WithPictures(params string[] names)
        {
            var phone = new Phone();
            foreach (string name in names) phone.AddPicture(name, 32, 24);
            return phone;
        }

        /// <summary>The pictures that a printed screen has on screen.</summary>
        public static string OnScreen(string screen)
        {
            return string.Join(" ", Regex.Matches(screen, @"picture (\S+) .* on screen").Select(m => m.Groups[1].Value));
        }

        public void AddPicture(string name, int width, int height, int? orientation = null)
        {
            Directory.CreateDirectory(Pictures);
            File.WriteAllBytes(Path.Combine(Pictures, name), Jpegs.Picture(width, height, orientation));
        }

        /// <summary>Launches the app, runs the commands and quits: what the host printed. The next Send launches it again on the same home.</summary>
        public string Session(params string[] commands)
        {
            string output = Send(commands);
            return output + Quit();
        }

        /// <summary>Runs the commands, launching the app first if it is not running: what the host printed until they were done.</summary>
        public string Send(params string[] commands)
        {
            if (process == null) Launch();
            foreach (string command in commands) process.StandardInput.WriteLine(command);
            const string done = "wait 0";
            process.StandardInput.WriteLine(done);
            var output = new StringBuilder();
            string line;
            while ((line = process.StandardOutput.ReadLine()) != null && line != "> " + done) output.AppendLine(line);
            if (line == null) throw new InvalidOperationException("The host stopped: " + output + process.StandardError.ReadToEnd());
            return output.ToString();
        }

        public string Quit()
        {
            process.StandardInput.WriteLine("quit");
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            process.Dispose();
            process = null;
            return output;
        }

        private void Launch()
        {
            // The test runs from tests/PhotoSlideshow.Tests/bin/<configuration>/<framework>/.
            var framework = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
            string root = framework.Parent.Parent.Parent.Parent.Parent.FullName;
            string host = Path.Combine(root, "stubs", "PhoneHost", "bin", framework.Parent.Name, framework.Name, "PhoneHost.dll");
            var start = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
            };
            start.ArgumentList.Add(host);
            start.ArgumentList.Add(Home);
            process = Process.Start(start);
        }

        public void Dispose()
        {
            if (process != null && !process.HasExited) process.Kill();
            if (process != null) process.Dispose();
            Directory.Delete(Home, true);
        }
    }
}
