/*
 * Updates an installed program from a zip, using command-line arguments for the zip path, the
 * target folder, the executable and an optional version label. It first asks any running process
 * named like the executable to close, killing it after three seconds. It then extracts the zip
 * into a uniquely named temp folder, copies every extracted file over the target folder with the
 * same relative paths, deletes the temp folder and starts the executable if it exists. Any
 * exception ends the remaining steps and is only printed.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;

namespace TorteZa
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            // With fewer than three arguments, nothing is closed, extracted or copied.
            if (args.Length < 3)
            {
                Console.WriteLine("Updater usage error. At least 3 arguments needed.");
                return;
            }

            string zipPath = args[0];
            string targetFolder = args[1];
            string exePath = args[2];
            // The version only appears in log output and in the temp folder name.
            string version = args.Length >= 4 ? args[3] : "Unknown";

            Console.WriteLine("[Updater] Starting update to version " + version + "...");
            Console.WriteLine("[Updater] Zip: " + zipPath);
            Console.WriteLine("[Updater] Target folder: " + targetFolder);

            try
            {
                // Sulje varmuuden vuoksi pääohjelma, jos se jostain syystä on yhä käynnissä
                CloseProcessIfRunning(exePath);

                // Luo temp-kansio
                string tempFolder = Path.Combine(Path.GetTempPath(), "Stage1Update_" + version + "_" + Guid.NewGuid());
                Directory.CreateDirectory(tempFolder);

                // Pura zip
                ZipFile.ExtractToDirectory(zipPath, tempFolder);

                // Kopioi kaikki tiedostot targetFolder
                CopyAllFiles(tempFolder, targetFolder);

                // Poista temp
                Directory.Delete(tempFolder, true);

                // Käynnistä uusi pääohjelma
                if (File.Exists(exePath))
                {
                    var psi = new ProcessStartInfo
                    {
                        FileName = exePath,
                        UseShellExecute = true
                    };
                    Process.Start(psi);
                }

                Console.WriteLine("[Updater] Update success. Exiting...");
            }
            catch (Exception e)
            {
                Console.WriteLine("[Updater] ERROR: " + e.Message);
            }
        }

        /// <summary>
        /// Matches by file name without extension, so "C:\App\Game.exe" selects every process named
        /// "Game", wherever it runs from. Errors are swallowed for each process, so one failure
        /// does not stop the others.
        /// </summary>
        private static void CloseProcessIfRunning(string exePath)
        {
            foreach (var proc in Process.GetProcessesByName(Path.GetFileNameWithoutExtension(exePath)))
            {
                try
                {
                    Console.WriteLine($"[Updater] Closing process: {proc.ProcessName} (ID={proc.Id})");
                    proc.CloseMainWindow();
                    if (!proc.WaitForExit(3000))
                        proc.Kill();
                }
                catch { }
            }
        }

        /// <summary>
        /// A file at temp\bin\a.dll goes to target\bin\a.dll. Missing folders are created and
        /// existing files overwritten. Files already in the target but not in the zip stay.
        /// </summary>
        private static void CopyAllFiles(string sourceDir, string targetDir)
        {
            foreach (string file in Directory.GetFiles(sourceDir, "*", SearchOption.AllDirectories))
            {
                string relativePath = Path.GetRelativePath(sourceDir, file);
                string destPath = Path.Combine(targetDir, relativePath);
                string destFolder = Path.GetDirectoryName(destPath);

                if (!Directory.Exists(destFolder))
                    Directory.CreateDirectory(destFolder);

                File.Copy(file, destPath, true);
                Console.WriteLine("[Updater] Copied " + relativePath);
            }
        }
    }
}
