/*
 * Reads the entry table of an FPAC archive and writes new archives from it. The constructor parses
 * the 32-byte little-endian header and the 16-byte-aligned entry records into File objects with
 * absolute offsets. Replace clones the header, changes one entry's size, calls RecalculateValues
 * to lay every entry out again, writes the result to a temporary file and swaps it in. The form's
 * replace handler follows the same steps. ExtractAllFiles copies each entry's bytes out by offset
 * and size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;

namespace PAC_File_Changer
{
    class FileHeader : ICloneable
    {
        /// <summary>
        /// The four-character signature; the constructor accepts only "FPAC".
        /// </summary>
        public string MagicWord;
        /// <summary>
        /// Absolute position where entry data begins; offsets stored in the records are relative to
        /// it.
        /// </summary>
        public int StartOffset;
        /// <summary>
        /// Archive length from the header; RecalculateValues sets it to the end of the last entry's
        /// data.
        /// </summary>
        public int FileSize;
        /// <summary>
        /// Entry count read from the header; the writers use Files.Count instead.
        /// </summary>
        public int CountOfFiles;
        /// <summary>
        /// Fixed width in bytes of every name field, padded with zeros.
        /// </summary>
        public int NameLength;
        public List<File> Files;
        /// <summary>
        /// Archive path that ExtractAllFiles and Replace open again.
        /// </summary>
        public string FilePath;

        public FileHeader(string pacPath)
        {
            FilePath = pacPath;

            BinaryReader pacReader = null;
            try
            {
                pacReader = new BinaryReader(System.IO.File.OpenRead(pacPath));
                MagicWord = new string(pacReader.ReadChars(4));

                if (!MagicWord.Equals("FPAC"))
                {
                    pacReader.Close();
                    throw new WrongPACException();
                }

                // The header is 32 bytes: magic, start offset, size, count, 4 unread bytes, name
                // width and 8 unread bytes; BinaryReader reads the integers little-endian.
                StartOffset = pacReader.ReadInt32();
                FileSize = pacReader.ReadInt32();
                CountOfFiles = pacReader.ReadInt32();
                pacReader.BaseStream.Position += 4;
                NameLength = pacReader.ReadInt32();
                pacReader.BaseStream.Position += 8;
                Files = new List<File>();

                for (int i = 0; i < CountOfFiles; i++)
                {
                    File file = new File();

                    file.FileHeader = this;
                    // Names are padded with zero characters up to NameLength, and those are
                    // stripped here.
                    file.FileName = new string(pacReader.ReadChars(NameLength)).Replace("\0", "");
                    file.Id = pacReader.ReadInt32();
                    // Adding StartOffset makes Offset absolute, e.g. a stored 0 with StartOffset
                    // 128 gives 128.
                    file.Offset = pacReader.ReadInt32() + StartOffset;
                    file.FileSize = pacReader.ReadInt32();
                    // Skips the fourth, unread field of the record.
                    pacReader.BaseStream.Position += 4;

                    // Records are padded to 16-byte boundaries; the header ends at 32, so every
                    // record starts aligned.
                    while (pacReader.BaseStream.Position % 16 != 0)
                        pacReader.BaseStream.Position++;

                    Files.Add(file);
                }
                pacReader.Close();
            }
            catch (Exception e)
            {
                if (pacReader != null)
                    pacReader.Close();
                // Any failure, a wrong signature included, closes the reader and reaches the
                // caller.
                throw e;
            }
        }

        /// <summary>
        /// Lets Clone build an empty instance without reading a file.
        /// </summary>
        protected FileHeader() { }

        /// <summary>
        /// Writes every entry into dirPath under its own name, creating or truncating each file.
        /// One read stream is shared: it seeks to each entry's offset and copies 16 KB chunks, and
        /// a final partial chunk reads only what remains, e.g. 20000 bytes copy as 16384 then 3616.
        /// </summary>
        public void ExtractAllFiles(string dirPath)
        {
            FileStream pacStream = System.IO.File.OpenRead(FilePath);

            try
            {
                foreach (File f in Files)
                {
                    FileInfo extractedFile = new FileInfo(GetExtractPath(dirPath, f.FileName));
                    using (FileStream extractStream = extractedFile.Create())
                    {
                        int remains = f.FileSize;

                        byte[] buffer = new byte[16384];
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
            }
            finally
            {
                pacStream.Close();
            }
        }

        /// <summary>
        /// Both paths are normalized with Path.GetFullPath, and basePath ends in a separator. A
        /// name such as "..\x" under "C:\out" resolves to "C:\x", fails the case-insensitive prefix
        /// test and raises IOException.
        /// </summary>
        private static string GetExtractPath(string dirPath, string fileName)
        {
            string basePath = Path.GetFullPath(dirPath + Path.DirectorySeparatorChar);
            string fullPath = Path.GetFullPath(dirPath + Path.DirectorySeparatorChar + fileName);
            if (!fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
                throw new IOException("File name points outside the extraction folder: " + fileName);
            return fullPath;
        }

        /// <summary>
        /// Rewrites the archive, filling the entry whose Id equals file.Id from filePath; other
        /// entries keep their bytes and order. The work happens on a clone, so this object's Files
        /// and offsets still describe the earlier layout after the swap.
        /// </summary>
        public void Replace(File file, string filePath)
        {
            FileStream pacReader = null, pacWriter = null;

            try
            {
                pacReader = new FileStream(FilePath, FileMode.Open);
                // The temporary file lies beside the archive, so that the swap below stays on one
                // volume whatever the working directory.
                pacWriter = new FileStream(FilePath + ".tmp", FileMode.Create);
                BinaryWriter bw = new BinaryWriter(pacWriter, System.Text.Encoding.ASCII);
                FileHeader newHeader = (FileHeader)Clone();
                FileInfo replacingFile = new FileInfo(filePath);

                // Only the size changes here; RecalculateValues then moves the offset of every
                // later entry. First throws if no entry has that Id.
                newHeader.Files.First(f => f.Id == file.Id).FileSize = (int)replacingFile.Length;
                newHeader.RecalculateValues();

                // Follows the constructor's layout, writing 1 and zero into the fields it skips;
                // with ASCII encoding each magic character takes one byte.
                bw.Write(newHeader.MagicWord.ToCharArray());
                bw.Write(newHeader.StartOffset);
                bw.Write(newHeader.FileSize);
                bw.Write(newHeader.Files.Count);
                bw.Write(0x1);
                bw.Write(newHeader.NameLength);
                bw.Write(0L);

                foreach (File f in newHeader.Files)
                {
                    // Each record holds the name padded with zero bytes to NameLength, the Id, the
                    // offset relative to StartOffset, the size and a zero. Padding to 16 bytes
                    // then gives the entry length RecalculateValues assumes.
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

                    // The replacing file is copied whole, reading until its stream ends.
                    if (f.Id == file.Id)
                    {
                        using (FileStream repFStream = new FileStream(filePath, FileMode.Open))
                            while (repFStream.Position != repFStream.Length)
                                pacWriter.Write(buffer, 0, repFStream.Read(buffer, 0, buffer.Length));
                    }
                    else
                    {
                        int bytesRemain = -1;
                        // Other entries are found by name in the original list, because the clone
                        // holds the new offsets; the source is read at the old offset.
                        foreach (File _f in Files)
                        {
                            if (_f.FileName.Equals(f.FileName))
                            {
                                bytesRemain = _f.FileSize;
                                pacReader.Position = _f.Offset;
                                break;
                            }
                        }

                        while (bytesRemain > 0)
                        {
                            if (bytesRemain < buffer.Length)
                            {
                                pacWriter.Write(buffer, 0, pacReader.Read(buffer, 0, bytesRemain));
                                bytesRemain = 0;
                            }
                            else
                            {
                                pacWriter.Write(buffer, 0, pacReader.Read(buffer, 0, buffer.Length));
                                bytesRemain -= buffer.Length;
                            }
                        }
                    }

                    // bw writes to pacWriter, so this pads the data to the next 16-byte boundary,
                    // matching the alignment RecalculateValues gives the following offset.
                    while (bw.BaseStream.Position % 16 != 0)
                        bw.Write((byte)0);
                }

                // Both streams are closed before File.Replace moves the temporary file over
                // FilePath and keeps the old archive as FilePath + ".bak".
                pacReader.Close();
                pacWriter.Close();
                bw.Close();

                System.IO.File.Replace(new FileInfo(FilePath + ".tmp").FullName, FilePath, FilePath + ".bak");
            }
            finally
            {
                if (pacReader != null)
                    pacReader.Close();
                if (pacWriter != null)
                {
                    pacWriter.Close();
                    // After a successful swap the temporary file is gone. After a failure this
                    // removes it.
                    System.IO.File.Delete(FilePath + ".tmp");
                }
            }
        }

        /// <summary>
        /// Lays the entries out in list order. NameLength is the longest name plus one, rounded up
        /// to a multiple of 4, and the entry length is NameLength + 16 rounded up to 16. Example: a
        /// longest name of 10 characters gives 12 and 32, so three entries start their data at 32 +
        /// 3 * 32 = 128.
        /// </summary>
        public void RecalculateValues()
        {
            int maxLen = -1;
            foreach (File f in Files)
            {
                if (f.FileName.Length > maxLen)
                    maxLen = f.FileName.Length;
            }
            maxLen++;
            while (maxLen % 4 != 0)
                maxLen++;
            NameLength = maxLen;
            int entryLength = NameLength + 16;
            while (entryLength % 16 != 0)
                entryLength++;
            StartOffset = 32 + Files.Count * entryLength;

            // Each later entry starts after the previous one's data, rounded up to 16: offset 128
            // with size 100 puts the next at 240. An empty list throws on Files[0].
            Files[0].Offset = StartOffset;
            for (int i = 1; i < Files.Count; i++)
            {
                Files[i].Offset = Files[i - 1].Offset + Files[i - 1].FileSize;
                while (Files[i].Offset % 16 != 0)
                    Files[i].Offset++;
            }

            // No padding follows the last entry, so the size ends exactly at its data.
            FileSize = Files[Files.Count - 1].Offset + Files[Files.Count - 1].FileSize;
        }

        /// <summary>
        /// Copies the scalar fields and clones each File, so edits to sizes and offsets on the copy
        /// leave this header as it was; the copied entries have no FileHeader set.
        /// </summary>
        public object Clone()
        {
            FileHeader cloned = new FileHeader();

            cloned.CountOfFiles = CountOfFiles;
            cloned.Files = new List<File>();
            foreach (File f in Files)
                cloned.Files.Add((File)f.Clone());
            cloned.FileSize = FileSize;
            cloned.MagicWord = MagicWord;
            cloned.NameLength = NameLength;
            cloned.StartOffset = StartOffset;
            cloned.FilePath = FilePath;

            return cloned;
        }
    }
}
