using System;
using System.Diagnostics;
using System.IO;

namespace Tests
{
    /// <summary>
    /// Runs the built example as a program of its own (`dotnet Example.dll` from the tests' output
    /// folder), its saved preferences in the given file, the commands typed on its standard input.
    /// </summary>
    public static class ExampleProcess
    {
        public static string Run(string prefsPath, params string[] commands)
        {
            var start = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet", "Example.dll")
            {
                WorkingDirectory = AppContext.BaseDirectory,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
            };
            start.Environment["PLAYERPREFS_PATH"] = Path.GetFullPath(prefsPath);
            using (var process = Process.Start(start))
            {
                var output = process.StandardOutput.ReadToEndAsync();
                var errors = process.StandardError.ReadToEndAsync();
                foreach (var command in commands)
                    process.StandardInput.WriteLine(command);
                process.StandardInput.Close();
                if (!process.WaitForExit(60000))
                {
                    process.Kill(true);
                    throw new TimeoutException("the example did not end within a minute");
                }
                return output.Result + errors.Result;
            }
        }
    }
}
