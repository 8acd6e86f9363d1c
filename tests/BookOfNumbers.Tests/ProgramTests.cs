/*
 * Runs the built BookOfNumbers.dll as a separate dotnet process, so that exit codes and the two
 * output streams of Main can be checked end to end.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace BookOfNumbers.Tests
{
    public class ProgramTests
    {
        [Fact]
        public void HelpPrintsTheHelpAndExitsZeroEvenAfterOtherOptions()
        {
            // --help comes after a valid option and still wins, with exit code 0.
            Process process = Run("--port", "1", "--help");

            // Reading output to the end before WaitForExit keeps a full pipe from blocking the
            // child.
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            Assert.Equal(0, process.ExitCode);
            Assert.StartsWith("BookOfNumbers.exe [options]", output);
            Assert.Contains("  --no-browser", output);
        }

        [Fact]
        public void AnUnknownArgumentIsWrittenToStandardErrorAndExitsOne()
        {
            Process process = Run("--bogus");

            string output = process.StandardOutput.ReadToEnd();
            string error = process.StandardError.ReadToEnd();
            process.WaitForExit();
            Assert.Equal(1, process.ExitCode);
            Assert.Equal("", output);
            Assert.Equal("Unknown argument: --bogus" + Environment.NewLine, error);
        }

        private static Process Run(params string[] args)
        {
            ProcessStartInfo start = new ProcessStartInfo("dotnet");
            // ArgumentList passes each argument unquoted and separately; the DLL is expected
            // beside the test assembly.
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "BookOfNumbers.dll"));
            foreach (string arg in args)
            {
                start.ArgumentList.Add(arg);
            }
            start.RedirectStandardOutput = true;
            start.RedirectStandardError = true;
            return Process.Start(start);
        }
    }
}
