/*
 * Writes a package in one pass. A zero header placeholder comes first, then each resource's stored
 * bytes in call order. Close then writes the index and writes the header over the placeholder.
 * Written pairs each entry with the offset of its bytes.
 */
namespace S3ToolKit.GameFiles.Package
{
    using System.Collections.Generic;
    using System.IO;
    using System.Text;

    /// <summary>
    /// Writes a new DBPF 2.1 package: data first, then the index, then the header
    /// </summary>
    public class DBPFPackageBuilder
    {
        private readonly BinaryWriter Writer;
        private readonly List<KeyValuePair<ResourceEntry, uint>> Written = new List<KeyValuePair<ResourceEntry, uint>>();

        public DBPFPackageBuilder(string Path, bool Unused)
        {
            Writer = new BinaryWriter(new FileStream(Path, FileMode.Create, FileAccess.Write));
            // This is a placeholder for the header; if Close is never called, it stays zero.
            Writer.Write(new byte[96]);
        }

        /// <summary>
        /// Appends the entry's stored bytes
        /// </summary>
        public void AddResource(ResourceEntry Entry)
        {
            Written.Add(new KeyValuePair<ResourceEntry, uint>(Entry, (uint)Writer.BaseStream.Position));
            // The stored bytes are copied as they are, compressed or not, so the CompressionValue
            // written to the index must match them.
            Entry.GetStream(true).CopyTo(Writer.BaseStream);
        }

        /// <summary>
        /// Writes the index and the header, and closes the file
        /// </summary>
        public void Close()
        {
            uint IndexPosition = (uint)Writer.BaseStream.Position;
            // Index flags of zero mean every entry carries its own type, group and instance.
            Writer.Write(0u);
            foreach (KeyValuePair<ResourceEntry, uint> Item in Written)
            {
                ResourceEntry Entry = Item.Key;
                Writer.Write(Entry.Key.Type);
                Writer.Write(Entry.Key.Group);
                Writer.Write((uint)(Entry.Key.Instance >> 32));
                Writer.Write((uint)Entry.Key.Instance);
                Writer.Write(Item.Value);
                // The top bit is always set, so a reader takes the next two ushorts as the
                // compression and one more value. Each entry is therefore 32 bytes, and two
                // entries make an index of 4 + 64 = 68 bytes.
                Writer.Write((uint)Entry.GetStream(true).Length | 0x80000000);
                Writer.Write(Entry.DecompressedSize);
                Writer.Write(Entry.CompressionValue);
                Writer.Write((ushort)1);
            }
            uint IndexSize = (uint)Writer.BaseStream.Position - IndexPosition;

            Writer.BaseStream.Position = 0;
            Writer.Write(Encoding.ASCII.GetBytes("DBPF"));
            Writer.Write(2u);
            Writer.Write(1u);
            Writer.BaseStream.Position = 36;
            // The count goes at 36 and the index size at 44, with 40 left zero; DBPFPackage takes
            // the index position from 64.
            Writer.Write((uint)Written.Count);
            Writer.Write(0u);
            Writer.Write(IndexSize);
            Writer.BaseStream.Position = 60;
            Writer.Write(3u);
            Writer.Write(IndexPosition);
            Writer.Close();
        }
    }
}
