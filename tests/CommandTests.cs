/*
 * Runs the built program as a separate process against small archives made by Pac.Write, and
 * checks its console output and the files it leaves behind when listing, extracting, replacing and
 * handling bad input. Each test gets a fresh temporary folder, so no test sees another test's
 * archives.
 */
using System.IO;
using Xunit;

namespace PAC_File_Changer.Tests
{
    public class CommandTests
    {
        [Fact]
        public void ListPrintsEachEntryNameSizeAndOffset()
        {
            string dir = Pac.NewFolder();
            Pac.Write(Path.Combine(dir, "game.pac"), "one.txt", "hello", "three.dat", "a-longer-body-of-text", "two.bin", "bravo");

            string output = Pac.Run(dir, "game.pac -list");

            Assert.Contains("|Name     |Size|Offset   |", output);
            // With three entries the table ends at 32 + 3 × 48 = 176, which is $000000B0. The
            // 5-byte body pads to 16, giving $000000C0, and the 21-byte body pads to 32, giving
            // $000000E0.
            Assert.Contains("|one.txt  |5   |$000000B0|", output);
            Assert.Contains("|three.dat|21  |$000000C0|", output);
            Assert.Contains("|two.bin  |5   |$000000E0|", output);
        }

        [Fact]
        public void ExtractWritesEveryBodyIntoTheFolderItCreates()
        {
            string dir = Pac.NewFolder();
            Pac.Write(Path.Combine(dir, "game.pac"), "one.txt", "hello", "three.dat", "a-longer-body-of-text", "two.bin", "bravo");

            // The out folder doesn't exist beforehand, so extraction has to create it.
            Assert.Contains("Extracting... done!", Pac.Run(dir, "game.pac -extract out"));

            Assert.Equal("hello", System.IO.File.ReadAllText(Path.Combine(dir, "out", "one.txt")));
            Assert.Equal("a-longer-body-of-text", System.IO.File.ReadAllText(Path.Combine(dir, "out", "three.dat")));
            Assert.Equal("bravo", System.IO.File.ReadAllText(Path.Combine(dir, "out", "two.bin")));
        }

        [Fact]
        public void ReplaceSwapsTheBodyOfTheSameNameAndKeepsABackup()
        {
            string dir = Pac.NewFolder();
            string pac = Path.Combine(dir, "game.pac");
            Pac.Write(pac, "one.txt", "hello", "two.bin", "bravo", "three.dat", "a-longer-body-of-text");
            byte[] original = System.IO.File.ReadAllBytes(pac);
            Directory.CreateDirectory(Path.Combine(dir, "sub"));
            // The new body is longer than the old 5 bytes, so three.dat, which is written after
            // it, has to move for its body to survive the rewrite.
            System.IO.File.WriteAllText(Path.Combine(dir, "sub", "two.bin"), "a new body for two, longer than before");

            // Run from another volume than the archive's, so the rebuilt archive must not be made there.
            Assert.Contains("Replacing... done!", Pac.Run("/dev/shm", pac + " -replace " + dir + "/sub/two.bin"));

            // The backup holds the archive's exact bytes from before the replace.
            Assert.Equal(original, System.IO.File.ReadAllBytes(pac + ".bak"));
            // Reading the rewritten archive back checks every entry, not only the replaced one.
            new FileHeader(pac).ExtractAllFiles(dir);
            Assert.Equal("hello", System.IO.File.ReadAllText(Path.Combine(dir, "one.txt")));
            Assert.Equal("a new body for two, longer than before", System.IO.File.ReadAllText(Path.Combine(dir, "two.bin")));
            Assert.Equal("a-longer-body-of-text", System.IO.File.ReadAllText(Path.Combine(dir, "three.dat")));
        }

        [Fact]
        public void MistakesPrintTheHelpOrAnError()
        {
            string dir = Pac.NewFolder();
            Pac.Write(Path.Combine(dir, "game.pac"), "one.txt", "hello");
            System.IO.File.WriteAllText(Path.Combine(dir, "bad.pac"), "XXXX and no table");
            System.IO.File.WriteAllText(Path.Combine(dir, "other.txt"), "x");

            Assert.Contains("Usage: pacfc pac_file mode", Pac.Run(dir, "-help"));
            // Each mistake gets its own message: notes.txt is never created, bad.pac lacks the
            // FPAC mark that Pac.Write puts first, and other.txt names no entry in game.pac.
            Assert.Contains("ERROR: Wrong PAC-file!", Pac.Run(dir, "notes.txt -list"));
            Assert.Contains("ERROR: File has an incorrect structure!", Pac.Run(dir, "bad.pac -list"));
            Assert.Contains("ERROR: File names mismatch!", Pac.Run(dir, "game.pac -replace other.txt"));
        }
    }
}
