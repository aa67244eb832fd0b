/*
 * Checks FileHeader directly on archives made by Pac.Write. The tests cover the layout that
 * RecalculateValues computes, the refusal of an entry name that climbs out of the extraction
 * folder, and that one FileHeader stays usable for a second Replace after an extract and a failed
 * Replace.
 */
using System.IO;
using Xunit;

namespace PAC_File_Changer.Tests
{
    public class FileHeaderTests
    {
        [Fact]
        public void RecalculateValuesRoundsNamesAndPadsEntriesAndBodiesTo16()
        {
            string pac = Path.Combine(Pac.NewFolder(), "game.pac");
            Pac.Write(pac, "a.txt", "ten bytes!", "eleven_.txt", "five!");
            FileHeader header = new FileHeader(pac);

            header.RecalculateValues();

            // The longest name, 11, plus a NUL rounds to 12; an entry of 28 bytes pads to 32.
            Assert.Equal(12, header.NameLength);
            // A 32-byte header plus two 32-byte entries puts the first body at 96. The 10-byte
            // body pads to 16, so the second body starts at 112, and 112 + 5 = 117 shows the last
            // body is not padded.
            Assert.Equal(32 + 2 * 32, header.StartOffset);
            Assert.Equal(96, header.Files[0].Offset);
            Assert.Equal(112, header.Files[1].Offset);
            Assert.Equal(117, header.FileSize);
        }

        [Fact]
        public void ExtractRefusesANameThatLeavesTheFolder()
        {
            string dir = Pac.NewFolder();
            string pac = Path.Combine(dir, "evil.pac");
            Pac.Write(pac, "../out2/evil.txt", "x");
            Directory.CreateDirectory(Path.Combine(dir, "out2"));

            Assert.Throws<IOException>(() => new FileHeader(pac).ExtractAllFiles(Path.Combine(dir, "out")));
            // The throw has to come before anything is written outside the out folder.
            Assert.False(System.IO.File.Exists(Path.Combine(dir, "out2", "evil.txt")));
        }

        [Fact]
        public void ExtractAndAFailedReplaceLeaveTheArchiveFreeForTheNextReplace()
        {
            string dir = Pac.NewFolder();
            string pac = Path.Combine(dir, "game.pac");
            Pac.Write(pac, "one.txt", "hello", "two.bin", "bravo");
            FileHeader header = new FileHeader(pac);

            header.ExtractAllFiles(dir);
            System.IO.File.WriteAllText(Path.Combine(dir, "two.bin"), "new body");
            Assert.Throws<FileNotFoundException>(() => header.Replace(header.Files[1], Path.Combine(dir, "missing.bin")));
            header.Replace(header.Files[1], Path.Combine(dir, "two.bin"));

            Assert.Equal(8, new FileHeader(pac).Files[1].FileSize);
        }
    }
}
