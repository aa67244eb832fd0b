using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace PAC_File_Changer.Tests
{
    public class Form1Tests
    {
        [Fact]
        public void OpenFileFillsTheTableWithARowForEachEntry()
        {
            string pac = Path.Combine(Pac.NewFolder(), "game.pac");
            Pac.Write(pac, "one.txt", "hello", "three.dat", "a-longer-body-of-text", "two.bin", "bravo");

            using (Form1 form = new Form1())
            {
                form.OpenFile(pac);

                DataGridView grid = form.Controls.OfType<DataGridView>().Single();
                Assert.Equal(new[] { "one.txt", "5", "$000000B0", "three.dat", "21", "$000000C0", "two.bin", "5", "$000000E0" },
                    grid.Rows.Cast<DataGridViewRow>().SelectMany(r => r.Cells.Cast<DataGridViewCell>().Select(c => (string)c.Value)));
            }
        }
    }
}
