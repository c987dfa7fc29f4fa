/*
 * Reads a DBPF package's header and index into a list of ResourceEntry objects. Each entry holds
 * the package path, position and sizes, so its bytes are read from the file only when they are
 * first needed. The file is opened once here and closed when the constructor returns. Index
 * entries marked deleted are left out, so Entries can be shorter than the header's count.
 */
namespace S3ToolKit.GameFiles.Package
{
    using System.Collections.Generic;
    using System.IO;
    using System.Text;

    /// <summary>
    /// A DBPF 2.x package read from a file: its header and index, the data read on demand
    /// </summary>
    public class DBPFPackage
    {
        private const ushort Deleted = 0xFFE0;

        public string FileName { get; private set; }

        public List<ResourceEntry> Entries { get; private set; }

        public DBPFPackage(string Path)
        {
            FileName = Path;
            Entries = new List<ResourceEntry>();

            using (BinaryReader Reader = new BinaryReader(new FileStream(Path, FileMode.Open, FileAccess.Read, FileShare.Read)))
            {
                if (Encoding.ASCII.GetString(Reader.ReadBytes(4)) != "DBPF" || Reader.ReadUInt32() != 2)
                {
                    throw new InvalidDataException(Path + " is not a DBPF 2 package");
                }

                // The entry count is at 36 and an index position at 40; a nonzero value at 64
                // takes the place of the one at 40.
                Reader.BaseStream.Position = 36;
                uint Count = Reader.ReadUInt32();
                uint IndexPosition = Reader.ReadUInt32();
                Reader.BaseStream.Position = 64;
                uint Position64 = Reader.ReadUInt32();
                if (Position64 != 0)
                {
                    IndexPosition = Position64;
                }
                // An empty package returns here with no entries, before the index is read.
                if (Count == 0)
                {
                    return;
                }

                Reader.BaseStream.Position = IndexPosition;
                // Flag bits 1, 2 and 4 mean that type, group and the instance's high word are
                // given once here for every entry, and each entry leaves them out.
                uint Flags = Reader.ReadUInt32();
                uint ConstType = (Flags & 1) != 0 ? Reader.ReadUInt32() : 0;
                uint ConstGroup = (Flags & 2) != 0 ? Reader.ReadUInt32() : 0;
                uint ConstInstanceHigh = (Flags & 4) != 0 ? Reader.ReadUInt32() : 0;

                for (uint i = 0; i < Count; i++)
                {
                    uint Type = (Flags & 1) != 0 ? ConstType : Reader.ReadUInt32();
                    uint Group = (Flags & 2) != 0 ? ConstGroup : Reader.ReadUInt32();
                    ulong InstanceHigh = (Flags & 4) != 0 ? ConstInstanceHigh : Reader.ReadUInt32();
                    // For example, high word 0x1 and low word 0x2 give instance
                    // 0x0000000100000002.
                    ulong Instance = (InstanceHigh << 32) | Reader.ReadUInt32();
                    uint Position = Reader.ReadUInt32();
                    uint Size = Reader.ReadUInt32();
                    uint DecompressedSize = Reader.ReadUInt32();
                    ushort Compression = ResourceEntry.Uncompressed;
                    // When the size's top bit is set, two more ushorts follow: the compression and
                    // one that is skipped. Without that bit the entry stays uncompressed.
                    if ((Size & 0x80000000) != 0)
                    {
                        Compression = Reader.ReadUInt16();
                        Reader.ReadUInt16();
                    }
                    if (Compression == Deleted)
                    {
                        continue;
                    }
                    // The top bit is masked off, so a size of 0x80001000 is kept as 4096.
                    Entries.Add(new ResourceEntry(Path, new TGI_Key(Type, Group, Instance, true), Position, (int)(Size & 0x7FFFFFFF), DecompressedSize, Compression));
                }
            }
        }
    }
}
