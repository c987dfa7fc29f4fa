/*
 * Reads a CAS part's uncompressed bytes into editable fields and writes edits back without
 * re-encoding the rest. Parse walks the bytes in order, skipping unexposed fields by their sizes
 * and recording a start and end offset around every field that Update can rewrite; it then jumps
 * to the key table through the offset in the header. The six key indexes are bytes that point into
 * one KeyTable list. Update copies the raw bytes between the marks, writes the current values in
 * their places, patches the table offset, stores the result and parses it again.
 */
namespace S3ToolKit.GameFiles.Resource4
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using S3ToolKit.GameFiles.Package;

    /// <summary>
    /// A CAS part tag: category and value
    /// </summary>
    public class Tags
    {
        public ushort Category { get; private set; }
        public ushort tagValue { get; private set; }

        public Tags(ushort Category, ushort tagValue)
        {
            this.Category = Category;
            this.tagValue = tagValue;
        }
    }

    /// <summary>
    /// The keys a CAS part refers to by index
    /// </summary>
    public class KeyTable
    {
        /// <summary>
        /// One list is shared by every TGI_KeyIndex of a part, so setting a key through one index
        /// is seen through any other index with the same number.
        /// </summary>
        public List<TGI_Key> Data { get; private set; }

        public KeyTable(IEnumerable<TGI_Key> Data)
        {
            this.Data = new List<TGI_Key>(Data);
        }
    }

    /// <summary>
    /// An index into a CAS part's key table
    /// </summary>
    public class TGI_KeyIndex
    {
        private readonly KeyTable Table;

        public byte Index { get; set; }

        /// <summary>
        /// The key at Index; TGI_Key.Invalid when Index is past the table
        /// </summary>
        public TGI_Key Value
        {
            get
            {
                return Index < Table.Data.Count ? Table.Data[Index] : TGI_Key.Invalid;
            }
            set
            {
                // The setter only replaces an existing slot. An Index past the end makes the list
                // indexer throw; it does not grow the table.
                Table.Data[Index] = value;
            }
        }

        public TGI_KeyIndex(KeyTable Table, byte Index)
        {
            this.Table = Table;
            this.Index = Index;
        }
    }

    /// <summary>
    /// A CAS part (0x034AEECB), versions 0x1B and 0x1C; the fields it does not expose are kept byte for byte
    /// </summary>
    public class ResourceCASP : ResourceEntry
    {
        /// <summary>
        /// Holds the uncompressed bytes as last parsed; Update copies every unexposed range from
        /// it.
        /// </summary>
        private byte[] Raw;

        // Start and end of each field that Update writes back, in file order:
        // name, propertyId, tags, swatch colours, the six key indexes, key table
        private int[] Marks;

        // buffKey, variantThumbnailKey, diffuseKey, shadowKey, normalMapKey, specularMapKey
        private TGI_KeyIndex[] KeyIndexes;

        public uint CASPVersion { get; private set; }
        public string Name { get; set; }
        public uint PrototypeID { get; set; }
        public int Unknown1 { get; private set; }
        public List<uint> SwatchColors { get; private set; }
        public List<Tags> tags { get; private set; }
        public KeyTable keyTable { get; private set; }

        public TGI_KeyIndex BuffResKey { get { return KeyIndexes[0]; } }
        public TGI_KeyIndex VariantThumbKey { get { return KeyIndexes[1]; } }
        public TGI_KeyIndex DiffuseKey { get { return KeyIndexes[2]; } }
        public TGI_KeyIndex ShadowKey { get { return KeyIndexes[3]; } }
        public TGI_KeyIndex NormalMapKey { get { return KeyIndexes[4]; } }
        public TGI_KeyIndex SpecularMapKey { get { return KeyIndexes[5]; } }

        public ResourceCASP(ResourceEntry Source)
            : base(Source.GetStream(false), Source.Key)
        {
            // The base constructor has already copied the source's uncompressed bytes into this
            // entry, and Parse reads them back.
            Parse();
        }

        /// <summary>
        /// A deep copy: editing it never changes the source
        /// </summary>
        public ResourceCASP(ResourceCASP Source)
            : base(Source.GetStream(false), Source.Key)
        {
            // Raw and Marks are shared with the source. This holds because Update replaces both
            // through Parse and never writes into them.
            Raw = Source.Raw;
            Marks = Source.Marks;
            CASPVersion = Source.CASPVersion;
            Name = Source.Name;
            PrototypeID = Source.PrototypeID;
            Unknown1 = Source.Unknown1;
            SwatchColors = new List<uint>(Source.SwatchColors);
            tags = Source.tags.Select(i => new Tags(i.Category, i.tagValue)).ToList();
            keyTable = new KeyTable(Source.keyTable.Data);
            // The indexes are rebuilt against the copied table, so editing keys here leaves the
            // source's table alone.
            KeyIndexes = Source.KeyIndexes.Select(i => new TGI_KeyIndex(keyTable, i.Index)).ToArray();
        }

        private void Parse()
        {
            Raw = GetData();
            MemoryStream Data = new MemoryStream(Raw);
            // BigEndianUnicode affects only strings. ReadString takes a 7-bit length in bytes,
            // then UTF-16 big-endian text, while numbers stay little-endian.
            BinaryReader Reader = new BinaryReader(Data, Encoding.BigEndianUnicode);
            List<int> Found = new List<int>();
            keyTable = new KeyTable(new TGI_Key[0]);
            KeyIndexes = new TGI_KeyIndex[6];

            CASPVersion = Reader.ReadUInt32();
            // The stored offset counts from byte 8, just after the offset itself, so 0x100 puts
            // the table at 0x108.
            long TablePosition = Reader.ReadUInt32() + 8L;
            if (Reader.ReadUInt32() != 0)
            {
                throw new NotSupportedException("CAS parts with presets are not supported");
            }

            Found.Add((int)Data.Position);
            Name = Reader.ReadString();
            Found.Add((int)Data.Position);
            Reader.ReadBytes(6); // sortPriority, secondarySortIndex
            Found.Add((int)Data.Position);
            PrototypeID = Reader.ReadUInt32();
            Found.Add((int)Data.Position);
            Reader.ReadBytes(17); // auralMaterialHash, parmFlags, excludePartFlags, excludeModifierRegionFlags

            Found.Add((int)Data.Position);
            tags = new List<Tags>();
            for (uint Count = Reader.ReadUInt32(); Count > 0; Count--)
            {
                tags.Add(new Tags(Reader.ReadUInt16(), Reader.ReadUInt16()));
            }
            Found.Add((int)Data.Position);

            Reader.ReadBytes(17); // simoleonPrice, partTitleKey, partDescKey, uniqueTextureSpace, bodyType
            Unknown1 = Reader.ReadInt32();
            Reader.ReadUInt32(); // ageGender
            // The second byte is present only when the first is nonzero, so this field is one or
            // two bytes long.
            if (Reader.ReadByte() > 0) // unused2, then unused3
            {
                Reader.ReadByte();
            }

            Found.Add((int)Data.Position);
            SwatchColors = new List<uint>();
            for (byte Count = Reader.ReadByte(); Count > 0; Count--)
            {
                SwatchColors.Add(Reader.ReadUInt32());
            }
            Found.Add((int)Data.Position);

            ReadKeyIndex(Reader, Found, 0);
            ReadKeyIndex(Reader, Found, 1);
            if (CASPVersion >= 0x1C)
            {
                Reader.ReadUInt64(); // voiceEffectHash
            }
            Reader.ReadBytes(6); // nakedKey, parentKey, sortLayer
            // Skipped entries only move the position, so the later key indexes get their right
            // offsets.
            for (byte Count = Reader.ReadByte(); Count > 0; Count--)
            {
                Reader.ReadBytes(5); // level, unused
                Reader.ReadBytes(12 * Reader.ReadByte()); // assets
                Reader.ReadBytes(Reader.ReadByte()); // LOD keys
            }
            Reader.ReadBytes(Reader.ReadByte()); // slot keys
            ReadKeyIndex(Reader, Found, 2);
            ReadKeyIndex(Reader, Found, 3);
            Reader.ReadBytes(2); // compositionMethod, regionMapKey
            Reader.ReadBytes(5 * Reader.ReadByte()); // overrides
            ReadKeyIndex(Reader, Found, 4);
            ReadKeyIndex(Reader, Found, 5);

            // Bytes between the last key index and the table are not parsed; they stay as they are
            // in Raw.
            Data.Position = TablePosition;
            Found.Add((int)Data.Position);
            for (byte Count = Reader.ReadByte(); Count > 0; Count--)
            {
                ulong Instance = Reader.ReadUInt64();
                uint Group = Reader.ReadUInt32();
                // Table entries are stored in the order instance, group, type.
                keyTable.Data.Add(new TGI_Key(Reader.ReadUInt32(), Group, Instance, true));
            }
            Found.Add((int)Data.Position);

            Marks = Found.ToArray();
        }

        private void ReadKeyIndex(BinaryReader Reader, List<int> Found, int Number)
        {
            // Each key index is one byte, marked on both sides so that Update can rewrite it.
            Found.Add((int)Reader.BaseStream.Position);
            KeyIndexes[Number] = new TGI_KeyIndex(keyTable, Reader.ReadByte());
            Found.Add((int)Reader.BaseStream.Position);
        }

        /// <summary>
        /// Writes every field back into the resource's bytes, with the key-table offset recomputed
        /// </summary>
        public void Update()
        {
            MemoryStream Output = new MemoryStream();
            BinaryWriter Writer = new BinaryWriter(Output, Encoding.BigEndianUnicode);
            int Last = 0;

            // Marks hold 22 offsets, two per field, and field numbers 4 to 9 fall to the default
            // case as KeyIndexes 0 to 5. The copy lengths stay positive only while the marks rise,
            // which needs the table to lie after the last key index.
            for (int Field = 0; Field < Marks.Length / 2; Field++)
            {
                Writer.Write(Raw, Last, Marks[2 * Field] - Last);
                // Last jumps to the old end, so the field's old bytes are dropped whatever the new
                // value's length.
                Last = Marks[2 * Field + 1];

                switch (Field)
                {
                    case 0:
                        Writer.Write(Name);
                        break;
                    case 1:
                        Writer.Write(PrototypeID);
                        break;
                    case 2:
                        Writer.Write((uint)tags.Count);
                        foreach (Tags Tag in tags)
                        {
                            Writer.Write(Tag.Category);
                            Writer.Write(Tag.tagValue);
                        }
                        break;
                    case 3:
                        Writer.Write((byte)SwatchColors.Count);
                        foreach (uint Color in SwatchColors)
                        {
                            Writer.Write(Color);
                        }
                        break;
                    case 10:
                        // Output.Position is the table's new start. For example, a name 4 bytes
                        // longer moves the table from 0x108 to 0x10C, and 0x104 is written at byte
                        // 4.
                        long TablePosition = Output.Position;
                        Output.Position = 4;
                        Writer.Write((uint)(TablePosition - 8));
                        Output.Position = TablePosition;
                        Writer.Write((byte)keyTable.Data.Count);
                        foreach (TGI_Key Key in keyTable.Data)
                        {
                            Writer.Write(Key.Instance);
                            Writer.Write(Key.Group);
                            Writer.Write(Key.Type);
                        }
                        break;
                    default:
                        Writer.Write(KeyIndexes[Field - 4].Index);
                        break;
                }
            }
            // Copies whatever follows the old table.
            Writer.Write(Raw, Last, Raw.Length - Last);

            Output.Position = 0;
            ChangeStream(Output);
            // Parse rebuilds keyTable and KeyIndexes as new objects, so TGI_KeyIndex references
            // taken before Update still point at the old table.
            Parse();
        }
    }
}
