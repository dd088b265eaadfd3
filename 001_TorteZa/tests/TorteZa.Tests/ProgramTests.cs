/*
 * Tests the updater end to end by invoking the TorteZa entry point in-process and reading what it
 * prints. The success test zips a new file tree and starts a sleeping shell script as the running
 * program. It then checks that the target files were overwritten, that the running process had
 * exited, and that the script was started again. The failure test checks that too few arguments
 * and a missing zip both print an error and never start the program.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Threading;
using Xunit;

namespace TorteZa.Tests
{
    public class ProgramTests
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so each test gets its own empty temp
        /// directory.
        /// </summary>
        private readonly string root = Directory.CreateTempSubdirectory().FullName;

        private static string Run(params string[] args)
        {
            var output = new StringWriter();
            Console.SetOut(output);
            Assembly.Load("TorteZa").EntryPoint.Invoke(null, new object[] { args });
            return output.ToString();
        }

        private string MakeApp(string target)
        {
            var exePath = Path.Combine(target, "tz" + Guid.NewGuid().ToString("N")[..8]);
            // Each start appends one line to the script's own .log file and then stays alive for 5
            // seconds, so the line count shows how many times it was launched.
            File.WriteAllText(exePath, "#!/bin/sh\necho run >> \"$0.log\"\nsleep 5\n");
            File.SetUnixFileMode(exePath, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
            return exePath;
        }

        [Fact]
        public void UpdateReplacesFilesAndRestartsTheProgram()
        {
            var source = Directory.CreateDirectory(Path.Combine(root, "new", "sub")).Parent.FullName;
            File.WriteAllText(Path.Combine(source, "a.txt"), "new");
            File.WriteAllText(Path.Combine(source, "sub", "b.txt"), "b");
            var zip = Path.Combine(root, "update.zip");
            ZipFile.CreateFromDirectory(source, zip);
            var target = Directory.CreateDirectory(Path.Combine(root, "app")).FullName;
            File.WriteAllText(Path.Combine(target, "a.txt"), "old");
            var exePath = MakeApp(target);
            var running = Process.Start(exePath);

            var output = Run(zip, target, exePath, "2.0");

            Assert.Equal("new", File.ReadAllText(Path.Combine(target, "a.txt")));
            Assert.Equal("b", File.ReadAllText(Path.Combine(target, "sub", "b.txt")));
            Assert.True(running.HasExited);
            // One line comes from the start above and one from the restart; this polls for up to
            // 50 × 100 ms = 5 s.
            for (var i = 0; i < 50 && File.ReadAllLines(exePath + ".log").Length < 2; i++)
                Thread.Sleep(100);
            Assert.Equal(2, File.ReadAllLines(exePath + ".log").Length);
            Assert.Contains("[Updater] Update success.", output);
        }

        [Fact]
        public void MistakesAreReported()
        {
            Assert.Contains("usage error", Run("a.zip", root));
            var exePath = MakeApp(root);

            Assert.Contains("[Updater] ERROR:", Run(Path.Combine(root, "missing.zip"), root, exePath));
            Assert.False(File.Exists(exePath + ".log"));
        }
    }
}
