/*
 * One archive entry: name, Id, absolute byte offset, size and owning header. Entries sort by Id,
 * and a clone copies every field except the header link.
 */
using System;

namespace PAC_File_Changer
{
    class File : IComparable<File>, ICloneable
    {
        public string FileName;
        public int Id;
        public int Offset;
        public int FileSize;

        public FileHeader FileHeader;

        public int CompareTo(File another)
        {
            return Id.CompareTo(another.Id);
        }

        public object Clone()
        {
            return new File
            {
                FileName = FileName,
                Id = Id,
                Offset = Offset,
                FileSize = FileSize
            };
        }
    }
}
