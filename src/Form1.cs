/*
 * Main window that loads an archive's entry table into the grid and offers extraction and
 * single-entry replacement. OpenFile builds a FileHeader and fills the grid, and the replace
 * handler later uses the grid's name column to find an entry. Extraction copies every entry out by
 * offset. Replacement rebuilds the archive into a temporary file beside it, swaps it in and keeps
 * a .bak copy. Failures are shown in message boxes, not thrown.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace PAC_File_Changer
{
    public partial class Form1 : Form
    {
        public string cmdFile;

        /// <summary>
        /// Header of the open archive; null when none is loaded or loading failed.
        /// </summary>
        FileHeader header;
        /// <summary>
        /// Path of the open archive; set to an empty string after a failed load.
        /// </summary>
        string filePath;

        public Form1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Открывает файл для работы.
        /// </summary>
        /// <param name="path">Путь к файлу</param>
        public void OpenFile(string path)
        {
            filePath = path;
            grdFiles.Rows.Clear();
            // Extraction and the context menu are enabled first; either catch disables them again.
            extractToolStripMenuItem.Enabled = true;
            grdFiles.ContextMenuStrip = conGrid;

            // The title shows only the part of the path after the last backslash.
            Text = string.Format("PAC File Changer ({0})", path.Substring(path.LastIndexOf('\\') + 1));
            
            try
            {
                // A wrong signature gets a fixed message and a reset title; any other failure
                // shows its own message.
                header = new FileHeader(filePath);
            }
            catch (WrongPACException)
            {
                MessageBox.Show("File has an incorrect structure!", "*_*",
                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
                extractToolStripMenuItem.Enabled = false;
                grdFiles.ContextMenuStrip = null;
                filePath = "";
                Text = "PAC File Changer";
                header = null;
                return;
            }
            catch (Exception e)
            {
                extractToolStripMenuItem.Enabled = false;
                grdFiles.ContextMenuStrip = null;
                filePath = "";
                header = null;
                MessageBox.Show(e.Message, "*_*",
                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            
            // One row per entry: name, size in bytes and absolute offset as formatted by
            // GetNumberString.
            foreach (File f in header.Files)
                grdFiles.Rows.Add(new string[]
                {
                    f.FileName,
                    f.FileSize.ToString(),
                    GetNumberString(f.Offset)
                });
        }

        /// <summary>
        /// Formats an offset as uppercase hex padded to eight digits, with a "$" in front, e.g.
        /// 4096 gives "$00001000".
        /// </summary>
        public static string GetNumberString(int offset)
        {
            string res = offset.ToString("X");
            while (res.Length < 8)
                res = "0" + res;
            res = "$" + res;
            return res;
        }

        /// <summary>
        /// Wired to both the main menu item and the grid's context item; either way every entry is
        /// extracted, not only the selected one. Entries go to the chosen folder through
        /// GetExtractPath, and Explorer then opens on it. Any error stops the loop and is shown.
        /// </summary>
        private void btnExtract_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog fbd = new FolderBrowserDialog();
            fbd.Description = "Select a folder to extract to";

            if (fbd.ShowDialog() != DialogResult.OK)
                return;

            FileStream pacStream = null;
            try
            {
                pacStream = System.IO.File.OpenRead(filePath);

                foreach (File f in header.Files)
                {
                    FileInfo extractedFile = new FileInfo(GetExtractPath(fbd.SelectedPath, f.FileName));
                    using (FileStream extractStream = extractedFile.Create())
                    {
                        int remains = f.FileSize;

                        byte[] buffer = new byte[16384];
                        // The copy uses the same chunking as FileHeader.ExtractAllFiles.
                        pacStream.Position = f.Offset;

                        while (remains != 0)
                        {
                            if (remains < buffer.Length)
                            {
                                extractStream.Write(buffer, 0, pacStream.Read(buffer, 0, remains));
                                remains = 0;
                            }
                            else
                            {
                                extractStream.Write(buffer, 0, pacStream.Read(buffer, 0, buffer.Length));
                                remains -= buffer.Length;
                            }
                        }
                    }
                }
                System.Diagnostics.Process.Start("explorer.exe", string.Format("\"{0}\"", fbd.SelectedPath));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "*_*",
                   MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

            // Closed here, after the catch, whether or not extraction succeeded.
            if (pacStream != null)
                pacStream.Close();
        }

        /// <summary>
        /// Uses the same check as FileHeader: a name that resolves outside the chosen folder raises
        /// IOException, and the caller's catch shows it.
        /// </summary>
        private static string GetExtractPath(string dirPath, string fileName)
        {
            string basePath = Path.GetFullPath(dirPath + Path.DirectorySeparatorChar);
            string fullPath = Path.GetFullPath(dirPath + Path.DirectorySeparatorChar + fileName);
            if (!fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
                throw new IOException("File name points outside the extraction folder: " + fileName);
            return fullPath;
        }

        private void btnFileBrowse_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Title = "Select a replacing file";
            string extension = (string)grdFiles.SelectedRows[0].Cells[0].Value;

            // A name without a dot gets no filter, so the dialog shows every file.
            if (extension.IndexOf('.') != -1)
            {
                extension = extension.Substring(extension.IndexOf('.'));
                ofd.Filter = string.Format("{0}-files|*{1}", extension.ToUpper().Substring(1), extension);
            }

            ofd.ShowDialog();
        }

        /// <summary>
        /// Replaces the selected entry with a file the user picks. The new entry takes the picked
        /// file's name and size but keeps the old Id, so that slot's name can change.
        /// </summary>
        private void btnReplace_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Title = "Select a replacing file";
            // The filter is built from the entry name starting at its first dot: "bgm.xwb" gives
            // "XWB-files|*.xwb".
            string extension = (string)grdFiles.SelectedRows[0].Cells[0].Value;

            if (extension.IndexOf('.') != -1)
            {
                extension = extension.Substring(extension.IndexOf('.'));
                ofd.Filter = string.Format("{0}-files|*{1}", extension.ToUpper().Substring(1), extension);
            }

            if (ofd.ShowDialog() != DialogResult.OK)
                return;

            FileStream pacStream = null, tempStream = null;

            try
            {
                pacStream = new FileStream(filePath, FileMode.Open);
                // The temporary file lies beside the archive, like in FileHeader.Replace, so that the
                // swap stays on one volume.
                tempStream = new FileStream(filePath + ".tmp", FileMode.Create);
                BinaryWriter bw = new BinaryWriter(tempStream, System.Text.Encoding.ASCII);
                // Work is done on a clone, so header and the grid stay as they were until the swap
                // succeeds.
                FileHeader newHeader = (FileHeader)header.Clone();
                int id = -1;

                // Finds the entry by the name in the selected row and keeps its Id before removing
                // it.
                for (int i = 0; i < newHeader.Files.Count; i++)
                {
                    if (newHeader.Files[i].FileName.Equals(grdFiles.SelectedRows[0].Cells[0].Value))
                    {
                        id = newHeader.Files[i].Id;
                        newHeader.Files.RemoveAt(i);
                        break;
                    }
                }

                FileInfo replacingFile = new FileInfo(ofd.FileName);
                File nFile = new File();
                nFile.FileName = replacingFile.Name;
                nFile.FileSize = (int)replacingFile.Length;
                nFile.Id = id;

                newHeader.Files.Add(nFile);
                // Sort uses File.CompareTo, which orders by Id, so the new entry returns to the
                // removed one's place when the list was in Id order; RecalculateValues then
                // assigns offsets in that order.
                newHeader.Files.Sort();
                newHeader.RecalculateValues();

                // Header and records use the same layout as FileHeader.Replace.
                bw.Write(newHeader.MagicWord.ToCharArray());
                bw.Write(newHeader.StartOffset);
                bw.Write(newHeader.FileSize);
                bw.Write(newHeader.Files.Count);
                bw.Write(0x1);
                bw.Write(newHeader.NameLength);
                bw.Write(0L);

                foreach (File f in newHeader.Files)
                {
                    bw.Write(f.FileName.ToCharArray());
                    for (int i = 0; i < newHeader.NameLength - f.FileName.Length; i++)
                        bw.Write((byte)0);
                    bw.Write(f.Id);
                    bw.Write(f.Offset - newHeader.StartOffset);
                    bw.Write(f.FileSize);
                    bw.Write(0);
                    while (bw.BaseStream.Position % 16 != 0)
                        bw.Write((byte)0);
                }

                foreach (File f in newHeader.Files)
                {
                    byte[] buffer = new byte[16384];

                    // The new entry is matched by Id because its name may differ from the old one.
                    if (f.Id == id)
                    {
                        using (FileStream repFStream = new FileStream(ofd.FileName, FileMode.Open))
                            while (repFStream.Position != repFStream.Length)
                                tempStream.Write(buffer, 0, repFStream.Read(buffer, 0, buffer.Length));
                    }
                    else
                    {
                        int bytesRemain = -1;
                        // Other entries are looked up by name in the old header so their bytes are
                        // read at the old offsets.
                        foreach (File _f in header.Files)
                        {
                            if (_f.FileName.Equals(f.FileName))
                            {
                                bytesRemain = _f.FileSize;
                                pacStream.Position = _f.Offset;
                                break;
                            }
                        }

                        while (bytesRemain > 0)
                        {
                            if (bytesRemain < buffer.Length)
                            {
                                tempStream.Write(buffer, 0, pacStream.Read(buffer, 0, bytesRemain));
                                bytesRemain = 0;
                            }
                            else
                            {
                                tempStream.Write(buffer, 0, pacStream.Read(buffer, 0, buffer.Length));
                                bytesRemain -= buffer.Length;
                            }
                        }
                    }

                    // bw wraps tempStream, so this pads to the 16-byte boundary that
                    // RecalculateValues assumes for the next offset.
                    while (bw.BaseStream.Position % 16 != 0)
                        bw.Write((byte)0);
                }

                // The streams must be closed before File.Replace can move the temporary file over
                // the archive.
                pacStream.Close();
                tempStream.Close();
                bw.Close();

                // The previous archive is kept as filePath + ".bak". The in-memory header is switched
                // to the new one only after the disk swap, so a failed swap leaves the grid as it was.
                System.IO.File.Replace(new FileInfo(filePath + ".tmp").FullName, filePath, filePath + ".bak");
                header = newHeader;

                // The grid is rebuilt from the new header so its sizes and offsets match the file
                // on disk.
                grdFiles.Rows.Clear();
                foreach (File f in header.Files)
                    grdFiles.Rows.Add(new string[]
                    {
                        f.FileName,
                        f.FileSize.ToString(),
                        GetNumberString(f.Offset)
                    });

                ofd.FileName = "";
                MessageBox.Show("Files successfully replaced!", "*_*",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "*_*",
                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

            if (pacStream != null)
                pacStream.Close();
            if (tempStream != null)
            {
                tempStream.Close();
                // After a successful swap the temporary file is gone. After a failure this removes it.
                System.IO.File.Delete(filePath + ".tmp");
            }
        }

        /// <summary>
        /// Picks a .pac file and loads it through OpenFile.
        /// </summary>
        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();

            ofd.Title = "Select .pac file to modify";
            ofd.Filter = "PAC-files|*.pac";

            if (ofd.ShowDialog() != DialogResult.OK)
                return;

            OpenFile(ofd.FileName);
        }

        /// <summary>
        /// A right click selects the clicked row first, so the context menu's replace handler reads
        /// the row under the cursor from SelectedRows[0].
        /// </summary>
        private void grdFiles_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Header cells give index -1 and select nothing.
            if (e.Button == MouseButtons.Right && e.RowIndex >= 0 && e.ColumnIndex >= 0)
            {
                grdFiles.CurrentCell = grdFiles.Rows[e.RowIndex].Cells[e.ColumnIndex];
                grdFiles.Rows[e.RowIndex].Selected = true;
                grdFiles.Focus();
            }
        }

        /// <summary>
        /// Shows the version and credits box.
        /// </summary>
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MessageBox.Show("PAC File Changer v1.1 by AlexMorrow\nThanks to Sam Rivers for helping me translate this into English.\nPlease DM me in Discord (@AlexMorrow#0000) for bug reports, errors, feedback etc.",
                "*_*", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
    }
}
