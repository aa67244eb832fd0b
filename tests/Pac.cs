using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace PAC_File_Changer.Tests
{
    /// <summary>
    /// Makes small archives in a folder of its own and runs the built pacfc.exe there under Mono,
    /// with the kernel32 stand-in preloaded, as a user runs it.
    /// </summary>
    static class Pac
    {
        public static string NewFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "pacfc-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// Writes an archive from name and body pairs, each name in a 32-byte slot, so that
        /// RecalculateValues' own layout differs from it.
        /// </summary>
        public static void Write(string path, params string[] namesAndBodies)
        {
            int count = namesAndBodies.Length / 2, relative = 0;
            using (BinaryWriter bw = new BinaryWriter(System.IO.File.Create(path), Encoding.ASCII))
            {
                bw.Write("FPAC".ToCharArray());
                bw.Write(32 + 48 * count);
                bw.Write(0);
                bw.Write(count);
                bw.Write(1);
                bw.Write(32);
                bw.Write(0L);
                for (int i = 0; i < count; i++)
                {
                    bw.Write(namesAndBodies[2 * i].PadRight(32, '\0').ToCharArray());
                    bw.Write(i);
                    bw.Write(relative);
                    bw.Write(namesAndBodies[2 * i + 1].Length);
                    bw.Write(0);
                    relative += (namesAndBodies[2 * i + 1].Length + 15) / 16 * 16;
                }
                for (int i = 0; i < count; i++)
                {
                    bw.Write(namesAndBodies[2 * i + 1].ToCharArray());
                    while (bw.BaseStream.Position % 16 != 0)
                        bw.Write((byte)0);
                }
            }
        }

        public static string Run(string workDir, string arguments)
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(root, "stubs")))
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));

            ProcessStartInfo start = new ProcessStartInfo("mono",
                "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "pacfc.exe") + "\" " + arguments);
            start.WorkingDirectory = workDir;
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            start.EnvironmentVariables["LD_PRELOAD"] = Path.Combine(root, "stubs", "libkernel32.so");

            using (Process process = Process.Start(start))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }
    }
}
