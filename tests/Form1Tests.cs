/*
 * Drives Form1 without showing it: OpenFile loads an archive into the form's single grid, and a
 * private mouse handler, reached by reflection, stands in for a real right click. The grid's rows
 * carry the same name, size and hex offset text as the console listing.
 */
using System.IO;
using System.Linq;
using System.Reflection;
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

        [Fact]
        public void RightClickPicksTheRowThatReplaceActsOnAndAHeaderPicksNone()
        {
            string pac = Path.Combine(Pac.NewFolder(), "game.pac");
            Pac.Write(pac, "one.txt", "hello", "two.bin", "bravo", "README", "no dot");

            using (Form1 form = new Form1())
            {
                form.OpenFile(pac);
                DataGridView grid = form.Controls.OfType<DataGridView>().Single();
                // Windows' grid raises this for header cells too, with index -1; Mono's does not.
                MethodInfo mouseDown = typeof(Form1).GetMethod("grdFiles_CellMouseDown", BindingFlags.NonPublic | BindingFlags.Instance);

                mouseDown.Invoke(form, new object[] { grid, new DataGridViewCellMouseEventArgs(0, 2, 0, 0, new MouseEventArgs(MouseButtons.Right, 1, 0, 0, 0)) });
                // The header click comes second, so the assertion shows that it leaves the earlier
                // row selected.
                mouseDown.Invoke(form, new object[] { grid, new DataGridViewCellMouseEventArgs(0, -1, 0, 0, new MouseEventArgs(MouseButtons.Right, 1, 0, 0, 0)) });
                Assert.Equal("README", grid.SelectedRows[0].Cells[0].Value);

                // Replace on that name, which has no dot, opens the file dialog; the timer cancels it.
                using (Timer cancel = new Timer { Interval = 200 })
                {
                    // A WinForms timer ticks on the UI thread, which the modal dialog's message
                    // loop keeps running. So the tick can close the newest open form, the dialog,
                    // while PerformClick is still blocked.
                    cancel.Tick += (sender, e) => Application.OpenForms.Cast<Form>().Last().Close();
                    cancel.Start();
                    // Item 0 is the menu's Replace; the test passes as long as this call returns.
                    grid.ContextMenuStrip.Items[0].PerformClick();
                }
            }
        }
    }
}
